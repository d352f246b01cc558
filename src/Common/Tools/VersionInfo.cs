/*
 * Title and version text returned by the configuration controller.
 */
namespace Common.Tools;

public class VersionInfo
{
    public string Title { get; set; }
    public string Version { get; set; }
}
