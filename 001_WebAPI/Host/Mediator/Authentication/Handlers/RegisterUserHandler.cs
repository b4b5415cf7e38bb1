/*
 * Registers a customer. The DTO is mapped to an ApplicationUser, and the Identity user manager
 * stores it with the given password. The user is then added to the Customer role seeded by
 * DiligentContext, and the stored user is mapped back to its public view.
 */
using AutoMapper;
using Diligent.WebAPI.Data.Entities;
using Diligent.WebAPI.Host.DTOs.Customer;
using Diligent.WebAPI.Host.Mediator.Authentication.Commands;
using Diligent.WebAPI.Host.Repositories;
using Diligent.WebAPI.Host.Services;
using MediatR;

namespace Diligent.WebAPI.Host.Mediator.Authentication.Handlers;

public class RegisterUserHandler : IRequestHandler<RegisterUserCommand, CustomerReadRegisterDTO>
{
    private readonly ICustomerRepository _customerRepository;
    private readonly IMapper _mapper;

    public RegisterUserHandler(ICustomerRepository customerRepository, INotificationService notificationService, IMapper mapper)
    {
        _customerRepository = customerRepository;
        _mapper = mapper;
    }

    public async Task<CustomerReadRegisterDTO> Handle(RegisterUserCommand request, CancellationToken cancellationToken)
    {
        var user = _mapper.Map<ApplicationUser>(request.RegisterDTO);
        var userManager = _customerRepository.CustomerUserManager;
        // CreateAsync validates and hashes the password and stores the user; a weak password or a
        // duplicate name gives Succeeded false.
        var result = await userManager.CreateAsync(user, request.RegisterDTO.Password);
        if (!result.Succeeded)
            throw new BadHttpRequestException("Error registering user!");
        // Runs after CreateAsync because the role is assigned to a stored user; the name matches
        // the seeded role.
        await userManager.AddToRoleAsync(user, "Customer");
        // Mapped from the stored user, so the Id in the view is the one the database holds.
        return _mapper.Map<CustomerReadRegisterDTO>(user);
    }
}
