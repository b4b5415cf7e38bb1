/*
 * Checks that ConnectionHub, given mocked caller clients, sends "ReceiveMessage" to all clients
 * exactly once when a connection opens.
 */
using Diligent.WebAPI.Host.Hubs;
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
            var mockedClientProxy = new Mock<IClientProxy>(MockBehavior.Loose);
            // The hub is given these clients, so the message it sends on connect reaches the proxy.
            var mockedHubCallerClients = new Mock<IHubCallerClients>();
            var hub = new ConnectionHub { Clients = mockedHubCallerClients.Object };
            // A setup applies to later calls whenever it is made, so configuring All after
            // assigning Clients still works; SendCoreAsync is the interface method under the
            // SendAsync helpers.
            mockedHubCallerClients.Setup(clients => clients.All).Returns(mockedClientProxy.Object);

            //Act
            await hub.OnConnectedAsync();

            //Assert
            mockedClientProxy.Verify(proxy => proxy.SendCoreAsync("ReceiveMessage", It.IsAny<object[]>(), default), Times.Once());
        }
    }
}
