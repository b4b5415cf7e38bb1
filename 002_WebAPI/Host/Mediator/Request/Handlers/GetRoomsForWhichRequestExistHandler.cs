/*
 * Lists, as RequestRoomDTOs, the rooms that at least one request points to. It reads all requests,
 * then all rooms, and keeps each room whose Id appears as some request's RoomId. The rooms it
 * keeps are then mapped through AutoMapper.
 */
using AutoMapper;
using Diligent.WebAPI.Business.Interfaces;
using Diligent.WebAPI.Host.DTOs.Request;
using Diligent.WebAPI.Host.Mediator.Request.Queries;
using MediatR;

namespace Diligent.WebAPI.Host.Mediator.Request.Handlers;

public class GetRoomsForWhichRequestExistHandler : IRequestHandler<GetRoomsForWhichRequestExistQuery, List<RequestRoomDTO>>
{
    private readonly IRequestRepository _requestRepository;
    private readonly IMapper _mapper;
    private readonly IRoomRepository _roomRepository;

    public GetRoomsForWhichRequestExistHandler(IRequestRepository requestRepository, IMapper mapper, IRoomRepository roomRepository)
    {
        _requestRepository = requestRepository;
        _mapper = mapper;
        _roomRepository = roomRepository;
    }

    /// <summary>
    /// One entry a room that has requests; the rooms are read only when there are requests.
    /// </summary>
    public async Task<List<RequestRoomDTO>> Handle(GetRoomsForWhichRequestExistQuery request, CancellationToken cancellationToken)
    {
        var requests = await _requestRepository.GetAsync();
        if (requests.Count == 0)
            return new List<RequestRoomDTO>();
        var rooms = await _roomRepository.GetAsync();
        // Because the filter runs over rooms, each room appears once however many requests name
        // it. For example, three requests for room A and one for B give two entries. An unknown
        // RoomId on a request matches nothing.
        return _mapper.Map<List<RequestRoomDTO>>(rooms.Where(room => requests.Any(customerRequest => customerRequest.RoomId == room.Id)));
    }
}
