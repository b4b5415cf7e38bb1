/*
 * The DTO is mapped to a Customer and created through Identity with the plain password. A failed
 * create is reported only as a generic BadHttpRequestException, without Identity's error details.
 * After the role is added, the same credentials are passed through ValidateCustomer so that
 * GenerateToken has a customer to issue a token for. The response is then built the same way as in
 * login.
 */
using AutoMapper;
using Diligent.WebAPI.Business.Interfaces;
using Diligent.WebAPI.Data.Entities;
using Diligent.WebAPI.Host.DTOs.Customer;
using Diligent.WebAPI.Host.Mediator.Authentication.Commands;
using MediatR;
using Microsoft.AspNetCore.Identity;

namespace Diligent.WebAPI.Host.Mediator.Authentication.Handlers;

public class RegisterUserHandler : IRequestHandler<RegisterUserCommand, CustomerReadDTO>
{
    private readonly UserManager<Customer> _userManager;
    private readonly IAuthenticationService _authenticationService;
    private readonly IMapper _mapper;

    public RegisterUserHandler(UserManager<Customer> userManager, IAuthenticationService authenticationService, IMapper mapper)
    {
        _userManager = userManager;
        _authenticationService = authenticationService;
        _mapper = mapper;
    }

    /// <summary>
    /// Creates the customer in the role "Customer" and signs it in, as a login does.
    /// </summary>
    public async Task<CustomerReadDTO> Handle(RegisterUserCommand request, CancellationToken cancellationToken)
    {
        var customerCreateDTO = request.CustomerCreateDTO;
        var customer = _mapper.Map<Customer>(customerCreateDTO);
        var result = await _userManager.CreateAsync(customer, customerCreateDTO.Password);
        if (!result.Succeeded)
            throw new BadHttpRequestException("Error registering user!");
        await _userManager.AddToRoleAsync(customer, "Customer");

        // Needed before GenerateToken, because this call is what stores the customer on the
        // authentication service.
        await _authenticationService.ValidateCustomer(customerCreateDTO.Username, customerCreateDTO.Password);
        var customerReadDTO = _mapper.Map<CustomerReadDTO>(customer);
        customerReadDTO.Token = await _authenticationService.GenerateToken();
        // Read after AddToRoleAsync, so the list includes Customer.
        customerReadDTO.Roles = await _userManager.GetRolesAsync(customer);
        return customerReadDTO;
    }
}
