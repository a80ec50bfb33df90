using System.Linq;
using Xunit;

namespace GUI.Tests
{
    public class DbcTests
    {
        [Fact]
        public void Load_ReadsMessagesSignalsAndValueTables()
        {
            BE_CAN_Database db = BE_CAN_DBC_IMPORTER.Load(Harness.SampleDbc);

            Assert.Equal(new[] { "ATE_COMMAND", "ECU_STATUS" }, db.Messages.Select(x => x.MessageName));

            CanMessage status = db.Messages[1];
            // Bit 31 of the DBC id marks the extended frame; the id is the 29-bit CAN id.
            Assert.Equal(0x18FF1234u, status.MessageId);
            Assert.Equal(8, status.DLC);
            Assert.Equal("ECU", status.Node);

            CanSignal temperature = status.Signals[0];
            Assert.Equal(("Temperature", 0, 8, 0.5, -40.0, "degC", -40.0, 87.5),
                (temperature.Name, temperature.StartBit, temperature.Length, temperature.Factor,
                 temperature.Offset, temperature.Unit, temperature.Min, temperature.Max));
            Assert.Empty(temperature.ValueTableMap);

            // @0- marks a Motorola (big-endian) signed signal, @1+ an Intel unsigned one.
            CanSignal torque = db.Messages[0].Signals[2];
            Assert.Equal(((byte)0, true, (byte)1, false),
                (torque.ByteOrder, torque.IsSigned, temperature.ByteOrder, temperature.IsSigned));

            Assert.Equal("FAULT", status.Signals[1].ValueTableMap[2]);
            Assert.Equal("STANDBY", db.Messages[0].Signals[0].ValueTableMap[2]);
        }

        [Fact]
        public void DecodeSignal_ReadsAcrossBytesAndScalesBeforeTheOffset()
        {
            byte[] data = { 130, 0x22, 0x4D, 0, 0xFB, 0x2E, 0, 0 };

            // Bits 12-23: the high nibble of byte 1 and all of byte 2 give raw 0x4D2.
            var voltage = new CanSignal { StartBit = 12, Length = 12, Factor = 0.01 };
            Assert.Equal(12.34, BE_CAN_Decoder.DecodeSignal(voltage, data), 6);

            // raw 130 * 0.5 - 40
            var temperature = new CanSignal { StartBit = 0, Length = 8, Factor = 0.5, Offset = -40 };
            Assert.Equal(25, BE_CAN_Decoder.DecodeSignal(temperature, data), 6);

            // Motorola from its top bit 39: bytes 4 and 5 give 0xFB2E, signed -1234.
            var torque = new CanSignal { StartBit = 39, Length = 16, ByteOrder = 0, IsSigned = true, Factor = 0.1 };
            Assert.Equal(-123.4, BE_CAN_Decoder.DecodeSignal(torque, data), 6);
        }
    }
}
