/*
 * Service contract that declares no members.
 */
namespace Diligent.WebAPI.Host.Services;

public interface INotificationService
{
}
