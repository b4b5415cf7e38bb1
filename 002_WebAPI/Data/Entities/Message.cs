/*
 * One chat message: its content, the sender's Id and name, and its UTC creation time.
 */
namespace Diligent.WebAPI.Data.Entities;

public class Message
{
    public string Id { get; set; }

    public string Content { get; set; }

    public string SenderId { get; set; }

    public string Username { get; set; }

    public DateTime CreatedAtUtc { get; set; }
}
