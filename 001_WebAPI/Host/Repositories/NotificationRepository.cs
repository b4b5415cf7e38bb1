/*
 * Keeps the links between users and notifications in DiligentContext. Customers are found by
 * primary key, and a link is looked up by notification Id together with user Id. Adding or
 * deleting a link saves the context straight away, so each call is its own write.
 */
using Diligent.WebAPI.Data;
using Diligent.WebAPI.Data.Entities;
using Microsoft.EntityFrameworkCore;

namespace Diligent.WebAPI.Host.Repositories;

public class NotificationRepository : INotificationRepository
{
    private readonly DiligentContext _context;

    public NotificationRepository(DiligentContext context)
    {
        _context = context;
    }

    public async Task<ApplicationUser> GetCustomer(string customerId)
    {
        // FindAsync looks at entities this context already tracks before querying, and yields null
        // when no user has that key.
        return await _context.Users.FindAsync(customerId);
    }

    public async Task<UserNotificationEntity> GetUserNotification(int notificationId, ApplicationUser customer)
    {
        return await _context.UserNotifications
            .FirstOrDefaultAsync(n => n.NotificationId == notificationId && n.UserId == customer.Id);
    }

    public async Task<UserNotificationEntity> AddUserNotification(ApplicationUser receiver, NotificationEntity notification)
    {
        var userNotification = new UserNotificationEntity { UserId = receiver.Id, Notification = notification };
        _context.UserNotifications.Add(userNotification);
        // Saving before returning means the returned entity already carries any key the database
        // generated.
        await _context.SaveChangesAsync();
        return userNotification;
    }

    public async Task DeleteUserNotification(UserNotificationEntity userNotification)
    {
        _context.UserNotifications.Remove(userNotification);
        await _context.SaveChangesAsync();
    }
}
