/*
 * Tests room and membership handlers against a DiligentContext that SetUp builds around a
 * DefaultHttpContext before every test. SetUp seeds one user with Id "1", one room that user
 * administers, and a Member row linking the two. It then prepares reusable queries for lookup by
 * name, search and listing. Because the query objects are rebuilt in SetUp, a test that changes
 * AdminId or UserId affects only itself. The tests cover removing a user from a group, finding a
 * room by admin and chat-room name, searching rooms, listing all rooms, and the admin-only
 * filtered-messages query.
 */
using Diligent.WebAPI.Data;
using Diligent.WebAPI.Data.Entities;
using Diligent.WebAPI.Host.Mediator.Chat.Handlers;
using Diligent.WebAPI.Host.Mediator.Request.Handlers.Base.Exceptions;
using Diligent.WebAPI.Host.Mediator.Rooms.Commands;
using Diligent.WebAPI.Host.Mediator.Rooms.Queries;
using MediatR;
using Microsoft.AspNetCore.Http;
using Microsoft.EntityFrameworkCore;
using NUnit.Framework;

namespace Tests
{
    [TestFixture]
    public partial class RoomTests
    {

        [SetUp]
        public void SetUp()
        {
            // DiligentContext is constructed from an HttpContext; a bare DefaultHttpContext is
            // enough for these tests.
            http = new DefaultHttpContext();
            _fakeContext = new DiligentContext(http);
            // The default lookup is for admin "1" and chat room "test". The GetRoomByName tests
            // either use it as is or change only AdminId.
            query = new GetRoomByNameQuery()
            {
                AdminId = "1",
                ChatRoomName = "test"
            };
            handler = new GetRoomByNameHandler(_fakeContext);
            context = _fakeContext;
            roomName = "test";
            user = new ApplicationUser()
            {
                Id = "1"
            };

            // Links user "1" to the seeded room under memberAlias; the RemoveUserFromGroup tests
            // depend on this row.
            member = new Member()
            {
                UserId = user.Id,
                RoomId = roomId,
                MemberAlias = memberAlias
            };
            searchQuery = new SearchRoomsQuery
            {
                UserId = user.Id,
                SearchQuery = roomName
            };
            searchQueryAppUserNull = new SearchRoomsQuery
            {
                UserId = user.Id,
                SearchQuery = roomName
            };

            // AdminId is user.Id, so admin "1" owns this room; GetAllRoomsWithFilteredMessages
            // relies on that to pass its rights check.
            newRoom = new Room()
            {
                Id = roomId,
                Name = newRoomName,
                AdminId = user.Id,
                ChatRoomName = newRoomName,
                ConnectionId = Guid.NewGuid().ToString(),
                Members = new List<Member>(),
                Messages = new List<Message>(),
                ProfilePicture = string.Empty,
                EnterAllowed = true
            };
            _fakeContext.Users.Add(user);
            _fakeContext.Rooms.Add(newRoom);
            _fakeContext.Members.Add(member);
            // Saved synchronously so that the user, room and member rows exist before any test
            // body runs.
            _fakeContext.SaveChanges();
            getRoomsQuery = new GetAllRoomsQuery();
        }

        [Test]
        public async Task RemoveUserFromGroup_ObjectIsNull_ThrowsNotFoundException()
        {
            // User "1212" is no member of room "2", so the handler ends in "User chat data not
            // found.".
            RemoveUserFromGroupCommand command = new RemoveUserFromGroupCommand()
            {
                UserId = "1212",
                RoomId = roomId
            };

            RemoveUserFromGroupHandler removeUserHandler = new RemoveUserFromGroupHandler(_fakeContext);
            Assert.ThrowsAsync(Is.TypeOf<NotFoundException>()
                .And.Message.EqualTo("User chat data not found."), () => removeUserHandler.Handle(command, new CancellationToken()));
        }

        [Test]
        public async Task RemoveUserFromGroup_UserConnectionIsNull_ThrowsNotFoundException()
        {
            // User "1" is the seeded member of room "2", but no connection is seeded, so only the
            // connection lookup can miss.
            RemoveUserFromGroupCommand command = new RemoveUserFromGroupCommand()
            {
                UserId = "1",
                RoomId = roomId
            };

            RemoveUserFromGroupHandler removeUserHandler = new RemoveUserFromGroupHandler(_fakeContext);
            Assert.ThrowsAsync(Is.TypeOf<NotFoundException>()
                .And.Message.EqualTo("User chat data not found."), () => removeUserHandler.Handle(command, new CancellationToken()));
        }

        [Test]
        public async Task RemoveUserFromGroup_UserConnectionIsNotNull_ObjectIsNotNull()
        {
            // The connection is member "1"'s: its About is the member's alias and its ChatRoom is
            // room "2"'s chat room name, so the handler removes it.
            UserConnection connection = new UserConnection()
            {
                About = "TestUser",
                Connection = Guid.NewGuid().ToString(),
                ChatRoom = "test",
            };

            RemoveUserFromGroupCommand command = new RemoveUserFromGroupCommand()
            {
                UserId = "1",
                RoomId = roomId
            };

            // The connection is saved before the handler is built and called, so the handler can
            // find it.
            _fakeContext.UserConnections.Add(connection);
            await _fakeContext.SaveChangesAsync();
            RemoveUserFromGroupHandler removeUserHandler = new RemoveUserFromGroupHandler(_fakeContext);

            await removeUserHandler.Handle(command, new CancellationToken());
            // Only this one connection is added, so a count of 0 shows it was removed.
            var count = await _fakeContext.UserConnections.CountAsync();

            Assert.That(count == 0);
        }

        [Test]
        public async Task GetRoomByName_RoomOfAdminExists_ReturnsRoom()
        {
            // The unchanged default query is expected to resolve to the seeded room.
            var room = await handler.Handle(query, new CancellationToken());

            Assert.That(room.Id, Is.EqualTo(roomId));
        }

        [Test]
        public void GetRoomByName_NoRoomOfAdmin_ThrowsNotFoundException()
        {
            // Only AdminId changes; the chat-room name still matches. That isolates the admin
            // filter as the reason the lookup misses.
            query.AdminId = "5";

            Assert.ThrowsAsync(Is.TypeOf<NotFoundException>()
                .And.Message.EqualTo("Room not found."), () => handler.Handle(query, new CancellationToken()));
        }

        [Test]
        public async Task SearchRooms_NameContainsSearchQuery_ReturnsRoom()
        {
            // Single() makes the test fail unless exactly one room matches for user "1" and
            // roomName.
            var rooms = await new SearchRoomsHandler(context).Handle(searchQuery, new CancellationToken());

            Assert.That(rooms.Single().Id, Is.EqualTo(roomId));
        }

        [Test]
        public void SearchRooms_UserIsUnknown_ThrowsNotFoundException()
        {
            // User "5" was never seeded; only the exception type is checked here, not its message.
            searchQuery.UserId = "5";

            Assert.ThrowsAsync<NotFoundException>(() => new SearchRoomsHandler(context).Handle(searchQuery, new CancellationToken()));
        }

        #region GetAllRooms

        [Test]
        public async Task GetAllRooms_WhenCalled_ReturnsEveryRoom()
        {
            // Room "3" is added beyond SetUp's room and sets only Id and Name, yet it must still
            // be listed.
            _fakeContext.Rooms.Add(new Room { Id = "3", Name = "other" });
            _fakeContext.SaveChanges();

            var rooms = await new GetAllRoomsHandler(context).Handle(getRoomsQuery, new CancellationToken());

            // EquivalentTo ignores order, so only the set of ids {roomId, "3"} has to match.
            Assert.That(rooms.Select(room => room.Id), Is.EquivalentTo(new[] { roomId, "3" }));
        }

        [Test]
        public async Task GetAllRoomsWithFilteredMessages_CustomerIsNull_ReturnsEmptyList()
        {
            // AdminId "5" admins no room, so the handler refuses with
            // UnauthorizedAccessException: having an admin id set is not enough.
            GetAllRoomsWithFilteredMessagesQuery query = new GetAllRoomsWithFilteredMessagesQuery()
            {
                AdminId = "5",
                SearchQuery = roomName
            };

            GetAllRoomsWithFilteredMessagesHandler handler = new GetAllRoomsWithFilteredMessagesHandler(_fakeContext);

            Assert.ThrowsAsync(Is.TypeOf<UnauthorizedAccessException>()
                .And.Message.EqualTo("Insufficient rights to request all rooms with messages."), () => handler.Handle(query, new CancellationToken()));
        }

        [Test]
        public async Task GetAllRoomsWithFilteredMessages_CustomerIsNotNull_ReturnsEmptyListWithMessage()
        {
            // The Rooms set is nulled and no AdminId is given, yet the expected outcome is the
            // same UnauthorizedAccessException with the same message.
            _fakeContext.Rooms = null;
            GetAllRoomsWithFilteredMessagesQuery query = new GetAllRoomsWithFilteredMessagesQuery()
            {
                AdminId = null,
                
            };

            GetAllRoomsWithFilteredMessagesHandler handler = new GetAllRoomsWithFilteredMessagesHandler(_fakeContext);

            Assert.ThrowsAsync(Is.TypeOf<UnauthorizedAccessException>()
                .And.Message.EqualTo("Insufficient rights to request all rooms with messages."), () => handler.Handle(query, new CancellationToken()));
        }

        [Test]
        public async Task GetAllRoomsWithFilteredMessages_CustomerIsNotNull_Messages()
        {
            GetAllRoomsWithFilteredMessagesQuery query = new GetAllRoomsWithFilteredMessagesQuery()
            {
                AdminId = "1",
                SearchQuery = roomName
            };

            GetAllRoomsWithFilteredMessagesHandler handler = new GetAllRoomsWithFilteredMessagesHandler(_fakeContext);
            
               // Admin "1" admins the seeded room, which has no messages, so an empty List<Room>
               // comes back.
               var rooms = await handler.Handle(query, new CancellationToken());
            // Besides being empty, the result must be exactly List<Room>.
            Assert.That(rooms, Is.TypeOf<List<Room>>());
            Assert.That(rooms.Count, Is.EqualTo(0));
        }
        #endregion
    }
}
