using MediatR;

namespace Diligent.WebAPI.Host.Mediator.Notifications.Commands;

/// <summary>
/// Names one notification of one customer to delete; it returns no value.
/// </summary>
public record DeleteNotificationCommand(int NotificationId, string CustomerId) : IRequest;
