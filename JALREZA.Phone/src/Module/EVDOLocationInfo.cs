namespace JALREZA.Phone.Module
{
    /// <summary>
    /// The CDMA base station the modem is on, as IOCTL_GSM_GETEVDOBSINFO fills it.
    /// </summary>
    public class EVDOLocationInfo : AdvancedMarshaler
    {
        public int SID;
        public int NID;
        public int BaseStationID;

        public EVDOLocationInfo()
        {
            data = new byte[GetSize()];
            Serialize();
        }
    }
}
