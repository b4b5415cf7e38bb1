/*
 * Stores a new join request built from the command's fields and returns it with its database id.
 */
using Diligent.WebAPI.Data;
using Diligent.WebAPI.Host.Mediator.Request.Commands;
using MediatR;
using RequestEntity = Diligent.WebAPI.Data.Entities.Request;

namespace Diligent.WebAPI.Host.Mediator.Request.Handlers;

public class CreateRequestHandler : IRequestHandler<CreateRequestCommand, RequestEntity>
{
    private readonly DiligentContext _context;

    public CreateRequestHandler(DiligentContext context)
    {
        _context = context;
    }

    public async Task<RequestEntity> Handle(CreateRequestCommand request, CancellationToken cancellationToken)
    {
        // Id is left unset so the database assigns it; in a new, empty database the first request
        // gets 1.
        var customerRequest = new RequestEntity
        {
            RoomId = request.RoomId,
            SenderId = request.SenderId,
            Text = request.Text,
            Timestamp = request.Timestamp
        };
        _context.Requests.Add(customerRequest);
        // After the save, the tracked entity holds the assigned Id.
        await _context.SaveChangesAsync(cancellationToken);
        // The same entity that was added is returned, now with its Id.
        return customerRequest;
    }
}
