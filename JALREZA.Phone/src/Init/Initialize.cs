using System;
using System.MessagingCE;
using NDeviceIOControl;
using JALREZA.Phone;
using JALREZA.Phone.LocalStorage.DB;

namespace JALREZA.Init
{
	/// <summary>
	/// The phone part's start, run on first use by Call and EVDO: makes sure the database exists,
	/// opens the modem, and opens a reader and a writer on the phone status queue. Each message read
	/// goes to the call log and then to PhoneP2PMQEvent.
	/// </summary>
	internal static class Initialize
	{
		/// <summary>
		/// The cell modem's device name.
		/// </summary>
		const string CELL_DEVICE = "GSM1:";

		internal delegate void PhoneP2PMQEventHandle(PhoneMSG phoneMsg);
		internal static event PhoneP2PMQEventHandle PhoneP2PMQEvent;

		/// <summary>
		/// Handle of the modem, -1 when it could not be opened.
		/// </summary>
		internal static int HCellHandle = NDeviceIoControl.INVALID_HANDLE_VALUE;
		internal static P2PMessageQueue mP2PMQ_PHONE;
		internal static P2PMessageQueue mP2PMQ_PHONE_Writer;

		static Initialize()
		{
			SQLCE.CheckDBFileIsExist();

			HCellHandle = NDeviceIoControl.CreateFile(CELL_DEVICE,
				NDeviceIoControl.GENERIC_READ | NDeviceIoControl.GENERIC_WRITE,
				0, IntPtr.Zero, NDeviceIoControl.OPEN_EXISTING, 0, NDeviceIoControl.NULL);

			mP2PMQ_PHONE = new P2PMessageQueue(true, CellIO.PHONE_STATUS_MSGQ);
			mP2PMQ_PHONE_Writer = new P2PMessageQueue(false, CellIO.PHONE_STATUS_MSGQ);
			mP2PMQ_PHONE.DataOnQueueChanged += new EventHandler(mP2PMQ_PHONE_DataOnQueueChanged);
		}

		static void mP2PMQ_PHONE_DataOnQueueChanged(object sender, EventArgs e)
		{
			Message msg = new Message();
			while (mP2PMQ_PHONE.Receive(msg, 0))
			{
				PhoneMSG phoneMsg = new PhoneMSG();
				phoneMsg.DeserializeFromByteArray(msg.MessageBytes);

				JALREZA.Phone.CallLog.CallLog.ProcCallLog((PhoneStatus)phoneMsg.phoneStatus, phoneMsg.pCallinfo.raAddress.wszAddress);

				PhoneP2PMQEventHandle handlers = PhoneP2PMQEvent;
				if (handlers != null)
				{
					handlers(phoneMsg);
				}
			}
		}
	}
}
