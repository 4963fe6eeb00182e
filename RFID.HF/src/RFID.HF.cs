using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace RFID.HF
{
    /// <summary>
    /// Structure used for storing EPC tag data
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
    public struct EPC
    {
        /// <summary>
        /// The native side writes a fixed 64-byte array here; the marshaller needs SizeConst to
        /// reserve that inline space, and len gives how many of the 64 bytes are used.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray,SizeConst=64)]
        public byte[] idArray;
        public int len;
        public int type;
        public int count;

        /// <summary>
        /// Returns an empty string when no bytes are present or len is zero or negative, so callers
        /// never get null.
        /// </summary>
        public string id
        {
            get
            {
                if (idArray != null && len > 0)
                {
                    return ConvertUtil.Bytes2String(idArray, len);
                }
                else
                {
                    return string.Empty;
                }
            }
        }
    };

    public enum HFCardManufacturer
    {
        Card_NXP,
        Card_TI
    }

    public class Hf
    {
        public const int PROTOCOL_ISO14443A = 0xB;
        public const int PROTOCOL_ISO14443B = 0xC;
        public const int PROTOCOL_ISO15693 = 0xD;

        public const int IOCTL_GET_CARD_MANUFACTURER = 7;
        public const int IOCTL_SET_CARD_MANUFACTURER = 8;

        /// <summary>
        /// Import the function for opening Rfid device
        /// </summary>
        /// <returns>non-zero if the device opened, 0 if it failed.</returns>
        [DllImport("RfidApi.dll")]
        public static extern int RfidOpen();

        /// <summary>
        /// Import the function for closing Rfid device
        /// </summary>
        [DllImport("RfidApi.dll")]
        public static extern void RfidClose();

        /// <summary>
        /// Import the function for single inventory tag within 'timeOut' millisecond
        /// </summary>
        [DllImport("RfidApi.dll", EntryPoint = "RfidInventoryOnce")]
        public static extern int RfidInventoryOnce(ref EPC epc, int timeout);

        /// <summary>
        /// Import the function for loop inventory
        /// </summary>
        [DllImport("RfidApi.dll")]
        public static extern int RfidInventoryStart();

        /// <summary>
        /// Import the function to stop loop inventory
        /// </summary>
        [DllImport("RfidApi.dll")]
        public static extern int RfidInventoryStop();

        [DllImport("RfidApi.dll")]
        public static extern int RfidIOControl(UInt32 dwCode, byte[] pBufIn, UInt32 dwLenIn,
	        byte[] pBufOut, UInt32 dwLenOut, IntPtr pdwActualOut);

        [DllImport("RfidApi.dll", EntryPoint = "RfidGetTagIDs")]
        private static extern int RfidGetTagIDs(IntPtr pt, int maxCount);

        /// <summary>
        /// returns the IDs of tags encountered in the last successful inventory
        /// </summary>
        /// <param name="maxCount">The maximum number of tag IDs to return.</param>
        /// <returns></returns>
        public static List<EPC> RfidGetTagIDs(int maxCount)
        {
            int size = Marshal.SizeOf(typeof(EPC));
            // One unmanaged block sized for maxCount structures; the native call must not report
            // more than maxCount tags or the loop below reads past this block.
            IntPtr pt = Marshal.AllocHGlobal(size * maxCount);

            // The return value is taken as the number of structures filled; zero or a negative
            // value means the loop never runs and an empty list is returned.
            int tagCount = RfidGetTagIDs(pt, maxCount);
            List <EPC> epcArray = new List<EPC>();
            IntPtr ptr = pt;
            for (int i = 0; i < tagCount; i++)
            {
                EPC epc = (EPC)Marshal.PtrToStructure(ptr, typeof(EPC));
                epcArray.Add(epc);
                // Steps by the marshalled size of EPC, e.g. with size 76 the second tag is read at
                // pt + 76.
                ptr = new IntPtr(ptr.ToInt64() + size);
            }
            // Freed only after every structure has been copied into managed memory, so the
            // returned list does not point into this block.
            Marshal.FreeHGlobal(pt);
            return epcArray;
        }

        /// <summary>
        /// Import function to returns the number of unique tags encountered in the last successful inventory
        /// </summary>
        /// <returns></returns>
        [DllImport("RfidApi.dll")]
        public static extern int RfidGetTagIDCount();

        /// <summary>
        /// Import function to set reading mode, which is used for specifying inventory rules
        /// </summary>
        /// <param name="nMode">inventory rules</param>
        /// <returns></returns>
        [DllImport("RfidApi.dll")]
        public static extern int RfidSetMode(int nMode);

        /// <summary>
        /// Import function to query current inventory rule in use
        /// </summary>
        /// <param name="nMode">inventory rule</param>
        /// <returns></returns>
        [DllImport("RfidApi.dll")]
        public static extern int RfidGetMode(ref int nMode);

        /// <summary>
        /// Import function to read tag memory space, which is configured by parameters
        /// </summary>
        /// <param name="pEpc">unique id of a tag, which will be read</param>
        /// <param name="pAccessPassword">access password of a GEN2 tag</param>
        /// <param name="dwBank">memory bank of a tag</param>
        /// <param name="dwOffset">start address in word to read</param>
        /// <param name="dwLen">length in word to read</param>
        /// <param name="pDataBuffer">buffer to contain data read back from a tag</param>
        /// <returns></returns>
        [DllImport("RfidApi.dll")]
        public static extern int RfidReadTagData(byte[] pEpc, byte[] pAccessPassword,
            int dwBank, int dwOffset, int dwLen, byte[] pDataBuffer);


        /// <summary>
        /// Import function to write specified tag memory space with given data
        /// </summary>
        /// <param name="pEpc">unique id of a tag, which will be written data</param>
        /// <param name="pAccessPassword">access password of a GEN2 tag</param>
        /// <param name="dwBank">memory bank of a tag</param>
        /// <param name="dwOffset">start address in word to write</param>
        /// <param name="dwLen">length in word to write</param>
        /// <param name="pDataBuffer">buffer contains new data</param>
        /// <returns></returns>
        [DllImport("RfidApi.dll")]
        public static extern int RfidWriteTagData(byte[] pEpc, byte[] pAccessPassword,
            int dwBank, int dwOffset, int dwLen, byte[] pDataBuffer);

        /// <summary>
        /// Import function to lock GEN2 tag
        /// </summary>
        /// <param name="pEpc">unique id of a tag, which will be locked</param>
        /// <param name="accessPassword">access password of a GEN2 tag</param>
        /// <param name="flag">locking mode</param>
        /// <returns></returns>
        [DllImport("RfidApi.dll", EntryPoint = "RfidLockTag")]
        private static extern int RfidLockTag(byte[] pEpc,
                byte[] accessPassword, int flag);

        /// <summary>
        /// Import function to kill a GEN2 tag
        /// </summary>
        /// <param name="pEpc">unique id of a tag, which will be killed</param>
        /// <param name="pAccessPassword">access password of a GEN2 tag</param>
        /// <returns></returns>
        [DllImport("RfidApi.dll")]
        public static extern int RfidKillTag(byte[] pEpc, byte[] pAccessPassword);

        [DllImport("coredll.dll")]
        public static extern bool MessageBeep(
            SoundType soundType);

        /// <summary>
        /// Read tag memory space, which is configured by parameters
        /// </summary>
        /// <param name="id">unique id of a tag, which will be read</param>
        /// <param name="accessPassword">access password of a GEN2 tag</param>
        /// <param name="bank">memory bank of a tag</param>
        /// <param name="offset">start address in word to read</param>
        /// <param name="length">length in word to read</param>
        /// <returns>buffer to contain data read back from a tag</returns>
        public static string RfidReadTagData(string id, string accessPassword,
            int bank, int offset, int length)
        {
            // Trim is called on id and accessPassword, so a null argument throws before any native
            // call.
            byte[] pEpc = ConvertUtil.String2Bytes(id.Trim());
            byte[] pAccessPassword = ConvertUtil.String2Bytes(accessPassword.Trim());
            // length counts words, so the buffer holds two bytes for each.
            byte[] pDataBuffer = new byte[length * 2];

            int result = RfidReadTagData(pEpc, pAccessPassword, bank,
                offset, length, pDataBuffer);
            // A zero result is treated as failure here and gives null, while other results return
            // the buffer text.
            if (result == 0)
            {
                return null;
            }
            else
            {
                // Converts the whole buffer, not just the part the tag filled, so unused bytes
                // stay in the result.
                return ConvertUtil.Bytes2String(pDataBuffer, pDataBuffer.Length);
            }
        }

        /// <summary>
        /// Write specified tag memory space with given data
        /// </summary>
        /// <param name="id">unique id of a tag, which will be written data</param>
        /// <param name="accessPassword">access password of a GEN2 tag</param>
        /// <param name="dwBank">memory bank of a tag</param>
        /// <param name="dwOffset">start address in word to write</param>
        /// <param name="dataBuffer">buffer contains new data</param>
        /// <returns></returns>
        public static int RfidWriteTagData(string id, string accessPassword,
            int dwBank, int dwOffset, string dataBuffer)
        {
            byte[] pEpc = ConvertUtil.String2Bytes(id.Trim());
            byte[] pAccessPassword = ConvertUtil.String2Bytes(accessPassword.Trim());
            byte[] pDataBuffer = ConvertUtil.String2Bytes(dataBuffer.Trim());
            // The length passed down counts words, two bytes each.
            int dwLen = pDataBuffer.Length / 2;

            return RfidWriteTagData(pEpc, pAccessPassword, dwBank, dwOffset,
                dwLen, pDataBuffer);
        }

        /// <summary>
        /// Lock GEN2 tag
        /// </summary>
        /// <param name="id">unique id of a tag, which will be locked</param>
        /// <param name="accessPassword">access password of a GEN2 tag</param>
        /// <param name="flag">locking mode</param>
        /// <returns></returns>
        public static int RfidLockTag(string id, string accessPassword, int flag)
        {
            byte[] pEpc = ConvertUtil.String2Bytes(id.Trim());
            byte[] pAccessPassword = ConvertUtil.String2Bytes(accessPassword.Trim());

            // Calls the private byte-array import of the same name; overload resolution picks it
            // by the parameter types.
            return RfidLockTag(pEpc, pAccessPassword, flag);
        }

        public static int RfidKillTag(string id, string accessPassword)
        {
            byte[] pEpc = ConvertUtil.String2Bytes(id.Trim());
            byte[] pAccessPassword = ConvertUtil.String2Bytes(accessPassword.Trim());

            // Resolves to the byte-array import by parameter types, not to this string overload.
            return RfidKillTag(pEpc, pAccessPassword);
        }
    }
}
