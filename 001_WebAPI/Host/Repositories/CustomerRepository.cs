/*
 * Thin repository over Identity's UserManager. It exposes the manager itself and finds customers
 * by email, passing on FindByEmailAsync's null when no user matches.
 */
using Diligent.WebAPI.Data.Entities;
using Microsoft.AspNetCore.Identity;

namespace Diligent.WebAPI.Host.Repositories;

public class CustomerRepository : ICustomerRepository
{
    public CustomerRepository(UserManager<ApplicationUser> customerUserManager)
    {
        CustomerUserManager = customerUserManager;
    }

    public UserManager<ApplicationUser> CustomerUserManager { get; }

    public async Task<ApplicationUser> GetByEmail(string email)
    {
        return await CustomerUserManager.FindByEmailAsync(email);
    }
}
