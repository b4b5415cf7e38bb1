using Diligent.WebAPI.Business.Interfaces;
using Diligent.WebAPI.Data.Entities;
using Diligent.WebAPI.Host.Mediator.Rooms.Queries;
using MediatR;

namespace Diligent.WebAPI.Host.Mediator.Chat.Handlers;

public class GetAllRoomsWithFilteredMessagesHandler : IRequestHandler<GetAllRoomsWithFilteredMessagesQuery, List<Room>>
{
    private readonly IRoomRepository _roomRepository;

    public GetAllRoomsWithFilteredMessagesHandler(IRoomRepository roomRepository)
    {
        _roomRepository = roomRepository;
    }

    /// <summary>
    /// Every room, as a copy that keeps only the messages created after the customer entered it:
    /// none for a room the customer is not in.
    /// </summary>
    public async Task<List<Room>> Handle(GetAllRoomsWithFilteredMessagesQuery request, CancellationToken cancellationToken)
    {
        var rooms = await _roomRepository.GetAsync();
        return rooms.Select(room =>
        {
            var enteredAt = room.Customers.FirstOrDefault(customer => customer.CustomerId == request.CustomerId)?.DateOfEnteringRoom;
            return new Room
            {
                Id = room.Id,
                Name = room.Name,
                CreatedBy = room.CreatedBy,
                CreatedAtUtc = room.CreatedAtUtc,
                IsOneToOne = room.IsOneToOne,
                Customers = room.Customers,
                Messages = room.Messages.Where(message => message.CreatedAtUtc > enteredAt).ToList()
            };
        }).ToList();
    }
}
