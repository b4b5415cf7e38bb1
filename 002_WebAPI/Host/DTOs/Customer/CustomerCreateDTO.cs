/*
 * Registration input. The password is not mapped onto Customer; the handler passes it to
 * CreateAsync separately.
 */
namespace Diligent.WebAPI.Host.DTOs.Customer;

public class CustomerCreateDTO
{
    public string FirstName { get; set; }

    public string LastName { get; set; }

    public string Email { get; set; }

    public string Username { get; set; }

    public string Password { get; set; }
}
