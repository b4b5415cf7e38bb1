/*
 * Builds and runs the web host. It registers a per-request DiligentContext, Identity stores on it,
 * MediatR handlers and AutoMapper profiles from this assembly, repositories, services, SignalR and
 * controllers. It then makes sure the database exists, installs the exception middleware and maps
 * the hub and controllers.
 */
using Diligent.WebAPI.Data;
using Diligent.WebAPI.Data.Entities;
using Diligent.WebAPI.Host.Hubs;
using Diligent.WebAPI.Host.Mediator.Authentication.Commands;
using Diligent.WebAPI.Host.Mediator.Request.Handlers;
using Diligent.WebAPI.Host.MiddleWares;
using Diligent.WebAPI.Host.Repositories;
using Diligent.WebAPI.Host.Services;
using Microsoft.AspNetCore.Identity;

var builder = WebApplication.CreateBuilder(args);

builder.Services.AddHttpContextAccessor();
// The context is built from IHttpContextAccessor.HttpContext, which is null outside an HTTP
// request.
builder.Services.AddScoped(services => new DiligentContext(services.GetRequiredService<IHttpContextAccessor>().HttpContext));
builder.Services.AddIdentityCore<ApplicationUser>()
    .AddRoles<IdentityRole>()
    .AddEntityFrameworkStores<DiligentContext>();
builder.Services.AddMediatR(config => config.RegisterServicesFromAssemblyContaining<Program>());
builder.Services.AddAutoMapper(typeof(Program));
builder.Services.AddScoped<ICustomerRepository, CustomerRepository>();
builder.Services.AddScoped<INotificationRepository, NotificationRepository>();
builder.Services.AddScoped<CustomerService>();
builder.Services.AddScoped<INotificationService, NotificationService>();
builder.Services.AddSingleton<IConfigurationService, ConfigurationService>();
builder.Services.AddScoped<IValidateCustomerCommand, ValidateCustomerCommand>();
builder.Services.AddScoped<GenerateTokenCommand>();
builder.Services.AddScoped<GetRequestHandler>();
builder.Services.AddSingleton<ExceptionHandlingMiddleware>();
builder.Services.AddSignalR();
builder.Services.AddControllers();

var app = builder.Build();

using (var scope = app.Services.CreateScope())
{
    // There is no request at startup, so the context gets a DefaultHttpContext carrying this
    // scope's services. EnsureCreated creates the database and schema only when the database is
    // missing.
    new DiligentContext(new DefaultHttpContext { RequestServices = scope.ServiceProvider }).Database.EnsureCreated();
}

// Added before the hub and controllers so that exceptions from both reach it. One singleton
// instance serves every request.
app.Use(app.Services.GetRequiredService<ExceptionHandlingMiddleware>().Invoke);
app.MapHub<ConnectionHub>("/hubs/connection");
app.MapControllers();

app.Run();
