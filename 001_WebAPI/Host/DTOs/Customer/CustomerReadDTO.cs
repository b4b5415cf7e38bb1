/*
 * The login result: only the e-mail, mapped from LoginDTO.
 */
namespace Diligent.WebAPI.Host.DTOs.Customer;

public class CustomerReadDTO
{
    public string Email { get; set; }
}
