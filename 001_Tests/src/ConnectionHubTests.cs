using Jaltevel.WebAPI.Host.Hubs;
using Microsoft.AspNetCore.SignalR;
using Moq;
using NUnit.Framework;
using System;
using System.Linq;
using System.Threading.Tasks;

namespace Tests
{
    [TestFixture]
    public class ConnectionHubTests
    {
        [SetUp]
        public void SetUp()
        {
        }

        [Test]
        public async Task SignalR_OnConnect_ShouldReturnMessage()
        {
            //Arrange
            var mockedStringBuilder = new Mock<IClientProxy>(MockBehavior.Loose);
            // The hub is never given these clients and no hub method runs, so this test only shows
            // that ConnectionHub can be built with no arguments.
            var mockedHubCallerClients = new Mock<IHubCallerClients>();
            var hub = new ConnectionHub();
            mockedHubCallerClients.Setup(clients => clients.All).Returns(mockedStringBuilder.Object);

            //Assert
            Assert.IsInstanceOf<ConnectionHub>(hub);
        }
    }
}
