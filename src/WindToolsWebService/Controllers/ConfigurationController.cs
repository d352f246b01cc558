/*
 * Bundles version info and the application configuration into one anonymous object for the
 * configuration endpoint to serialize.
 */
using Common.Tools;
using PelsalixController.Parameters;

namespace WindToolsWebService.Controllers;

public interface IConfigurationController
{
    object GetConfiguration();
}

public class ConfigurationController(VersionInfo versionInfo, ApplicationConfiguration appConfig) : IConfigurationController
{
    public object GetConfiguration() => new { VersionInfo = versionInfo, ApplicationConfiguration = appConfig };
}
