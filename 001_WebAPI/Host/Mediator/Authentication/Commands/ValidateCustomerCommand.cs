/*
 * Answers whether a login's e-mail and password belong to one stored customer. It first looks the
 * customer up by e-mail, then lets the Identity user manager compare the password with the stored
 * hash.
 */
using System.Security.Claims;
using Diligent.WebAPI.Host.DTOs.Customer;
using Diligent.WebAPI.Host.Repositories;

namespace Diligent.WebAPI.Host.Mediator.Authentication.Commands;

public class ValidateCustomerCommand : IValidateCustomerCommand
{
    private readonly ICustomerRepository _customerRepository;

    public ValidateCustomerCommand(ICustomerRepository customerRepository)
    {
        _customerRepository = customerRepository;
    }

    public async Task<bool> Execute(ClaimsPrincipal user, LoginDTO loginDTO)
    {
        var customer = await _customerRepository.GetByEmail(loginDTO.Email);
        // An unknown e-mail and a wrong password both give false, so the caller cannot tell them
        // apart.
        if (customer == null)
            return false;
        // CheckPasswordAsync hashes the given password and compares it with the stored hash.
        return await _customerRepository.CustomerUserManager.CheckPasswordAsync(customer, loginDTO.Password);
    }
}
