namespace Diligent.WebAPI.Data.Entities;

/// <summary>
/// A SignalR connection of a member (About holds the member's alias) in a chat room.
/// </summary>
public class UserConnection
{
    public string Connection { get; set; }

    public string About { get; set; }

    public string ChatRoom { get; set; }
}
