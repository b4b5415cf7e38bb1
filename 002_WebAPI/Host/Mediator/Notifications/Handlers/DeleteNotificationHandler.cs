/*
 * Deletes the notification a user has for one room. It loads the customer by UserId, finds the
 * notification whose RoomId matches, and passes both to the service. An unknown user, or a user
 * with no notification for that room, throws NotFoundException, so the service is never called.
 */
using Diligent.WebAPI.Business.Interfaces;
using Diligent.WebAPI.Host.Exceptions;
using Diligent.WebAPI.Host.Mediator.Notifications.Commands;
using MediatR;

namespace Diligent.WebAPI.Host.Mediator.Notifications.Handlers;

public class DeleteNotificationHandler : IRequestHandler<DeleteNotificationCommand>
{
    private readonly ICustomerService _customerService;

    public DeleteNotificationHandler(ICustomerService customerService)
    {
        _customerService = customerService;
    }

    public async Task Handle(DeleteNotificationCommand request, CancellationToken cancellationToken)
    {
        var notificationDeleteDTO = request.NotificationDeleteDTO;
        var customer = await _customerService.GetCustomerById(notificationDeleteDTO.UserId)
            ?? throw new NotFoundException("Customer not found.");
        // If several notifications share the room, only the first one found is deleted.
        var notification = customer.Notifications.FirstOrDefault(n => n.RoomId == notificationDeleteDTO.RoomId)
            ?? throw new NotFoundException("Notification not found.");
        await _customerService.DeleteNotification(customer, notification);
    }
}
