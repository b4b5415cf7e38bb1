/*
 * Searches rooms by name for an existing user. An unknown user id ends in NotFoundException before
 * any room is read.
 */
using Diligent.WebAPI.Data.Entities;
using Diligent.WebAPI.Data;
using Diligent.WebAPI.Host.Mediator.Request.Handlers.Base.Exceptions;
using Diligent.WebAPI.Host.Mediator.Rooms.Queries;
using MediatR;
using Microsoft.EntityFrameworkCore;

namespace Diligent.WebAPI.Host.Mediator.Chat.Handlers;

public class SearchRoomsHandler : IRequestHandler<SearchRoomsQuery, List<Room>>
{
    private readonly DiligentContext _context;

    public SearchRoomsHandler(DiligentContext context)
    {
        _context = context;
    }

    public async Task<List<Room>> Handle(SearchRoomsQuery request, CancellationToken cancellationToken)
    {
        // The user must exist by primary key; the user does not change which rooms match.
        if (await _context.Users.FindAsync(new object[] { request.UserId }, cancellationToken) == null)
            throw new NotFoundException("User not found.");
        // Substring match on Name: "dev" matches both "devops" and "webdev".
        return await _context.Rooms.Where(room => room.Name.Contains(request.SearchQuery)).ToListAsync(cancellationToken);
    }
}
