/*
 * Collects the constants the phone layer uses to talk to the cellular module: I/O control codes,
 * volume limits, address parameter values, the names of two message queues and state bit flags.
 * Each code is built by passing its own function number to NDeviceIoControl.CTL_CODE_DORNERIX,
 * with the same device type, method and access values every time. The static field initializers
 * run before any of these fields is first read. All members are static, so callers reach them
 * through the class name. The class holds no changing state and needs no order of calls.
 */
using System;
using Microsoft.WindowsCE.Forms;

using NDeviceIOControl;
using JALREZA.Phone.LocalStorage;

namespace JALREZA.Phone
{
    /// <summary>
    /// 蜂窝手机模块操作层
    /// </summary>
    internal class CellIO
    {
        /// <summary>
        /// The constructor sets nothing. Every field is static, so an instance carries no data of
        /// its own.
        /// </summary>
        public CellIO()
        {
        }

        //手机控制码
        public static readonly int FILE_DEVICE_GPIO = 0x00008040;
        /// <summary>
        /// Each code comes from CTL_CODE_DORNERIX with the same device type, METHOD_BUFFERED and
        /// FILE_ANY_ACCESS, so only the function number tells codes apart. Keep every function number
        /// unique within this device type.
        /// </summary>
        public static readonly int IOCTL_GSM_GET_MOD = NDeviceIoControl.CTL_CODE_DORNERIX(FILE_DEVICE_GPIO, 0x2C, NDeviceIoControl.METHOD_BUFFERED, NDeviceIoControl.FILE_ANY_ACCESS);
        /// <summary>
        /// These codes are static readonly values that a method call produces at run time, not
        /// compile-time constants. Because of that they cannot be used as case labels in a switch,
        /// so code that tells them apart has to use equality tests.
        /// </summary>
        public static readonly int IOCTL_GSM_GET_SIM = NDeviceIoControl.CTL_CODE_DORNERIX(FILE_DEVICE_GPIO, 0x2D, NDeviceIoControl.METHOD_BUFFERED, NDeviceIoControl.FILE_ANY_ACCESS);
        /// <summary>
        /// IOCTL_GSM_GET_STATE (0x2E) and IOCTL_GSM_GETSTATE (0x32, further down) differ only by an
        /// underscore. They carry different function numbers and so produce different codes, so
        /// swapping one name for the other sends a different request.
        /// </summary>
        public static readonly int IOCTL_GSM_GET_STATE = NDeviceIoControl.CTL_CODE_DORNERIX(FILE_DEVICE_GPIO, 0x2E, NDeviceIoControl.METHOD_BUFFERED, NDeviceIoControl.FILE_ANY_ACCESS);
        public static readonly int IOCTL_GSM_SET_STATE = NDeviceIoControl.CTL_CODE_DORNERIX(FILE_DEVICE_GPIO, 0x2F, NDeviceIoControl.METHOD_BUFFERED, NDeviceIoControl.FILE_ANY_ACCESS);
        public static readonly int IOCTL_GSM_ENABLE = NDeviceIoControl.CTL_CODE_DORNERIX(FILE_DEVICE_GPIO, 0x30, NDeviceIoControl.METHOD_BUFFERED, NDeviceIoControl.FILE_ANY_ACCESS);
        public static readonly int IOCTL_GSM_DISABLE = NDeviceIoControl.CTL_CODE_DORNERIX(FILE_DEVICE_GPIO, 0x31, NDeviceIoControl.METHOD_BUFFERED, NDeviceIoControl.FILE_ANY_ACCESS);
        public static readonly int IOCTL_GSM_GETSTATE = NDeviceIoControl.CTL_CODE_DORNERIX(FILE_DEVICE_GPIO, 0x32, NDeviceIoControl.METHOD_BUFFERED, NDeviceIoControl.FILE_ANY_ACCESS);
        public static readonly int IOCTL_GSM_ISSIMCARIN = NDeviceIoControl.CTL_CODE_DORNERIX(FILE_DEVICE_GPIO, 0x33, NDeviceIoControl.METHOD_BUFFERED, NDeviceIoControl.FILE_ANY_ACCESS);
        public static readonly int IOCTL_GSM_GETMODNAME = NDeviceIoControl.CTL_CODE_DORNERIX(FILE_DEVICE_GPIO, 0x34, NDeviceIoControl.METHOD_BUFFERED, NDeviceIoControl.FILE_ANY_ACCESS);
        public static readonly int IOCTL_GSM_RESET = NDeviceIoControl.CTL_CODE_DORNERIX(FILE_DEVICE_GPIO, 0x35, NDeviceIoControl.METHOD_BUFFERED, NDeviceIoControl.FILE_ANY_ACCESS);
        public static readonly int IOCTL_GSM_RELEASE = NDeviceIoControl.CTL_CODE_DORNERIX(FILE_DEVICE_GPIO, 0x36, NDeviceIoControl.METHOD_BUFFERED, NDeviceIoControl.FILE_ANY_ACCESS);
        public static readonly int IOCTL_GSM_ATTEST = NDeviceIoControl.CTL_CODE_DORNERIX(FILE_DEVICE_GPIO, 0x37, NDeviceIoControl.METHOD_BUFFERED, NDeviceIoControl.FILE_ANY_ACCESS);
        /// <summary>
        /// Each entry from here on still uses the shared device type, method and access arguments.
        /// Changing any of those on one line would make that code differ in more than its function
        /// number.
        /// </summary>
        public static readonly int IOCTL_GSM_DIAL = NDeviceIoControl.CTL_CODE_DORNERIX(FILE_DEVICE_GPIO, 0x38, NDeviceIoControl.METHOD_BUFFERED, NDeviceIoControl.FILE_ANY_ACCESS);
        public static readonly int IOCTL_GSM_SPEAKER = NDeviceIoControl.CTL_CODE_DORNERIX(FILE_DEVICE_GPIO, 0x39, NDeviceIoControl.METHOD_BUFFERED, NDeviceIoControl.FILE_ANY_ACCESS);
        public static readonly int IOCTL_GSM_ANSWER = NDeviceIoControl.CTL_CODE_DORNERIX(FILE_DEVICE_GPIO, 0x3A, NDeviceIoControl.METHOD_BUFFERED, NDeviceIoControl.FILE_ANY_ACCESS);
        public static readonly int IOCTL_GSM_HANGUP = NDeviceIoControl.CTL_CODE_DORNERIX(FILE_DEVICE_GPIO, 0x3B, NDeviceIoControl.METHOD_BUFFERED, NDeviceIoControl.FILE_ANY_ACCESS);
        public static readonly int IOCTL_GSM_OPENMODULE = NDeviceIoControl.CTL_CODE_DORNERIX(FILE_DEVICE_GPIO, 0x3C, NDeviceIoControl.METHOD_BUFFERED, NDeviceIoControl.FILE_ANY_ACCESS);
        public static readonly int IOCTL_GSM_CLOSEMODULE = NDeviceIoControl.CTL_CODE_DORNERIX(FILE_DEVICE_GPIO, 0x3D, NDeviceIoControl.METHOD_BUFFERED, NDeviceIoControl.FILE_ANY_ACCESS);
        /// <summary>
        /// The function numbers run in order from 0x2C to 0x52, except 0x46, which none of these
        /// codes uses.
        /// </summary>
        public static readonly int IOCTL_GSM_READSMS = NDeviceIoControl.CTL_CODE_DORNERIX(FILE_DEVICE_GPIO, 0x3E, NDeviceIoControl.METHOD_BUFFERED, NDeviceIoControl.FILE_ANY_ACCESS);
        public static readonly int IOCTL_GSM_SENDSMS = NDeviceIoControl.CTL_CODE_DORNERIX(FILE_DEVICE_GPIO, 0x3F, NDeviceIoControl.METHOD_BUFFERED, NDeviceIoControl.FILE_ANY_ACCESS);
        public static readonly int IOCTL_GSM_GPRS_DIALUP = NDeviceIoControl.CTL_CODE_DORNERIX(FILE_DEVICE_GPIO, 0x40, NDeviceIoControl.METHOD_BUFFERED, NDeviceIoControl.FILE_ANY_ACCESS);
        public static readonly int IOCTL_GSM_GPRS_DISCONNECT = NDeviceIoControl.CTL_CODE_DORNERIX(FILE_DEVICE_GPIO, 0x41, NDeviceIoControl.METHOD_BUFFERED, NDeviceIoControl.FILE_ANY_ACCESS);
        public static readonly int IOCTL_GSM_GETSIGNALQUALITY = NDeviceIoControl.CTL_CODE_DORNERIX(FILE_DEVICE_GPIO, 0x42, NDeviceIoControl.METHOD_BUFFERED, NDeviceIoControl.FILE_ANY_ACCESS);
        public static readonly int IOCTL_GSM_ABNORMALDETECT = NDeviceIoControl.CTL_CODE_DORNERIX(FILE_DEVICE_GPIO, 0x43, NDeviceIoControl.METHOD_BUFFERED, NDeviceIoControl.FILE_ANY_ACCESS);
        public static readonly int IOCTL_GSM_PINGTEST = NDeviceIoControl.CTL_CODE_DORNERIX(FILE_DEVICE_GPIO, 0x44, NDeviceIoControl.METHOD_BUFFERED, NDeviceIoControl.FILE_ANY_ACCESS);
        public static readonly int IOCTL_GSM_PINGIP = NDeviceIoControl.CTL_CODE_DORNERIX(FILE_DEVICE_GPIO, 0x45, NDeviceIoControl.METHOD_BUFFERED, NDeviceIoControl.FILE_ANY_ACCESS);
        public static readonly int IOCTL_GSM_GETMSGCONFIG = NDeviceIoControl.CTL_CODE_DORNERIX(FILE_DEVICE_GPIO, 0x47, NDeviceIoControl.METHOD_BUFFERED, NDeviceIoControl.FILE_ANY_ACCESS);
        public static readonly int IOCTL_GSM_SETMSGCONFIG = NDeviceIoControl.CTL_CODE_DORNERIX(FILE_DEVICE_GPIO, 0x48, NDeviceIoControl.METHOD_BUFFERED, NDeviceIoControl.FILE_ANY_ACCESS);
        public static readonly int IOCTL_GSM_GETSPKVOL = NDeviceIoControl.CTL_CODE_DORNERIX(FILE_DEVICE_GPIO, 0x49, NDeviceIoControl.METHOD_BUFFERED, NDeviceIoControl.FILE_ANY_ACCESS);
        public static readonly int IOCTL_GSM_GETMICVOL = NDeviceIoControl.CTL_CODE_DORNERIX(FILE_DEVICE_GPIO, 0x4A, NDeviceIoControl.METHOD_BUFFERED, NDeviceIoControl.FILE_ANY_ACCESS);
        public static readonly int IOCTL_GSM_SETSPKVOL = NDeviceIoControl.CTL_CODE_DORNERIX(FILE_DEVICE_GPIO, 0x4B, NDeviceIoControl.METHOD_BUFFERED, NDeviceIoControl.FILE_ANY_ACCESS);
        public static readonly int IOCTL_GSM_SETMICVOL = NDeviceIoControl.CTL_CODE_DORNERIX(FILE_DEVICE_GPIO, 0x4C, NDeviceIoControl.METHOD_BUFFERED, NDeviceIoControl.FILE_ANY_ACCESS);
        public static readonly int IOCTL_GSM_SENDDTMF = NDeviceIoControl.CTL_CODE_DORNERIX(FILE_DEVICE_GPIO, 0x4D, NDeviceIoControl.METHOD_BUFFERED, NDeviceIoControl.FILE_ANY_ACCESS);
        public static readonly int IOCTL_GSM_GETLOCINFO = NDeviceIoControl.CTL_CODE_DORNERIX(FILE_DEVICE_GPIO, 0x4E, NDeviceIoControl.METHOD_BUFFERED, NDeviceIoControl.FILE_ANY_ACCESS);
        public static readonly int IOCTL_GSM_GETSERNUM = NDeviceIoControl.CTL_CODE_DORNERIX(FILE_DEVICE_GPIO, 0x4F, NDeviceIoControl.METHOD_BUFFERED, NDeviceIoControl.FILE_ANY_ACCESS);
        //LH2012v2
        public static readonly int IOCTL_GSM_GETEVDOMODE = NDeviceIoControl.CTL_CODE_DORNERIX(FILE_DEVICE_GPIO, 0x50, NDeviceIoControl.METHOD_BUFFERED, NDeviceIoControl.FILE_ANY_ACCESS);
        public static readonly int IOCTL_GSM_GETHDRCSQ = NDeviceIoControl.CTL_CODE_DORNERIX(FILE_DEVICE_GPIO, 0x51, NDeviceIoControl.METHOD_BUFFERED, NDeviceIoControl.FILE_ANY_ACCESS);
        /// <summary>
        /// A new code needs a function number that no line here uses, such as one above 0x52 or the
        /// free 0x46. Reusing a listed number would give two names the same request.
        /// </summary>
        public static readonly int IOCTL_GSM_GETEVDOBSINFO = NDeviceIoControl.CTL_CODE_DORNERIX(FILE_DEVICE_GPIO, 0x52, NDeviceIoControl.METHOD_BUFFERED, NDeviceIoControl.FILE_ANY_ACCESS);        
        
        /// <summary>
        /// The volume range is inclusive, 0 to 100. Clamp speaker and microphone levels to this
        /// range before sending them.
        /// </summary>
        public static readonly int MIN_PHONE_VOLUME = 0;
        /// <summary>
        /// As an example of the clamp, a requested level of 120 goes out as 100 and a level of -5
        /// goes out as 0. Both ends are themselves valid levels.
        /// </summary>
        public static readonly int MAX_PHONE_VOLUME = 100;
        
        /// <summary>
        /// RIL_PARAM_A_ALL is 0x7, which is the three low bits set together. It goes into
        /// RILAddress.dwParams to go with the type and numbering-plan values below.
        /// </summary>
        public static readonly int RIL_PARAM_A_ALL = 0x00000007;
        /// <summary>
        /// This value and the next are single values stored as they are, not masks to be combined.
        /// The type field gets 0 and the numbering-plan field gets 1, alongside the 0x7 parameter
        /// mask.
        /// </summary>
        public static readonly int RIL_ADDRTYPE_UNKNOWN = 0x00000000;
        public static readonly int RIL_NUMPLAN_TELEPHONE = 0x00000001;

        /// <summary>
        /// Other code that opens these queues has to use exactly these names, spaces and
        /// underscores included.
        /// </summary>
        public static readonly string PHONE_STATUS_MSGQ = "PHONE STATUS MSGQ";
        public static readonly string SMS_INFO_MSGQ = "SMS_INFO_MSGQ";

        //define
        public static readonly UInt32 CELL_ENABLED = 0x80000000;
        /// <summary>
        /// Each flag takes one distinct bit, so one status word can hold several at once. For
        /// example, phone and SMS opened together read 0x00000003. With CELL_ENABLED in the top
        /// bit, an enabled word with the module opened reads 0x80000004. These are UInt32 because
        /// 0x80000000 is above Int32.MaxValue, so mixing them with int values needs a cast.
        /// </summary>
        public static readonly UInt32 CELL_PHONE_OPENED = 0x00000001;
        public static readonly UInt32 CELL_SMS_OPENED = 0x00000002;
        public static readonly UInt32 CELL_MODULE_OPENED = 0x00000004;
        /// <summary>
        /// CELL_RESETING is bit 3 (0x8). Test any of these flags with (status &amp; flag) != 0
        /// rather than with equality, because other bits may be set alongside it.
        /// </summary>
        public static readonly UInt32 CELL_RESETING = 0x00000008;


    }
    
}
