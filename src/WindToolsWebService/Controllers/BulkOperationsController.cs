/*
 * Sets many parameters in one call, with one device round trip per entry, and maps each name to
 * the device's reply.
 */
namespace WindToolsWebService.Controllers;

public interface IBulkOperationsController
{
    Dictionary<string, string> SetParameters(Dictionary<string, string> values);
}

public class BulkOperationsController(IParametersController parameters) : IBulkOperationsController
{
    /// <summary>
    /// If one Set throws, the entries before it have already been sent to the device.
    /// </summary>
    public Dictionary<string, string> SetParameters(Dictionary<string, string> values) =>
        values.ToDictionary(value => value.Key, value => parameters.Set(value.Key, value.Value));
}
