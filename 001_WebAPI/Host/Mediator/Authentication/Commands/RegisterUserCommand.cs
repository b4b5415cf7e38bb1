using Diligent.WebAPI.Host.DTOs.Customer;
using MediatR;

namespace Diligent.WebAPI.Host.Mediator.Authentication.Commands;

/// <summary>
/// MediatR request for registration, answered with the new user's public view.
/// </summary>
public class RegisterUserCommand : IRequest<CustomerReadRegisterDTO>
{
    public RegisterDTO RegisterDTO { get; set; }
}
