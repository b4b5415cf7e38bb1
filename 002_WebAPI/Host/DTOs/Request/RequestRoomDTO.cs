/*
 * A room's Id and name, as listed for rooms that have requests.
 */
namespace Diligent.WebAPI.Host.DTOs.Request;

public class RequestRoomDTO
{
    public string Id { get; set; }

    public string Name { get; set; }
}
