namespace JALREZA.Phone
{
    /// <summary>
    /// One message of the phone status queue: the PhoneStatus as an int and the call it is about.
    /// </summary>
    internal class PhoneMSG : AdvancedMarshaler
    {
        public int phoneStatus;
        public RILCallInfo pCallinfo;

        public PhoneMSG()
        {
            pCallinfo = new RILCallInfo();
            data = new byte[GetSize()];
            Serialize();
        }
    }
}
