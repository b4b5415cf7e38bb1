/*
 * Login input: the username and password checked by the login handler.
 */
namespace Diligent.WebAPI.Host.DTOs.Customer;

public class CustomerLoginDTO
{
    public string Username { get; set; }

    public string Password { get; set; }
}
