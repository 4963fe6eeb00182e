/*
 * Opens the modem device "GSM1:" with CreateFile and reads its network mode back through
 * DeviceIoControl and DeviceIoControl2, then closes the handle. The mode read back equals the
 * MODEM_NETWORK_MODE environment variable set just before the open. A second test shows that an
 * unknown device name, an invalid handle and an unknown handle number are refused.
 */
using System;
using System.Runtime.InteropServices;
using NDeviceIOControl;
using Xunit;

namespace Tests.NDeviceIOControlPart
{
    public class DeviceTests
    {
        /// <summary>
        /// 0x8040 &lt;&lt; 16 | 0x50 &lt;&lt; 2 = 0x80400140, and the top bit makes this a negative
        /// int.
        /// </summary>
        static readonly int GetEvdoMode = NDeviceIoControl.CTL_CODE_DORNERIX(0x8040, 0x50, 0, 0);

        [Fact]
        public void OpenSendClose_ReadsTheModemsModeBack()
        {
            // Set before the call, so the modem reports 3 as its mode.
            Environment.SetEnvironmentVariable("MODEM_NETWORK_MODE", "3");
            int hModem = NDeviceIoControl.CreateFile("GSM1:", NDeviceIoControl.GENERIC_READ | NDeviceIoControl.GENERIC_WRITE,
                0, IntPtr.Zero, NDeviceIoControl.OPEN_EXISTING, 0, NDeviceIoControl.NULL);
            Assert.NotEqual(NDeviceIoControl.INVALID_HANDLE_VALUE, hModem);

            // A four-byte unmanaged buffer holds one int. It is passed as the input buffer with no
            // output buffer, and the mode comes back in it.
            IntPtr pMode = Marshal.AllocHGlobal(4);
            try
            {
                int returned;
                Assert.True(NDeviceIoControl.DeviceIoControl(hModem, GetEvdoMode, pMode, 4, IntPtr.Zero, 0, out returned, NDeviceIoControl.NULL));
                Assert.Equal(3, Marshal.ReadInt32(pMode));
                // Zeroing the buffer first shows that DeviceIoControl2 writes the 3 itself rather
                // than leaving the earlier value.
                Marshal.WriteInt32(pMode, 0);
                Assert.True(NDeviceIoControl.DeviceIoControl2(hModem, GetEvdoMode, pMode, 4, IntPtr.Zero, 0, out returned, NDeviceIoControl.NULL));
                Assert.Equal(3, Marshal.ReadInt32(pMode));
                // an unknown control code
                Assert.False(NDeviceIoControl.DeviceIoControl(hModem, NDeviceIoControl.IOCTL_SERVICE_REFRESH(), pMode, 4, IntPtr.Zero, 0, out returned, NDeviceIoControl.NULL));
            }
            finally
            {
                // Freed in finally, so the buffer is released even when an assertion throws.
                Marshal.FreeHGlobal(pMode);
            }

            Assert.True(NDeviceIoControl.CloseHandle(hModem));
            // Closing the same handle a second time fails.
            Assert.False(NDeviceIoControl.CloseHandle(hModem));
        }

        [Fact]
        public void BadHandlesAndNamesAreRefused()
        {
            Assert.Equal(NDeviceIoControl.INVALID_HANDLE_VALUE, NDeviceIoControl.CreateFile("NONE9:", 0, 0, IntPtr.Zero,
                NDeviceIoControl.OPEN_EXISTING, 0, NDeviceIoControl.NULL));
            int returned;
            IntPtr pMode = Marshal.AllocHGlobal(4);
            Assert.False(NDeviceIoControl.DeviceIoControl(NDeviceIoControl.INVALID_HANDLE_VALUE, GetEvdoMode, pMode, 4, IntPtr.Zero, 0, out returned, NDeviceIoControl.NULL));
            // 12345 was never returned by CreateFile here, and DeviceIoControl2 refuses it.
            Assert.False(NDeviceIoControl.DeviceIoControl2(12345, GetEvdoMode, pMode, 4, IntPtr.Zero, 0, out returned, NDeviceIoControl.NULL));
            Marshal.FreeHGlobal(pMode);
        }
    }
}
