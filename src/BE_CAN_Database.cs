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
}
