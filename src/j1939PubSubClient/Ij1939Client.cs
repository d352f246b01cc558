/*
 * Publishes received J1939 messages through an event.
 */
using j1939PubSubClient.Common;

namespace j1939PubSubClient;

public interface Ij1939Client
{
    event EventHandler<J1939Message> J1939MessageReceived;
}
