/*
 * Passes a raw command line to the device and returns its one-line reply.
 */
namespace WindToolsWebService.Controllers;

public interface ITerminalAccessController
{
    string Execute(string command);
}

public class TerminalAccessController(IDeviceConnectionManagerController device) : ITerminalAccessController
{
    public string Execute(string command) => device.Execute(command);
}
