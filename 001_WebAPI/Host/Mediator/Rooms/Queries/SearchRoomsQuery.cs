/*
 * MediatR query for a list of Room entities, taking a user Id and search text.
 */
using Diligent.WebAPI.Data.Entities;
using MediatR;

namespace Diligent.WebAPI.Host.Mediator.Rooms.Queries;

public class SearchRoomsQuery : IRequest<List<Room>>
{
    public string UserId { get; set; }

    public string SearchQuery { get; set; }
}
