/*
 * MediatR command carrying registration data; its handler returns the new customer's
 * CustomerReadDTO.
 */
using Diligent.WebAPI.Host.DTOs.Customer;
using MediatR;

namespace Diligent.WebAPI.Host.Mediator.Authentication.Commands;

public record RegisterUserCommand(CustomerCreateDTO CustomerCreateDTO) : IRequest<CustomerReadDTO>;
