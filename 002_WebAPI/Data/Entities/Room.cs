/*
 * A chat room with its creator, creation time and one-to-one flag. Member entries and messages are
 * owned lists that start empty.
 */
using Diligent.WebAPI.Data.HelperModels;

namespace Diligent.WebAPI.Data.Entities;

public class Room
{
    public string Id { get; set; }

    public string Name { get; set; }

    public string CreatedBy { get; set; }

    public DateTime CreatedAtUtc { get; set; }

    public bool IsOneToOne { get; set; }

    public List<CustomerDTO> Customers { get; set; } = new();

    public List<Message> Messages { get; set; } = new();
}
