/*
 * API controller for api/Notifications. POST takes a NotificationSaveDTO from the body, and DELETE
 * binds a NotificationDeleteDTO from the query string. Each sends a MediatR command and answers
 * 204 No Content once the handler completes.
 */
using Diligent.WebAPI.Host.DTOs.Notification;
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

    [HttpPost]
    public async Task<IActionResult> Add(NotificationSaveDTO notificationSaveDTO)
    {
        await _mediator.Send(new AddNotificationCommand(notificationSaveDTO));
        return NoContent();
    }

    [HttpDelete]
    public async Task<IActionResult> Delete([FromQuery] NotificationDeleteDTO notificationDeleteDTO)
    {
        await _mediator.Send(new DeleteNotificationCommand(notificationDeleteDTO));
        return NoContent();
    }
}
