/*
 * Asks to remove the customer CustomerId from the room RoomId.
 */
using MediatR;

namespace Diligent.WebAPI.Host.Mediator.Rooms.Commands;

public record RemoveUserFromGroupCommand(string RoomId, string CustomerId) : IRequest<Unit>;
