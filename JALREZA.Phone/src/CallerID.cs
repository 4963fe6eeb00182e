/*
 * Holds one call's caller information: the number, the direction the call came from, and a
 * caller-ID type from CallLog. The single constructor sets all three values, and the properties
 * then let each one be read or replaced on its own.
 */
namespace JALREZA.Phone
{
    /// <summary>
    /// Summary description for CallerID.
    /// </summary>
    public class CallerID
    {
        private JALREZA.Phone.CallLog.CallerIDType _callerIDType = JALREZA.Phone.CallLog.CallerIDType.Available;
        private string _CallerNumer = string.Empty;
        private CallDirection _callDirection;

        /// <summary>
        /// 呼叫來源：MObile或Voip內部分機
        /// </summary>
        public CallDirection CallDirection
        {
            get
            {
                return _callDirection;
            }
            set
            {
                _callDirection = value;
            }
        }

        public JALREZA.Phone.CallLog.CallerIDType CallerIDType
        {
            get
            {
                return _callerIDType;
            }
            set
            {
                _callerIDType = value;
            }
        }

        public string CallerNumer
        {
            get
            {
                return _CallerNumer;
            }
            set
            {
                _CallerNumer = value;
            }
        }

        /// <summary>
        /// Stores the arguments as given with no checks, so the number may be empty or null and the
        /// type may differ from the Available default on the field.
        /// </summary>
        public CallerID(CallDirection callDirection, JALREZA.Phone.CallLog.CallerIDType callerIDType, string sCallerNumber)
        {
            this._callDirection = callDirection;
            this._callerIDType = callerIDType;
            this._CallerNumer = sCallerNumber;

        }
    }
}
