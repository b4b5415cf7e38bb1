/*
 * Notification text that UserNotificationEntity links to one user.
 */
namespace Diligent.WebAPI.Data.Entities;

public class NotificationEntity
{
    public int Id { get; set; }

    public string Text { get; set; }
}
