/*
 * Attaches a notification to a receiving user. The receiver is looked up through CustomerService,
 * and a missing receiver throws NotFoundException. The repository then stores the link and returns
 * the new user notification.
 */
using Diligent.WebAPI.Data.Entities;
using Diligent.WebAPI.Host.Mediator.Notifications.Commands;
using Diligent.WebAPI.Host.Mediator.Request.Handlers.Base.Exceptions;
using Diligent.WebAPI.Host.Repositories;
using Diligent.WebAPI.Host.Services;
using MediatR;

namespace Diligent.WebAPI.Host.Mediator.Notifications.Handlers;

public class AddNotificationHandler : IRequestHandler<AddNotificationCommand, UserNotificationEntity>
{
    private readonly CustomerService _customerService;
    private readonly INotificationRepository _notificationRepository;

    public AddNotificationHandler(CustomerService customerService, INotificationRepository notificationRepository)
    {
        _customerService = customerService;
        _notificationRepository = notificationRepository;
    }

    public async Task<UserNotificationEntity> Handle(AddNotificationCommand request, CancellationToken cancellationToken)
    {
        // The null-coalescing throw keeps a null receiver from reaching the repository.
        var receiver = await _customerService.GetCustomer(request.ReceiverId)
            ?? throw new NotFoundException("Receiver not found!");
        // The repository gets the found user object, not the raw id.
        return await _notificationRepository.AddUserNotification(receiver, request.Notification);
    }
}
