using System;

namespace JALREZA.Phone
{
    /// <summary>
    /// Describes field sizes used by the advanced marshaler when mapping C structures to 
    /// .NET classes. 
    /// </summary>

    internal sealed class CustomMarshalAsAttribute : System.Attribute
    {
        /// <summary>
        /// SizeConst is the fixed number of characters reserved for a string field.
        /// </summary>
        public int SizeConst;        
        public string SizeField;        
        public int ArraySize;
    }

    internal class RILAddress : AdvancedMarshaler
    {
        //Defined in hardware.h

        private const int MAXLENGTH_ADDRESS = 256;

        /// <summary>
        /// cbSize is set to the whole structure size in the constructor before serialization, so
        /// the serialized buffer holds it.
        /// </summary>
        public int cbSize;
        public int dwParams;
        public int dwType;
        public int dwNumPlan;
        /// <summary>
        /// This buffer has no extra slot, unlike the RAS fields, so the address and its terminator
        /// together must fit in 256 characters.
        /// </summary>
        [CustomMarshalAs(SizeConst = MAXLENGTH_ADDRESS)]
        public string wszAddress;

        public RILAddress()
        {

            this.cbSize = this.GetSize();
            this.data = new byte[cbSize];
            this.Serialize();
        }

    }
}
