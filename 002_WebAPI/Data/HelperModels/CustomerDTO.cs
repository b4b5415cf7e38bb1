namespace Diligent.WebAPI.Data.HelperModels;

/// <summary>
/// A customer's entry in a room: who, and since when.
/// </summary>
public class CustomerDTO
{
    public string CustomerId { get; set; }

    public DateTime DateOfEnteringRoom { get; set; }
}
