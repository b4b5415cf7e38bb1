/*
 * MediatR request naming the user and room whose notification is deleted.
 */
using Diligent.WebAPI.Host.DTOs.Notification;
using MediatR;

namespace Diligent.WebAPI.Host.Mediator.Notifications.Commands;

public record DeleteNotificationCommand(NotificationDeleteDTO NotificationDeleteDTO) : IRequest;
