// Stand-in for the DbcParserLib package, which NuGet does not serve here. A small DBC parser
// written from its callers in this project: it reads the BO_, SG_ and VAL_ lines of a DBC file and
// skips every other line.
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using DbcParserLib.Model;

namespace DbcParserLib
{
    public static class Parser
    {
        /// <summary>
        /// Bit 31 of a DBC id marks an extended frame; the 29 bits below it are the CAN id.
        /// </summary>
        private const uint CanIdMask = 0x1FFFFFFF;

        // BO_ <id> <Name>: <DLC> <Transmitter>
        private static readonly Regex MessageLine =
            new Regex(@"^BO_\s+(\d+)\s+(\w+)\s*:\s*(\d+)\s+(\w+)");

        // SG_ <Name> [mux] : <start>|<length>@<order><sign> (<factor>,<offset>) [<min>|<max>] "<unit>"
        private static readonly Regex SignalLine =
            new Regex(@"^SG_\s+(\w+)\s*(?:\w+\s*)?:\s*(\d+)\|(\d+)@([01])([+-])\s*\(([^,]+),([^)]+)\)\s*\[([^|]+)\|([^\]]+)\]\s*""([^""]*)""");

        // VAL_ <id> <Signal> <n> "<text>" ... ;
        private static readonly Regex ValueLine =
            new Regex(@"^VAL_\s+(\d+)\s+(\w+)(.*);");

        private static readonly Regex ValueEntry =
            new Regex(@"(-?\d+)\s+""([^""]*)""");

        public static Dbc ParseFromPath(string path)
        {
            var dbc = new Dbc();
            Message message = null;

            foreach (string line in File.ReadLines(path).Select(x => x.Trim()))
            {
                Match m;

                if ((m = MessageLine.Match(line)).Success)
                {
                    message = new Message
                    {
                        ID = uint.Parse(m.Groups[1].Value) & CanIdMask,
                        Name = m.Groups[2].Value,
                        DLC = int.Parse(m.Groups[3].Value),
                        Transmitter = m.Groups[4].Value
                    };

                    dbc.Messages.Add(message);
                }
                else if (message != null && (m = SignalLine.Match(line)).Success)
                {
                    message.Signals.Add(new Signal
                    {
                        Name = m.Groups[1].Value,
                        StartBit = int.Parse(m.Groups[2].Value),
                        Length = int.Parse(m.Groups[3].Value),
                        ByteOrder = byte.Parse(m.Groups[4].Value),
                        IsSigned = m.Groups[5].Value == "-",
                        Factor = ParseNumber(m.Groups[6].Value),
                        Offset = ParseNumber(m.Groups[7].Value),
                        Minimum = ParseNumber(m.Groups[8].Value),
                        Maximum = ParseNumber(m.Groups[9].Value),
                        Unit = m.Groups[10].Value
                    });
                }
                else if ((m = ValueLine.Match(line)).Success)
                {
                    uint id = uint.Parse(m.Groups[1].Value) & CanIdMask;

                    Signal signal = dbc.Messages
                        .Where(x => x.ID == id)
                        .SelectMany(x => x.Signals)
                        .FirstOrDefault(x => x.Name == m.Groups[2].Value);

                    if (signal == null)
                        continue;

                    foreach (Match entry in ValueEntry.Matches(m.Groups[3].Value))
                    {
                        signal.ValueTableMap[int.Parse(entry.Groups[1].Value)] = entry.Groups[2].Value;
                    }
                }
            }

            return dbc;
        }

        private static double ParseNumber(string text)
        {
            return double.Parse(text.Trim(), NumberStyles.Float, CultureInfo.InvariantCulture);
        }
    }
}
