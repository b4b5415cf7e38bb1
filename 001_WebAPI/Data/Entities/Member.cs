/*
 * Links one user to one room under an alias used in chat.
 */
namespace Diligent.WebAPI.Data.Entities;

public class Member
{
    public string UserId { get; set; }

    public string RoomId { get; set; }

    public string MemberAlias { get; set; }
}
