/*
 * Sends a whole firmware image as one base64 PROGRAM command line and returns the device's single
 * reply line.
 */
using Microsoft.AspNetCore.Mvc;

namespace WindToolsWebService.Controllers;

public interface IReprogrammingController
{
    string Reprogram([FromBody] byte[] firmware);
}

public class ReprogrammingController(IDeviceConnectionManagerController device) : IReprogrammingController
{
    public string Reprogram(byte[] firmware) => device.Execute($"PROGRAM {Convert.ToBase64String(firmware)}");
}
