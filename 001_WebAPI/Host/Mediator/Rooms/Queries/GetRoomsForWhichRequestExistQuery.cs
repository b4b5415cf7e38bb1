/*
 * MediatR query for the rooms of the given AdminId that have requests.
 */
using Diligent.WebAPI.Data.Entities;
using MediatR;

namespace Diligent.WebAPI.Host.Mediator.Rooms.Queries;

public class GetRoomsForWhichRequestExistQuery : IRequest<List<Room>>
{
    public string AdminId { get; set; }
}
