/*
 * Login input: Email finds the customer, Password is checked against it.
 */
namespace Diligent.WebAPI.Host.DTOs.Customer;

public class LoginDTO
{
    public string Email { get; set; }

    public string Password { get; set; }
}
