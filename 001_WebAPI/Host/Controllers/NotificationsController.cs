/*
 * Adds and deletes per-user notifications by sending MediatR commands. Both handlers throw
 * NotFoundException when the customer or the notification is not found.
 */
using Diligent.WebAPI.Data.Entities;
using Diligent.WebAPI.Host.Mediator.Notifications.Commands;
using MediatR;
using Microsoft.AspNetCore.Mvc;

namespace Diligent.WebAPI.Host.Controllers;

[ApiController]
[Route("api/[controller]")]
public class NotificationsController : ControllerBase
{
    private readonly IMediator _mediator;

    public NotificationsController(IMediator mediator)
    {
        _mediator = mediator;
    }

    [HttpPost("{receiverId}")]
    public async Task<UserNotificationEntity> Add(string receiverId, NotificationEntity notification, CancellationToken cancellationToken)
    {
        // The token travels inside the command and is also passed to Send, which uses it for the
        // dispatch.
        return await _mediator.Send(new AddNotificationCommand(receiverId, notification, cancellationToken), cancellationToken);
    }

    /// <summary>
    /// The int constraint keeps a non-numeric notificationId from matching this route at all.
    /// </summary>
    [HttpDelete("{customerId}/{notificationId:int}")]
    public async Task<IActionResult> Delete(string customerId, int notificationId)
    {
        await _mediator.Send(new DeleteNotificationCommand(notificationId, customerId));
        // NoContent is reached only if the handler found and deleted the notification.
        return NoContent();
    }
}
