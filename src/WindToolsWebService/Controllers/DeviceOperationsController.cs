/*
 * Resets the device with a RESET command and returns its reply line.
 */
namespace WindToolsWebService.Controllers;

public interface IDeviceOperationsController
{
    string Reset();
}

public class DeviceOperationsController(IDeviceConnectionManagerController device) : IDeviceOperationsController
{
    public string Reset() => device.Execute("RESET");
}
