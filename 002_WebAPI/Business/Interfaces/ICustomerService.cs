/*
 * Contract for finding customers by username or Id and for saving or removing their notifications.
 */
using Diligent.WebAPI.Data.Entities;

namespace Diligent.WebAPI.Business.Interfaces;

public interface ICustomerService
{
    Task<Customer> GetCustomer(string username);

    Task<Customer> GetCustomerById(string id);

    Task AddNotification(Customer customer);

    Task DeleteNotification(Customer customer, Notification notification);
}
