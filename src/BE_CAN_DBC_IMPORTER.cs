/*
 * Reads a DBC file with DbcParserLib and copies each parsed message, with its signals, into a new
 * BE_CAN_Database as CanMessage and CanSignal objects. Field values are carried over unchanged.
 */
using System.Collections.Generic;
using System.Linq;
using DbcParserLib;

namespace GUI
{
    public static class BE_CAN_DBC_IMPORTER
    {
        public static BE_CAN_Database Load(string dbcFile)
        {
            // The file is parsed once here; the loops below only copy fields from the parsed
            // result.
            var parser = Parser.ParseFromPath(dbcFile);

            var db = new BE_CAN_Database();

            foreach (var dbcMsg in parser.Messages)
            {
                var msg = new CanMessage
                {
                    MessageId = dbcMsg.ID,
                    MessageName = dbcMsg.Name,
                    DLC = dbcMsg.DLC,
                    Node = dbcMsg.Transmitter
                };

                foreach (var s in dbcMsg.Signals)
                {
                    // Factor and Offset are stored, not applied. A null value table becomes an
                    // empty dictionary, so callers can look up values without a null check.
                    msg.Signals.Add(new CanSignal
                    {
                        Name = s.Name,
                        StartBit = s.StartBit,
                        Length = s.Length,
                        ByteOrder = s.ByteOrder,
                        IsSigned = s.IsSigned,
                        Factor = s.Factor,
                        Offset = s.Offset,
                        Unit = s.Unit,
                        Min = s.Minimum,
                        Max = s.Maximum,

                        ValueTableMap = s.ValueTableMap != null
                ? s.ValueTableMap.ToDictionary(
                    kvp => kvp.Key,
                    kvp => kvp.Value)
                : new Dictionary<int, string>()
                    });
                }

                // The message is added only after all of its signals are attached.
                db.Messages.Add(msg);
            }

            // If the parser returns no messages, the database is empty.
            return db;
        }
    }
}
