/*
 * Contract for customer lookups: the Identity UserManager for ApplicationUser plus a find-by-email
 * method.
 */
using Diligent.WebAPI.Data.Entities;
using Microsoft.AspNetCore.Identity;

namespace Diligent.WebAPI.Host.Repositories;

public interface ICustomerRepository
{
    UserManager<ApplicationUser> CustomerUserManager { get; }

    Task<ApplicationUser> GetByEmail(string email);
}
