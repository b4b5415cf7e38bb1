using System.Security.Claims;
using Diligent.WebAPI.Host.DTOs.Customer;

namespace Diligent.WebAPI.Host.Mediator.Authentication.Commands;

/// <summary>
/// Checks login credentials, giving true only when they match a stored customer.
/// </summary>
public interface IValidateCustomerCommand
{
    Task<bool> Execute(ClaimsPrincipal user, LoginDTO loginDTO);
}
