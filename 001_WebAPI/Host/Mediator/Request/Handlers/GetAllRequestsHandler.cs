/*
 * Returns all join requests in the database, for every room and sender.
 */
using Diligent.WebAPI.Data;
using Diligent.WebAPI.Host.Mediator.Request.Queries;
using MediatR;
using Microsoft.EntityFrameworkCore;
using RequestEntity = Diligent.WebAPI.Data.Entities.Request;

namespace Diligent.WebAPI.Host.Mediator.Request.Handlers;

public class GetAllRequestsHandler : IRequestHandler<GetAllRequestsQuery, List<RequestEntity>>
{
    private readonly DiligentContext _context;

    public GetAllRequestsHandler(DiligentContext context)
    {
        _context = context;
    }

    public async Task<List<RequestEntity>> Handle(GetAllRequestsQuery request, CancellationToken cancellationToken)
    {
        // No filter or ordering is applied, so the order is whatever the database gives.
        return await _context.Requests.ToListAsync(cancellationToken);
    }
}
