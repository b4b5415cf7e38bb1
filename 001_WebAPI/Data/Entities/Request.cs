namespace Diligent.WebAPI.Data.Entities;

/// <summary>
/// A request to join a room, which the room's admin accepts or rejects.
/// </summary>
public class Request
{
    public int Id { get; set; }

    public string RoomId { get; set; }

    public string SenderId { get; set; }

    public string Text { get; set; }

    public DateTime Timestamp { get; set; }
}
