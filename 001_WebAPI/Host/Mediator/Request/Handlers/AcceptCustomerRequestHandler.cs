/*
 * Accepts a join request. It checks that the room exists and loads the request through
 * GetRequestHandler. It then adds the sender as a member under the sender's user name and deletes
 * the request. Both changes are saved together, and the request's id comes back as text.
 */
using Diligent.WebAPI.Data;
using Diligent.WebAPI.Data.Entities;
using Diligent.WebAPI.Host.Mediator.Request.Commands;
using Diligent.WebAPI.Host.Mediator.Request.Handlers.Base.Exceptions;
using Diligent.WebAPI.Host.Mediator.Request.Queries;
using MediatR;

namespace Diligent.WebAPI.Host.Mediator.Request.Handlers;

public class AcceptCustomerRequestHandler : IRequestHandler<AcceptCustomerRequestCommand, string>
{
    private readonly GetRequestHandler _getRequestHandler;
    private readonly DiligentContext _context;

    public AcceptCustomerRequestHandler(GetRequestHandler getRequestHandler, DiligentContext context)
    {
        _getRequestHandler = getRequestHandler;
        _context = context;
    }

    /// <summary>
    /// The sender becomes a member of the room, under its user name, and the request is removed.
    /// </summary>
    public async Task<string> Handle(AcceptCustomerRequestCommand request, CancellationToken cancellationToken)
    {
        // The room is checked first, so a missing room throws before the request is read.
        var room = await _context.Rooms.FindAsync(new object[] { request.RoomId }, cancellationToken)
            ?? throw new NotFoundException("Room not found.");
        // GetRequestHandler throws NotFoundException when no request has this id, which stops the
        // accept.
        var customerRequest = await _getRequestHandler.Handle(new GetRequestQuery { Id = request.RequestId }, cancellationToken);
        // The sender may be absent; the member is still added, with a null alias.
        var sender = await _context.Users.FindAsync(new object[] { request.SenderId }, cancellationToken);
        // Member's key is (UserId, RoomId), so a sender who is already a member makes the add or
        // the save fail.
        _context.Members.Add(new Member { UserId = request.SenderId, RoomId = room.Id, MemberAlias = sender?.UserName });
        _context.Requests.Remove(customerRequest);
        // The new member and the deleted request are saved in one call.
        await _context.SaveChangesAsync(cancellationToken);
        // An Id of 7 comes back as "7".
        return customerRequest.Id.ToString();
    }
}
