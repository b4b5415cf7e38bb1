/*
 * A login user that also carries a creation date and a picture.
 */
using Microsoft.AspNetCore.Identity;

namespace Diligent.WebAPI.Data.Entities;

public class ApplicationUser : IdentityUser
{
    public DateTime CreationDate { get; set; }

    public string ProfilePicture { get; set; }
}
