/*
 * Config files sit in a Configs folder under the application's base directory.
 */
namespace WindToolsService.Common;

public static class FilePaths
{
    public static readonly string CONFIG_FILES_PATH = Path.Combine(AppContext.BaseDirectory, "Configs");
}
