/*
 * Exercises the request handlers against the shared _fakeContext: creating a request, fetching one
 * or all, accepting, rejecting, and two read queries that group requests by room and by sender.
 * Tests seed only the rooms and users they need, then call each handler's Handle directly with a
 * fresh CancellationToken. Several tests chain handlers. CreateRequestHandler writes a request
 * that a later query or command reads back. AcceptCustomerRequestHandler and
 * RejectCustomerRequestHandler are each built with a GetRequestHandler. Not-found cases are
 * checked by exact exception type and exact message, so changing those message strings in the
 * handlers breaks these tests.
 */
using Diligent.WebAPI.Data.Entities;
using Diligent.WebAPI.Data;
using Diligent.WebAPI.Host.Mediator.Authentication.Commands;
using Diligent.WebAPI.Host.Mediator.Request.Commands;
using Diligent.WebAPI.Host.Mediator.Request.Handlers;
using Diligent.WebAPI.Host.Mediator.Rooms.Handlers;
using Diligent.WebAPI.Host.Mediator.Rooms.Queries;
using Microsoft.AspNetCore.Http;
using NUnit.Framework;
using Diligent.WebAPI.Host.Mediator.Request.Queries;
using Diligent.WebAPI.Host.Mediator.Request.Handlers.Base.Exceptions;

namespace Tests
{
    [TestFixture]
    public partial class RequestTests
    {

        /// <summary>
        /// Empty, so nothing is seeded per test here; every test below adds the rooms, users and
        /// requests it relies on itself.
        /// </summary>
        [SetUp]
        public void Setup()
        {
        }

        [Test]
        public void AcceptCustomerRequest_RoomIsNull_ThrowNotFoundException()
        {
            // Room "85" is not seeded by this test, and the expected message is "Room not found.".
            // So the room miss is the failure that must surface, not a request miss.
            GetRequestHandler handler = new GetRequestHandler(_fakeContext);

            AcceptCustomerRequestCommand command = new AcceptCustomerRequestCommand
            {
                RequestId = "1",
                SenderId = "1",
                RoomId = "85"
            };

            // The get handler is handed to the accept handler as a dependency instead of being
            // called by the test.
            AcceptCustomerRequestHandler acceptCustomerHandlerNullRoom = new AcceptCustomerRequestHandler(handler, _fakeContext);
            // Assert.ThrowsAsync awaits the returned task itself, so this test method does not
            // need to be async. Is.TypeOf demands the exact exception type, not a subclass, and
            // the message must match character for character.
            Assert.ThrowsAsync(Is.TypeOf<NotFoundException>()
                .And.Message.EqualTo("Room not found."), () => acceptCustomerHandlerNullRoom.Handle(command, new CancellationToken()));
        }

        [Test]
        public void AcceptCustomerRequest_RoomIsNotNullAndRequestIsNull_ThrowNotFoundException()
        {
            // Room "1" is saved so the room check passes. Request "77" is never created, so the
            // failure must come from the request lookup instead.
            Room room = new Room
            {
                Id = "1",
                AdminId = "1",
                Name = "test",
                ChatRoomName = "test",
                Customers = new List<ApplicationUser> { },
                Members = new List<Member> { }
            };
            _fakeContext.Rooms.Add(room);
            _fakeContext.SaveChanges();
            GetRequestHandler handler = new GetRequestHandler(_fakeContext);

            AcceptCustomerRequestCommand command = new AcceptCustomerRequestCommand
            {
                RequestId = "77",
                SenderId = "1",
                RoomId = "1"
            };

            // Same wiring as the null-room test; only the seeded room and the RequestId differ,
            // which moves the expected failure from the room to the request.
            AcceptCustomerRequestHandler acceptCustomerHandler = new AcceptCustomerRequestHandler(handler, _fakeContext);
            Assert.ThrowsAsync(Is.TypeOf<NotFoundException>()
                .And.Message.EqualTo("Request not found."), () => acceptCustomerHandler.Handle(command, new CancellationToken()));
        }

        [Test]
        public async Task AcceptCustomerRequest_RoomIsNotNullAndRequestInNotNull_ReturnIdOfRequest()
        {
            Room room = new Room
            {
                Id = "1",
                AdminId = "1",
                Name = "test",
                ChatRoomName = "test",
                Customers = new List<ApplicationUser> { },
                Members = new List<Member> { }
            };
            _fakeContext.Rooms.Add(room);
            GetRequestHandler getRequestHandler = new GetRequestHandler(_fakeContext);
            CreateRequestHandler createRequestHandler = new CreateRequestHandler(_fakeContext);

            // The request is created through the real handler rather than added to the context, so
            // its id is whatever CreateRequestHandler assigns.
            CreateRequestCommand createRequestCommand = new CreateRequestCommand
            {
                RoomId = "1",
                SenderId = "1",
                Text = "test text",
                Timestamp = DateTime.UtcNow
            };
            _fakeContext.Rooms.Add(room);
            await _fakeContext.SaveChangesAsync();
            // Creating must finish before the accept runs, otherwise the request lookup inside the
            // accept has nothing to find.
            await createRequestHandler.Handle(createRequestCommand, new CancellationToken());

            // RequestId "1" points at the request created above; the first request in a fresh set
            // gets Id 1, as CreateRequest_WhenCalled_ReturnsObject asserts.
            AcceptCustomerRequestCommand command = new AcceptCustomerRequestCommand
            {
                RequestId = "1",
                SenderId = "1",
                RoomId = "1"
            };

            AcceptCustomerRequestHandler acceptCustomerHandler = new AcceptCustomerRequestHandler(getRequestHandler, _fakeContext);
            // The accept handler is expected to return the id of the request it accepted, compared
            // as a string against command.RequestId.
            Assert.AreEqual(command.RequestId, await acceptCustomerHandler.Handle(command, new CancellationToken()));
        }

        /// <summary>
        /// A request is created and returned with its values even without any seeded room or user.
        /// </summary>
        [Test]
        public async Task CreateRequest_WhenCalled_ReturnsObject()
        {
            CreateRequestCommand createRequestCommand = new CreateRequestCommand
            {
                RoomId = "1",
                SenderId = "1",
                Text = "test text",
                Timestamp = DateTime.UtcNow
            };

            CreateRequestHandler createRequestHandler = new CreateRequestHandler(_fakeContext);
            var newObject = await createRequestHandler.Handle(createRequestCommand, new CancellationToken());

            // The command carries no Id, so the value 1 is generated on insert; for the first
            // request it is 1.
            Assert.That(newObject.Id, Is.EqualTo(1));
            Assert.That(newObject.Text, Is.EqualTo(createRequestCommand.Text));
            // Single() also checks that exactly one request row exists after one Handle call; it
            // throws on zero or on more than one.
            Assert.That(_fakeContext.Requests.Single().SenderId, Is.EqualTo(createRequestCommand.SenderId));
        }

        [Test]
        public async Task GetAllRequest_ThereAreNoRequests_ReturnEmptyList()
        {

            // No requests are created first, so this checks the empty case.
            GetAllRequestsQuery query = new GetAllRequestsQuery();
            GetAllRequestsHandler handler = new GetAllRequestsHandler(_fakeContext);
            var result = await handler.Handle(query, new CancellationToken());
            // Is.TypeOf requires exactly List<Request>. An array or another collection type would
            // fail even when empty, and a null result would fail too.
            Assert.That(result, Is.TypeOf<List<Request>>());
            Assert.That(result.Count, Is.EqualTo(0));
        }
        [Test]
        public async Task GetAllRequest_ThereAreRequests_ReturnListOfRequests()
        {
            // RoomId "1" refers to no seeded room here, yet the create succeeds and the request is
            // counted below. No room row is needed for a request to be stored.
            CreateRequestCommand createRequestCommand = new CreateRequestCommand
            {
                RoomId = "1",
                SenderId = "1",
                Text = "test text",
                Timestamp = DateTime.UtcNow
            };

            CreateRequestHandler createRequestHandler = new CreateRequestHandler(_fakeContext);
            await createRequestHandler.Handle(createRequestCommand, new CancellationToken());

            GetAllRequestsQuery query = new GetAllRequestsQuery();
            GetAllRequestsHandler handler = new GetAllRequestsHandler(_fakeContext);
            var result = await handler.Handle(query, new CancellationToken());

            Assert.That(result, Is.TypeOf<List<Request>>());
            // One create call yields exactly one entry in the full list.
            Assert.That(result.Count, Is.EqualTo(1));
        }

        #region Get
        [Test]
        public void GetRequest_RequestIsNull_ThrowNotFoundException()
        {
            // Nothing is created before this lookup, so id "1" cannot be found and the handler
            // must throw with "Request not found.".
            GetRequestQuery query = new GetRequestQuery
            {
               Id = "1"
            };

            GetRequestHandler handler = new GetRequestHandler(_fakeContext);

            Assert.ThrowsAsync(Is.TypeOf<NotFoundException>()
                   .And.Message.EqualTo("Request not found."), () => handler.Handle(query, new CancellationToken()));
        }

        [Test]
        public async Task GetRequest_RequestIsNotNull_ReturnRequest()
        {
            // Timestamp is left out, so it holds default(DateTime); the lookup below does not
            // depend on it.
            CreateRequestCommand command = new CreateRequestCommand
            {
                RoomId = "1",
                SenderId = "1",
                Text = "test text",
            };
            // Id "1" matches the generated id of the single request created just below.
            GetRequestQuery query = new GetRequestQuery
            {
                Id = "1"
            };
            CreateRequestHandler handler = new CreateRequestHandler(_fakeContext);
            GetRequestHandler getHandler = new GetRequestHandler(_fakeContext);
            // Order matters: the create must complete before the get, or the lookup would miss and
            // throw.
            await handler.Handle(command, new CancellationToken());
            var result = await getHandler.Handle(query, new CancellationToken());
            // Only the result type is asserted, not its field values.
            Assert.That(result, Is.TypeOf<Request>());
        }
        #endregion

        #region GetRoomsWithCustomerRequests
        [Test]
        public async Task GetRoomsForWhichRequestExist_ThereAreNoRequests_ReturnEmptyList()
        {
            // Admin "1" owns this room, but no request is created for it, so the query must return
            // an empty List<Room>.
            Room room = new Room
            {
                Id = "1",
                AdminId = "1",
                Name = "test",
                ChatRoomName = "test",
                Customers = new List<ApplicationUser> { },
                Members = new List<Member> { }
            };

            _fakeContext.Rooms.Add(room);
            await _fakeContext.SaveChangesAsync();
            GetRoomsForWhichRequestExistHandler handler = new GetRoomsForWhichRequestExistHandler(_fakeContext);
            // AdminId selects which admin's rooms are considered.
            GetRoomsForWhichRequestExistQuery query = new GetRoomsForWhichRequestExistQuery
            {
                AdminId = "1"
            };

            var result = await handler.Handle(query, new CancellationToken());
            Assert.That(result.Count, Is.EqualTo(0));
            Assert.That(result, Is.TypeOf<List<Room>>());
        }

        [Test]
        public async Task GetRoomsForWhichRequestExist_ThereAreOneRequestForOneRoom_ReturnListWithOneElement()
        {
            // One room of admin "1" and one request for it give a result of one room.
            Room room = new Room
            {
                Id = "1",
                AdminId = "1",
                Name = "test",
                ChatRoomName = "test",
                Customers = new List<ApplicationUser> { },
                Members = new List<Member> { }
            };

            _fakeContext.Rooms.Add(room);
            await _fakeContext.SaveChangesAsync();

            CreateRequestHandler createRequestHandler = new CreateRequestHandler(_fakeContext);
            CreateRequestCommand command = new CreateRequestCommand
            {
                RoomId = "1",
                SenderId = "1",
                Text = "test",
            };

            await createRequestHandler.Handle(command, new CancellationToken());

            GetRoomsForWhichRequestExistHandler handler = new GetRoomsForWhichRequestExistHandler(_fakeContext);
            GetRoomsForWhichRequestExistQuery query = new GetRoomsForWhichRequestExistQuery
            {
                AdminId = "1"
            };
            var result = await handler.Handle(query, new CancellationToken());
            Assert.That(result, Is.TypeOf<List<Room>>());
            Assert.That(result.Count, Is.EqualTo(1));
        }

        /// <summary>
        /// Two requests for the same room must still give one room. The result holds each room with
        /// requests once, not one entry per request.
        /// </summary>
        [Test]
        public async Task GetRoomsForWhichRequestExist_ThereAreTwoRequestsForOneRoom_ReturnListWithOneElement()
        {
            Room room = new Room
            {
                Id = "1",
                AdminId = "1",
                Name = "test",
                ChatRoomName = "test",
                Customers = new List<ApplicationUser> { },
                Members = new List<Member> { }
            };

            _fakeContext.Rooms.Add(room);
            await _fakeContext.SaveChangesAsync();

            CreateRequestHandler createRequestHandler = new CreateRequestHandler(_fakeContext);
            CreateRequestCommand command = new CreateRequestCommand
            {
                RoomId = "1",
                SenderId = "1",
                Text = "test",
            };

            // The same command object is handled twice; each call stores a new request, so room
            // "1" ends up with two.
            await createRequestHandler.Handle(command, new CancellationToken());
            await createRequestHandler.Handle(command, new CancellationToken());

            GetRoomsForWhichRequestExistHandler handler = new GetRoomsForWhichRequestExistHandler(_fakeContext);
            GetRoomsForWhichRequestExistQuery query = new GetRoomsForWhichRequestExistQuery
            {
                AdminId = "1"
            };
            var result = await handler.Handle(query, new CancellationToken());
            Assert.That(result, Is.TypeOf<List<Room>>());
            Assert.That(result.Count, Is.EqualTo(1));
        }

        /// <summary>
        /// Room "1" gets two requests and room "2" gets one, both under admin "1". The expected
        /// count of 2 is the number of distinct rooms, not the three requests.
        /// </summary>
        [Test]
        public async Task GetRoomsForWhichRequestExist_ThereAreTwoRequestsForTwoRooms_ReturnListWithTwoElements()
        {
            Room room = new Room
            {
                Id = "1",
                AdminId = "1",
                Name = "test",
                ChatRoomName = "test",
                Customers = new List<ApplicationUser> { },
                Members = new List<Member> { }
            };
            // A second room under the same admin, so both rooms pass the admin filter.
            Room room2 = new Room
            {
                Id = "2",
                AdminId = "1",
                Name = "test",
                ChatRoomName = "test",
                Customers = new List<ApplicationUser> { },
                Members = new List<Member> { }
            };

            _fakeContext.Rooms.Add(room);
            _fakeContext.Rooms.Add(room2);
            await _fakeContext.SaveChangesAsync();

            CreateRequestHandler createRequestHandler = new CreateRequestHandler(_fakeContext);
            CreateRequestCommand command = new CreateRequestCommand
            {
                RoomId = "1",
                SenderId = "1",
                Text = "test",
            };

            CreateRequestCommand command2 = new CreateRequestCommand
            {
                RoomId = "2",
                SenderId = "1",
                Text = "test",
            };

            await createRequestHandler.Handle(command, new CancellationToken());
            await createRequestHandler.Handle(command, new CancellationToken());
            await createRequestHandler.Handle(command2, new CancellationToken());

            GetRoomsForWhichRequestExistHandler handler = new GetRoomsForWhichRequestExistHandler(_fakeContext);
            GetRoomsForWhichRequestExistQuery query = new GetRoomsForWhichRequestExistQuery
            {
                AdminId = "1"
            };
            var result = await handler.Handle(query, new CancellationToken());
            Assert.That(result, Is.TypeOf<List<Room>>());
            Assert.That(result.Count, Is.EqualTo(2));
        }

        #endregion

        #region GetSendersForSpecificRoom

        /// <summary>
        /// A room with no requests at all must yield an empty List&lt;ApplicationUser&gt;.
        /// </summary>
        [Test]
        public async Task GetSendersForSpecificRoom_ThereAreNoRequests_ReturnEmptyList()
        {
            Room room = new Room
            {
                Id = "1",
                AdminId = "1",
                Name = "test",
                ChatRoomName = "test",
                Customers = new List<ApplicationUser> { },
                Members = new List<Member> { }
            };

            _fakeContext.Rooms.Add(room);
            await _fakeContext.SaveChangesAsync();
            GetSendersForSpecificRoomHandler handler = new GetSendersForSpecificRoomHandler(_fakeContext);
            // Senders are looked up per RoomId, unlike the admin-based room query above.
            GetSendersForSpecificRoomQuery query = new GetSendersForSpecificRoomQuery
            {
                RoomId = "1"
            };

            var result = await handler.Handle(query, new CancellationToken());
            Assert.That(result.Count, Is.EqualTo(0));
            Assert.That(result, Is.TypeOf<List<ApplicationUser>>());
        }

        [Test]
        public async Task GetSendersForSpecificRoom_ThereAreRequestsAndOneSender_ReturnListWithOneItem()
        {
            Room room = new Room
            {
                Id = "1",
                AdminId = "1",
                Name = "test",
                ChatRoomName = "test",
                Customers = new List<ApplicationUser> { },
                Members = new List<Member> { }
            };

            // User "1" is seeded so that the SenderId "1" in the request below matches a stored
            // user. The result holds user objects, not sender ids.
            ApplicationUser user = new ApplicationUser
            {
                Id = "1",
                UserName = "testUser",
                NormalizedUserName = "testUser",
                Email = "test",
                NormalizedEmail = "test",
                EmailConfirmed = true,
                PasswordHash = "qwerty19",
                PhoneNumber = "123456789",
                PhoneNumberConfirmed = false,
                CreationDate = DateTime.Now,
                ProfilePicture = "qwerty"
            };

            _fakeContext.Rooms.Add(room);
            _fakeContext.Users.Add(user);
            await _fakeContext.SaveChangesAsync();

            CreateRequestHandler createRequestHandler = new CreateRequestHandler(_fakeContext);
            CreateRequestCommand command = new CreateRequestCommand
            {
                RoomId = "1",
                SenderId = "1",
                Text = "test",
                Timestamp = DateTime.UtcNow
            };

            await createRequestHandler.Handle(command, new CancellationToken());

            GetSendersForSpecificRoomHandler handler = new GetSendersForSpecificRoomHandler(_fakeContext);
            GetSendersForSpecificRoomQuery query = new GetSendersForSpecificRoomQuery
            {
                RoomId = "1"
            };
            // One request from one sender in room "1" gives exactly one user.
            var result = await handler.Handle(query, new CancellationToken());
            Assert.That(result, Is.TypeOf<List<ApplicationUser>>());
            Assert.That(result.Count, Is.EqualTo(1));
        }

        [Test]
        public async Task GetSendersForSpecificRoom_ThereAreRequestsAndTwoSenders_ReturnListWithTwoSenders()
        {
            Room room = new Room
            {
                Id = "1",
                AdminId = "1",
                Name = "test",
                ChatRoomName = "test",
                Customers = new List<ApplicationUser> { },
                Members = new List<Member> { }
            };

            ApplicationUser user = new ApplicationUser
            {
                Id = "1",
                UserName = "testUser",
                NormalizedUserName = "testUser",
                Email = "test",
                NormalizedEmail = "test",
                EmailConfirmed = true,
                PasswordHash = "qwerty19",
                PhoneNumber = "123456789",
                PhoneNumberConfirmed = false,
                CreationDate = DateTime.Now,
                ProfilePicture = "qwerty"
            };
            // user2 shares UserName, Email and every other field with user; only Id differs. Two
            // senders are still expected, so the result must not merge users by name or email.
            ApplicationUser user2 = new ApplicationUser
            {
                Id = "2",
                UserName = "testUser",
                NormalizedUserName = "testUser",
                Email = "test",
                NormalizedEmail = "test",
                EmailConfirmed = true,
                PasswordHash = "qwerty19",
                PhoneNumber = "123456789",
                PhoneNumberConfirmed = false,
                CreationDate = DateTime.Now,
                ProfilePicture = "qwerty"
            };
            _fakeContext.Rooms.Add(room);
            _fakeContext.Users.Add(user);
            _fakeContext.Users.Add(user2);
            await _fakeContext.SaveChangesAsync();

            CreateRequestHandler createRequestHandler = new CreateRequestHandler(_fakeContext);
            CreateRequestCommand command = new CreateRequestCommand
            {
                RoomId = "1",
                SenderId = "1",
                Text = "test",
                Timestamp = DateTime.UtcNow
            };
            CreateRequestCommand command2 = new CreateRequestCommand
            {
                RoomId = "1",
                SenderId = "2",
                Text = "test",
                Timestamp = DateTime.UtcNow
            };

            // Two requests in the same room from senders "1" and "2" give a count of 2.
            await createRequestHandler.Handle(command, new CancellationToken());
            await createRequestHandler.Handle(command2, new CancellationToken());

            GetSendersForSpecificRoomHandler handler = new GetSendersForSpecificRoomHandler(_fakeContext);
            GetSendersForSpecificRoomQuery query = new GetSendersForSpecificRoomQuery
            {
                RoomId = "1"
            };
            var result = await handler.Handle(query, new CancellationToken());
            Assert.That(result, Is.TypeOf<List<ApplicationUser>>());
            Assert.That(result.Count, Is.EqualTo(2));
        }

        #endregion

        #region RejectCustomer
        [Test]
        public void RejectCustomer_ThereAreNoRequest_ThrowNotFoundException()
        {
            // A room is seeded, but request "5" never is, so the reject must fail on the request
            // lookup.
            Room room = new Room
            {
                Id = "1",
                AdminId = "1",
                Name = "test",
                ChatRoomName = "test",
                Customers = new List<ApplicationUser> { },
                Members = new List<Member> { }
            };

            _fakeContext.Rooms.Add(room);
            _fakeContext.SaveChanges();

            // The reject command carries no RoomId; only RequestId and SenderId are set.
            RejectCustomerRequestCommand command = new RejectCustomerRequestCommand
            {
              RequestId = "5",
              SenderId = "1",
            };

            // Like the accept handler, the reject handler is built on a GetRequestHandler, so a
            // missing request surfaces as "Request not found.".
            GetRequestHandler handler = new GetRequestHandler(_fakeContext);
            RejectCustomerRequestHandler commandHandler = new RejectCustomerRequestHandler(handler, _fakeContext);

            Assert.ThrowsAsync(Is.TypeOf<NotFoundException>()
                   .And.Message.EqualTo("Request not found."), () => commandHandler.Handle(command, new CancellationToken()));
        }

        [Test]
        public async Task RejectCustomer_ThereAreRequest_ReturnIdOfRequest()
        {
            Room room = new Room
            {
                Id = "1",
                AdminId = "1",
                Name = "test",
                ChatRoomName = "test",
                Customers = new List<ApplicationUser> { },
                Members = new List<Member> { }
            };

            _fakeContext.Rooms.Add(room);
            await _fakeContext.SaveChangesAsync();

            CreateRequestHandler createRequestHandler = new CreateRequestHandler(_fakeContext);
            CreateRequestCommand createRequestCommand = new CreateRequestCommand
            {
                RoomId = "1",
                SenderId = "1",
                Text = "test",
                Timestamp = DateTime.UtcNow
            };
            // The created request gets Id 1 in this fresh set, which is the RequestId rejected
            // below.
            await createRequestHandler.Handle(createRequestCommand, new CancellationToken());


            RejectCustomerRequestCommand command = new RejectCustomerRequestCommand
            {
                RequestId = "1",
                SenderId = "1",
            };

            GetRequestHandler handler = new GetRequestHandler(_fakeContext);
            RejectCustomerRequestHandler commandHandler = new RejectCustomerRequestHandler(handler, _fakeContext);

            // Counting before Handle confirms the create left exactly one row, so the drop to zero
            // afterwards is caused by the reject.
            Assert.That(_fakeContext.Requests.ToList().Count, Is.EqualTo(1));
            // The return value is only checked to be a string, not compared with the request id.
            Assert.That(await commandHandler.Handle(command, new CancellationToken()), Is.TypeOf<string>());
            // Rejecting deletes the request row rather than marking it, so the count goes from 1
            // to 0.
            Assert.That(_fakeContext.Requests.ToList().Count, Is.EqualTo(0));
        }
        #endregion
    }
}
