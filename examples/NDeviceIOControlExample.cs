using System;
using System.Runtime.InteropServices;
using NDeviceIOControl;

namespace Examples
{
    /// <summary>
    /// Opens the cell modem, asks its network mode (IOCTL_GSM_GETEVDOMODE) and closes it.
    /// </summary>
    static class NDeviceIOControlExample
    {
        public static int Run()
        {
            int hModem = NDeviceIoControl.CreateFile("GSM1:", NDeviceIoControl.GENERIC_READ | NDeviceIoControl.GENERIC_WRITE,
                0, IntPtr.Zero, NDeviceIoControl.OPEN_EXISTING, 0, NDeviceIoControl.NULL);
            Console.WriteLine("CreateFile(\"GSM1:\") = {0}", hModem);
            if (hModem == NDeviceIoControl.INVALID_HANDLE_VALUE)
            {
                return 1;
            }

            int getEvdoMode = NDeviceIoControl.CTL_CODE_DORNERIX(0x8040, 0x50, NDeviceIoControl.METHOD_BUFFERED, NDeviceIoControl.FILE_ANY_ACCESS);
            IntPtr pMode = Marshal.AllocHGlobal(4);
            int returned;
            bool ok = NDeviceIoControl.DeviceIoControl(hModem, getEvdoMode, pMode, 4, IntPtr.Zero, 0, out returned, NDeviceIoControl.NULL);
            Console.WriteLine("DeviceIoControl(GETEVDOMODE) = {0}, mode = {1}", ok, Marshal.ReadInt32(pMode));
            ok = NDeviceIoControl.DeviceIoControl2(hModem, getEvdoMode, pMode, 4, IntPtr.Zero, 0, out returned, NDeviceIoControl.NULL);
            Console.WriteLine("DeviceIoControl2(GETEVDOMODE) = {0}, mode = {1}", ok, Marshal.ReadInt32(pMode));
            Marshal.FreeHGlobal(pMode);

            Console.WriteLine("CloseHandle = {0}", NDeviceIoControl.CloseHandle(hModem));
            return ok ? 0 : 1;
        }
    }
}
