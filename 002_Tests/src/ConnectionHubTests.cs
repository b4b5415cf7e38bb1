/*
 * Checks that ConnectionHub, when a client connects, broadcasts exactly one "ReceiveMessage" to
 * all clients; the hub's Clients property is replaced by a mock whose All proxy records the call.
 */
using Diligent.WebAPI.Host.Hubs;
using Microsoft.AspNetCore.SignalR;
using Moq;
using NUnit.Framework;

namespace Tests
{
    [TestFixture]
    public class ConnectionHubTests
    {
        private Mock<IHubCallerClients> _mockClients;
        private Mock<IClientProxy> _mockClientProxy;
        /// <summary>
        /// Created directly rather than by a SignalR host, so Clients must be assigned by hand
        /// before any hub method runs.
        /// </summary>
        private ConnectionHub _connectionHub;

        [SetUp]
        public void SetUp()
        {
            _mockClients = new Mock<IHubCallerClients>();
            // The proxy is what Clients.All hands out, so every message sent to all clients lands here.
            _mockClientProxy = new Mock<IClientProxy>();
            _mockClients.Setup(clients => clients.All).Returns(_mockClientProxy.Object);

            _connectionHub = new ConnectionHub
            {
                Clients = _mockClients.Object
            };
        }

        [Test]
        public async Task SignalR_OnConnect_ShouldReturnMessage()
        {
            await _connectionHub.OnConnectedAsync();

            // SendAsync is an extension method that ends in SendCoreAsync, so the check targets
            // SendCoreAsync; default stands for the CancellationToken argument.
            _mockClientProxy.Verify(proxy => proxy.SendCoreAsync("ReceiveMessage", It.IsAny<object[]>(), default), Times.Once());
        }
    }
}
