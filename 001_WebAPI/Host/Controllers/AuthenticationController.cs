/*
 * Registers and logs in customers over HTTP. Registration goes straight to MediatR. Login first
 * sends a credential check through MediatR, then builds a token with GenerateTokenCommand, so the
 * two steps must run in that order.
 */
using Diligent.WebAPI.Host.DTOs.Customer;
using Diligent.WebAPI.Host.DTOs.Token;
using Diligent.WebAPI.Host.Mediator.Authentication.Commands;
using Diligent.WebAPI.Host.Mediator.Authentication.Queries;
using MediatR;
using Microsoft.AspNetCore.Mvc;

namespace Diligent.WebAPI.Host.Controllers;

[ApiController]
[Route("api/[controller]")]
public class AuthenticationController : ControllerBase
{
    private readonly IMediator _mediator;
    private readonly GenerateTokenCommand _generateTokenCommand;

    public AuthenticationController(IMediator mediator, GenerateTokenCommand generateTokenCommand)
    {
        _mediator = mediator;
        _generateTokenCommand = generateTokenCommand;
    }

    [HttpPost("register")]
    public async Task<CustomerReadRegisterDTO> Register(RegisterDTO registerDTO)
    {
        // The handler creates the user, gives it the Customer role and returns its public view.
        return await _mediator.Send(new RegisterUserCommand { RegisterDTO = registerDTO });
    }

    /// <summary>
    /// The token is given only after the credentials are accepted.
    /// </summary>
    [HttpPost("login")]
    public async Task<BearerDTO> Login(LoginDTO loginDTO)
    {
        // The handler throws BadHttpRequestException on bad credentials, which ends the action
        // here; on success its result is not used.
        await _mediator.Send(new LoginUserQuery { LoginDTO = loginDTO, ClaimsPrincipal = User });
        // The token is built from the e-mail in loginDTO; User is the request's principal, not the
        // one logging in.
        return await _generateTokenCommand.Execute(User, loginDTO);
    }
}
