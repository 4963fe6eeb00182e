/*
 * Fixed-size SMS record with a 44-character address, 1024-character text and a 16-byte receive
 * time; the constructor stamps the current time, sizes the buffer via GetSize, then serializes.
 */
using System;
using JALREZA.Phone.Win32;

namespace JALREZA.Phone.SMS
{
	internal  class MsgInfo : AdvancedMarshaler
	{
		int dwSize;
		[CustomMarshalAs(SizeConst=44)]  
		public string Address;
		[CustomMarshalAs(SizeConst=1024)]
		public string MessageText;
		[CustomMarshalAs(SizeConst=16)]
		public byte[] ReceiveTime;

		public MsgInfo()
		{
			ReceiveTime = new SystemTime(DateTime.Now).ToByteArray();
			dwSize = GetSize();
			data = new byte[dwSize];
			Serialize();
		}
	}
}
