/*
 * Exception type for something not found, with an optional message.
 */
namespace Diligent.WebAPI.Host.Exceptions;

public class NotFoundException : Exception
{
    public NotFoundException()
    {
    }

    public NotFoundException(string message) : base(message)
    {
    }
}
