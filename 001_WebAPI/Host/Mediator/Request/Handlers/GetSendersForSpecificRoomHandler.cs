/*
 * Lists the users who have at least one request for a given room.
 */
using Diligent.WebAPI.Data.Entities;
using Diligent.WebAPI.Data;
using Diligent.WebAPI.Host.Mediator.Request.Queries;
using MediatR;
using Microsoft.EntityFrameworkCore;

namespace Diligent.WebAPI.Host.Mediator.Request.Handlers;

public class GetSendersForSpecificRoomHandler : IRequestHandler<GetSendersForSpecificRoomQuery, List<ApplicationUser>>
{
    private readonly DiligentContext _context;

    public GetSendersForSpecificRoomHandler(DiligentContext context)
    {
        _context = context;
    }

    public async Task<List<ApplicationUser>> Handle(GetSendersForSpecificRoomQuery request, CancellationToken cancellationToken)
    {
        // The filter runs on users with a request subquery, so a user with three requests for the
        // room appears once.
        return await _context.Users
            .Where(user => _context.Requests.Any(customerRequest => customerRequest.RoomId == request.RoomId && customerRequest.SenderId == user.Id))
            .ToListAsync(cancellationToken);
    }
}
