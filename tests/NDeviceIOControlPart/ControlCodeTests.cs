/*
 * Checks the NDeviceIoControl code builders against fixed numbers. CTL_CODE puts the device type
 * from bit 16 up, the access at bit 14, the function at bit 2 and the method in the low two bits.
 */
using NDeviceIOControl;
using Xunit;

namespace Tests.NDeviceIOControlPart
{
    public class ControlCodeTests
    {
        [Fact]
        public void CtlCodePacksTheFourFields()
        {
            // device 0x24 << 16, access 1 << 14, function 1 << 2, method 3
            Assert.Equal(0x00244007, NDeviceIoControl.CTL_CODE(NDeviceIoControl.FILE_DEVICE_VIRTUAL_DISK, 1,
                NDeviceIoControl.METHOD_NEITHER, NDeviceIoControl.FILE_READ_DATA));
            // 0x104 << 16 = 0x01040000, plus function 3 << 2 = 0xC, gives 0x0104000C.
            Assert.Equal(0x0104000C, NDeviceIoControl.CTL_CODE(NDeviceIoControl.FILE_DEVICE_SERVICE, 3, 0, 0));
            // the modem's device type 0x8040 sets the top bit
            Assert.Equal(unchecked((int)0x804000E0), NDeviceIoControl.CTL_CODE_DORNERIX(0x8040, 0x38, 0, 0));
            // For these fields CTL_CODE_DORNERIX gives the same value as CTL_CODE.
            Assert.Equal(NDeviceIoControl.CTL_CODE(0x8040, 0x52, 2, 1), NDeviceIoControl.CTL_CODE_DORNERIX(0x8040, 0x52, 2, 1));
        }

        [Fact]
        public void NetworkCodesUseTheirDeviceTypes()
        {
            // Device 0x17 << 16, plus function 5 << 2 = 0x14, plus method 2 gives 0x00170016.
            Assert.Equal(0x00170016, NDeviceIoControl.NDIS_CONTROL_CODE(5, NDeviceIoControl.METHOD_OUT_DIRECT));
            // Device 0x12 << 16, plus access 3 << 14 = 0xC000, plus function 0x202 << 2 = 0x808,
            // plus method 3 gives 0x0012C80B.
            Assert.Equal(0x0012C80B, NDeviceIoControl._NDISUIO_CTL_CODE(0x202, NDeviceIoControl.METHOD_NEITHER, 3));
        }

        [Fact]
        public void IoctlHelpersGiveTheirCodes()
        {
            Assert.Equal(0x00170002, NDeviceIoControl.IOCTL_NDIS_QUERY_GLOBAL_STATS());
            // This is the same packing with access 3, function 0x201 and method 0.
            Assert.Equal(0x0012C804, NDeviceIoControl.IOCTL_NDISUIO_QUERY_OID_VALUE());
            Assert.Equal(0x0104000C, NDeviceIoControl.IOCTL_SERVICE_REFRESH());
        }
    }
}
