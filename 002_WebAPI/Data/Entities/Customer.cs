/*
 * Identity user keyed by Guid, adding first and last names, a notification list and a list of role
 * Guids.
 */
using Microsoft.AspNetCore.Identity;

namespace Diligent.WebAPI.Data.Entities;

public class Customer : IdentityUser<Guid>
{
    public string FirstName { get; set; }

    public string LastName { get; set; }

    public List<Notification> Notifications { get; set; } = new();

    public List<Guid> Roles { get; set; } = new();
}
