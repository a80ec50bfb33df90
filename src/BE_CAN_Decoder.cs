namespace GUI
{
    public static class BE_CAN_Decoder
    {
        public static double DecodeSignal(CanSignal signal, byte[] data)
        {
            // Bits are read least significant first from startBit; each bit i lands at position i
            // of the result.
            ulong rawValue = ExtractBits(data, signal.StartBit, signal.Length);
            // Scaled first, then the offset is added. Example: raw 100, offset 40, factor 0.5 gives 90.
            double physicalValue = rawValue * signal.Factor + signal.Offset;
            return physicalValue;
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
                    result |= (ulong)1 << i;
            }
            return result;
        }
    }
}
