/*
 * Body input for a new Request: the room and the sender, each by Id and name.
 */
namespace Diligent.WebAPI.Host.DTOs.Request;

public class RequestCreateDTO
{
    public string RoomId { get; set; }

    public string RoomName { get; set; }

    public string SenderId { get; set; }

    public string SenderUsername { get; set; }
}
