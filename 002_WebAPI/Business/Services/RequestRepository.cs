/*
 * EF Core storage for Request entities in DiligentContext. GetAsync returns requests oldest first
 * by CreatedAtUtc. FindRequestAsync matches sender and room and yields null when nothing matches.
 * Create and remove save at once.
 */
using Diligent.WebAPI.Business.Interfaces;
using Diligent.WebAPI.Data;
using Diligent.WebAPI.Data.Entities;
using Microsoft.EntityFrameworkCore;

namespace Diligent.WebAPI.Business.Services;

public class RequestRepository : IRequestRepository
{
    private readonly DiligentContext _context;

    public RequestRepository(DiligentContext context)
    {
        _context = context;
    }

    public async Task<List<Request>> GetAsync()
    {
        return await _context.Requests.OrderBy(request => request.CreatedAtUtc).ToListAsync();
    }

    public async Task<Request> FindRequestAsync(string customerId, string roomId)
    {
        // There is no ordering, so when one sender has several requests for a room, which one
        // comes back is not fixed.
        return await _context.Requests.FirstOrDefaultAsync(request => request.SenderId == customerId && request.RoomId == roomId);
    }

    public async Task CreateAsync(Request request)
    {
        _context.Requests.Add(request);
        await _context.SaveChangesAsync();
    }

    public async Task RemoveAsync(Request request)
    {
        _context.Requests.Remove(request);
        await _context.SaveChangesAsync();
    }
}
