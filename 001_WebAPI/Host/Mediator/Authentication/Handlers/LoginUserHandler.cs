/*
 * Handles the login query. It turns a failed credential check into BadHttpRequestException. On
 * success it maps the login input to the e-mail-only read DTO. The check is delegated to
 * IValidateCustomerCommand.
 */
using AutoMapper;
using Diligent.WebAPI.Host.DTOs.Customer;
using Diligent.WebAPI.Host.Mediator.Authentication.Commands;
using Diligent.WebAPI.Host.Mediator.Authentication.Queries;
using MediatR;

namespace Diligent.WebAPI.Host.Mediator.Authentication.Handlers;

public class LoginUserHandler : IRequestHandler<LoginUserQuery, CustomerReadDTO>
{
    private readonly IMapper _mapper;
    private readonly IValidateCustomerCommand _validateCustomerCommand;

    public LoginUserHandler(IMapper mapper, IValidateCustomerCommand validateCustomerCommand)
    {
        _mapper = mapper;
        _validateCustomerCommand = validateCustomerCommand;
    }

    public async Task<CustomerReadDTO> Handle(LoginUserQuery request, CancellationToken cancellationToken)
    {
        // Unknown e-mail and wrong password both end here with the same message.
        if (!await _validateCustomerCommand.Execute(request.ClaimsPrincipal, request.LoginDTO))
            throw new BadHttpRequestException("Invalid credentials!");
        // The result echoes the submitted e-mail; nothing is read back from the stored user.
        return _mapper.Map<CustomerReadDTO>(request.LoginDTO);
    }
}
