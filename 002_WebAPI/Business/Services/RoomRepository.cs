/*
 * Loads every room, and saves one room by marking it modified with Update, so all of its data is
 * written back, including the JSON customer and message lists.
 */
using Diligent.WebAPI.Business.Interfaces;
using Diligent.WebAPI.Data;
using Diligent.WebAPI.Data.Entities;
using Microsoft.EntityFrameworkCore;

namespace Diligent.WebAPI.Business.Services;

public class RoomRepository : IRoomRepository
{
    private readonly DiligentContext _context;

    public RoomRepository(DiligentContext context)
    {
        _context = context;
    }

    public async Task<List<Room>> GetAsync()
    {
        return await _context.Rooms.ToListAsync();
    }

    public async Task UpdateAsync(Room room)
    {
        _context.Rooms.Update(room);
        await _context.SaveChangesAsync();
    }
}
