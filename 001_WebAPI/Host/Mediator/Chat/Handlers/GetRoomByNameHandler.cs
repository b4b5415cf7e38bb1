/*
 * Looks up one room by its admin and chat room name, throwing NotFoundException when none matches.
 */
using Diligent.WebAPI.Data.Entities;
using Diligent.WebAPI.Data;
using Diligent.WebAPI.Host.Mediator.Request.Handlers.Base.Exceptions;
using Diligent.WebAPI.Host.Mediator.Rooms.Queries;
using MediatR;
using Microsoft.EntityFrameworkCore;

namespace Diligent.WebAPI.Host.Mediator.Chat.Handlers;

public class GetRoomByNameHandler : IRequestHandler<GetRoomByNameQuery, Room>
{
    private readonly DiligentContext _context;

    public GetRoomByNameHandler(DiligentContext context)
    {
        _context = context;
    }

    public async Task<Room> Handle(GetRoomByNameQuery request, CancellationToken cancellationToken)
    {
        // The same chat room name under two admins gives two rooms. If several rooms match both
        // values, one is returned with no defined order.
        return await _context.Rooms.FirstOrDefaultAsync(
                room => room.AdminId == request.AdminId && room.ChatRoomName == request.ChatRoomName, cancellationToken)
            ?? throw new NotFoundException("Room not found.");
    }
}
