using System;

namespace JALREZA.Phone.Win32
{
    /// <summary>
    /// The Win32 SYSTEMTIME of a DateTime: eight 16-bit fields, 16 bytes.
    /// </summary>
    internal class SystemTime
    {
        private ushort wYear;
        private ushort wMonth;
        private ushort wDayOfWeek;
        private ushort wDay;
        private ushort wHour;
        private ushort wMinute;
        private ushort wSecond;
        private ushort wMilliseconds;

        public SystemTime(DateTime time)
        {
            wYear = (ushort)time.Year;
            wMonth = (ushort)time.Month;
            wDayOfWeek = (ushort)time.DayOfWeek;
            wDay = (ushort)time.Day;
            wHour = (ushort)time.Hour;
            wMinute = (ushort)time.Minute;
            wSecond = (ushort)time.Second;
            wMilliseconds = (ushort)time.Millisecond;
        }

        public byte[] ToByteArray()
        {
            ushort[] fields = { wYear, wMonth, wDayOfWeek, wDay, wHour, wMinute, wSecond, wMilliseconds };
            byte[] bytes = new byte[16];
            for (int i = 0; i < fields.Length; i++)
            {
                BitConverter.GetBytes(fields[i]).CopyTo(bytes, i * 2);
            }
            return bytes;
        }
    }
}
