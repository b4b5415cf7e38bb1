/*
 * MediatR query carrying login data; its handler returns the customer DTO with a token.
 */
using Diligent.WebAPI.Host.DTOs.Customer;
using MediatR;

namespace Diligent.WebAPI.Host.Mediator.Authentication.Queries;

public record LoginUserQuery(CustomerLoginDTO CustomerLoginDTO) : IRequest<CustomerReadDTO>;
