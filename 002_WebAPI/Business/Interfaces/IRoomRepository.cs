/*
 * Contract for reading every room and for saving changes to one room.
 */
using Diligent.WebAPI.Data.Entities;

namespace Diligent.WebAPI.Business.Interfaces;

public interface IRoomRepository
{
    Task<List<Room>> GetAsync();

    Task UpdateAsync(Room room);
}
