/*
 * Query-string input naming the user and room of the notification to delete.
 */
namespace Diligent.WebAPI.Host.DTOs.Notification;

public class NotificationDeleteDTO
{
    public string UserId { get; set; }

    public string RoomId { get; set; }
}
