/*
 * A request sender's Id and username, as listed for one room.
 */
namespace Diligent.WebAPI.Host.DTOs.Request;

public class RequestSenderDTO
{
    public string SenderId { get; set; }

    public string SenderUsername { get; set; }
}
