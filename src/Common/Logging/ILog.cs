/*
 * Format-string logging at two levels, trace and info.
 */
namespace Common.Logging;

public interface ILog
{
    void TraceFormat(string format, params object[] args);
    void InfoFormat(string format, params object[] args);
}
