/*
 * MediatR query for a list of Room entities, carrying an admin Id and search text.
 */
using Diligent.WebAPI.Data.Entities;
using MediatR;

namespace Diligent.WebAPI.Host.Mediator.Rooms.Queries;

public class GetAllRoomsWithFilteredMessagesQuery : IRequest<List<Room>>
{
    public string AdminId { get; set; }

    public string SearchQuery { get; set; }
}
