using System;
using System.Runtime.InteropServices;

namespace NDeviceIOControl
{
    public class NDeviceIoControl
    {
        //-------------------------Enum------------------------------------//
        public const UInt32 OID_802_11_RSSI = 0x0d010206;
        /// <summary>
        /// CreateFile is declared to return int here, so a failed open shows up as -1 and should be
        /// compared against this value, not against 0.
        /// </summary>
        public const int INVALID_HANDLE_VALUE = -1;

        //-------------------------Const------------------------------------//
        public const int NULL = 0; //空
        public const int ERROR_SUCCESS = 0; //成功
       
        // Control codes are created out of the following components:
        //   o DeviceType : Defines the device type for the Device I/O Control Code. 
        //                  User mode applications should only send control codes supported by 
        //			        the taget driver. 
        //                  In order to reduce the chance of collision with other folks' drivers,
        //                  use device type of FILE_DEVICE_UNKNOWN.
        //   o RequiredAccess: Defines the access right the handle must have (FILE_READ_DATA, 
        //                     FILE_WRITE_DATA, or both).
        //   o Function      : The operation to be performed. A REQUIRED_ACCESS bit mask indicating
        //                     what security the caller must pass to Windows CE to successfully 
        //                     call the device.
        //   o TransferType  : Indicates how buffers pased to the operation will be passed by the
        //                     I/O manager from the calling process address space to the driver. 
        //                     Valid transfer type flags are:
        //                         METHOD_BUFFERED: The driver accesses data via the buffer pointers 
        //                         that the I/O manager passes. This method assumes that the buffer 
        //                         does not contain pointers.
        //                         METHOD_IN_DIRECT: Effectively the same as METHOD_BUFFERED except 
        //                         that when transferring data from the user mode caller to the driver,
        //                         the IOCTL buffer will contain any additional data passed in the 
        //                         output buffer.
        //                         METHOD_OUT_DIRECT: The driver accesses data via the buffer pointers 
        //                         that the I/O manager passes. VirtualCopyEx on the buffers will be
        //                         performed to help enable read-while-write sharing.
        //                         METHOD_NEITHER: Virtual addresses for the I/O buffers have been pased.
        //                         The driver is responsible for marshaling the virtual addresses as needed.
        public const int FILE_READ_DATA = 0x1;
        public const int FILE_WRITE_DATA = 0x2;
        public const int FILE_SHARE_READ = 0x1;
        public const int FILE_SHARE_WRITE = 0x2;
        public const int OPEN_EXISTING = 3;
        /// <summary>
        /// 0x80000000 does not fit in a signed int, so unchecked keeps the bit pattern and the
        /// result is int.MinValue. This lets it be OR'ed with GENERIC_WRITE and passed to
        /// CreateFile's int access parameter.
        /// </summary>
        public const int GENERIC_READ = unchecked((int)0x80000000);
        public const int GENERIC_WRITE = 0x40000000;

        public const int METHOD_BUFFERED = 0;
        public const int METHOD_OUT_DIRECT = 2;
        public const int METHOD_NEITHER = 3;
        public const int FILE_ANY_ACCESS = 0;
        public const int FILE_DEVICE_VIRTUAL_DISK = 36;
        public const long FILE_DEVICE_PHYSICAL_NETCARD = 23;
        public const long FILE_DEVICE_NETWORK = 18;
        /// <summary>
        /// NDISUIO control codes use the network device type as their base, so the two values must
        /// stay equal.
        /// </summary>
        public const long FSCTL_NDISUIO_BASE = FILE_DEVICE_NETWORK; // 0x12;       

        //-------------------------Const------------------------------------//

        public const int FILE_ATTRIBUTE_READONLY = 0x00000001;
        public const int FILE_ATTRIBUTE_HIDDEN = 0x00000002;
        public const int FILE_ATTRIBUTE_SYSTEM = 0x00000004;
        public const int FILE_ATTRIBUTE_DIRECTORY = 0x00000010;
        public const int FILE_ATTRIBUTE_ARCHIVE = 0x00000020;
        public const int FILE_ATTRIBUTE_NORMAL = 0x00000080;
        public const int FILE_ATTRIBUTE_TEMPORARY = 0x00000100;

        /// <summary>
        /// Declared uint while the other flags are int, so combining it with them, or passing it to
        /// CreateFile's int parameter, needs an explicit cast.
        /// </summary>
        public const uint FILE_FLAG_WRITE_THROUGH = 0x80000000;
        public const int FILE_FLAG_OVERLAPPED = 0x40000000;
        public const int FILE_FLAG_NO_BUFFERING = 0x20000000;
        public const int FILE_FLAG_RANDOM_ACCESS = 0x10000000;
        public const int FILE_FLAG_SEQUENTIAL_SCAN = 0x08000000;
        public const int FILE_FLAG_DELETE_ON_CLOSE = 0x04000000;
        public const int FILE_FLAG_BACKUP_SEMANTICS = 0x02000000;
        public const int FILE_FLAG_POSIX_SEMANTICS = 0x01000000;
        public const int FILE_FLAG_OPEN_REPARSE_POINT = 0x00200000;
        public const int FILE_FLAG_OPEN_NO_RECALL = 0x00100000;
        public const int FILE_FLAG_FIRST_PIPE_INSTANCE = 0x00080000;

        public const int FILE_DEVICE_HAL = 0x00000101;
        public const int FILE_DEVICE_CONSOLE = 0x00000102;
        public const int FILE_DEVICE_PSL = 0x00000103;

        public const int FILE_DEVICE_SERVICE = 0x00000104;

        public const int FILE_DEVICE_NLED = 0x00000105;
        public const int FILE_DEVICE_NOTIFY = 0x00000106;

        /// <summary>
        /// Handles are marshalled as 32-bit ints, which matches Windows CE's 32-bit pointers. The
        /// same int is what CloseHandle and DeviceIoControl take.
        /// </summary>
        [DllImport("Coredll.dll", EntryPoint = "CreateFile", SetLastError = true, CharSet = CharSet.Auto)]
        public static extern int CreateFile(
                string lpFileName, 
                int dwDesiredAccess,
                int dwShareMode,
                System.IntPtr lpSecurityAttributes,
                int dwCreationDisposition,
                int dwFlagsAndAttributes,
                int hTemplateFile);

        [DllImport("Coredll.dll", EntryPoint = "CloseHandle", SetLastError = true, CharSet = CharSet.Auto)]
        public static extern bool CloseHandle(
                int hHandle);

        /// <summary>
        /// pBytesReturned is only meaningful when the call returns true. Because SetLastError is
        /// set, Marshal.GetLastWin32Error gives the cause when the call returns false. The two
        /// buffer pointers must stay valid for the whole call and hold at least the sizes passed
        /// alongside them.
        /// </summary>
        [DllImport("Coredll.dll", EntryPoint = "DeviceIoControl", SetLastError = true, CharSet = CharSet.Auto)]
        public extern static bool DeviceIoControl(
                [MarshalAs(UnmanagedType.U4)] int hDevice,
                [MarshalAs(UnmanagedType.U4)] int dwIoControlCode,
                IntPtr lpInBuffer,
                [MarshalAs(UnmanagedType.U4)] uint nInBufferSize,
                IntPtr lpOutBuffer,
                [MarshalAs(UnmanagedType.U4)] uint nOutputBufferSize,
                [MarshalAs(UnmanagedType.U4)] out int pBytesReturned,
                [MarshalAs(UnmanagedType.U4)] int pOverlapped);

        /// <summary>
        /// Same signature as DeviceIoControl, but resolved from DIC.dll. That file must be present
        /// on the device, or the first call throws a missing-DLL or missing-entry-point exception.
        /// </summary>
        [DllImportAttribute("DIC.dll", EntryPoint = "DeviceIoControl2", SetLastError = true, CharSet = CharSet.Auto)]
        public extern static bool DeviceIoControl2(
                [MarshalAs(UnmanagedType.U4)] int hDevice,
                [MarshalAs(UnmanagedType.U4)] int dwIoControlCode,
                IntPtr lpInBuffer,
                [MarshalAs(UnmanagedType.U4)] uint nInBufferSize,
                IntPtr lpOutBuffer,
                [MarshalAs(UnmanagedType.U4)] uint nOutputBufferSize,
                [MarshalAs(UnmanagedType.U4)] out int pBytesReturned,
                [MarshalAs(UnmanagedType.U4)] int pOverlapped);

        //-------------------------Struct------------------------------------//
        public struct SECURITY_ATTRIBUTES
        {
             /// <summary>
             /// nLength is expected to hold the struct's own size, for example from Marshal.SizeOf,
             /// before the struct is passed to unmanaged code.
             /// </summary>
             public int nLength;
             public IntPtr lpSecurityDescriptor;
             public int bInheritHandle;
        }
		//-------------------------Function------------------------------------//
	
	    //CTL_CODE定义了IO/Interface 控制代码--Returns a unique control code.
	    public static int CTL_CODE(int DeviceType, int Function, int Method,int Access)
	    {
		    // Packs the four fields into one 32-bit code: device type in bits 16 and up, access in
		    // bits 14-15, function in bits 2-13, method in bits 0-1. Arguments are not masked, so
		    // a function above 0xFFF or a method above 3 spills into the neighbouring field. For
		    // example, FILE_DEVICE_SERVICE (0x104) with function 3, METHOD_BUFFERED and
		    // FILE_ANY_ACCESS gives 0x0104000C.
		    return ((DeviceType << 16) | (Access << 14) | (Function << 2) | Method);
	    }

	    	    //NDIS的IO/Intergace 控制代码：
	    public static int NDIS_CONTROL_CODE(int request, int method)
	    {
		    // FILE_DEVICE_PHYSICAL_NETCARD is declared long, so it needs the cast to int. Its
		    // value 23 (0x17) fits, giving a device-type field of 0x00170000.
		    return CTL_CODE((int)FILE_DEVICE_PHYSICAL_NETCARD,request,method,FILE_ANY_ACCESS);
	    }

	    //NDISUIOIO/Interface 控制代码：
	    public static int _NDISUIO_CTL_CODE(int _Function,int _Method,int _Access)
	    {
		    // The NDISUIO base is the network device type 0x12, so every NDISUIO code starts with
		    // 0x0012 in the upper half.
		    return CTL_CODE((int)FSCTL_NDISUIO_BASE, _Function, _Method, _Access);
	    }

        //Ndis Service Used
        public static int IOCTL_NDIS_QUERY_GLOBAL_STATS()
        {
            // Function 0 with METHOD_OUT_DIRECT and any access gives 0x00170002.
            return NDIS_CONTROL_CODE(0, METHOD_OUT_DIRECT);
        }

        public static int IOCTL_NDISUIO_QUERY_OID_VALUE()
        {
	        // Function 0x201 shifted left by 2 is 0x804, which with read and write access (0xC000)
	        // and device 0x12 gives 0x0012C804.
	        return _NDISUIO_CTL_CODE(0x201, METHOD_BUFFERED, FILE_READ_DATA | FILE_WRITE_DATA);
        }

	    public static int IOCTL_SERVICE_REFRESH()
	    {
		    return CTL_CODE(FILE_DEVICE_SERVICE, 0x3, METHOD_BUFFERED, FILE_ANY_ACCESS); 
	    }

        //redefine...CTL_CODE定义了IO/Interface 控制代码--Returns a unique control code.
        public static int CTL_CODE_DORNERIX(int DeviceType, int Function, int Method, int Access)
        {
	        // Same packing as CTL_CODE, so both return identical codes for identical arguments.
	        // Any change to the layout has to be made in both methods.
	        return ((DeviceType << 16) | (Access << 14) | (Function << 2) | Method); 
        }
    }
}

//          类名                               目的                                            输入
//    IOCTL_NDIS_QUERY_GLOBAL_STATS //检索NDIS供应商特定的统计信息                              无
//    IOCTL_NDISUIO_QUERY_OID_VALUE //返回接收的802.11信号强度（RSSI）在-dBm                     无
//    IOCTL_SERVICE_REFRESH   //召回当前配置的服务                                               无
