/*
 * Contract exposing the configuration section named Auth to other services.
 */
namespace Diligent.WebAPI.Host.Services;

public interface IConfigurationService
{
    IConfiguration AuthSection { get; }
}
