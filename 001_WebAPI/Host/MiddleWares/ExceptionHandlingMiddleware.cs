/*
 * Turns any exception thrown further down the pipeline into an HTTP response. The status code is
 * chosen by exception type, and the exception message becomes the body. Only the 500 case is
 * logged.
 */
using Diligent.WebAPI.Host.Mediator.Request.Handlers.Base.Exceptions;

namespace Diligent.WebAPI.Host.MiddleWares;

public class ExceptionHandlingMiddleware
{
    private readonly ILogger<ExceptionHandlingMiddleware> _logger;

    public ExceptionHandlingMiddleware(IConfiguration configuration, ILogger<ExceptionHandlingMiddleware> logger)
    {
        _logger = logger;
    }

    public async Task Invoke(HttpContext context, RequestDelegate next)
    {
        try
        {
            await next(context);
        }
        catch (Exception exception)
        {
            // Cases are tried in order. A BadHttpRequestException keeps its own StatusCode, 400
            // unless set otherwise, and any unlisted type becomes 500.
            context.Response.StatusCode = exception switch
            {
                NotFoundException => StatusCodes.Status404NotFound,
                BadHttpRequestException badRequest => badRequest.StatusCode,
                UnauthorizedAccessException => StatusCodes.Status403Forbidden,
                _ => StatusCodes.Status500InternalServerError
            };
            if (context.Response.StatusCode == StatusCodes.Status500InternalServerError)
                _logger.LogError(exception, "Unhandled exception");
            await context.Response.WriteAsync(exception.Message);
        }
    }
}
