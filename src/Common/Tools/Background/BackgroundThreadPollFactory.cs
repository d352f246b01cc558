/*
 * Calls a callback forever on a named background thread, sleeping pollPeriodMs after each call, so
 * a 40 ms poll with a 100 ms period repeats every 140 ms.
 */
namespace Common.Tools.Background;

public class BackgroundThreadPollFactory
{
    public void Start(string name, int pollPeriodMs, Action poll)
    {
        new Thread(() =>
        {
            while (true)
            {
                poll();
                Thread.Sleep(pollPeriodMs);
            }
        }) { Name = name, IsBackground = true }.Start();
    }
}
