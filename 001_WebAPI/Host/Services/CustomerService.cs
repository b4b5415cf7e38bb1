using Diligent.WebAPI.Data;
using Diligent.WebAPI.Data.Entities;

namespace Diligent.WebAPI.Host.Services;

public class CustomerService
{
    private readonly DiligentContext _context;

    /// <summary>
    /// Works on a context of its own, which outside a request is a new, empty database.
    /// </summary>
    public CustomerService() : this(new DiligentContext(new DefaultHttpContext()))
    {
    }

    public CustomerService(DiligentContext context)
    {
        _context = context;
    }

    public async Task<ApplicationUser> GetCustomer(string id)
    {
        return await _context.Users.FindAsync(id);
    }
}
