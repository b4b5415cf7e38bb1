/*
 * Request carrying a CustomerId, answered with a list of Room entities.
 */
using Diligent.WebAPI.Data.Entities;
using MediatR;

namespace Diligent.WebAPI.Host.Mediator.Rooms.Queries;

public record GetAllRoomsWithFilteredMessagesQuery(string CustomerId) : IRequest<List<Room>>;
