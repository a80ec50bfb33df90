// Stand-in for the DbcParserLib package's model types, with only the members this project uses.
using System.Collections.Generic;

namespace DbcParserLib.Model
{
    public class Dbc
    {
        public List<Message> Messages { get; } = new List<Message>();
    }

    public class Message
    {
        public uint ID { get; set; }
        public string Name { get; set; }
        public int DLC { get; set; }
        public string Transmitter { get; set; }
        public List<Signal> Signals { get; } = new List<Signal>();
    }

    public class Signal
    {
        public string Name { get; set; }
        public int StartBit { get; set; }
        public int Length { get; set; }
        /// <summary>
        /// 1 for Intel (little-endian), 0 for Motorola (big-endian).
        /// </summary>
        public byte ByteOrder { get; set; }
        public bool IsSigned { get; set; }
        public double Factor { get; set; }
        public double Offset { get; set; }
        public string Unit { get; set; }
        public double Minimum { get; set; }
        public double Maximum { get; set; }

        /// <summary>
        /// Raw value to text, from the VAL_ lines; empty when the signal has none.
        /// </summary>
        public Dictionary<int, string> ValueTableMap { get; } = new Dictionary<int, string>();
    }
}
