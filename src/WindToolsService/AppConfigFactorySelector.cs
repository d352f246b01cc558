/*
 * Holds the configuration name and version used to pick the application config.
 */
namespace WindToolsService
{
    public class AppConfigFactorySelector
    {
        public string ConfigName { get; set; }
        public string ConfigVersion { get; set; }
    }
}
