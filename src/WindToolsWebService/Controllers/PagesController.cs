/*
 * Reads all parameters listed for a configured page, one device GET per name, and returns them as
 * name-to-value; an unknown page gives 404.
 */
using PelsalixController.Parameters;

namespace WindToolsWebService.Controllers;

public interface IPagesController
{
    IResult GetPage(string page);
}

public class PagesController(ApplicationConfiguration appConfig, IParametersController parameters) : IPagesController
{
    public IResult GetPage(string page) => appConfig.Pages.TryGetValue(page, out var names)
        ? Results.Ok(names.ToDictionary(name => name, parameters.Get))
        : Results.NotFound();
}
