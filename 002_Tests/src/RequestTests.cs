/*
 * Unit tests for the request handlers, covering creating a request, listing all requests, listing
 * senders for one room, listing rooms that have requests, and rejecting a customer request. Each
 * test builds a command or query, constructs its handler with mocked repositories and a real
 * AutoMapper built from the request profile, then checks the result and sometimes a repository
 * call. The repository mocks are recreated before every test, while the request and room fixture
 * lists are fields of the class and are only read by the tests.
 */
using AutoMapper;
using Diligent.WebAPI.Business.Interfaces;
using Diligent.WebAPI.Data.Entities;
using Diligent.WebAPI.Host.DTOs.Request;
using Diligent.WebAPI.Host.Exceptions;
using Diligent.WebAPI.Host.Mediator.Request.Commands;
using Diligent.WebAPI.Host.Mediator.Request.Handlers;
using Diligent.WebAPI.Host.Mediator.Request.Queries;
using Diligent.WebAPI.Host.Profiles;
using Moq;
using NUnit.Framework;

namespace Tests;

/// <summary>
/// Tests run by NUnit; each test stubs only the repository methods its handler is expected to call.
/// </summary>
[TestFixture]
public class RequestTests
{
    /// <summary>
    /// Recreated in SetUp, so a stub or recorded call from one test never reaches another.
    /// </summary>
    private Mock<IRequestRepository> _requestRepositoryMock;
    private Mock<IRoomRepository> _roomRepositoryMock;
    /// <summary>
    /// A real mapper rather than a mock, so the handlers' mapping through the request profile is
    /// tested along with them.
    /// </summary>
    private IMapper _mapper;

    /// <summary>
    /// Sample requests. Requests 1 and 3 share room "123" and sender "123" but have different
    /// usernames, and request 2 is the only one for room "1234". The sender and room tests take
    /// their expected counts from this layout.
    /// </summary>
    private readonly List<Request> _requests = new List<Request>()
    {
        new Request()
        {
            Id = "1", RoomId = "123", RoomName = "Room1", SenderId = "123", SenderUsername = "user1",
            CreatedAtUtc = DateTime.UtcNow
        },
        new Request()
        {
            Id = "2", RoomId = "1234", RoomName = "Room2", SenderId = "1234", SenderUsername = "user1",
            CreatedAtUtc = DateTime.UtcNow
        },
        new Request()
        {
            Id = "3", RoomId = "123", RoomName = "Room3", SenderId = "123", SenderUsername = "user2",
            CreatedAtUtc = DateTime.UtcNow
        },
    };

    /// <summary>
    /// Sample rooms whose ids match the RoomId values in the request fixtures, so the room lookup
    /// can find a room for each request.
    /// </summary>
    private readonly List<Room> _rooms = new List<Room>()
    {
        new Room()
        {
            Id = "123", CreatedBy = "123", Customers = new List<Diligent.WebAPI.Data.HelperModels.CustomerDTO>(),
            CreatedAtUtc = DateTime.UtcNow, IsOneToOne = true, Messages = new List<Message>(), Name = "room1"
        },
        new Room()
        {
            Id = "1234", CreatedBy = "1234", Customers = new List<Diligent.WebAPI.Data.HelperModels.CustomerDTO>(),
            CreatedAtUtc = DateTime.UtcNow, IsOneToOne = true, Messages = new List<Message>(), Name = "room2"
        },
    };

    /// <summary>
    /// Each test gets new mocks, and the mapper of the request profile.
    /// </summary>
    [SetUp]
    public void SetUp()
    {
        _requestRepositoryMock = new Mock<IRequestRepository>();
        _roomRepositoryMock = new Mock<IRoomRepository>();
        // The configuration holds only the request profile, so a handler that maps a type not in
        // that profile fails here rather than silently.
        _mapper = new Mapper(new MapperConfiguration(cfg => cfg.AddProfile<RequestProfile>()));
    }

    /// <summary>
    /// The mapped request is handed to the repository and returned.
    /// </summary>
    [Test]
    public async Task CreateRequest_WhenCalled_ReturnsObject()
    {
        //Arrange
        var requestDTO = new RequestCreateDTO
        {
            RoomId = "room1", RoomName = "room1", SenderId = "sender1", SenderUsername = "sender1"
        };
        // The repository's CreateAsync is not stubbed, so this test only needs the handler to
        // return the mapped entity and to pass it to the repository.
        var command = new CreateRequestCommand(requestDTO);
        var handler = new CreateRequestHandler(_mapper, _requestRepositoryMock.Object);
        //Act
        var result = await handler.Handle(command, CancellationToken.None);
        //Assert
        Assert.That(result, Is.Not.Null);
        Assert.That(result.RoomId, Is.EqualTo(requestDTO.RoomId));
        // Moq matches the argument by equality, so the entity handed to CreateAsync must be the
        // same one the handler returned.
        _requestRepositoryMock.Verify(x => x.CreateAsync(result));
    }

    /// <summary>
    /// With an empty repository, the all-requests query is expected to return an empty collection.
    /// </summary>
    [Test]
    public async Task GetAllRequest_ThereAreNoRequests_ReturnEmptyList()
    {
        //Arrange
        _requestRepositoryMock.Setup(x => x.GetAsync())
            .Returns(Task.FromResult<List<Request>>(new List<Request>()));
        var query = new GetAllRequestsQuery();
        var handler = new GetAllRequestHandler(_requestRepositoryMock.Object);
        //Act
        var result = await handler.Handle(query, CancellationToken.None);
        //Assert
        Assert.That(result, Is.Empty);
    }

    /// <summary>
    /// The handler's result must equal the three fixture requests, compared element by element by
    /// NUnit.
    /// </summary>
    [Test]
    public async Task GetAllRequest_ThereAreRequests_ReturnListOfRequests()
    {
        //Arrange
        _requestRepositoryMock.Setup(x => x.GetAsync())
            .Returns(Task.FromResult<List<Request>>(_requests));
        var query = new GetAllRequestsQuery();
        var handler = new GetAllRequestHandler(_requestRepositoryMock.Object);
        //Act
        var result = await handler.Handle(query, CancellationToken.None);
        //Assert
        Assert.That(result, Is.EqualTo(_requests));
    }

    /// <summary>
    /// Room "1" has no requests here because the stub returns an empty list, so no senders are
    /// expected.
    /// </summary>
    [Test]
    public async Task GetSendersForSpecificRoom_ThereAreNoRequests_ReturnEmptyList()
    {
        //Arrange
        _requestRepositoryMock.Setup(x => x.GetAsync())
            .Returns(Task.FromResult<List<Request>>(new List<Request>()));
        var query = new GetSendersForSpecificRequestRoomQuery("1");
        var handler = new GetSendersForSpecificRoomHandler(_requestRepositoryMock.Object, _mapper);
        //Act
        var result = await handler.Handle(query, CancellationToken.None);
        //Assert
        Assert.That(result, Is.Empty);
    }

    /// <summary>
    /// Of the three fixture requests, only request 2 has RoomId "1234", so one sender is expected.
    /// </summary>
    [Test]
    public async Task GetSendersForSpecificRoom_ThereAreRequestsAndOneSender_ReturnListWithOneItem()
    {
        //Arrange
        _requestRepositoryMock.Setup(x => x.GetAsync())
            .Returns(Task.FromResult<List<Request>>(_requests));
        var query = new GetSendersForSpecificRequestRoomQuery("1234");
        var handler = new GetSendersForSpecificRoomHandler(_requestRepositoryMock.Object, _mapper);
        //Act
        var result = await handler.Handle(query, CancellationToken.None);
        //Assert
        Assert.That(result, Has.Count.EqualTo(1));
    }

    /// <summary>
    /// Requests 1 and 3 both have RoomId "123". They share SenderId "123" but carry different
    /// usernames, and the test expects two entries.
    /// </summary>
    [Test]
    public async Task GetSendersForSpecificRoom_ThereAreRequestsAndTwoSenders_ReturnListWithTwoSenders()
    {
        //Arrange
        _requestRepositoryMock.Setup(x => x.GetAsync())
            .Returns(Task.FromResult<List<Request>>(_requests));
        var query = new GetSendersForSpecificRequestRoomQuery("123");
        var handler = new GetSendersForSpecificRoomHandler(_requestRepositoryMock.Object, _mapper);
        //Act
        var result = await handler.Handle(query, CancellationToken.None);
        //Assert
        Assert.That(result, Has.Count.EqualTo(2));
    }

    /// <summary>
    /// No requests and no room-repository stub, so the handler is expected to return an empty
    /// result.
    /// </summary>
    [Test]
    public async Task GetRoomsForWhichRequestExist_ThereAreNoRequests_ReturnEmptyList()
    {
        //Arrange
        _requestRepositoryMock.Setup(x => x.GetAsync())
            .Returns(Task.FromResult<List<Request>>(new List<Request>()));
        var query = new GetRoomsForWhichRequestExistQuery();
        var handler = new GetRoomsForWhichRequestExistHandler(_requestRepositoryMock.Object, _mapper,
            _roomRepositoryMock.Object);
        //Act
        var result = await handler.Handle(query, CancellationToken.None);
        //Assert
        Assert.That(result, Is.Empty);
    }

    /// <summary>
    /// The single request for room "123" and the single stubbed room "123" are expected to give one
    /// room.
    /// </summary>
    [Test]
    public async Task GetRoomsForWhichRequestExist_ThereAreOneRequestForOneRoom_ReturnListWithOneElement()
    {
        //Arrange
        _requestRepositoryMock.Setup(x => x.GetAsync())
            .Returns(Task.FromResult<List<Request>>(new List<Request>() {_requests[0]}));
        _roomRepositoryMock.Setup(r => r.GetAsync())
            .Returns(Task.FromResult(new List<Room>() {_rooms[0]}));
        var query = new GetRoomsForWhichRequestExistQuery();
        var handler = new GetRoomsForWhichRequestExistHandler(_requestRepositoryMock.Object, _mapper,
            _roomRepositoryMock.Object);
        //Act
        var result = await handler.Handle(query, CancellationToken.None);
        //Assert
        Assert.That(result, Has.Count.EqualTo(1));
    }

    /// <summary>
    /// Requests 1 and 3 both point to room "123", so the test expects one room, not one entry per
    /// request.
    /// </summary>
    [Test]
    public async Task GetRoomsForWhichRequestExist_ThereAreTwoRequestsForOneRoom_ReturnListWithOneElement()
    {
        //Arrange
        _requestRepositoryMock.Setup(x => x.GetAsync())
            .Returns(Task.FromResult<List<Request>>(new List<Request>() {_requests[0], _requests[2]}));
        _roomRepositoryMock.Setup(r => r.GetAsync())
            .Returns(Task.FromResult(new List<Room>() {_rooms[0]}));
        var query = new GetRoomsForWhichRequestExistQuery();
        var handler = new GetRoomsForWhichRequestExistHandler(_requestRepositoryMock.Object, _mapper,
            _roomRepositoryMock.Object);
        //Act
        var result = await handler.Handle(query, CancellationToken.None);
        //Assert
        Assert.That(result, Has.Count.EqualTo(1));
    }

    /// <summary>
    /// Requests 1 and 2 point to rooms "123" and "1234", and both rooms are stubbed, giving two
    /// rooms.
    /// </summary>
    [Test]
    public async Task GetRoomsForWhichRequestExist_ThereAreTwoRequestsForTwoRooms_ReturnListWithTwoElements()
    {
        //Arrange
        _requestRepositoryMock.Setup(x => x.GetAsync())
            .Returns(Task.FromResult<List<Request>>(new List<Request>() {_requests[0], _requests[1]}));

        _roomRepositoryMock.Setup(r => r.GetAsync())
            .Returns(Task.FromResult(new List<Room>() {_rooms[0], _rooms[1]}));
        var query = new GetRoomsForWhichRequestExistQuery();
        var handler = new GetRoomsForWhichRequestExistHandler(_requestRepositoryMock.Object, _mapper,
            _roomRepositoryMock.Object);
        //Act
        var result = await handler.Handle(query, CancellationToken.None);
        //Assert
        Assert.That(result, Has.Count.EqualTo(2));
    }

    /// <summary>
    /// FindRequestAsync is stubbed to return null for any pair of arguments. The handler must treat
    /// that as not found and throw NotFoundException, and TypeOf accepts that exact type only.
    /// </summary>
    [Test]
    public void RejectCustomer_ThereAreNoRequest_ThrowNotFoundException()
    {
        //Arrange
        _requestRepositoryMock.Setup(r => r.FindRequestAsync(It.IsAny<string>(), It.IsAny<string>()))
            .Returns(Task.FromResult<Request>(null));
        // The argument values do not matter, because the stub uses It.IsAny for both.
        var command = new RejectCustomerRequestCommand("1", "1");
        var handler = new RejectCustomerRequestHandler(_requestRepositoryMock.Object);
        //Act and Assert
        Assert.That(async () => await handler.Handle(command, CancellationToken.None),
            Throws.Exception.TypeOf<NotFoundException>());
    }

    /// <summary>
    /// When FindRequestAsync returns request 1 for any arguments, the handler is expected to return
    /// that request's Id, "1".
    /// </summary>
    [Test]
    public async Task RejectCustomer_ThereAreRequest_ReturnIdOfRequest()
    {
        //Arrange
        var request = _requests[0];
        _requestRepositoryMock.Setup(r => r.FindRequestAsync(It.IsAny<string>(), It.IsAny<string>()))
            .Returns(Task.FromResult(request));
        var command = new RejectCustomerRequestCommand("1", "1");
        var handler = new RejectCustomerRequestHandler(_requestRepositoryMock.Object);
        //Act
        var result = await handler.Handle(command, CancellationToken.None);
        //Assert
        Assert.That(result, Is.EqualTo(request.Id));
    }
}
