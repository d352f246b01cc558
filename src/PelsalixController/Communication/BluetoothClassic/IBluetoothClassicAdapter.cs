/*
 * Opens a byte stream to a Bluetooth Classic device by address.
 */
namespace PelsalixController.Communication.BluetoothClassic;

public interface IBluetoothClassicAdapter
{
    Stream Connect(string address);
}
