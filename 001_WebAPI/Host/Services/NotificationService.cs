/*
 * Implements INotificationService, which declares nothing; the class has no members.
 */
namespace Diligent.WebAPI.Host.Services;

public class NotificationService : INotificationService
{
}
