/*
 * Turns a create DTO into a Request entity through AutoMapper, stores it through the repository
 * and returns that same entity.
 */
using AutoMapper;
using Diligent.WebAPI.Business.Interfaces;
using Diligent.WebAPI.Host.Mediator.Request.Commands;
using MediatR;
using RequestEntity = Diligent.WebAPI.Data.Entities.Request;

namespace Diligent.WebAPI.Host.Mediator.Request.Handlers;

public class CreateRequestHandler : IRequestHandler<CreateRequestCommand, RequestEntity>
{
    private readonly IMapper _mapper;
    private readonly IRequestRepository _requestRepository;

    public CreateRequestHandler(IMapper mapper, IRequestRepository requestRepository)
    {
        _mapper = mapper;
        _requestRepository = requestRepository;
    }

    public async Task<RequestEntity> Handle(CreateRequestCommand request, CancellationToken cancellationToken)
    {
        // The mapping profile fills Id with a new GUID string and CreatedAtUtc with the current
        // UTC time, so callers never supply them.
        var customerRequest = _mapper.Map<RequestEntity>(request.RequestCreateDTO);
        await _requestRepository.CreateAsync(customerRequest);
        return customerRequest;
    }
}
