/*
 * Finds one join request by its id given as text, or throws NotFoundException.
 */
using Diligent.WebAPI.Data;
using Diligent.WebAPI.Host.Mediator.Request.Handlers.Base.Exceptions;
using Diligent.WebAPI.Host.Mediator.Request.Queries;
using MediatR;
using Microsoft.EntityFrameworkCore;
using RequestEntity = Diligent.WebAPI.Data.Entities.Request;

namespace Diligent.WebAPI.Host.Mediator.Request.Handlers;

public class GetRequestHandler : IRequestHandler<GetRequestQuery, RequestEntity>
{
    private readonly DiligentContext _context;

    public GetRequestHandler(DiligentContext context)
    {
        _context = context;
    }

    public async Task<RequestEntity> Handle(GetRequestQuery request, CancellationToken cancellationToken)
    {
        // The int Id is compared as text: "7" matches Id 7, but "07" or " 7" does not, and a null
        // id matches nothing.
        return await _context.Requests.FirstOrDefaultAsync(customerRequest => customerRequest.Id.ToString() == request.Id, cancellationToken)
            ?? throw new NotFoundException("Request not found.");
    }
}
