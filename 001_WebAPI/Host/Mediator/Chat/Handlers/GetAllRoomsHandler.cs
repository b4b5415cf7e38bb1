/*
 * Returns every room in the database through MediatR.
 */
using Diligent.WebAPI.Data.Entities;
using Diligent.WebAPI.Data;
using Diligent.WebAPI.Host.Mediator.Rooms.Queries;
using MediatR;
using Microsoft.EntityFrameworkCore;

namespace Diligent.WebAPI.Host.Mediator.Chat.Handlers;

public class GetAllRoomsHandler : IRequestHandler<GetAllRoomsQuery, List<Room>>
{
    private readonly DiligentContext _context;

    public GetAllRoomsHandler(DiligentContext context)
    {
        _context = context;
    }

    public async Task<List<Room>> Handle(GetAllRoomsQuery request, CancellationToken cancellationToken)
    {
        // No Include is used, so each room's Members, Messages and Customers are not loaded by
        // this query.
        return await _context.Rooms.ToListAsync(cancellationToken);
    }
}
