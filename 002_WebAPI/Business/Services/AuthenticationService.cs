/*
 * Authenticates customers with ASP.NET Core Identity and issues signed JWTs. ValidateCustomer must
 * run first: on success it stores the customer in _customer, and GenerateToken builds the token
 * for that stored customer. The two calls are therefore linked by instance state and work only in
 * that order on the same instance. The token carries the user name and one role claim per Identity
 * role. It is signed with HMAC-SHA256 using the jwtSecret setting and expires one hour after
 * creation.
 */
using System.IdentityModel.Tokens.Jwt;
using System.Security.Claims;
using System.Text;
using Diligent.WebAPI.Business.Interfaces;
using Diligent.WebAPI.Data.Entities;
using Microsoft.AspNetCore.Identity;
using Microsoft.IdentityModel.Tokens;

namespace Diligent.WebAPI.Business.Services;

public class AuthenticationService : IAuthenticationService
{
    private readonly UserManager<Customer> _userManager;
    private readonly IConfiguration _configuration;
    /// <summary>
    /// Set only by a successful ValidateCustomer; a failed check does not clear it.
    /// </summary>
    private Customer _customer;

    public AuthenticationService(UserManager<Customer> userManager, IConfiguration configuration)
    {
        _userManager = userManager;
        _configuration = configuration;
    }

    /// <summary>
    /// Checks the credentials and remembers the customer they belong to, for GenerateToken.
    /// </summary>
    public async Task<bool> ValidateCustomer(string username, string password)
    {
        var customer = await _userManager.FindByNameAsync(username);
        if (customer == null)
            return false;
        var valid = await _userManager.CheckPasswordAsync(customer, password);
        if (valid)
            _customer = customer;
        return valid;
    }

    /// <summary>
    /// A token for the customer last accepted by ValidateCustomer, with its roles; null when there is none.
    /// </summary>
    public async Task<string> GenerateToken()
    {
        if (_customer == null)
            return null;

        var jwtSettings = _configuration.GetSection("JwtSettings");
        var claims = new List<Claim> { new(ClaimTypes.Name, _customer.UserName) };
        claims.AddRange((await _userManager.GetRolesAsync(_customer)).Select(role => new Claim(ClaimTypes.Role, role)));
        var key = new SymmetricSecurityKey(Encoding.UTF8.GetBytes(jwtSettings["jwtSecret"]));
        var token = new JwtSecurityToken(
            jwtSettings["validIssuer"],
            jwtSettings["validAudience"],
            claims,
            expires: DateTime.UtcNow.AddHours(1),
            signingCredentials: new SigningCredentials(key, SecurityAlgorithms.HmacSha256));
        return new JwtSecurityTokenHandler().WriteToken(token);
    }
}
