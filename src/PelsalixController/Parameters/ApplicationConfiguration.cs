/*
 * Maps each page name to the parameter names shown on that page.
 */
namespace PelsalixController.Parameters;

public class ApplicationConfiguration
{
    public Dictionary<string, string[]> Pages { get; set; }
}
