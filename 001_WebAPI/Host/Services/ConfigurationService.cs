/*
 * Exposes the configuration's "Auth" section, taken once in the constructor; GetSection never
 * returns null.
 */
namespace Diligent.WebAPI.Host.Services;

public class ConfigurationService : IConfigurationService
{
    public ConfigurationService(IConfiguration configuration)
    {
        AuthSection = configuration.GetSection("Auth");
    }

    public IConfiguration AuthSection { get; }
}
