/*
 * Answers the query for an admin's rooms that have requests. Rooms are kept when their AdminId
 * equals the query's AdminId and at least one Request row carries the room's Id.
 */
using Diligent.WebAPI.Data.Entities;
using Diligent.WebAPI.Data;
using Diligent.WebAPI.Host.Mediator.Rooms.Queries;
using MediatR;
using Microsoft.EntityFrameworkCore;

namespace Diligent.WebAPI.Host.Mediator.Rooms.Handlers;

public class GetRoomsForWhichRequestExistHandler : IRequestHandler<GetRoomsForWhichRequestExistQuery, List<Room>>
{
    private readonly DiligentContext _context;

    public GetRoomsForWhichRequestExistHandler(DiligentContext context)
    {
        _context = context;
    }

    public async Task<List<Room>> Handle(GetRoomsForWhichRequestExistQuery request, CancellationToken cancellationToken)
    {
        // The Any over _context.Requests is part of the same LINQ query, so it is checked in the
        // database rather than by loading requests first.
        return await _context.Rooms
            .Where(room => room.AdminId == request.AdminId && _context.Requests.Any(customerRequest => customerRequest.RoomId == room.Id))
            .ToListAsync(cancellationToken);
    }
}
