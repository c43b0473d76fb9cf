namespace Utility
{
    public static class Conversion
    {
        /// <summary>
        /// Gets the bytes of the value, high byte first.
        /// </summary>
        public static byte[] ToBigEndianByteArray(ushort value)
        {
            return new[] { (byte)(value >> 8), (byte)value };
        }

        public static byte ToByte(bool value)
        {
            return value ? (byte)1 : (byte)0;
        }
    }
}
