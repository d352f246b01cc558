/*
 * Holds one J1939 message; ToString renders PGN 0xEE00, SA 0x80 and data {1, 2} as "PGN 0xEE00 SA
 * 0x80 Data 0102".
 */
namespace j1939PubSubClient.Common;

public class J1939Message
{
    public uint Pgn { get; set; }
    public byte SourceAddress { get; set; }
    public byte[] Data { get; set; }

    public override string ToString() => $"PGN 0x{Pgn:X4} SA 0x{SourceAddress:X2} Data {Convert.ToHexString(Data)}";
}
