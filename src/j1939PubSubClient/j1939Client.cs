/*
 * Receives J1939 messages as text datagrams over UDP and raises J1939MessageReceived for those
 * whose PGN is subscribed. Connect binds the local endpoint, fixes the peer and starts a
 * background poll loop. SubscribeToPGNs may run on any thread while that loop reads, so both lock
 * the shared PGN set.
 */
using System.Net;
using System.Net.Sockets;
using System.Text;
using Common.Logging;
using Common.Tools.Background;
using j1939PubSubClient.Common;

namespace j1939PubSubClient;

public class j1939Client(ILogProvider logProvider, BackgroundThreadPollFactory backgroundThreadPollFactory, string name, int pollPeriodMs, int maxMessagesPerPoll) : Ij1939Client
{
    /// <summary>
    /// Only grows, and duplicates are absorbed; while it is empty, every message is dropped.
    /// </summary>
    private readonly HashSet<uint> _pgns = [];
    private UdpClient _udpClient;

    public event EventHandler<J1939Message> J1939MessageReceived;

    public void Connect(string txConnection, string subConnection)
    {
        logProvider.GetLogger<j1939Client>().InfoFormat("J1939 client {0} connecting: tx {1}, sub {2}", name, txConnection, subConnection);
        _udpClient = new UdpClient(IPEndPoint.Parse(subConnection));
        // connected to the server's own address, the socket takes only the server's datagrams
        _udpClient.Connect(IPEndPoint.Parse(txConnection));
        backgroundThreadPollFactory.Start(name, pollPeriodMs, Poll);
    }

    public void SubscribeToPGNs(uint[] pgns)
    {
        lock (_pgns)
        {
            _pgns.UnionWith(pgns);
        }
    }

    // each datagram is one message in hex: "PGN SA DATA", e.g. "EE00 80 0102030405060708"
    private void Poll()
    {
        // Reads at most maxMessagesPerPoll datagrams per tick and stops early when none are
        // waiting, e.g. 10 per poll with pollPeriodMs 50 caps intake at 200 per second or fewer.
        for (var i = 0; i < maxMessagesPerPoll && _udpClient.Available > 0; i++)
        {
            IPEndPoint sender = null;
            // Fewer than three space-separated fields or non-hex text make the parsing below
            // throw; extra fields are ignored.
            var fields = Encoding.ASCII.GetString(_udpClient.Receive(ref sender)).Trim().Split(' ');
            var message = new J1939Message { Pgn = Convert.ToUInt32(fields[0], 16), SourceAddress = Convert.ToByte(fields[1], 16), Data = Convert.FromHexString(fields[2]) };
            bool subscribed;
            lock (_pgns)
            {
                subscribed = _pgns.Contains(message.Pgn);
            }
            if (subscribed)
            {
                // Raised on the poll thread after the lock is released, so slow handlers do not
                // block SubscribeToPGNs.
                J1939MessageReceived?.Invoke(this, message);
            }
        }
    }
}
