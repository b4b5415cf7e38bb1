/*
 * API controller for api/Requests; each action wraps its input in a MediatR request and returns
 * the handler's answer. POST creates a request from the body, GET lists all requests, GET
 * senders/{roomId} lists one room's senders, and GET rooms lists the rooms that have requests.
 * DELETE rejects the request named by the customerId and roomId query parameters and returns a
 * string.
 */
using Diligent.WebAPI.Host.DTOs.Request;
using Diligent.WebAPI.Host.Mediator.Request.Commands;
using Diligent.WebAPI.Host.Mediator.Request.Queries;
using MediatR;
using Microsoft.AspNetCore.Mvc;
using RequestEntity = Diligent.WebAPI.Data.Entities.Request;

namespace Diligent.WebAPI.Host.Controllers;

[ApiController]
[Route("api/[controller]")]
public class RequestsController : ControllerBase
{
    private readonly IMediator _mediator;

    public RequestsController(IMediator mediator)
    {
        _mediator = mediator;
    }

    [HttpPost]
    public async Task<RequestEntity> Create(RequestCreateDTO requestCreateDTO)
    {
        return await _mediator.Send(new CreateRequestCommand(requestCreateDTO));
    }

    [HttpGet]
    public async Task<List<RequestEntity>> GetAll()
    {
        return await _mediator.Send(new GetAllRequestsQuery());
    }

    [HttpGet("senders/{roomId}")]
    public async Task<List<RequestSenderDTO>> GetSenders(string roomId)
    {
        return await _mediator.Send(new GetSendersForSpecificRequestRoomQuery(roomId));
    }

    [HttpGet("rooms")]
    public async Task<List<RequestRoomDTO>> GetRooms()
    {
        return await _mediator.Send(new GetRoomsForWhichRequestExistQuery());
    }

    [HttpDelete]
    public async Task<string> Reject([FromQuery] string customerId, [FromQuery] string roomId)
    {
        return await _mediator.Send(new RejectCustomerRequestCommand(customerId, roomId));
    }
}
