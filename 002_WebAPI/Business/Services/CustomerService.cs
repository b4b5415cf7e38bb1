/*
 * Customer access through Identity's UserManager. Lookups by user name or Id yield null when
 * nothing matches. Notification changes are saved by UpdateAsync on the whole customer.
 */
using Diligent.WebAPI.Business.Interfaces;
using Diligent.WebAPI.Data.Entities;
using Microsoft.AspNetCore.Identity;

namespace Diligent.WebAPI.Business.Services;

public class CustomerService : ICustomerService
{
    private readonly UserManager<Customer> _userManager;

    public CustomerService(UserManager<Customer> userManager)
    {
        _userManager = userManager;
    }

    public async Task<Customer> GetCustomer(string username)
    {
        return await _userManager.FindByNameAsync(username);
    }

    public async Task<Customer> GetCustomerById(string id)
    {
        return await _userManager.FindByIdAsync(id);
    }

    public async Task AddNotification(Customer customer)
    {
        // Saves whatever notification changes the caller has already made on customer; this method
        // itself changes nothing.
        await _userManager.UpdateAsync(customer);
    }

    public async Task DeleteNotification(Customer customer, Notification notification)
    {
        customer.Notifications.Remove(notification);
        await _userManager.UpdateAsync(customer);
    }
}
