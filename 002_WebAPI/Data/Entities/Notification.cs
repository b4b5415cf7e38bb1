/*
 * A room Id with a count, kept in a customer's JSON notification list.
 */
namespace Diligent.WebAPI.Data.Entities;

public class Notification
{
    public string RoomId { get; set; }

    public int Count { get; set; }
}
