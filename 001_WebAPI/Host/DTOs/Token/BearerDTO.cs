/*
 * Login response holding the serialized JWT from GenerateTokenCommand.
 */
namespace Diligent.WebAPI.Host.DTOs.Token;

public class BearerDTO
{
    public string AccessToken { get; set; }
}
