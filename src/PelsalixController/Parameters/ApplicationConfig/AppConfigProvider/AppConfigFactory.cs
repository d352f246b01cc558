/*
 * Loads the application configuration from a JSON file that joins name and version with an
 * underscore, e.g. name "main" and version "A" give "main_A.json" in configFilesPath.
 */
using System.Text.Json;
using Common.Logging;

namespace PelsalixController.Parameters.ApplicationConfig.AppConfigProvider;

public static class AppConfigFactory
{
    public static ApplicationConfiguration GetAppConfigByConfigNameAndVersion(string configName, string configVersion, string configFilesPath, ILog logger)
    {
        var path = Path.Combine(configFilesPath, $"{configName}_{configVersion}.json");
        logger.InfoFormat("Loading application configuration {0}", path);
        // Default options match property names case-sensitively, so the key must be "Pages"; a
        // missing file throws.
        return JsonSerializer.Deserialize<ApplicationConfiguration>(File.ReadAllText(path));
    }
}
