/*
 * Wraps the rest of the pipeline and turns any exception it throws into a plain-text response. The
 * status code depends on the exception type, and only the 500 case is logged.
 */
using Diligent.WebAPI.Host.Exceptions;

namespace Diligent.WebAPI.Host.Middlewares;

public class ExceptionHandlingMiddleware
{
    private readonly RequestDelegate _next;
    private readonly ILogger<ExceptionHandlingMiddleware> _logger;

    public ExceptionHandlingMiddleware(RequestDelegate next, ILogger<ExceptionHandlingMiddleware> logger)
    {
        _next = next;
        _logger = logger;
    }

    public async Task InvokeAsync(HttpContext context)
    {
        try
        {
            await _next(context);
        }
        catch (Exception exception)
        {
            // BadHttpRequestException keeps its own status code; UnauthorizedAccessException
            // becomes 403, not 401.
            context.Response.StatusCode = exception switch
            {
                NotFoundException => StatusCodes.Status404NotFound,
                BadHttpRequestException badRequest => badRequest.StatusCode,
                UnauthorizedAccessException => StatusCodes.Status403Forbidden,
                _ => StatusCodes.Status500InternalServerError
            };
            if (context.Response.StatusCode == StatusCodes.Status500InternalServerError)
                _logger.LogError(exception, "Unhandled exception");
            // The exception message is written as the body for every status, 500 included.
            await context.Response.WriteAsync(exception.Message);
        }
    }
}
