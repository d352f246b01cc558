/*
 * Opens a TCP stream to a "host:port" address with keepalive on; the returned NetworkStream owns
 * the socket, so disposing it closes the connection.
 */
using System.Net.Sockets;

namespace PelsalixController.Communication;

public class SocketFactory(PlatformSocketType platformSocketType) : ISocketFactory
{
    public Stream Connect(string address)
    {
        var socket = new Socket(SocketType.Stream, ProtocolType.Tcp);
        if (platformSocketType == PlatformSocketType.Win32NT)
        {
            // tcp_keepalive: on, 5000 ms idle before the first probe, 1000 ms between probes
            socket.IOControl(IOControlCode.KeepAliveValues, [1, 0, 0, 0, 0x88, 0x13, 0, 0, 0xE8, 0x03, 0, 0], null);
        }
        else
        {
            // Outside Windows only the switch is set, and probe timing stays at the operating
            // system defaults.
            socket.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.KeepAlive, true);
        }
        var hostAndPort = address.Split(':');
        socket.Connect(hostAndPort[0], int.Parse(hostAndPort[1]));
        return new NetworkStream(socket, true);
    }
}
