/*
 * Customer data returned after register or login. Token and Roles do not come from the Customer
 * mapping; the handlers fill them in afterwards.
 */
namespace Diligent.WebAPI.Host.DTOs.Customer;

public class CustomerReadDTO
{
    public string Id { get; set; }

    public string FirstName { get; set; }

    public string LastName { get; set; }

    public string Email { get; set; }

    public string Username { get; set; }

    public List<Data.Entities.Notification> Notifications { get; set; }

    public string Token { get; set; }

    public IList<string> Roles { get; set; }
}
