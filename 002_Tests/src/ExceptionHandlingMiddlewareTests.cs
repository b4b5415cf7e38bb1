/*
 * Checks how ExceptionHandlingMiddleware turns failures from the next pipeline delegate into HTTP
 * status codes. Each test builds a RequestDelegate that either returns a faulted task or
 * completes, wraps it in the middleware with a mocked logger, invokes it on a fresh
 * DefaultHttpContext, and then reads the response status. The tests expect InvokeAsync to complete
 * normally in every case, so the middleware must catch the exception instead of letting it escape
 * to the caller.
 */
using System;
using System.Net;
using System.Threading.Tasks;
using Diligent.WebAPI.Host.Exceptions;
using Diligent.WebAPI.Host.Middlewares;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Logging;
using Moq;
using NUnit.Framework;

namespace Tests
{
    [TestFixture]
    public class ExceptionHandlingMiddlewareTests
    {
        /// <summary>
        /// Setup recreates this before every test, so log calls recorded in one test do not carry
        /// into another. Moq's default loose behaviour lets logging calls succeed without any
        /// setup.
        /// </summary>
        private Mock<ILogger<ExceptionHandlingMiddleware>> _logger;
        
        [SetUp]
        public void Setup()
        {
            _logger = new Mock<ILogger<ExceptionHandlingMiddleware>>();
        }

        #region ExceptionHandling

        [Test]
        public async Task ExceptionHandlingMiddleware_Returns500StatusCode_WhenArgumentNullExceptionIsThrown()
        {
            // Arange
            var expectedException = new ArgumentNullException();
            
            // Task.FromException yields an already faulted task, so awaiting it inside the
            // middleware throws the ArgumentNullException as if a later component had failed.
            RequestDelegate mockNext = HttpContext => Task.FromException(expectedException);
            var httpContext = new DefaultHttpContext();

            var exceptionHandlingMiddleware = new ExceptionHandlingMiddleware(mockNext, _logger.Object);

            // Act
            await exceptionHandlingMiddleware.InvokeAsync(httpContext);
            
            // Assert
            Assert.AreEqual(HttpStatusCode.InternalServerError, (HttpStatusCode)httpContext.Response.StatusCode);
        }
        
        [Test]
        public async Task ExceptionHandlingMiddleware_Returns404StatusCode_WhenNotFoundExceptionIsThrown()
        {
            // Arange
            var expectedException = new NotFoundException();
            
            // NotFoundException is expected to map to 404, unlike the 500 that the general
            // exception above produces.
            RequestDelegate mockNext = HttpContext => Task.FromException(expectedException);
            var httpContext = new DefaultHttpContext();

            var exceptionHandlingMiddleware = new ExceptionHandlingMiddleware(mockNext, _logger.Object);

            // Act
            await exceptionHandlingMiddleware.InvokeAsync(httpContext);
            
            // Assert
            Assert.AreEqual(HttpStatusCode.NotFound, (HttpStatusCode)httpContext.Response.StatusCode);
        }
        
        [Test]
        public async Task ExceptionHandlingMiddleware_ReturnsOkStatusCode_WhenNoExceptionIsThrown()
        {
            // Arange
            // The delegate completes without touching the response, so the status stays at
            // DefaultHttpContext's default of 200. Any value below 300 shows the middleware left
            // it unchanged on success.
            RequestDelegate mockNextMiddleware = HttpContext => Task.CompletedTask;
            var httpContext = new DefaultHttpContext();

            var exceptionHandlingMiddleware = new ExceptionHandlingMiddleware(mockNextMiddleware, _logger.Object);

            // Act
            await exceptionHandlingMiddleware.InvokeAsync(httpContext);
            
            // Assert
            Assert.Less((HttpStatusCode)httpContext.Response.StatusCode, (HttpStatusCode)300);
        }

        #endregion
    }
}
