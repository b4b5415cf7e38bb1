/*
 * A chat room, found by admin and chat room name, or by Name.
 */
namespace Diligent.WebAPI.Data.Entities;

public class Room
{
    public string Id { get; set; }

    public string Name { get; set; }

    public string AdminId { get; set; }

    public string ChatRoomName { get; set; }

    public string ConnectionId { get; set; }

    public string ProfilePicture { get; set; }

    public bool EnterAllowed { get; set; }

    /// <summary>
    /// Loaded only when a query includes them; the filtered-messages query loads only matching
    /// messages.
    /// </summary>
    public List<Member> Members { get; set; }

    public List<Message> Messages { get; set; }

    public List<ApplicationUser> Customers { get; set; }
}
