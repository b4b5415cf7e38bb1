using MediatR;

namespace Diligent.WebAPI.Host.Mediator.Request.Commands;

/// <summary>
/// Names the request to accept, its sender and the room the sender joins.
/// </summary>
public class AcceptCustomerRequestCommand : IRequest<string>
{
    public string RequestId { get; set; }

    public string SenderId { get; set; }

    public string RoomId { get; set; }
}
