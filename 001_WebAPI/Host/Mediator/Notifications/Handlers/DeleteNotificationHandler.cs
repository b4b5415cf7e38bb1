/*
 * Deletes one notification of a customer. It looks up the customer, then that customer's
 * notification, and deletes it through the repository. Each missing piece throws NotFoundException
 * with its own message.
 */
using Diligent.WebAPI.Host.Mediator.Notifications.Commands;
using Diligent.WebAPI.Host.Mediator.Request.Handlers.Base.Exceptions;
using Diligent.WebAPI.Host.Repositories;
using MediatR;

namespace Diligent.WebAPI.Host.Mediator.Notifications.Handlers;

public class DeleteNotificationHandler : IRequestHandler<DeleteNotificationCommand>
{
    private readonly INotificationRepository _notificationRepository;

    public DeleteNotificationHandler(INotificationRepository notificationRepository)
    {
        _notificationRepository = notificationRepository;
    }

    public async Task Handle(DeleteNotificationCommand request, CancellationToken cancellationToken)
    {
        // The customer check comes first, so an unknown customer reports that even when the
        // notification id is also wrong.
        var customer = await _notificationRepository.GetCustomer(request.CustomerId)
            ?? throw new NotFoundException("Customer not found!");
        // The lookup takes the customer found above, not the raw id.
        var userNotification = await _notificationRepository.GetUserNotification(request.NotificationId, customer)
            ?? throw new NotFoundException("Notification not found!");
        await _notificationRepository.DeleteUserNotification(userNotification);
    }
}
