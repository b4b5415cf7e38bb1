/*
 * API controller for api/Authentication. POST register and POST login each wrap the body DTO in a
 * MediatR request and return the handler's CustomerReadDTO, which carries the token. Both actions
 * only forward; all checks are done in the handlers.
 */
using Diligent.WebAPI.Host.DTOs.Customer;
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

    public AuthenticationController(IMediator mediator)
    {
        _mediator = mediator;
    }

    [HttpPost("register")]
    public async Task<CustomerReadDTO> Register(CustomerCreateDTO customerCreateDTO)
    {
        return await _mediator.Send(new RegisterUserCommand(customerCreateDTO));
    }

    [HttpPost("login")]
    public async Task<CustomerReadDTO> Login(CustomerLoginDTO customerLoginDTO)
    {
        return await _mediator.Send(new LoginUserQuery(customerLoginDTO));
    }
}
