/*
 * Holds a single address string as a plain settings object.
 */
namespace WindToolsService
{
    public class NancyConfigs
    {
        public string Address { get; set; }
    }
}
