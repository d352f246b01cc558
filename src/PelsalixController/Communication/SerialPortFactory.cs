/*
 * Opens a serial port at 115200 baud and returns only its underlying byte stream.
 */
using System.IO.Ports;

namespace PelsalixController.Communication;

public class SerialPortFactory : ISerialPortFactory
{
    public Stream Open(string portName)
    {
        var port = new SerialPort(portName, 115200);
        port.Open();
        return port.BaseStream;
    }
}
