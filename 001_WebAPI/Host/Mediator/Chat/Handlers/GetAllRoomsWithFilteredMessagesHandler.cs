/*
 * Lets a room admin find every room whose messages contain a search text. The rights check runs
 * first. The query then keeps only matching rooms and loads only their matching messages.
 */
using Diligent.WebAPI.Data.Entities;
using Diligent.WebAPI.Data;
using Diligent.WebAPI.Host.Mediator.Rooms.Queries;
using MediatR;
using Microsoft.EntityFrameworkCore;

namespace Diligent.WebAPI.Host.Mediator.Chat.Handlers;

public class GetAllRoomsWithFilteredMessagesHandler : IRequestHandler<GetAllRoomsWithFilteredMessagesQuery, List<Room>>
{
    private readonly DiligentContext _context;

    public GetAllRoomsWithFilteredMessagesHandler(DiligentContext context)
    {
        _context = context;
    }

    public async Task<List<Room>> Handle(GetAllRoomsWithFilteredMessagesQuery request, CancellationToken cancellationToken)
    {
        // Only the admin of a room may search all rooms, and that is known before any room is read.
        if (request.AdminId == null || !await _context.Rooms.AnyAsync(room => room.AdminId == request.AdminId, cancellationToken))
            throw new UnauthorizedAccessException("Insufficient rights to request all rooms with messages.");
        // The filtered Include and the Where use the same test. For search "hi", a room with "hi
        // there" and "bye" returns with "hi there" only, and a room with only "bye" is left out.
        return await _context.Rooms
            .Include(room => room.Messages.Where(message => message.Text.Contains(request.SearchQuery)))
            .Where(room => room.Messages.Any(message => message.Text.Contains(request.SearchQuery)))
            .ToListAsync(cancellationToken);
    }
}
