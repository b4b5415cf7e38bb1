using Diligent.WebAPI.Data.Entities;
using MediatR;

namespace Diligent.WebAPI.Host.Mediator.Notifications.Commands;

/// <summary>
/// Carries the receiver id, the notification and the request's cancellation token to the add
/// handler.
/// </summary>
public record AddNotificationCommand(string ReceiverId, NotificationEntity Notification, CancellationToken CancellationToken)
    : IRequest<UserNotificationEntity>;
