/*
 * Exposes join requests over HTTP: create, list, get by id, accept, reject and list a room's
 * senders. Each action forwards a command or query to MediatR and returns the handler's answer.
 * Only GetSenders reshapes the result, mapping entities to DTOs with AutoMapper.
 */
using AutoMapper;
using Diligent.WebAPI.Host.DTOs.Customer;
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
    private readonly IMapper _mapper;

    public RequestsController(IMediator mediator, IMapper mapper)
    {
        _mediator = mediator;
        _mapper = mapper;
    }

    [HttpPost]
    public async Task<RequestEntity> Create(CreateRequestCommand command)
    {
        // The handler stores a new Request and returns it with the Id the database assigned.
        return await _mediator.Send(command);
    }

    [HttpGet]
    public async Task<List<RequestEntity>> GetAll()
    {
        return await _mediator.Send(new GetAllRequestsQuery());
    }

    [HttpGet("{id}")]
    public async Task<RequestEntity> Get(string id)
    {
        // The id stays a string here; the handler compares it to the request's Id as text.
        return await _mediator.Send(new GetRequestQuery { Id = id });
    }

    [HttpPost("accept")]
    public async Task<string> Accept(AcceptCustomerRequestCommand command)
    {
        // Adds the sender as a room member, removes the request and returns the request's Id as
        // text.
        return await _mediator.Send(command);
    }

    [HttpPost("reject")]
    public async Task<string> Reject(RejectCustomerRequestCommand command)
    {
        // The answer is whatever string the reject handler returns.
        return await _mediator.Send(command);
    }

    /// <summary>
    /// The senders as read DTOs, so that no password hash or stamp leaves the server.
    /// </summary>
    [HttpGet("senders/{roomId}")]
    public async Task<List<CustomerReadRegisterDTO>> GetSenders(string roomId)
    {
        // The query gives each user with at least one request for the room once, even when that
        // user sent several.
        return _mapper.Map<List<CustomerReadRegisterDTO>>(await _mediator.Send(new GetSendersForSpecificRoomQuery { RoomId = roomId }));
    }
}
