/*
 * Returns the requests sent for one room, mapped to RequestSenderDTO. It loads every request,
 * keeps those whose RoomId equals the query's RoomId, and maps them.
 */
using AutoMapper;
using Diligent.WebAPI.Business.Interfaces;
using Diligent.WebAPI.Host.DTOs.Request;
using Diligent.WebAPI.Host.Mediator.Request.Queries;
using MediatR;

namespace Diligent.WebAPI.Host.Mediator.Request.Handlers;

public class GetSendersForSpecificRoomHandler : IRequestHandler<GetSendersForSpecificRequestRoomQuery, List<RequestSenderDTO>>
{
    private readonly IRequestRepository _requestRepository;
    private readonly IMapper _mapper;

    public GetSendersForSpecificRoomHandler(IRequestRepository requestRepository, IMapper mapper)
    {
        _requestRepository = requestRepository;
        _mapper = mapper;
    }

    public async Task<List<RequestSenderDTO>> Handle(GetSendersForSpecificRequestRoomQuery request, CancellationToken cancellationToken)
    {
        var requests = await _requestRepository.GetAsync();
        // The result holds one DTO per matching request, in the repository's order; a room with no
        // requests gives an empty list.
        return _mapper.Map<List<RequestSenderDTO>>(requests.Where(customerRequest => customerRequest.RoomId == request.RoomId));
    }
}
