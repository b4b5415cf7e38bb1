/*
 * Loads the receiver by ReceiverId and finds its notification for the room. It then raises that
 * notification's count or adds a new one, and hands the whole customer to the service to save. An
 * unknown receiver throws NotFoundException.
 */
using Diligent.WebAPI.Business.Interfaces;
using Diligent.WebAPI.Data.Entities;
using Diligent.WebAPI.Host.Exceptions;
using Diligent.WebAPI.Host.Mediator.Notifications.Commands;
using MediatR;

namespace Diligent.WebAPI.Host.Mediator.Notifications.Handlers;

public class AddNotificationHandler : IRequestHandler<AddNotificationCommand>
{
    private readonly ICustomerService _customerService;

    public AddNotificationHandler(ICustomerService customerService)
    {
        _customerService = customerService;
    }

    /// <summary>
    /// The receiver's notification for the room counts one more, or starts at 1.
    /// </summary>
    public async Task Handle(AddNotificationCommand request, CancellationToken cancellationToken)
    {
        var notificationSaveDTO = request.NotificationSaveDTO;
        var customer = await _customerService.GetCustomerById(notificationSaveDTO.ReceiverId)
            ?? throw new NotFoundException("Customer not found.");
        // If several notifications share the room, only the first one found is incremented.
        var notification = customer.Notifications.FirstOrDefault(n => n.RoomId == notificationSaveDTO.RoomId);
        if (notification == null)
            customer.Notifications.Add(new Notification { RoomId = notificationSaveDTO.RoomId, Count = 1 });
        else
            notification.Count++;
        // Both branches change only the loaded customer, so this call is what persists the new
        // entry or the raised count.
        await _customerService.AddNotification(customer);
    }
}
