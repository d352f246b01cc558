/*
 * Holds the shared configuration and J1939 client and turns a connection type string into an open
 * stream by dispatching to the socket, serial or Bluetooth opener.
 */
using Common.Logging;
using Common.Tools.Background;
using j1939PubSubClient;
using PelsalixController.Communication;
using PelsalixController.Communication.BluetoothClassic;
using PelsalixController.Parameters;

namespace WindToolsService.Common;

public class WorkerFactory(ILogProvider logProvider, ISocketFactory socketFactory, Ij1939Client j1939Client, ISerialPortFactory serialPortFactory,
    IBluetoothClassicAdapter bluetoothClassicAdapter, ApplicationConfiguration appConfig, BackgroundThreadPollFactory backgroundThreadPollFactory) : IWorkerFactory
{
    public ApplicationConfiguration AppConfig => appConfig;

    public Ij1939Client J1939Client => j1939Client;

    /// <summary>
    /// Type names must match exactly, including case; a null Bluetooth adapter gives
    /// PlatformNotSupportedException, and any other type gives ArgumentException.
    /// </summary>
    public Stream Connect(string connectionType, string address) => connectionType switch
    {
        "Socket" => socketFactory.Connect(address),
        "Serial" => serialPortFactory.Open(address),
        "Bluetooth" => (bluetoothClassicAdapter ?? throw new PlatformNotSupportedException()).Connect(address),
        _ => throw new ArgumentException($"Unknown connection type {connectionType}")
    };
}
