/*
 * Opens an RFCOMM stream to a device given as a colon-separated hex address by filling a raw
 * Bluetooth socket address; the returned NetworkStream owns the socket, so disposing it closes the
 * connection.
 */
using System.Net;
using System.Net.Sockets;

namespace PelsalixController.Communication.BluetoothClassic.Windows;

// RFCOMM through Windows' Bluetooth sockets; runs on Windows only
public class BluetoothClassicAdapter : IBluetoothClassicAdapter
{
    private const AddressFamily AF_BTH = (AddressFamily)32;

    public Stream Connect(string address)
    {
        var socket = new Socket(AF_BTH, SocketType.Stream, (ProtocolType)3 /* BTHPROTO_RFCOMM */);
        // Colons are dropped and the rest is read as base 16, e.g. "00:11:22:33:44:55" becomes
        // 0x001122334455; non-hex text throws FormatException.
        socket.Connect(new BluetoothEndPoint(Convert.ToUInt64(address.Replace(":", ""), 16)));
        return new NetworkStream(socket, true);
    }

    private class BluetoothEndPoint(ulong deviceAddress) : EndPoint
    {
        public override AddressFamily AddressFamily => AF_BTH;

        // SOCKADDR_BTH, packed: family (2), device address (8, little-endian), serial port profile GUID (16), port 0 (4)
        public override SocketAddress Serialize()
        {
            // The 8 address bytes plus 16 GUID bytes fill offsets 2 through 25, and the
            // constructor supplies the family bytes before them.
            var socketAddress = new SocketAddress(AF_BTH, 30);
            var bytes = BitConverter.GetBytes(deviceAddress).Concat(new Guid("00001101-0000-1000-8000-00805F9B34FB").ToByteArray()).ToArray();
            for (var i = 0; i < bytes.Length; i++)
            {
                socketAddress[2 + i] = bytes[i];
            }
            return socketAddress;
        }
    }
}
