/*
 * Hands out a logger per type T, tagged with that type.
 */
namespace Common.Logging;

public interface ILogProvider
{
    ILog GetLogger<T>();
}
