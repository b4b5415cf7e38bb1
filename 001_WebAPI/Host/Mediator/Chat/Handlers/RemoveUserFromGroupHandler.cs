/*
 * Removes a user from a room. It finds the membership by its composite key, then finds that
 * member's chat connection. It deletes both in one save.
 */
using Diligent.WebAPI.Data;
using Diligent.WebAPI.Host.Mediator.Request.Handlers.Base.Exceptions;
using Diligent.WebAPI.Host.Mediator.Rooms.Commands;
using MediatR;
using Microsoft.EntityFrameworkCore;

namespace Diligent.WebAPI.Host.Mediator.Chat.Handlers;

public class RemoveUserFromGroupHandler : IRequestHandler<RemoveUserFromGroupCommand>
{
    private readonly DiligentContext _context;

    public RemoveUserFromGroupHandler(DiligentContext context)
    {
        _context = context;
    }

    public async Task Handle(RemoveUserFromGroupCommand request, CancellationToken cancellationToken)
    {
        // The key order must match the HasKey order in DiligentContext: UserId, then RoomId.
        var member = await _context.Members.FindAsync(new object[] { request.UserId, request.RoomId }, cancellationToken);
        // The member's connection is the one under its alias in the room's chat room.
        var connection = member == null
            ? null
            : await _context.UserConnections.FirstOrDefaultAsync(userConnection => userConnection.About == member.MemberAlias
                && _context.Rooms.Any(room => room.Id == member.RoomId && room.ChatRoomName == userConnection.ChatRoom), cancellationToken);
        // A missing member and a missing connection end in the same exception, and nothing is
        // deleted.
        if (connection == null)
            throw new NotFoundException("User chat data not found.");
        // Both removals are saved by one SaveChangesAsync call.
        _context.Members.Remove(member);
        _context.UserConnections.Remove(connection);
        await _context.SaveChangesAsync(cancellationToken);
    }
}
