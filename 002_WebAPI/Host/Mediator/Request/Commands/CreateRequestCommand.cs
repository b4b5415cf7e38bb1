/*
 * MediatR request carrying a create DTO; its handler returns the saved Request entity.
 */
using Diligent.WebAPI.Host.DTOs.Request;
using MediatR;
using RequestEntity = Diligent.WebAPI.Data.Entities.Request;

namespace Diligent.WebAPI.Host.Mediator.Request.Commands;

public record CreateRequestCommand(RequestCreateDTO RequestCreateDTO) : IRequest<RequestEntity>;
