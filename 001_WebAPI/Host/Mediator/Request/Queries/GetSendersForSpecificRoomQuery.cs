/*
 * MediatR query for the ApplicationUser list tied to the room given by RoomId.
 */
using Diligent.WebAPI.Data.Entities;
using MediatR;

namespace Diligent.WebAPI.Host.Mediator.Request.Queries;

public class GetSendersForSpecificRoomQuery : IRequest<List<ApplicationUser>>
{
    public string RoomId { get; set; }
}
