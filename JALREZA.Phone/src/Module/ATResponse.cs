/*
 * Holds the buffer for one AT command response: a 1024-byte array that is marshalled through the
 * AdvancedMarshaler base.
 */
using NDeviceIOControl;

namespace JALREZA.Phone.Module
{
    class ATResponse : AdvancedMarshaler
    {
        private const int RESP_DATA_BUF = 1024;
        private int dwSize;

        [CustomMarshalAs(SizeConst = RESP_DATA_BUF)]
        public byte[] AtRsp;
       

        public ATResponse()
        {
            // AtRsp is allocated before GetSize and Serialize run so that they see the full
            // fixed-size field.
            AtRsp = new byte[RESP_DATA_BUF];

            dwSize = GetSize();
            data = new byte[dwSize];
            Serialize();
        }
    }
}
