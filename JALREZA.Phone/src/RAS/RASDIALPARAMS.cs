/*
 * Describes the RAS dial parameters as a class whose fields AdvancedMarshaler lays out into a byte
 * buffer. Each string field has a fixed character size from CustomMarshalAs, one more than its RAS
 * or Windows length limit to leave room for the terminating null. The constructor sizes and fills
 * the buffer once.
 */
namespace JALREZA.Phone.RAS
{
    internal class RASDIALPARAMS : AdvancedMarshaler
    {
        private const int RAS_MaxEntryName = 20;
        private const int RAS_MaxPhoneNumber = 128;
        private const int RAS_MaxCallbackNumber = 48;
        private const int UNLEN = 256;
        private const int PWLEN = 256;
        private const int DNLEN = 15;
        private const int MAX_PATH = 260;
        private const int RAS_MaxDeviceType = 16;

        public int dwSize;
        [CustomMarshalAs(SizeConst = RAS_MaxEntryName + 1)]
        public string szEntryName;                            // Name of entry in phonebook 
        [CustomMarshalAs(SizeConst = RAS_MaxPhoneNumber + 1)]
        public string szPhoneNumber;                          // Phone number of entry 
        [CustomMarshalAs(SizeConst = RAS_MaxCallbackNumber + 1)]
        public string szCallbackNumber;                       // Unused
        [CustomMarshalAs(SizeConst = UNLEN + 1)]
        public string szUserName;                             // UserName
        [CustomMarshalAs(SizeConst = PWLEN + 1)]
        public string szPassword;                             // Password
        [CustomMarshalAs(SizeConst = DNLEN + 1)]
        public string szDomain;                               // Domain
        public byte Dummy1;                                     
        public byte Dummy2; 

        public RASDIALPARAMS()
        {

            // dwSize is set before Serialize so that the size written into the buffer matches the
            // buffer's own length.
            this.dwSize = this.GetSize();
            this.data = new byte[dwSize];
            this.Serialize();
        }

    }


}
