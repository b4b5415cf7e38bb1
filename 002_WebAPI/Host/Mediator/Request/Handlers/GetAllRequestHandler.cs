/*
 * Answers GetAllRequestsQuery with every Request the repository returns, unfiltered and unmapped,
 * so callers receive the entities themselves.
 */
using Diligent.WebAPI.Business.Interfaces;
using Diligent.WebAPI.Host.Mediator.Request.Queries;
using MediatR;
using RequestEntity = Diligent.WebAPI.Data.Entities.Request;

namespace Diligent.WebAPI.Host.Mediator.Request.Handlers;

public class GetAllRequestHandler : IRequestHandler<GetAllRequestsQuery, List<RequestEntity>>
{
    private readonly IRequestRepository _requestRepository;

    public GetAllRequestHandler(IRequestRepository requestRepository)
    {
        _requestRepository = requestRepository;
    }

    public async Task<List<RequestEntity>> Handle(GetAllRequestsQuery request, CancellationToken cancellationToken)
    {
        // No paging or filtering is applied here; the repository's list is passed through as is.
        return await _requestRepository.GetAsync();
    }
}
