
/*
 * Thrown by handlers when a looked-up entity is absent; the message says which.
 */
namespace Diligent.WebAPI.Host.Mediator.Request.Handlers.Base.Exceptions;

public class NotFoundException : Exception
{
    public NotFoundException()
    {
    }

    public NotFoundException(string message) : base(message)
    {
    }
}
