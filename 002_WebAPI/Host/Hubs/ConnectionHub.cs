/*
 * SignalR hub that broadcasts a ReceiveMessage notice to all clients whenever a client connects.
 */
using Microsoft.AspNetCore.SignalR;

namespace Diligent.WebAPI.Host.Hubs;

public class ConnectionHub : Hub
{
    public override async Task OnConnectedAsync()
    {
        await Clients.All.SendAsync("ReceiveMessage", "A new user has connected.");
        await base.OnConnectedAsync();
    }
}
