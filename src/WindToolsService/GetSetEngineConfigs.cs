/*
 * Holds a polling period in milliseconds, bound as a plain settings object.
 */
namespace WindToolsService
{
    public class GetSetEngineConfigs
    {
        public int PollPeriodMs { get; set; }
    }
}
