/*
 * Defines the AutoMapper maps for requests: create DTO to entity, entity to sender DTO, and room
 * to room DTO.
 */
using AutoMapper;
using Diligent.WebAPI.Data.Entities;
using Diligent.WebAPI.Host.DTOs.Request;

namespace Diligent.WebAPI.Host.Profiles;

public class RequestProfile : Profile
{
    public RequestProfile()
    {
        CreateMap<RequestCreateDTO, Request>()
            .ForMember(request => request.Id, options => options.MapFrom(_ => Guid.NewGuid().ToString()))
            .ForMember(request => request.CreatedAtUtc, options => options.MapFrom(_ => DateTime.UtcNow));
        CreateMap<Request, RequestSenderDTO>();
        CreateMap<Room, RequestRoomDTO>();
    }
}
