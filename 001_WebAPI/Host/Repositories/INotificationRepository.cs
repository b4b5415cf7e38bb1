/*
 * Contract for per-user notifications: finding a customer by Id, and finding, adding or deleting
 * the UserNotificationEntity that links one user to one notification.
 */
using Diligent.WebAPI.Data.Entities;

namespace Diligent.WebAPI.Host.Repositories;

public interface INotificationRepository
{
    Task<ApplicationUser> GetCustomer(string customerId);

    Task<UserNotificationEntity> GetUserNotification(int notificationId, ApplicationUser customer);

    Task<UserNotificationEntity> AddUserNotification(ApplicationUser receiver, NotificationEntity notification);

    Task DeleteUserNotification(UserNotificationEntity userNotification);
}
