/*
 * Queues the text form of every J1939 message the client reports until a log request drains them.
 */
using System.Collections.Concurrent;
using WindToolsService.Common;

namespace WindToolsWebService.Controllers;

public interface ILogListenerController
{
    List<string> GetLog();
}

public class LogListenerController : ILogListenerController
{
    /// <summary>
    /// The client's event can arrive on a different thread than the GetLog request.
    /// </summary>
    private readonly ConcurrentQueue<string> _messages = new();

    public LogListenerController(IWorkerFactory workerFactory)
    {
        workerFactory.J1939Client.J1939MessageReceived += (_, message) => _messages.Enqueue(message.ToString());
    }

    public List<string> GetLog()
    {
        var log = new List<string>();
        // Each message is returned once; an empty queue gives an empty list.
        while (_messages.TryDequeue(out var message))
        {
            log.Add(message);
        }
        return log;
    }
}
