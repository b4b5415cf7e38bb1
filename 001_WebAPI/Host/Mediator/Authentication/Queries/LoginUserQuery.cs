/*
 * MediatR query carrying login credentials and the caller's principal, answered with the e-mail
 * view.
 */
using System.Security.Claims;
using Diligent.WebAPI.Host.DTOs.Customer;
using MediatR;

namespace Diligent.WebAPI.Host.Mediator.Authentication.Queries;

public class LoginUserQuery : IRequest<CustomerReadDTO>
{
    public LoginDTO LoginDTO { get; set; }

    public ClaimsPrincipal ClaimsPrincipal { get; set; }
}
