using System;
using System.Text;

namespace RFID.HF
{
    /// <summary>
    /// Conversions between tag bytes and the hex text the reader API takes and gives.
    /// </summary>
    public class ConvertUtil
    {
        /// <summary>
        /// Writes the first len bytes as upper-case hex pairs separated by spaces, e.g. "E0 04 01".
        /// </summary>
        public static string Bytes2String(byte[] bytes, int len)
        {
            StringBuilder text = new StringBuilder(len * 3);
            for (int i = 0; i < len; i++)
            {
                if (i > 0)
                {
                    text.Append(' ');
                }
                text.Append(bytes[i].ToString("X2"));
            }
            return text.ToString();
        }

        /// <summary>
        /// Reads hex pairs with or without spaces between them, e.g. "E0 04 01" and "E00401" both give the bytes E0 04 01.
        /// </summary>
        public static byte[] String2Bytes(string text)
        {
            text = text.Replace(" ", "");
            byte[] bytes = new byte[text.Length / 2];
            for (int i = 0; i < bytes.Length; i++)
            {
                bytes[i] = Convert.ToByte(text.Substring(i * 2, 2), 16);
            }
            return bytes;
        }
    }
}
