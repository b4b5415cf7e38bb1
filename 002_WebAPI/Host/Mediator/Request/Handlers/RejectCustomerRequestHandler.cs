/*
 * Rejects a customer's request to a room by deleting it. The repository finds the request by
 * customer and room and removes it, and its Id is returned; no match throws NotFoundException.
 */
using Diligent.WebAPI.Business.Interfaces;
using Diligent.WebAPI.Host.Exceptions;
using Diligent.WebAPI.Host.Mediator.Request.Commands;
using MediatR;

namespace Diligent.WebAPI.Host.Mediator.Request.Handlers;

public class RejectCustomerRequestHandler : IRequestHandler<RejectCustomerRequestCommand, string>
{
    private readonly IRequestRepository _requestRepository;

    public RejectCustomerRequestHandler(IRequestRepository requestRepository)
    {
        _requestRepository = requestRepository;
    }

    public async Task<string> Handle(RejectCustomerRequestCommand request, CancellationToken cancellationToken)
    {
        var customerRequest = await _requestRepository.FindRequestAsync(request.CustomerId, request.RoomId)
            ?? throw new NotFoundException("Request not found.");
        await _requestRepository.RemoveAsync(customerRequest);
        // The Id is read from the object already loaded, so it is still available after the
        // removal.
        return customerRequest.Id;
    }
}
