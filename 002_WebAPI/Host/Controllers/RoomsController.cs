/*
 * API controller for api/Rooms. GET messages/{customerId} returns every room with its messages
 * filtered for that customer. DELETE {roomId}/customers/{customerId} sends a command removing the
 * customer from the room and answers 204 No Content.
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

    [HttpGet("messages/{customerId}")]
    public async Task<List<Room>> GetWithFilteredMessages(string customerId)
    {
        return await _mediator.Send(new GetAllRoomsWithFilteredMessagesQuery(customerId));
    }

    [HttpDelete("{roomId}/customers/{customerId}")]
    public async Task<IActionResult> RemoveUserFromGroup(string roomId, string customerId)
    {
        await _mediator.Send(new RemoveUserFromGroupCommand(roomId, customerId));
        return NoContent();
    }
}
