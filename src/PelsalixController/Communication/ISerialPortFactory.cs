/*
 * Opens a serial port by name as a raw byte stream.
 */
namespace PelsalixController.Communication;

public interface ISerialPortFactory
{
    Stream Open(string portName);
}
