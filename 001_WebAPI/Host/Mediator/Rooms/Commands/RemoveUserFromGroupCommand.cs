/*
 * MediatR command with no result value, carrying a user Id and a room Id.
 */
using MediatR;

namespace Diligent.WebAPI.Host.Mediator.Rooms.Commands;

public class RemoveUserFromGroupCommand : IRequest
{
    public string UserId { get; set; }

    public string RoomId { get; set; }
}
