namespace Diligent.WebAPI.Data.Entities;

/// <summary>
/// A notification as it is delivered to one user.
/// </summary>
public class UserNotificationEntity
{
    public int Id { get; set; }

    public string UserId { get; set; }

    public int NotificationId { get; set; }

    public NotificationEntity Notification { get; set; }
}
