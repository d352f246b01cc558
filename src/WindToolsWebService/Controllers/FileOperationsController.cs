/*
 * Reads and writes device files through READ and WRITE commands, carrying file content as base64
 * so it fits on one command line.
 */
using Microsoft.AspNetCore.Mvc;

namespace WindToolsWebService.Controllers;

public interface IFileOperationsController
{
    IResult Read(string name);
    string Write(string name, [FromBody] byte[] content);
}

public class FileOperationsController(IDeviceConnectionManagerController device) : IFileOperationsController
{
    public IResult Read(string name)
    {
        var reply = device.Execute($"READ {name}");
        // A reply starting with "ERROR" becomes a 404 carrying that text; any other reply must be
        // base64, or FromBase64String throws.
        return reply.StartsWith("ERROR") ? Results.NotFound(reply) : Results.Ok(Convert.FromBase64String(reply));
    }

    public string Write(string name, byte[] content) => device.Execute($"WRITE {name} {Convert.ToBase64String(content)}");
}
