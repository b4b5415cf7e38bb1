/*
 * Registration input mapped to a user; Password goes to CreateAsync.
 */
namespace Diligent.WebAPI.Host.DTOs.Customer;

public class RegisterDTO
{
    public string Email { get; set; }

    public string UserName { get; set; }

    public string Password { get; set; }
}
