/*
 * Opens a TCP connection as a stream; the enum selects platform-specific keepalive setup.
 */
namespace PelsalixController.Communication;

public enum PlatformSocketType { Unix, Win32NT }

public interface ISocketFactory
{
    Stream Connect(string address);
}
