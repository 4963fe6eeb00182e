/*
 * Reads the EVDO network state from the cellular driver through DeviceIoControl on the shared
 * Initialize.HCellHandle. Each public method calls an internal helper that pins a buffer and sends
 * one IOCTL, with the driver writing into that same input buffer; the buffer is unpinned in a
 * finally block. Failures never reach callers: the mode falls back to HDR, and the location info
 * comes back as a freshly constructed EVDOLocationInfo.
 */
using System;
using System.Runtime.InteropServices;
using NDeviceIOControl;
using JALREZA.Init;

namespace JALREZA.Phone.Module
{
    public class EVDO
    {
        #region 属性

        #endregion
        #region 公共方法
        public static EVDOMode GetNetWorkMode()
        {
            int btEvdoMode;
            // HDR is returned both when the driver call fails and when it returns a code other
            // than 0, 1 or 2; for example, a returned 5 yields HDR.
            EVDOMode evdoMode = EVDOMode.HDR;

            if (GetEVDOMode(Initialize.HCellHandle, out btEvdoMode))
            {
                switch (btEvdoMode)
                {
                    case 0:
                        evdoMode = EVDOMode.NoService;
                        break;

                    case 1:
                        evdoMode = EVDOMode.CDMA;
                        break;

                    case 2:
                        evdoMode = EVDOMode.CDMA_HDRHYBRID;
                        break;

                    default:
                        break;
                }

            }
            else
            {
                evdoMode = EVDOMode.HDR;
                //设置默认值
            }
            return evdoMode;
        }

        public static EVDOLocationInfo GetEVDOLocationInfo()
        {
            EVDOLocationInfo locationInfo;

            // The bool result is ignored, so an invalid handle or failed IOCTL hands the caller
            // the empty EVDOLocationInfo created in the helper.
            GetEVDOBSInfo(Initialize.HCellHandle, out locationInfo);
            return locationInfo;
        }
        #endregion

        #region Internal Method

        internal static bool GetEVDOMode(int hCell, out int iMode)
        {
            bool result = false;
            iMode = 0;

            // With no usable cell handle the method returns false and leaves iMode at 0.
            if (hCell == NDeviceIoControl.INVALID_HANDLE_VALUE)
            {
                return false;
            }

            int dLen;
            // Alloc boxes iMode, so the driver writes into the pinned boxed copy, not the local;
            // the value must be read back through pMode.
            GCHandle hMode = GCHandle.Alloc(iMode, GCHandleType.Pinned);
            IntPtr pMode = hMode.AddrOfPinnedObject();
            try
            {
                // The 4-byte buffer is passed as input with no output buffer, so the driver
                // returns the mode in place.
                if (NDeviceIoControl.DeviceIoControl(hCell, CellIO.IOCTL_GSM_GETEVDOMODE, pMode, 4, IntPtr.Zero, 0, out dLen, NDeviceIoControl.NULL))
                {
                    result = true;
                    iMode = Marshal.ReadInt32(pMode);
                }
                else
                {
                    result = false;
                }

            }
            catch (Exception ex)
            {

                throw ex;
            }
            finally
            {
                // Unpins whether the IOCTL succeeds, fails or throws.
                hMode.Free();
            }

            return result;
        }

        internal static bool GetEVDOBSInfo(int hCell, out EVDOLocationInfo locationInfo)
        {
            bool result = false;
            locationInfo = new EVDOLocationInfo();

            if (hCell == NDeviceIoControl.INVALID_HANDLE_VALUE)
            {
                return false;
            }

            int dLen;
            // Pins the struct's own byte array, which the driver fills in place;
            // DeserializeFromByteArray then turns those bytes into fields.
            GCHandle hLocationInfo = GCHandle.Alloc(locationInfo.ByteArray, GCHandleType.Pinned);
            IntPtr pLocationInfo = hLocationInfo.AddrOfPinnedObject();

            try
            {
                if (NDeviceIoControl.DeviceIoControl(hCell, CellIO.IOCTL_GSM_GETEVDOBSINFO, pLocationInfo, (uint)locationInfo.Size, IntPtr.Zero, 0, out dLen, NDeviceIoControl.NULL))
                {
                    result = true;
                    Marshal.Copy(pLocationInfo, locationInfo.ByteArray, 0, locationInfo.ByteArray.Length);
                    locationInfo.DeserializeFromByteArray(locationInfo.ByteArray);
                }
                else
                {
                    result = false;
                }
            }
            catch (Exception ex)
            {

                throw ex;
            }
            finally
            {
                hLocationInfo.Free();
            }

            return result;
        }
        #endregion
    }
}
