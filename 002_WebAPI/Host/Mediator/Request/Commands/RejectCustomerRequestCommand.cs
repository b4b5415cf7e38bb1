/*
 * Names the customer and room of a request to reject; returns its Id.
 */
using MediatR;

namespace Diligent.WebAPI.Host.Mediator.Request.Commands;

public record RejectCustomerRequestCommand(string CustomerId, string RoomId) : IRequest<string>;
