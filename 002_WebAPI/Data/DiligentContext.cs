/*
 * EF Core context with Identity tables keyed by Guid for Customer, plus Room and Request sets. A
 * customer's notifications and a room's customers and messages are stored as JSON inside the
 * owner's row rather than in tables of their own. One role, Customer, is seeded with fixed values.
 */
using Diligent.WebAPI.Data.Entities;
using Microsoft.AspNetCore.Identity;
using Microsoft.AspNetCore.Identity.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore;

namespace Diligent.WebAPI.Data;

public class DiligentContext : IdentityDbContext<Customer, IdentityRole<Guid>, Guid>
{
    public DiligentContext(DbContextOptions<DiligentContext> options) : base(options)
    {
    }

    public DbSet<Room> Rooms { get; set; }

    public DbSet<Request> Requests { get; set; }

    protected override void OnModelCreating(ModelBuilder builder)
    {
        // Must run first, because it configures the Identity tables that the lines below build on.
        base.OnModelCreating(builder);
        builder.Entity<Customer>().OwnsMany(c => c.Notifications, n => n.ToJson());
        builder.Entity<Room>().OwnsMany(r => r.Customers, c => c.ToJson());
        builder.Entity<Room>().OwnsMany(r => r.Messages, m => m.ToJson());
        builder.Entity<IdentityRole<Guid>>().HasData(new IdentityRole<Guid>
        {
            Id = new Guid("00000000-0000-0000-0000-000000000001"),
            Name = "Customer",
            NormalizedName = "CUSTOMER",
            ConcurrencyStamp = "1"
        });
    }
}
