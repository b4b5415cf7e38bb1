/*
 * MediatR query with no parameters whose handler returns a list of Room entities.
 */
using Diligent.WebAPI.Data.Entities;
using MediatR;

namespace Diligent.WebAPI.Host.Mediator.Rooms.Queries;

public class GetAllRoomsQuery : IRequest<List<Room>>
{
}
