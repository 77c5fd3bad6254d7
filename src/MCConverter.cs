using System;

namespace JalnoRio.MemoCamCE
{
    /// <summary>
    /// Supply conversion routines
    /// </summary>
    class MCConverter
    {
        /// <summary>
        /// Convert four chars to unsigned int
        /// </summary>
        /// <param name="ch1"></param>
        /// <param name="ch2"></param>
        /// <param name="ch3"></param>
        /// <param name="ch4"></param>
        /// <returns></returns>
        public static uint FourCC(byte ch1 , byte ch2 , byte ch3 , byte ch4)
        {
            // First byte lands in the low 8 bits, e.g. 'A','B','C','D' gives 0x44434241.
            uint fcc = ch1 | ((uint)(ch2) << 8)
                           | ((uint)(ch3) << 16)
                           | ((uint)(ch4) << 24 );

            return fcc;
        }

        /// <summary>
        /// Convert two bytes to ushort, first byte is the high byte
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public static ushort Byte2Short(byte[] data)
        {
            ushort usData;
            // Big-endian pair: {0x12,0x34} gives 0x1234.
            usData = (ushort)(data[0] << 8);
            usData |= data[1];
            return usData;

        }

        /// <summary>
        /// Convert four bytes to unsigned int, With Little endian
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public static uint Byte2Int(byte[] data)
        {
            uint uiData = 0;
            // Little-endian: {0x01,0x02,0x03,0x04} gives 0x04030201.
            uiData = data[0];
            uiData |= (uint)data[1] << 8 ;
            uiData |= (uint)data[2] << 16 ;
            uiData |= (uint)data[3] << 24 ;

            return uiData;
        }

        /// <summary>
        /// Convert four bytes to unsigned int, With Middle endian
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public static uint SwapBytes(byte[] data)
        {
            uint uiData = 0;
            // Bytes {0x01,0x02,0x03,0x04} give 0x03040102: each word is big-endian, low word
            // first.
            uiData = (uint)data[0] << 8;
            uiData |= data[1] ;
            uiData |= (uint)data[2] << 24 ;
            uiData |= (uint)data[3] << 16 ;

            return uiData;
        }

        /// <summary>
        /// Convert four bytes to unsigned int, with swapped 16 bit words
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public static uint BigEndianSwapBytes(byte[] data)
        {
            uint uiData = 0;
            // Bytes {0x01,0x02,0x03,0x04} give 0x02010403.
            uiData = (uint)data[0] << 16;
            uiData |= (uint)data[1] << 24;
            uiData |= data[2];
            uiData |= (uint)data[3] << 8;

            return uiData;
        }

        /// <summary>
        /// Convert two bytes to ushort, first byte is the low byte
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public static ushort BigEndianByte2Short(byte[] data)
        {
            ushort usData;
            // Despite the name, the first byte is the low one: {0x12,0x34} gives 0x3412.
            usData = data[0];
            usData |= (ushort)(data[1] << 8); 
            
            return usData;
        }

        /// <summary>
        /// Convert four bytes to unsigned int, With Big endian
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public static uint BigEndianByte2Int(byte[] data)
        {            
            uint uiData = 0;
            unchecked
            {
                // Bytes {0x01,0x02,0x03,0x04} give 0x01020304.
                uiData = (uint)data[0] << 24;
                uiData |= (uint)data[1] << 16;
                uiData |= (uint)data[2] << 8;
                uiData |= data[3];
            }
            
            return uiData;
        }

        /// <summary>
        /// Convert a 32 bit "time_t" to a .Net Framwork DateTime (UTC).
        /// Remarks: time_t counts seconds since 1/1/1970, while a file time
        ///          counts 100-nanosecond intervals since 1/1/1601.
        ///          The seconds are scaled to 100-nanosecond intervals and
        ///          the offset between the two epochs is added.
        /// </summary>
        /// <param name="time_t"></param>
        /// <returns></returns>
        public static DateTime Time_t2DateTime(uint time_t)
        {
            long dateTime;
            // One second is 10,000,000 ticks of 100 ns; 116444736000000000 is the 1601-to-1970
            // offset, so time_t 0 gives 1970-01-01 UTC.
            dateTime = (long)10000000 * time_t + 116444736000000000;
            return DateTime.FromFileTimeUtc(dateTime);

        }
    }
}
