/*
 * Gives controllers the shared configuration, the J1939 client and a way to open device
 * connections by type.
 */
using j1939PubSubClient;
using PelsalixController.Parameters;

namespace WindToolsService.Common;

public interface IWorkerFactory
{
    ApplicationConfiguration AppConfig { get; }
    Ij1939Client J1939Client { get; }
    Stream Connect(string connectionType, string address);
}
