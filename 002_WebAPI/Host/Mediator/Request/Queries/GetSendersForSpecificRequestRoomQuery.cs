/*
 * Asks for the request senders of the room identified by RoomId.
 */
using Diligent.WebAPI.Host.DTOs.Request;
using MediatR;

namespace Diligent.WebAPI.Host.Mediator.Request.Queries;

public record GetSendersForSpecificRequestRoomQuery(string RoomId) : IRequest<List<RequestSenderDTO>>;
