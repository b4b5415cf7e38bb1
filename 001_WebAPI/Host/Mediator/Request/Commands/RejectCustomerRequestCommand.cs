using MediatR;

namespace Diligent.WebAPI.Host.Mediator.Request.Commands;

/// <summary>
/// Names a request and its sender to reject; the answer is a string.
/// </summary>
public class RejectCustomerRequestCommand : IRequest<string>
{
    public string RequestId { get; set; }

    public string SenderId { get; set; }
}
