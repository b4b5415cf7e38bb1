/*
 * A chat message in a room, searched by its Text.
 */
namespace Diligent.WebAPI.Data.Entities;

public class Message
{
    public int Id { get; set; }

    public string Text { get; set; }
}
