/*
 * Contract for checking a username and password and for issuing a token string.
 */
namespace Diligent.WebAPI.Business.Interfaces;

public interface IAuthenticationService
{
    Task<bool> ValidateCustomer(string username, string password);

    Task<string> GenerateToken();
}
