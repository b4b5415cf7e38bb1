/*
 * Parameterless request for every stored Request entity.
 */
using MediatR;
using RequestEntity = Diligent.WebAPI.Data.Entities.Request;

namespace Diligent.WebAPI.Host.Mediator.Request.Queries;

public record GetAllRequestsQuery : IRequest<List<RequestEntity>>;
