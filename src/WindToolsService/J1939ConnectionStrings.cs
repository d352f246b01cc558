/*
 * Holds the transmit and subscribe connection strings passed to the J1939 client.
 */
namespace WindToolsService
{
    public class J1939ConnectionStrings
    {
        public string TxConnection { get; set; }
        public string SubConnection { get; set; }
    }
}
