/*
 * MediatR query for one Request entity, chosen by the string Id it carries.
 */
using MediatR;
using RequestEntity = Diligent.WebAPI.Data.Entities.Request;

namespace Diligent.WebAPI.Host.Mediator.Request.Queries;

public class GetRequestQuery : IRequest<RequestEntity>
{
    public string Id { get; set; }
}
