/*
 * Reads and sets device parameters with GET and SET command lines, returning the device's reply
 * unchanged, e.g. Set("a", "1") sends "SET a 1".
 */
namespace WindToolsWebService.Controllers;

public interface IParametersController
{
    string Get(string name);
    string Set(string name, string value);
}

public class ParametersController(IDeviceConnectionManagerController device) : IParametersController
{
    public string Get(string name) => device.Execute($"GET {name}");

    public string Set(string name, string value) => device.Execute($"SET {name} {value}");
}
