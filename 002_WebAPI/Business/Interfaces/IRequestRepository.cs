/*
 * Contract for Request storage: list all, find by customer and room, create and remove.
 */
using Diligent.WebAPI.Data.Entities;

namespace Diligent.WebAPI.Business.Interfaces;

public interface IRequestRepository
{
    Task<List<Request>> GetAsync();

    Task<Request> FindRequestAsync(string customerId, string roomId);

    Task CreateAsync(Request request);

    Task RemoveAsync(Request request);
}
