using MediatR;
using RequestEntity = Diligent.WebAPI.Data.Entities.Request;

namespace Diligent.WebAPI.Host.Mediator.Request.Commands;

/// <summary>
/// Input for a join request; each field is copied onto the new Request.
/// </summary>
public class CreateRequestCommand : IRequest<RequestEntity>
{
    public string RoomId { get; set; }

    public string SenderId { get; set; }

    public string Text { get; set; }

    public DateTime Timestamp { get; set; }
}
