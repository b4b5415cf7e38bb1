/*
 * Removes one customer from one room and saves the room. A missing room or a missing customer
 * throws NotFoundException before anything is written.
 */
using Diligent.WebAPI.Business.Interfaces;
using Diligent.WebAPI.Host.Exceptions;
using Diligent.WebAPI.Host.Mediator.Rooms.Commands;
using MediatR;

namespace Diligent.WebAPI.Host.Mediator.Chat.Handlers;

public class RemoveUserFromGroupHandler : IRequestHandler<RemoveUserFromGroupCommand, Unit>
{
    private readonly IRoomRepository _roomRepository;

    public RemoveUserFromGroupHandler(IRoomRepository roomRepository)
    {
        _roomRepository = roomRepository;
    }

    public async Task<Unit> Handle(RemoveUserFromGroupCommand request, CancellationToken cancellationToken)
    {
        // The room is matched by Id here, on the full list the repository returns.
        var rooms = await _roomRepository.GetAsync();
        var room = rooms.FirstOrDefault(room => room.Id == request.RoomId)
            ?? throw new NotFoundException("Room not found.");
        var customer = room.Customers.FirstOrDefault(customer => customer.CustomerId == request.CustomerId)
            ?? throw new NotFoundException("Customer not found in the room.");
        room.Customers.Remove(customer);
        // The removal exists only on the loaded room until UpdateAsync persists it.
        await _roomRepository.UpdateAsync(room);
        return Unit.Value;
    }
}
