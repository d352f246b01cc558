/*
 * Builds every web controller once and wires them to a single DeviceConnectionManagerController,
 * so all device-facing controllers share one connection and its lock. Construction follows
 * dependencies: the connection manager comes first, then parameters, which the pages and bulk
 * controllers build on. The configuration and pages controllers receive the same
 * ApplicationConfiguration instance from the worker factory.
 */
using Common.Tools;
using WindToolsService.Common;

namespace WindToolsWebService.Controllers;

public interface IControllerContainer
{
    IPagesController PagesController { get; }
    IBulkOperationsController BulkOperationsController { get; }
    IParametersController ParametersController { get; }
    IDeviceConnectionManagerController DeviceController { get; }
    IConfigurationController ConfigurationController { get; }
    ILogListenerController LogListenerController { get; }
    IDeviceOperationsController DeviceOperationsController { get; }
    IFileOperationsController FileOperationsController { get; }
    IReprogrammingController ReprogrammingController { get; }
    ITerminalAccessController TerminalAccessController { get; }
}

public class ControllerContainer : IControllerContainer
{
    public ControllerContainer(VersionInfo versionInfo, IWorkerFactory workerFactory)
    {
        // Created first because every other device controller sends its commands through this
        // instance; a second instance would hold a separate connection.
        DeviceController = new DeviceConnectionManagerController(workerFactory);
        // Must exist before the pages and bulk controllers, which read and write parameters
        // through it.
        ParametersController = new ParametersController(DeviceController);
        PagesController = new PagesController(workerFactory.AppConfig, ParametersController);
        BulkOperationsController = new BulkOperationsController(ParametersController);
        ConfigurationController = new ConfigurationController(versionInfo, workerFactory.AppConfig);
        // Its constructor subscribes to the J1939 client's event, so messages are queued from this
        // point on, even before any log request.
        LogListenerController = new LogListenerController(workerFactory);
        DeviceOperationsController = new DeviceOperationsController(DeviceController);
        FileOperationsController = new FileOperationsController(DeviceController);
        ReprogrammingController = new ReprogrammingController(DeviceController);
        TerminalAccessController = new TerminalAccessController(DeviceController);
    }

    public IPagesController PagesController { get; }
    public IBulkOperationsController BulkOperationsController { get; }
    public IParametersController ParametersController { get; }
    public IDeviceConnectionManagerController DeviceController { get; }
    public IConfigurationController ConfigurationController { get; }
    public ILogListenerController LogListenerController { get; }
    public IDeviceOperationsController DeviceOperationsController { get; }
    public IFileOperationsController FileOperationsController { get; }
    public IReprogrammingController ReprogrammingController { get; }
    public ITerminalAccessController TerminalAccessController { get; }
}
