/*
 * Handles login. Credentials are checked through IAuthenticationService, and a failure becomes a
 * BadHttpRequestException with status 400. On success the customer is loaded by user name, mapped
 * to CustomerReadDTO, and given a token and its role names from Identity. ValidateCustomer has to
 * come before GenerateToken, because the token is made for the customer that ValidateCustomer
 * stored on the service instance.
 */
using AutoMapper;
using Diligent.WebAPI.Business.Interfaces;
using Diligent.WebAPI.Data.Entities;
using Diligent.WebAPI.Host.DTOs.Customer;
using Diligent.WebAPI.Host.Mediator.Authentication.Queries;
using MediatR;
using Microsoft.AspNetCore.Identity;

namespace Diligent.WebAPI.Host.Mediator.Authentication.Handlers;

public class LoginUserHandler : IRequestHandler<LoginUserQuery, CustomerReadDTO>
{
    private readonly UserManager<Customer> _userManager;
    private readonly IAuthenticationService _authenticationService;
    private readonly IMapper _mapper;
    private readonly ICustomerService _customerService;

    public LoginUserHandler(UserManager<Customer> userManager, IAuthenticationService authenticationService, IMapper mapper, ICustomerService customerService)
    {
        _userManager = userManager;
        _authenticationService = authenticationService;
        _mapper = mapper;
        _customerService = customerService;
    }

    public async Task<CustomerReadDTO> Handle(LoginUserQuery request, CancellationToken cancellationToken)
    {
        var login = request.CustomerLoginDTO;
        if (!await _authenticationService.ValidateCustomer(login.Username, login.Password))
            throw new BadHttpRequestException("Invalid credentials!");

        var customer = await _customerService.GetCustomer(login.Username);
        var customerReadDTO = _mapper.Map<CustomerReadDTO>(customer);
        customerReadDTO.Token = await _authenticationService.GenerateToken();
        // The mapping profile ignores Roles, so the names are set here from Identity.
        customerReadDTO.Roles = await _userManager.GetRolesAsync(customer);
        return customerReadDTO;
    }
}
