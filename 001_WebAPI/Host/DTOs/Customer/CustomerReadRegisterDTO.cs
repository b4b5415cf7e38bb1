/*
 * The public view of a user: id, e-mail and user name.
 */
namespace Diligent.WebAPI.Host.DTOs.Customer;

public class CustomerReadRegisterDTO
{
    public string Id { get; set; }

    public string Email { get; set; }

    public string UserName { get; set; }
}
