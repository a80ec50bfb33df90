using System.Collections.Generic;

namespace GUI
{
    /// <summary>
    /// Holds every message read from the database; starts empty, never null.
    /// </summary>
    public class BE_CAN_Database
    {
        public List<CanMessage> Messages { get; set; } = new List<CanMessage>();
    }

    public class CanMessage
    {
        public uint MessageId { get; set; }
        public string MessageName { get; set; }
        public int DLC { get; set; }
        public string Node { get; set; }
        /// <summary>
        /// Starts empty, so a message with no signals is valid.
        /// </summary>
        public List<CanSignal> Signals { get; set; } = new List<CanSignal>();
    }

    public class CanSignal
    {
        public string Name { get; set; }
        public int StartBit { get; set; }
        public int Length { get; set; }
        /// <summary>
        /// 1 for Intel (little-endian), 0 for Motorola (big-endian), as @1 or @0 in the DBC.
        /// </summary>
        public byte ByteOrder { get; set; } = 1;
        /// <summary>
        /// True for a two's complement signal, marked - in the DBC.
        /// </summary>
        public bool IsSigned { get; set; }
        public double Factor { get; set; }
        public double Offset { get; set; }
        public string Unit { get; set; }
        public double Min { get; set; }
        public double Max { get; set; }
        /// <summary>
        /// Raw value to text; empty when the signal has no value table.
        /// </summary>
        public Dictionary<int, string> ValueTableMap { get; set; } = new Dictionary<int, string>();
    }
}
