/*
 * Exposes room reads, searches and member removal over HTTP, each a MediatR query or command.
 * Query-string values bind to the query objects through FromQuery. Handlers signal a missing room
 * or user with NotFoundException, and unauthorized message searches with
 * UnauthorizedAccessException.
 */
using Diligent.WebAPI.Data.Entities;
using Diligent.WebAPI.Host.Mediator.Rooms.Commands;
using Diligent.WebAPI.Host.Mediator.Rooms.Queries;
using MediatR;
using Microsoft.AspNetCore.Mvc;

namespace Diligent.WebAPI.Host.Controllers;

[ApiController]
[Route("api/[controller]")]
public class RoomsController : ControllerBase
{
    private readonly IMediator _mediator;

    public RoomsController(IMediator mediator)
    {
        _mediator = mediator;
    }

    [HttpGet]
    public async Task<List<Room>> GetAll()
    {
        // Rooms come back without their Members, Messages or Customers loaded.
        return await _mediator.Send(new GetAllRoomsQuery());
    }

    [HttpGet("by-name")]
    public async Task<Room> GetByName([FromQuery] GetRoomByNameQuery query)
    {
        // Both AdminId and ChatRoomName must match for a room to be returned.
        return await _mediator.Send(query);
    }

    [HttpGet("search")]
    public async Task<List<Room>> Search([FromQuery] SearchRoomsQuery query)
    {
        // The user id must belong to an existing user; the result still depends only on the search
        // text.
        return await _mediator.Send(query);
    }

    [HttpGet("messages")]
    public async Task<List<Room>> GetWithFilteredMessages([FromQuery] GetAllRoomsWithFilteredMessagesQuery query)
    {
        // Succeeds only when AdminId is set and that user administers at least one room.
        return await _mediator.Send(query);
    }

    [HttpGet("with-requests")]
    public async Task<List<Room>> GetWithRequests([FromQuery] GetRoomsForWhichRequestExistQuery query)
    {
        return await _mediator.Send(query);
    }

    [HttpDelete("{roomId}/members/{userId}")]
    public async Task<IActionResult> RemoveUserFromGroup(string roomId, string userId)
    {
        // Deletes both the membership and the member's chat connection, or throws if either is
        // missing.
        await _mediator.Send(new RemoveUserFromGroupCommand { RoomId = roomId, UserId = userId });
        return NoContent();
    }
}
