/*
 * Tests ExceptionHandlingMiddleware by calling Invoke directly with a DefaultHttpContext and a
 * next delegate that either throws or completes, then reading the response status code. A
 * NotFoundException is expected to map to 404 and an ArgumentNullException to 500. A normal
 * completion is expected to leave the status at 200.
 */
using Diligent.WebAPI.Host.Mediator.Request.Handlers.Base.Exceptions;
using Diligent.WebAPI.Host.MiddleWares;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Logging;
using Moq;
using NUnit.Framework;
using System;
using System.Threading.Tasks;

namespace Tests
{
    [TestFixture]
    public class ExceptionHandlingMiddlewareTests
    {
        [SetUp]
        public void Setup()
        {
        }

        [Test]
        public async Task ExceptionHandlingMiddleware_Returns404StatusCode_WhenNotFoundExceptionIsThrown()
        {
            // The configuration and logger mocks have no setups, so any read or log call the
            // middleware makes just gets Moq's defaults.
            var configurationMock = new Mock<IConfiguration>();
            var loggerMock = new Mock<ILogger<ExceptionHandlingMiddleware>>();
            var context = new DefaultHttpContext();

            var middleWare = new ExceptionHandlingMiddleware(configurationMock.Object, loggerMock.Object);

            // The delegate throws synchronously instead of returning a faulted task, so the test
            // expects the middleware to catch an exception raised by the call to next itself.
            RequestDelegate next = (HttpContext context) =>
            {
                throw new NotFoundException();
            };

            await middleWare.Invoke(context, next);

            Assert.That(context.Response.StatusCode, Is.EqualTo(404));
        }

        [Test]
        public async Task ExceptionHandlingMiddleware_Returns500StatusCode_WhenArgumentNullExceptionIsThrown()
        {
            var configurationMock = new Mock<IConfiguration>();
            var loggerMock = new Mock<ILogger<ExceptionHandlingMiddleware>>();
            var context = new DefaultHttpContext();

            var middleWare = new ExceptionHandlingMiddleware(configurationMock.Object, loggerMock.Object);

            RequestDelegate next = (HttpContext context) =>
            {
                throw new ArgumentNullException();
            };

            await middleWare.Invoke(context, next);

            Assert.That(context.Response.StatusCode, Is.EqualTo(500));
        }

        [Test]
        public async Task ExceptionHandlingMiddleware_ReturnsOkStatusCode_WhenNoExceptionIsThrown()
        {
            var configurationMock = new Mock<IConfiguration>();
            var loggerMock = new Mock<ILogger<ExceptionHandlingMiddleware>>();
            var context = new DefaultHttpContext();

            var middleWare = new ExceptionHandlingMiddleware(configurationMock.Object, loggerMock.Object);

            RequestDelegate next = (HttpContext context) =>
            {
                return Task.CompletedTask;
            };

            await middleWare.Invoke(context, next);

            // DefaultHttpContext starts with status 200, so this passes as long as the middleware
            // leaves the status untouched when next succeeds.
            Assert.That(context.Response.StatusCode, Is.EqualTo(200));
        }
    }
}
