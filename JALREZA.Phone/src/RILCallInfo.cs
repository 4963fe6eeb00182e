namespace JALREZA.Phone
{
	/// <summary>
	/// Call record carried in queue messages. raAddress must exist before GetSize so its bytes are
	/// counted.
	/// </summary>
	internal class RILCallInfo:AdvancedMarshaler
	{
		public int cbSize;
		public int dwParams;			// use RIL_PARAM_CI_* defines above,ID|逻辑线路|线路状态|呼叫类型|通话类型
		public int dwID,				// identifier assigned by RIL for call
			dwDirection,			// how the call originated; use RIL_CALL_DIRECTION_*
			dwStatus;				// what the current status of the line/call is
		public int dwType;				// voice, fax, or data call; use RIL_CALL_TYPE_*
		public int dwMultiparty;		// how line is participating in a multiparty call
		public RILAddress raAddress;// address of the originator or destination of call
		[CustomMarshalAs(SizeConst=MAXLENGTH_DESCRIPTION)]
		public string  wszDescription;// human-readable description of line/call
		public int dwDisconnectCode;	// RIL_DISCONNECT_CODE_* defines
		
		const int MAXLENGTH_DESCRIPTION = 256;

		public RILCallInfo()
		{
			raAddress = new RILAddress();
			// cbSize holds the full marshaled size, including the 256-character description.
			cbSize = GetSize();
			data = new byte[cbSize];
			Serialize();
		}
	}
}
