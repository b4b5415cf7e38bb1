/*
 * Rejects a customer request by deleting it. The request is fetched through GetRequestHandler
 * using the command's RequestId, removed from Requests and saved, and its Id is returned as a
 * string.
 */
using Diligent.WebAPI.Data;
using Diligent.WebAPI.Host.Mediator.Request.Commands;
using Diligent.WebAPI.Host.Mediator.Request.Queries;
using MediatR;

namespace Diligent.WebAPI.Host.Mediator.Request.Handlers;

public class RejectCustomerRequestHandler : IRequestHandler<RejectCustomerRequestCommand, string>
{
    private readonly GetRequestHandler _getRequestHandler;
    private readonly DiligentContext _context;

    public RejectCustomerRequestHandler(GetRequestHandler getRequestHandler, DiligentContext context)
    {
        _getRequestHandler = getRequestHandler;
        _context = context;
    }

    public async Task<string> Handle(RejectCustomerRequestCommand request, CancellationToken cancellationToken)
    {
        var customerRequest = await _getRequestHandler.Handle(new GetRequestQuery { Id = request.RequestId }, cancellationToken);
        // Remove only marks the entity for deletion; nothing reaches the database until
        // SaveChangesAsync on the next line.
        _context.Requests.Remove(customerRequest);
        await _context.SaveChangesAsync(cancellationToken);
        return customerRequest.Id.ToString();
    }
}
