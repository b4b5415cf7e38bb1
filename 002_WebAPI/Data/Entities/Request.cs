namespace Diligent.WebAPI.Data.Entities;

/// <summary>
/// A customer's request to join a room.
/// </summary>
public class Request
{
    public string Id { get; set; }

    public string RoomId { get; set; }

    public string RoomName { get; set; }

    public string SenderId { get; set; }

    public string SenderUsername { get; set; }

    public DateTime CreatedAtUtc { get; set; }
}
