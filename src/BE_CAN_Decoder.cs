using System.Linq;

namespace GUI
{
    public static class BE_CAN_Decoder
    {
        public static double DecodeSignal(CanSignal signal, byte[] data)
        {
            int startBit = signal.StartBit;

            // A Motorola (big-endian) signal starts at its most significant bit and runs on into
            // the next byte; with the bytes reversed it is one run, least significant bit first.
            if (signal.ByteOrder == 0)
            {
                data = data.Reverse().ToArray();
                startBit = MotorolaStartBit(signal, data.Length);
            }

            // Bits are read least significant first from startBit; each bit i lands at position i
            // of the result.
            ulong rawValue = ExtractBits(data, startBit, signal.Length);
            // A signed signal is two's complement: moving its top bit to bit 63 and back extends
            // the sign.
            double raw = signal.IsSigned
                ? (double)((long)(rawValue << (64 - signal.Length)) >> (64 - signal.Length))
                : rawValue;
            // Scaled first, then the offset is added. Example: raw 100, offset 40, factor 0.5 gives 90.
            double physicalValue = raw * signal.Factor + signal.Offset;
            return physicalValue;
        }

        /// <summary>
        /// Where a Motorola signal starts in its bytes reversed. Example: start bit 39 and length 16
        /// in 8 bytes give 16, since bytes 4 and 5 become bytes 3 and 2.
        /// </summary>
        public static int MotorolaStartBit(CanSignal signal, int byteCount)
        {
            return (byteCount - 1 - signal.StartBit / 8) * 8 + signal.StartBit % 8 - signal.Length + 1;
        }

        public static ulong ExtractBits(byte[] data, int startBit, int length)
        {
            ulong result = 0;
            for (int i = 0; i < length; i++)
            {
                int bitPos = startBit + i;
                // Bit 10 falls in byte 1, bit 2.
                int byteIndex = bitPos / 8;
                int bitIndex = bitPos % 8;

                if ((data[byteIndex] & (1 << bitIndex)) != 0)
                    result |= 1UL << i;
            }
            return result;
        }
    }
}
