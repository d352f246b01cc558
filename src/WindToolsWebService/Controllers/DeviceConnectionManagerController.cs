/*
 * Holds one line-based device connection: each command is written as one "\n"-terminated line and
 * answered by exactly one line read back.
 */
using WindToolsService.Common;

namespace WindToolsWebService.Controllers;

public interface IDeviceConnectionManagerController
{
    void Connect(string connectionType, string address);
    void Disconnect();
    string Execute(string command);
}

public class DeviceConnectionManagerController(IWorkerFactory workerFactory) : IDeviceConnectionManagerController
{
    private StreamReader _reader;
    private StreamWriter _writer;

    public void Connect(string connectionType, string address)
    {
        // All three methods lock this instance across the whole device round trip, so concurrent
        // requests run one at a time and never interleave.
        lock (this)
        {
            // The nested lock is re-entrant; if opening then fails, the manager stays
            // disconnected.
            Disconnect();
            var stream = workerFactory.Connect(connectionType, address);
            _reader = new StreamReader(stream);
            _writer = new StreamWriter(stream) { AutoFlush = true, NewLine = "\n" };
        }
    }

    public void Disconnect()
    {
        lock (this)
        {
            _writer?.Dispose();
            _reader?.Dispose();
            _writer = null;
            _reader = null;
        }
    }

    public string Execute(string command)
    {
        lock (this)
        {
            _writer.WriteLine(command);
            // Before Connect this throws NullReferenceException; ReadLine returns null once the
            // device closes the stream.
            return _reader.ReadLine();
        }
    }
}
