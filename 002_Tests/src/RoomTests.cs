/*
 * Unit tests for the room handlers. Each test runs against a mocked room repository whose GetAsync
 * returns a chosen list of rooms. A test builds a command or query, calls the handler's Handle
 * directly, and asserts on the result, the thrown NotFoundException, or changes made to the
 * returned rooms. The shared room list is built in the constructor. The repository mock is
 * recreated in SetUp before each test, so setups and verifications from one test do not reach the
 * next.
 */
namespace Tests
{
    using Diligent.WebAPI.Business.Interfaces;
    using Diligent.WebAPI.Data.Entities;
    using Diligent.WebAPI.Data.HelperModels;
    using Diligent.WebAPI.Host.Exceptions;
    using Diligent.WebAPI.Host.Mediator.Chat.Handlers;
    using Diligent.WebAPI.Host.Mediator.Rooms.Commands;
    using Diligent.WebAPI.Host.Mediator.Rooms.Queries;
    using MediatR;
    using Moq;
    using NUnit.Framework;

    [TestFixture]
    public class RoomTests
    {
        /// <summary>
        /// Replaced in SetUp, so every test starts with a mock that has no setups and no recorded
        /// calls.
        /// </summary>
        private Mock<IRoomRepository> _roomRepositoryMock;
        /// <summary>
        /// Two one-to-one rooms. The filtered-message tests depend on how each customer's
        /// DateOfEnteringRoom compares with the CreatedAtUtc of that room's messages.
        /// </summary>
        private readonly List<Room> _rooms;

        public RoomTests()
        {
            this._rooms = new List<Room>
            {
                new Room()
                {
                    // Room1 has id "123" and holds customers "1" and "2". Room2 has id "1234" and
                    // holds customers "3" and "4", so no customer id appears in both rooms.
                    Id = "123",
                    CreatedBy = "123",
                    Customers = new List<CustomerDTO>
                    {
                        new CustomerDTO
                        {
                            // Customer "1" entered at a fixed past date. Both room1 messages carry
                            // the current time, so they come after this entry.
                            CustomerId = "1",
                            DateOfEnteringRoom = new DateTime(2021, 2, 3)
                        },
                        new CustomerDTO
                        {
                            CustomerId = "2",
                            DateOfEnteringRoom = DateTime.UtcNow
                        },
                    },
                    CreatedAtUtc = DateTime.UtcNow,
                    IsOneToOne = true,
                    Messages = new List<Message>
                            {
                                new Message
                                {
                                    // Room1 messages are stamped with the current time when the
                                    // fixture is built, later than customer "1"'s fixed entry
                                    // date.
                                    Id = "1",
                                    Content = "AA",
                                    SenderId = "1",
                                    Username = "username1",
                                    CreatedAtUtc = DateTime.Now
                                },

                                new Message
                                {
                                    Id = "2",
                                    Content = "BB",
                                    SenderId = "2",
                                    Username = "username2",
                                    CreatedAtUtc = DateTime.Now
                                }
                            },
                    Name = "room1"
                },

                new Room()
                {
                    Id = "1234",
                    CreatedBy = "1234",
                    Customers = new List<CustomerDTO>
                    {
                        new CustomerDTO
                        {
                            // Customers "3" and "4" enter room2 at the current time. That is after
                            // the fixed past date on both room2 messages.
                            CustomerId = "3",
                            DateOfEnteringRoom = DateTime.Now
                        },
                        new CustomerDTO
                        {
                            CustomerId = "4",
                            DateOfEnteringRoom = DateTime.Now
                        },
                    },
                    CreatedAtUtc = DateTime.Now,
                    IsOneToOne = true,
                    Messages = new List<Message>
                        {
                            new Message
                            {
                                // The fixed past date here is what makes room2's messages older
                                // than every room2 customer's entry.
                                Id = "3",
                                Content = "CC",
                                SenderId = "3",
                                Username = "username1",
                                CreatedAtUtc = new DateTime(2021, 2, 3),
                            },

                            new Message
                            {
                                Id = "4",
                                Content = "DD",
                                SenderId = "4",
                                Username = "username2",
                                CreatedAtUtc = new DateTime(2021, 2, 3),
                            }
                        },
                    Name = "room2"
                }
            };
        }

        /// <summary>
        /// Runs before each test; the room data itself is not rebuilt here.
        /// </summary>
        [SetUp]
        public void SetUp()
        {
            this._roomRepositoryMock = new Mock<IRoomRepository>();
        }

        [Test]
        public async Task RemoveUserFromGroup_ObjectIsNull_ThrowsNotFoundException()
        {
            // Both room id and customer id are null, so no room of the repository matches.
            this._roomRepositoryMock.Setup(x => x.GetAsync()).Returns(Task.FromResult(this._rooms));
            // The handler is built with only the repository mock, so every room lookup goes
            // through the list set up above.
            var command = new RemoveUserFromGroupCommand(null, null);
            var handler = new RemoveUserFromGroupHandler(this._roomRepositoryMock.Object);

            // Handle is wrapped in an async delegate, so NUnit awaits it and sees the exception
            // raised from the returned task.
            Assert.That(async () => await handler.Handle(command, CancellationToken.None), 
                Throws.Exception.TypeOf<NotFoundException>());
        }

        [Test]
        public async Task RemoveUserFromGroup_UserConnectionIsNull_ThrowsNotFoundException()
        {
            // Arrange
            this._roomRepositoryMock.Setup(x => x.GetAsync()).Returns(Task.FromResult(_rooms));
            // Room2 exists, while the customer is one of room1's, so only the customer lookup in
            // room2 can miss.
            var command = new RemoveUserFromGroupCommand(this._rooms[1].Id, this._rooms[0].Customers[0].CustomerId);
            var handler = new RemoveUserFromGroupHandler(this._roomRepositoryMock.Object);

            // Matching the exact message pins the failure to the customer lookup rather than any
            // other NotFoundException.
            Assert.That(async () => await handler.Handle(command, CancellationToken.None), Throws.Exception.TypeOf<NotFoundException>().With.Message.EqualTo("Customer not found in the room."));
        }

        [Test]
        public async Task RemoveUserFromGroup_UserConnectionIsNotNull_ObjectIsNotNull()
        {
            // Arrange
            var room = new Room()
            {
                Id = "123",
                Customers = new List<CustomerDTO>
                {
                    new CustomerDTO
                    {
                        // The room holds a single customer, so removing it leaves the list empty.
                        CustomerId = "1",
                    },
                },
            };

            // Only its CustomerId is used, and it matches the room's only customer.
            var userConnection = new CustomerDTO()
            {
                CustomerId = "1",
            };

            // The repository hands out the room built here, so the customer is found in it and
            // leaves it.
            this._roomRepositoryMock.Setup(x => x.GetAsync()).Returns(Task.FromResult(new List<Room> { room }));
            var command = new RemoveUserFromGroupCommand(room.Id, userConnection.CustomerId);
            var handler = new RemoveUserFromGroupHandler(this._roomRepositoryMock.Object);
            // Handle is awaited directly because success is expected here.
            var result = await handler.Handle(command, CancellationToken.None);

            Assert.That(result, Is.Not.Null);
            // The assertion works because the handler changes the same Room instance that the mock
            // returned, not a copy.
            Assert.That(room.Customers, Is.Empty);
            // Verify without a Times argument passes if UpdateAsync was called at least once with
            // this exact room instance.
            this._roomRepositoryMock.Verify(x => x.UpdateAsync(room));
        }

        [Test]
        public async Task GetAllRoomsWithFilteredMessages_CustomerIsNull_ReturnsEmptyList()
        {
            this._roomRepositoryMock.Setup(x => x.GetAsync()).Returns(Task.FromResult(this._rooms));
            // No room contains customer "5".
            var query = new GetAllRoomsWithFilteredMessagesQuery("5");
            var handler = new GetAllRoomsWithFilteredMessagesHandler(this._roomRepositoryMock.Object);
            var result = await handler.Handle(query, CancellationToken.None);

            // Room1, the first result, comes back with no messages for an unknown customer.
            Assert.That(result[0].Messages.Count(), Is.EqualTo(0));
        }

        [Test]
        public async Task GetAllRoomsWithFilteredMessages_CustomerIsNotNull_ReturnsEmptyListWithMessage()
        {
            this._roomRepositoryMock.Setup(x => x.GetAsync()).Returns(Task.FromResult(this._rooms));
            // Customer "3" belongs only to room2.
            var query = new GetAllRoomsWithFilteredMessagesQuery("3");
            var handler = new GetAllRoomsWithFilteredMessagesHandler(this._roomRepositoryMock.Object);
            var result = await handler.Handle(query, CancellationToken.None);

            // Room1 has no customer "3", and its messages come back empty.
            Assert.That(result[0].Messages.Count(), Is.EqualTo(0));
            // In room2 both messages predate customer "3" entering it.
            Assert.That(result[1].Messages, Is.Empty);
        }

        [Test]
        public async Task GetAllRoomsWithFilteredMessages_CustomerIsNotNull_Messages()
        {
            this._roomRepositoryMock.Setup(x => x.GetAsync()).Returns(Task.FromResult(this._rooms));
            // Customer "1" is in room1 only.
            var query = new GetAllRoomsWithFilteredMessagesQuery("1");
            var handler = new GetAllRoomsWithFilteredMessagesHandler(this._roomRepositoryMock.Object);
            var result = await handler.Handle(query, CancellationToken.None);

            // Customer "1" entered room1 at a fixed past date, and both room1 messages carry the
            // current time. Both pass the entry-date comparison, so the count is 2.
            Assert.That(result[0].Messages.Count(), Is.EqualTo(2));
        }
    }
}
