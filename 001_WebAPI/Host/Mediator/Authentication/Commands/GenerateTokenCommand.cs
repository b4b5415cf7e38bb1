/*
 * Builds the bearer token returned after login. It finds the customer by e-mail and reads issuer,
 * audience and secret from the auth section. It then writes a JWT whose only claim is the
 * customer's id. It does not check the password itself, so callers run the credential check first,
 * as the login action does.
 */
using System.IdentityModel.Tokens.Jwt;
using System.Security.Claims;
using System.Text;
using AutoMapper;
using Diligent.WebAPI.Host.DTOs.Customer;
using Diligent.WebAPI.Host.DTOs.Token;
using Diligent.WebAPI.Host.Repositories;
using Diligent.WebAPI.Host.Services;
using Microsoft.IdentityModel.Tokens;

namespace Diligent.WebAPI.Host.Mediator.Authentication.Commands;

public class GenerateTokenCommand
{
    private readonly ICustomerRepository _customerRepository;
    private readonly IConfigurationService _configurationService;

    public GenerateTokenCommand(ICustomerRepository customerRepository, IConfigurationService configurationService, IMapper mapper)
    {
        _customerRepository = customerRepository;
        _configurationService = configurationService;
    }

    /// <summary>
    /// A token for the customer with the login's e-mail, signed when the auth settings hold a
    /// secret; the AccessToken stays null when no customer has that e-mail.
    /// </summary>
    public async Task<BearerDTO> Execute(ClaimsPrincipal user, LoginDTO loginDTO)
    {
        var bearer = new BearerDTO();
        // The lookup is by e-mail only; the password played its part in the earlier credential
        // check.
        var customer = await _customerRepository.GetByEmail(loginDTO.Email);
        if (customer == null)
            return bearer;

        var authSection = _configurationService.AuthSection;
        var secret = authSection["Secret"];
        var credentials = string.IsNullOrEmpty(secret)
            ? null
            : new SigningCredentials(new SymmetricSecurityKey(Encoding.UTF8.GetBytes(secret)), SecurityAlgorithms.HmacSha256);
        // Issuer and audience come from the same section as the secret. The NameIdentifier claim
        // carries customer.Id. Expiry is one hour after issue, so a token issued at 10:00 UTC
        // expires at 11:00 UTC.
        var token = new JwtSecurityToken(
            authSection["Issuer"],
            authSection["Audience"],
            new[] { new Claim(ClaimTypes.NameIdentifier, customer.Id) },
            expires: DateTime.UtcNow.AddHours(1),
            signingCredentials: credentials);
        // WriteToken serializes the token into the compact header.payload.signature form.
        bearer.AccessToken = new JwtSecurityTokenHandler().WriteToken(token);
        return bearer;
    }
}
