/*
 * Configures and starts the web host. It registers a SQLite-backed DbContext, Identity core for
 * Customer with Guid roles, and scoped business services and repositories. It also adds MediatR
 * handlers and AutoMapper profiles found in this assembly, SignalR and controllers.
 */
using Diligent.WebAPI.Business.Interfaces;
using Diligent.WebAPI.Business.Services;
using Diligent.WebAPI.Data;
using Diligent.WebAPI.Data.Entities;
using Diligent.WebAPI.Host.Hubs;
using Diligent.WebAPI.Host.Middlewares;
using Microsoft.AspNetCore.Identity;
using Microsoft.EntityFrameworkCore;

var builder = WebApplication.CreateBuilder(args);

builder.Services.AddDbContext<DiligentContext>(options =>
    options.UseSqlite(builder.Configuration.GetConnectionString(nameof(DiligentContext))));
builder.Services.AddIdentityCore<Customer>()
    .AddRoles<IdentityRole<Guid>>()
    .AddEntityFrameworkStores<DiligentContext>();
builder.Services.AddScoped<IAuthenticationService, AuthenticationService>();
builder.Services.AddScoped<ICustomerService, CustomerService>();
builder.Services.AddScoped<IRoomRepository, RoomRepository>();
builder.Services.AddScoped<IRequestRepository, RequestRepository>();
builder.Services.AddMediatR(config => config.RegisterServicesFromAssemblyContaining<Program>());
builder.Services.AddAutoMapper(typeof(Program));
builder.Services.AddSignalR();
builder.Services.AddControllers();

var app = builder.Build();

using (var scope = app.Services.CreateScope())
{
    // EnsureCreated builds the schema from the model when the database is missing; it does not
    // apply migrations.
    scope.ServiceProvider.GetRequiredService<DiligentContext>().Database.EnsureCreated();
}

// Added before the hub and controllers are mapped, so exceptions from both pass through it.
app.UseMiddleware<ExceptionHandlingMiddleware>();
app.MapHub<ConnectionHub>("/hubs/connection");
app.MapControllers();

app.Run();
