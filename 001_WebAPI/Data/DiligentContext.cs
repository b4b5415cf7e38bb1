/*
 * Gives the app its EF Core database: Identity tables plus rooms, members, connections, requests
 * and notifications. The provider is chosen when the context is configured, from the HttpContext
 * passed to the constructor. The model adds a composite member key, a string connection key and
 * one seeded role.
 */
using Diligent.WebAPI.Data.Entities;
using Microsoft.AspNetCore.Identity;
using Microsoft.AspNetCore.Identity.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore;

namespace Diligent.WebAPI.Data;

/// <summary>
/// Built per request from the request's HttpContext, whose services give the SQLite connection
/// string. An HttpContext without services (as in the tests) gets a new in-memory database.
/// </summary>
public class DiligentContext : IdentityDbContext<ApplicationUser>
{
    private readonly HttpContext _httpContext;

    public DiligentContext(HttpContext httpContext)
    {
        _httpContext = httpContext;
    }

    public DbSet<Room> Rooms { get; set; }

    public DbSet<Member> Members { get; set; }

    public DbSet<UserConnection> UserConnections { get; set; }

    public DbSet<Request> Requests { get; set; }

    public DbSet<NotificationEntity> Notifications { get; set; }

    public DbSet<UserNotificationEntity> UserNotifications { get; set; }

    /// <summary>
    /// Each configuration without services uses a new GUID as the in-memory database name, so two
    /// such contexts never share data.
    /// </summary>
    protected override void OnConfiguring(DbContextOptionsBuilder optionsBuilder)
    {
        var services = _httpContext.RequestServices;
        if (services == null)
            optionsBuilder.UseInMemoryDatabase(Guid.NewGuid().ToString());
        else
            optionsBuilder.UseSqlite(services.GetRequiredService<IConfiguration>().GetConnectionString(nameof(DiligentContext)));
    }

    protected override void OnModelCreating(ModelBuilder builder)
    {
        // The base call builds the Identity tables and their keys before the custom rules below.
        base.OnModelCreating(builder);
        // A user is a member of a given room at most once; FindAsync on Members takes UserId
        // first, then RoomId.
        builder.Entity<Member>().HasKey(member => new { member.UserId, member.RoomId });
        builder.Entity<UserConnection>().HasKey(connection => connection.Connection);
        // Identity finds roles by NormalizedName, so it stays upper case; the fixed Id and
        // ConcurrencyStamp keep the seed identical on every model build.
        builder.Entity<IdentityRole>().HasData(new IdentityRole
        {
            Id = "1",
            Name = "Customer",
            NormalizedName = "CUSTOMER",
            ConcurrencyStamp = "1"
        });
    }
}
