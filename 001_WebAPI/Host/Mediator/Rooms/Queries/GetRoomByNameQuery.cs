/*
 * MediatR query for a single Room, given an admin Id and a chat room name.
 */
using Diligent.WebAPI.Data.Entities;
using MediatR;

namespace Diligent.WebAPI.Host.Mediator.Rooms.Queries;

public class GetRoomByNameQuery : IRequest<Room>
{
    public string AdminId { get; set; }

    public string ChatRoomName { get; set; }
}
