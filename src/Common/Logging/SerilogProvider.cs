/*
 * Adapts Serilog to ILog, mapping trace to Verbose and info to Information, with type T as each
 * logger's source context.
 */
using Serilog;

namespace Common.Logging;

public class SerilogProvider : ILogProvider
{
    public SerilogProvider()
    {
        // Replaces Serilog's process-wide logger, so loggers taken through Log before this runs
        // keep writing to Serilog's default silent logger.
        Log.Logger = new LoggerConfiguration().MinimumLevel.Verbose().WriteTo.Console().CreateLogger();
    }

    public ILog GetLogger<T>() => new SerilogLog(Log.ForContext<T>());

    private class SerilogLog(Serilog.ILogger logger) : ILog
    {
        public void TraceFormat(string format, params object[] args) => logger.Verbose(format, args);

        public void InfoFormat(string format, params object[] args) => logger.Information(format, args);
    }
}
