using Diligent.WebAPI.Data;
using Diligent.WebAPI.Data.Entities;
using Diligent.WebAPI.Host.Mediator.Chat.Handlers;
using Diligent.WebAPI.Host.Mediator.Rooms.Queries;
using Microsoft.AspNetCore.Http;

namespace Tests
{
    /// <summary>
    /// The fields SetUp fills; the seeded room "2" is chat room "test" of admin "1", whose member
    /// "1" goes by the alias "TestUser".
    /// </summary>
    public partial class RoomTests
    {
        private const string roomId = "2";
        private const string newRoomName = "test";
        private const string memberAlias = "TestUser";

        private DefaultHttpContext http;
        private DiligentContext _fakeContext;
        private DiligentContext context;
        private GetRoomByNameQuery query;
        private GetRoomByNameHandler handler;
        private ApplicationUser user;
        private Member member;
        private Room newRoom;
        private SearchRoomsQuery searchQuery;
        private SearchRoomsQuery searchQueryAppUserNull;
        private GetAllRoomsQuery getRoomsQuery;
        private string roomName;
    }
}
