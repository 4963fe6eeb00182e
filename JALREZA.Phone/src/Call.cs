/*
 * Drives the phone's cellular driver and turns its status reports into events. The static methods
 * send dial, answer, hang-up, DTMF and speaker control codes through DeviceIoControl on
 * Initialize.HCellHandle. After a successful dial, answer or hang-up, they serialize a PhoneMSG
 * with the new status and send it on Initialize.mP2PMQ_PHONE_Writer. An instance subscribes to
 * Initialize.PhoneP2PMQEvent and compares each incoming status with the stored mPhoneStatus. It
 * then raises a status-change event, transition events and per-status events, each in a plain form
 * and a CallerID form. Close or the finalizer removes the subscription.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Text;
using Microsoft.WindowsCE.Forms;
using JALREZA.Init;
using NDeviceIOControl;
using JALREZA.Phone.CallLog;

namespace JALREZA.Phone
{
	public class Call
	{
		#region CallFlags Enum

		/// <summary>
		/// Flag values for MakeCallInfo.dwFlags; MakeCall only ever sets Default.
		/// </summary>
		private enum CallFlags
		{
			Default = 0x00001,
			PromptBeforeCalling = 0x00002,
			EditBeforeCalling = 0x00020,
		};

		#endregion

		#region PhoneMakeCallInfo Structure

		/// <summary>
		/// Call request record; of its fields PhoneMakeCall reads only pszDestAddress, and MakeCall
		/// sets just that, dwFlags and pszCalledParty.
		/// </summary>
		private struct MakeCallInfo
		{
			public

			int cbSize;

			public Call.CallFlags dwFlags;

			[MarshalAs(UnmanagedType.LPWStr)]
			public string pszDestAddress;

			private IntPtr pszAppName;

			public
			IntPtr pszCalledParty;

			private IntPtr pszComment;
		} ;

		#endregion

		#region Symbian
		///////////////////////////////////////////////////////////////////
		public delegate void NotifyEvent();
		public delegate void NotifyHandle(PhoneStatus phoneStatus);
		/// <summary>
		/// Counts consecutive RING reports with an empty address that were swallowed; mRingAddrMax
		/// caps it. With max 1, the first empty RING is dropped, and the next one passes with the
		/// count equal to the max, which marks the caller as Hidden.
		/// </summary>
		int mRingAddrCount = 0;
		int mRingAddrMax = 1;
		/// <summary>
		/// Parameterless event delegates, one per call situation; each is raised through its
		/// matching private On* helper.
		/// </summary>
		NotifyEvent ActiveEvent;
		NotifyEvent OnHoldEvent;
		NotifyEvent DialingEvent;
		NotifyEvent AlertingEvent;
		NotifyEvent IncomingEvent;
		NotifyEvent WaitingEvent;
		NotifyEvent HangUpEvent;
		NotifyEvent NoDialtoneEvent;
		NotifyEvent BusyEvent;
		NotifyEvent NoAnswerEvent;
		NotifyEvent MissingEvent;

		/// <summary>
		/// Each add and remove is MethodImplOptions.Synchronized, so it locks the instance and
		/// concurrent subscribe/unsubscribe calls cannot lose a combined delegate; every event
		/// below follows the same pattern.
		/// </summary>
		public event NotifyEvent OnActiveEvent
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				ActiveEvent += value;
			}

			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				ActiveEvent -= value;
			}
		}
		public event NotifyEvent OnOnHoldEvent
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				OnHoldEvent += value;
			}

			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				OnHoldEvent -= value;
			}
		}

		public event NotifyEvent OnDialingEvent
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				DialingEvent += value;
			}

			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				DialingEvent -= value;
			}
		}

		public event NotifyEvent OnAlertingEvent
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				AlertingEvent += value;
			}

			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				AlertingEvent -= value;
			}
		}

		public event NotifyEvent OnIncomingEvent
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				IncomingEvent += value;
			}

			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				IncomingEvent -= value;
			}
		}
		public event NotifyEvent OnWaitingEvent
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				WaitingEvent += value;
			}

			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				WaitingEvent -= value;
			}
		}

		public event NotifyEvent OnHangUpEvent
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				HangUpEvent += value;
			}

			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				HangUpEvent -= value;
			}
		}

		public event NotifyEvent OnNoDialToneEvent
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				NoDialtoneEvent += value;
			}

			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				NoDialtoneEvent -= value;
			}
		}

		public event NotifyEvent OnBusyEvent
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				BusyEvent += value;
			}

			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				BusyEvent -= value;
			}
		}

		public event NotifyEvent OnNoAnswerEvent
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				NoAnswerEvent += value;
			}

			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				NoAnswerEvent -= value;
			}
		}

		public event NotifyEvent OnMissingEvent
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				MissingEvent += value;
			}

			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				MissingEvent -= value;
			}
		}

		/// <summary>
		/// Each helper invokes its delegate only when at least one handler is subscribed, since
		/// invoking a null delegate throws NullReferenceException.
		/// </summary>
		private void OnActive()
		{
			if (ActiveEvent != null)
				ActiveEvent();
		}
		private void OnOnHold()
		{
			if (OnHoldEvent != null)
				OnHoldEvent();
		}
		private void OnDialing()
		{
			if (DialingEvent != null)
				DialingEvent();
		}
		private void OnAlerting()
		{
			if (AlertingEvent != null)
				AlertingEvent();
		}
		private void OnIncoming()
		{
			if (IncomingEvent != null)
				IncomingEvent();
		}
		private void OnWaiting()
		{
			if (WaitingEvent != null)
				WaitingEvent();
		}
		private void OnHangUp()
		{
			if (HangUpEvent != null)
				HangUpEvent();
		}
		private void OnNoDialTone()
		{
			if (NoDialtoneEvent != null)
				NoDialtoneEvent();
		}
		private void OnBusy()
		{
			if (BusyEvent != null)
				BusyEvent();
		}
		private void OnNoAnswer()
		{
			if (NoAnswerEvent != null)
				NoAnswerEvent();
		}
		private void OnMissing()
		{
			if (MissingEvent != null)
				MissingEvent();
		}

		//带有呼叫时呼叫的ID.通知相应的事件、当接作用的函数
		public delegate void CallerNotifyHandle(CallerID callerID);
		/// <summary>
		/// Second set of delegates carrying a CallerID; ProcPhoneP2PMQMsg raises the plain version
		/// and then this version back to back for the same situation.
		/// </summary>
		CallerNotifyHandle ActiveEventWithCallerID;
		CallerNotifyHandle OnHoldEventWithCallerID;
		CallerNotifyHandle DialingEventWithCallerID;
		CallerNotifyHandle AlertingEventWithCallerID;
		CallerNotifyHandle IncomingEventWithCallerID;
		CallerNotifyHandle WaitingEventWithCallerID;
		CallerNotifyHandle HangUpEventWithCallerID;
		CallerNotifyHandle NoDialtoneEventWithCallerID;
		CallerNotifyHandle BusyEventWithCallerID;
		CallerNotifyHandle NoAnswerEventWithCallerID;
		CallerNotifyHandle MissingEventWithCallerID;

		public event CallerNotifyHandle OnActiveEventWithCallerID
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				ActiveEventWithCallerID += value;
			}

			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				ActiveEventWithCallerID -= value;
			}
		}
		public event CallerNotifyHandle OnOnHoldEventWithCallerID
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				OnHoldEventWithCallerID += value;
			}

			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				OnHoldEventWithCallerID -= value;
			}
		}

		public event CallerNotifyHandle OnDialingEventWithCallerID
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				DialingEventWithCallerID += value;
			}

			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				DialingEventWithCallerID -= value;
			}
		}

		public event CallerNotifyHandle OnAlertingEventWithCallerID
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				AlertingEventWithCallerID += value;
			}

			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				AlertingEventWithCallerID -= value;
			}
		}

		public event CallerNotifyHandle OnIncomingEventWithCallerID
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				IncomingEventWithCallerID += value;
			}

			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				IncomingEventWithCallerID -= value;
			}
		}
		public event CallerNotifyHandle OnWaitingEventWithCallerID
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				WaitingEventWithCallerID += value;
			}

			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				WaitingEventWithCallerID -= value;
			}
		}

		public event CallerNotifyHandle OnHangUpEventWithCallerID
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				HangUpEventWithCallerID += value;
			}

			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				HangUpEventWithCallerID -= value;
			}
		}

		public event CallerNotifyHandle OnNoDialToneEventWithCallerID
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				NoDialtoneEventWithCallerID += value;
			}

			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				NoDialtoneEventWithCallerID -= value;
			}
		}

		public event CallerNotifyHandle OnBusyEventWithCallerID
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				BusyEventWithCallerID += value;
			}

			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				BusyEventWithCallerID -= value;
			}
		}

		public event CallerNotifyHandle OnNoAnswerEventWithCallerID
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				NoAnswerEventWithCallerID += value;
			}

			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				NoAnswerEventWithCallerID -= value;
			}
		}

		public event CallerNotifyHandle OnMissingEventWithCallerID
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				MissingEventWithCallerID += value;
			}

			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				MissingEventWithCallerID -= value;
			}
		}

		/// <summary>
		/// CallerID overloads of the helpers, with the same null check before invoking.
		/// </summary>
		private void OnActive(CallerID callerID)
		{
			if (ActiveEventWithCallerID != null)
				ActiveEventWithCallerID(callerID);
		}
		private void OnOnHold(CallerID callerID)
		{
			if (OnHoldEventWithCallerID != null)
				OnHoldEventWithCallerID(callerID);
		}
		private void OnDialing(CallerID callerID)
		{
			if (DialingEventWithCallerID != null)
				DialingEventWithCallerID(callerID);
		}
		private void OnAlerting(CallerID callerID)
		{
			if (AlertingEventWithCallerID != null)
				AlertingEventWithCallerID(callerID);
		}
		private void OnIncoming(CallerID callerID)
		{
			if (IncomingEventWithCallerID != null)
				IncomingEventWithCallerID(callerID);
		}
		private void OnWaiting(CallerID callerID)
		{
			if (WaitingEventWithCallerID != null)
				WaitingEventWithCallerID(callerID);
		}
		private void OnHangUp(CallerID callerID)
		{
			if (HangUpEventWithCallerID != null)
				HangUpEventWithCallerID(callerID);
		}
		private void OnNoDialTone(CallerID callerID)
		{
			if (NoDialtoneEventWithCallerID != null)
				NoDialtoneEventWithCallerID(callerID);
		}
		private void OnBusy(CallerID callerID)
		{
			if (BusyEventWithCallerID != null)
				BusyEventWithCallerID(callerID);
		}
		private void OnNoAnswer(CallerID callerID)
		{
			if (NoAnswerEventWithCallerID != null)
				NoAnswerEventWithCallerID(callerID);
		}
		private void OnMissing(CallerID callerID)
		{
			if (MissingEventWithCallerID != null)
				MissingEventWithCallerID(callerID);
		}

		/////////////////////////////////////////
		//状态改变后的通知事件
		NotifyHandle StatusChangeEvent;

		/// <summary>
		/// Receives the new status for every report that differs from the stored one, including
		/// statuses that have no case in the later switch.
		/// </summary>
		public event NotifyHandle OnStatusChangeEvent
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				StatusChangeEvent += value;
			}

			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				StatusChangeEvent -= value;
			}
		}
		private void OnStatusChange(PhoneStatus phoneStatus)
		{
			if (StatusChangeEvent != null)
				StatusChangeEvent(phoneStatus);
		}

		/// <summary>
		/// Last status accepted by ProcPhoneP2PMQMsg; starts at NO_CALL, so a first report of
		/// NO_CALL is ignored as a repeat.
		/// </summary>
		PhoneStatus mPhoneStatus = PhoneStatus.NO_CALL;
		#endregion

		#region Singleton
		///////////////////////////////////////////////////////////////////

		public Call()
		{
			// The subscription is made only when the phone queue exists; without it this instance
			// never receives reports and raises no events.
			if (Initialize.mP2PMQ_PHONE != null)
			{
				Initialize.PhoneP2PMQEvent += new JALREZA.Init.Initialize.PhoneP2PMQEventHandle(P2PMQ_PhoneP2PMQEvent);
			}
		}

		/// <summary>
		/// Created lazily on the first GetInstance call; later calls return the same object.
		/// </summary>
		static Call mPhone;
		static public Call GetInstance()
		{
			if (mPhone == null)
			{
				mPhone = new Call();
			}
			return mPhone;
		}
		#endregion

		#region execute a normal phone call
		///////////////////////////////////////////////////////////////////
		static PhoneMSG phoneMsg = new PhoneMSG();
		/// <summary>
		/// Shared by MakeCall, Answer and HangUp; each replaces both objects with fresh ones before
		/// sending.
		/// </summary>
		static System.MessagingCE.Message p2pmqMsg = new System.MessagingCE.Message();

		/// <summary>
		///  拨打号码
		/// </summary>
		/// <param name="destNo">号码</param>
		/// <returns></returns>
		static public CallResult MakeCall(string destNo)
		{
			// Public entry point; returns RIL_RESULT_OK when the driver accepted the dial request,
			// otherwise RIL_RESULT_ERROR.
			return MakeCall(destNo, false);
		}

		/// <summary>
		///  拨打号码
		/// </summary>
		/// <param name="destNo">号码</param>
		/// <param name="prompt">保留字段，无作用</param>
		/// <returns></returns>
		static private CallResult MakeCall(string destNo, bool prompt)
		{
			return MakeCall(destNo, false, null);
		}

		/// <summary>
		///  拨打号码
		/// </summary>
		/// <param name="destNo">号码</param>
		/// <param name="prompt">保留字段，无作用</param>
		/// <param name="calledParty">保留字段，无作用</param>
		/// <returns></returns>
		static private CallResult MakeCall(string destNo, bool prompt,
										   string calledParty)
		{
			// Builds the request with Default flags and no called party; PhoneMakeCall's 0 maps to
			// OK and any other value to ERROR.
			MakeCallInfo mci = new MakeCallInfo();
			mci.pszDestAddress = destNo;
			mci.dwFlags = CallFlags.Default;
			mci.pszCalledParty = IntPtr.Zero;
			int result = PhoneMakeCall(ref mci);

			if (result != 0)
				return CallResult.RIL_RESULT_ERROR;
			else
				return CallResult.RIL_RESULT_OK;
		}

		/// <summary>
		/// 执行拨打电话
		/// </summary>
		/// <param name="pmci"></param>
		/// <returns></returns>
		static private int PhoneMakeCall(ref MakeCallInfo pmci)
		{
			// The length passed is the string's character count. On success a Dial status with
			// direction 1 and description "Dial" is published so queue listeners learn of the
			// outgoing call; the method returns 0 on success and 1 on failure.
			bool ret = Dial(Initialize.HCellHandle, pmci.pszDestAddress, (uint)pmci.pszDestAddress.Length);
			if (ret)
			{
				phoneMsg = new PhoneMSG();
				phoneMsg.pCallinfo.dwDirection = 1;
				phoneMsg.pCallinfo.raAddress.wszAddress = pmci.pszDestAddress;
				phoneMsg.pCallinfo.wszDescription = "Dial";

				phoneMsg.phoneStatus = (int)PhoneStatus.Dial;
				phoneMsg.Serialize();
				p2pmqMsg = new System.MessagingCE.Message(phoneMsg.ByteArray);
				// The message is sent only when the writer exists; the dial result is 0 either
				// way.
				if (Initialize.mP2PMQ_PHONE_Writer != null)
					Initialize.mP2PMQ_PHONE_Writer.Send(p2pmqMsg, -1);
				return 0;
			}
			else
			{
				return 1;
			}
		}

		/// <summary>
		/// 发送DTMF号码
		/// </summary>
		/// <param name="sNumber"></param>
		/// <returns></returns>
		static public bool SendDTMF(string sNumber)
		{
			// Returns false without touching the driver when no cell handle is open.
			return SendDTMF(Initialize.HCellHandle, sNumber);
		}

		/// <summary>
		/// 接听电话
		/// </summary>
		/// <returns></returns>
		static public bool Answer()
		{
			// Publishes Answer only after the driver accepts. If Answer becomes the stored status
			// and a CONNECT report follows, ProcPhoneP2PMQMsg raises HangUp with an InComing
			// CallerID.
			if (Answer(Initialize.HCellHandle))
			{
				phoneMsg = new PhoneMSG();
				phoneMsg.phoneStatus = (int)PhoneStatus.Answer;
				phoneMsg.Serialize();
				p2pmqMsg = new System.MessagingCE.Message(phoneMsg.ByteArray);
				if (Initialize.mP2PMQ_PHONE_Writer != null)
					Initialize.mP2PMQ_PHONE_Writer.Send(p2pmqMsg, -1);

				return true;
			}
			return false;
		}

		/// <summary>
		/// 挂机
		/// </summary>
		/// <returns></returns>
		static public bool HangUp()
		{
			// Publishes Hangup only after the driver accepts; a Hangup report reaching
			// ProcPhoneP2PMQMsg raises the HangUp events in its switch.
			if (HangUp(Initialize.HCellHandle))
			{
				phoneMsg = new PhoneMSG();
				phoneMsg.phoneStatus = (int)PhoneStatus.Hangup;
				phoneMsg.Serialize();
				p2pmqMsg = new System.MessagingCE.Message(phoneMsg.ByteArray);
				if (Initialize.mP2PMQ_PHONE_Writer != null)
					Initialize.mP2PMQ_PHONE_Writer.Send(p2pmqMsg, -1);

				return true;
			}
			return false;
		}

		/// <summary>
		/// 打开或关闭智能免提
		/// </summary>
		/// <param name="isOpen"></param>
		/// <returns></returns>
		static public bool Speaker(bool isOpen)
		{
			// Returns the driver's result unchanged; no queue message is sent for speaker changes.
			if (Speaker(Initialize.HCellHandle, isOpen))
			{
				return true;
			}
			return false;
		}
		#endregion

		#region Release
		/// <summary>
		/// Removal builds a new delegate for the same method and target; delegate removal matches
		/// on both, so it removes the one added in the constructor. When called from Close, it also
		/// suppresses finalization so the finalizer does not unsubscribe a second time.
		/// </summary>
		private void Dispose(bool finalizing)
		{
			if (Initialize.mP2PMQ_PHONE != null)
			{
				Initialize.PhoneP2PMQEvent -= new JALREZA.Init.Initialize.PhoneP2PMQEventHandle(P2PMQ_PhoneP2PMQEvent);
			}

			if (!finalizing)
				System.GC.SuppressFinalize(this);
		}

		public void Close()
		{
			Dispose(false);
		}

		/// <summary>
		/// Exceptions are swallowed because an unhandled exception on the finalizer thread ends the
		/// process.
		/// </summary>
		~Call()
		{
			try
			{
				Dispose(true);
			}
			catch
			{
			}
		}
		#endregion

		#region P2PMQ Function
		/// <summary>
		/// Handler attached in the constructor; it forwards every queue report to
		/// ProcPhoneP2PMQMsg.
		/// </summary>
		private void P2PMQ_PhoneP2PMQEvent(PhoneMSG phoneMsg)
		{
			ProcPhoneP2PMQMsg(phoneMsg);
		}

		/// <summary>
		/// Works in three stages: absorb an empty-address RING, drop a repeat of the stored status,
		/// then raise transition events chosen by the (old, new) pair, store the new status, and
		/// raise the per-status events.
		/// </summary>
		private void ProcPhoneP2PMQMsg(PhoneMSG phoneMsg)
		{
			#region 解决空号，关机等特殊情况
			//解决呼叫空号或呼叫正在关机的电话
			if (phoneMsg.phoneStatus == (int)PhoneStatus.RING)
			{
				// Trace with mRingAddrCount 0: an empty RING sets it to 1 and returns without
				// touching mPhoneStatus. A second empty RING fails 1 < 1, falls through with the
				// count at 1, and is reported as Hidden. A RING with an address, or any other
				// status, resets the count to 0.
				if (phoneMsg.pCallinfo.raAddress.wszAddress == null ||
					phoneMsg.pCallinfo.raAddress.wszAddress == string.Empty)
				{
					if (mRingAddrCount < mRingAddrMax)
					{
						mRingAddrCount++;
						return;
					}
				}
				else
				{
					mRingAddrCount = 0;
				}
			}
			else
			{
				mRingAddrCount = 0;
			}
			#endregion

			#region 根据状态迁移通知相应事件

			// Example: two DIALING reports in a row raise the Dialing events once; the second
			// report changes nothing.
			if ((int)mPhoneStatus == phoneMsg.phoneStatus)
				return;

			// The status-change event fires before the transition events and before mPhoneStatus is
			// updated. Handlers still see the previous state here.
			OnStatusChange((PhoneStatus)phoneMsg.phoneStatus);

			// Only the first matching pair fires, and the switch below still runs for the new
			// status. For ALERTING to CONNECT, the order is status-change(CONNECT), both Busy
			// events, mPhoneStatus = CONNECT, then both Active events.
			if (mPhoneStatus == PhoneStatus.ALERTING &&
				phoneMsg.phoneStatus == (int)PhoneStatus.CONNECT)
			{
				OnBusy();
				OnBusy(new CallerID(CallDirection.OutGoing,
					CallerIDType.Available, phoneMsg.pCallinfo.raAddress.wszAddress));
			}
			else if (mPhoneStatus == PhoneStatus.DIALING &&
				phoneMsg.phoneStatus == (int)PhoneStatus.CONNECT)
			{
				OnBusy();
				OnBusy(new CallerID(CallDirection.OutGoing,
					CallerIDType.Available, phoneMsg.pCallinfo.raAddress.wszAddress));
			}
			else if (mPhoneStatus == PhoneStatus.ALERTING &&
				phoneMsg.phoneStatus == (int)PhoneStatus.BUSY)//呼叫正在关机的手机
			{
				// There is no BUSY case in the switch, so ALERTING to BUSY raises only
				// status-change and Busy, and BUSY is stored.
				OnBusy();
				OnBusy(new CallerID(CallDirection.OutGoing,
					CallerIDType.Available, phoneMsg.pCallinfo.raAddress.wszAddress));
			}
			else if (mPhoneStatus == PhoneStatus.NO_CALL &&
				 phoneMsg.phoneStatus == (int)PhoneStatus.CONNECT)
			{
				// NO_CALL to CONNECT raises HangUp with an OutGoing CallerID, followed by the
				// Active events from the switch.
				OnHangUp();
				OnHangUp(new CallerID(CallDirection.OutGoing,
					CallerIDType.Available, phoneMsg.pCallinfo.raAddress.wszAddress));

			}
			else if (mPhoneStatus == PhoneStatus.Answer &&
				 phoneMsg.phoneStatus == (int)PhoneStatus.CONNECT)
			{
				// Same pair shape as above, but coming from the Answer status published by
				// Answer(), so the CallerID is marked InComing.
				OnHangUp();
				OnHangUp(new CallerID(CallDirection.InComing,
					CallerIDType.Available, phoneMsg.pCallinfo.raAddress.wszAddress));
			}
			else if (mPhoneStatus == PhoneStatus.RING &&
				phoneMsg.phoneStatus == (int)PhoneStatus.CONNECT)
			{
				// RING to CONNECT raises Missing with an InComing CallerID, then the switch raises
				// Active.
				OnMissing();
				OnMissing(new CallerID(CallDirection.InComing,
							CallerIDType.Available, phoneMsg.pCallinfo.raAddress.wszAddress));
			}
			#endregion
			// The new status is stored even when the switch has no case for it (for example BUSY,
			// NO_CALL, Dial or Answer), so the next report is compared against it.
			mPhoneStatus = (PhoneStatus)phoneMsg.phoneStatus;
			switch ((PhoneStatus)phoneMsg.phoneStatus)
			{
				case PhoneStatus.CONNECT:
					{
						OnActive();
						OnActive(new CallerID(CallDirection.OutGoing,
							CallerIDType.Available, phoneMsg.pCallinfo.raAddress.wszAddress));
					}
					break;
				case PhoneStatus.RING:
					{
						OnIncoming();
						// Hidden only when the counter equals the max, meaning an earlier empty
						// RING was absorbed and this one also had no address.
						OnIncoming(new CallerID(CallDirection.InComing,
												mRingAddrCount == mRingAddrMax ? CallerIDType.Hidden : CallerIDType.Available,
												phoneMsg.pCallinfo.raAddress.wszAddress));
					}
					break;
				case PhoneStatus.NO_DIALTONE:
					{
						OnNoDialTone();
						OnNoDialTone(new CallerID(CallDirection.OutGoing,
							CallerIDType.Available, phoneMsg.pCallinfo.raAddress.wszAddress));
					}
					break;
				case PhoneStatus.NO_ANSWER:
					{
						OnNoAnswer();
						OnNoAnswer(new CallerID(CallDirection.OutGoing,
							CallerIDType.Available, phoneMsg.pCallinfo.raAddress.wszAddress));
					}
					break;
				case PhoneStatus.DIALING:
					{
						OnDialing();
						OnDialing(new CallerID(CallDirection.OutGoing,
							CallerIDType.Available, phoneMsg.pCallinfo.raAddress.wszAddress));
					}
					break;
				case PhoneStatus.ALERTING:
					{
						OnAlerting();
						OnAlerting(new CallerID(CallDirection.OutGoing,
							CallerIDType.Available, phoneMsg.pCallinfo.raAddress.wszAddress));
					}
					break;
				case PhoneStatus.Hangup:
					{
						OnHangUp();
						// Reached when a Hangup report arrives, such as the one HangUp()
						// publishes, provided the stored status was not already Hangup.
						OnHangUp(new CallerID(CallDirection.OutGoing,
							CallerIDType.Available, phoneMsg.pCallinfo.raAddress.wszAddress));
					}
					break;

			}
		}
		#endregion

		#region Native Method
		/// <summary>
		/// Encodes the number as ASCII, where non-ASCII characters become '?', and pins the bytes
		/// so the driver gets a fixed address. The pin is released in finally whether
		/// DeviceIoControl returns or throws. Returns the driver's success flag.
		/// </summary>
		private static bool Dial(int hCell, string sCallNum, uint iNumLen)
		{
			bool dialStatus = false;
			// With no open cell handle the driver is not called and the method returns false.
			if (hCell == NDeviceIoControl.INVALID_HANDLE_VALUE)
			{
				return false;
			}

			ASCIIEncoding ascii = new ASCIIEncoding();
			byte[] bNumber = ascii.GetBytes(sCallNum);

			// Pinning keeps the garbage collector from moving the array while the native call
			// reads it.
			GCHandle gcHandle = GCHandle.Alloc(bNumber, GCHandleType.Pinned);
			IntPtr pNumberhandle = gcHandle.AddrOfPinnedObject();

			int dwBytesReturned;


			try
			{
				if (
					NDeviceIoControl.DeviceIoControl(
					hCell,
					CellIO.IOCTL_GSM_DIAL,
					pNumberhandle,
					iNumLen,
					IntPtr.Zero,
					0x00,
					out dwBytesReturned,
					NDeviceIoControl.NULL
					)
				 )
				{
					dialStatus = true;
				}
				else
				{
					dialStatus = false;
				}
			}
			catch (Exception ex)
			{
				throw ex;
			}
			finally
			{
				gcHandle.Free();
			}

			return dialStatus;
		}

		/// <summary>
		/// Same pinning scheme as Dial, but the byte count comes from the encoded array itself; a
		/// null string makes GetBytes throw before anything is pinned.
		/// </summary>
		private static bool SendDTMF(int hCell, string sNum)
		{
			bool bResult = false;
			if (hCell == NDeviceIoControl.INVALID_HANDLE_VALUE)
			{
				return false;
			}

			ASCIIEncoding ascii = new ASCIIEncoding();
			byte[] bNumber = ascii.GetBytes(sNum);

			GCHandle gcHandle = GCHandle.Alloc(bNumber, GCHandleType.Pinned);
			IntPtr pNumberhandle = gcHandle.AddrOfPinnedObject();

			int dwBytesReturned;
			try
			{
				if (
					NDeviceIoControl.DeviceIoControl(
					hCell,
					CellIO.IOCTL_GSM_SENDDTMF,
					pNumberhandle,
					(uint)bNumber.Length,
					IntPtr.Zero,
					0x00,
					out dwBytesReturned,
					NDeviceIoControl.NULL
					)
				 )
				{
					bResult = true;
				}
				else
				{
					bResult = false;
				}
			}
			catch (Exception ex)
			{
				throw ex;
			}
			finally
			{
				gcHandle.Free();
			}

			return bResult;
		}

		/// <summary>
		/// No input or output buffer is needed; the result is DeviceIoControl's return, or false
		/// when the handle is invalid.
		/// </summary>
		private static bool Answer(int hCell)
		{
			bool bResult = false;
			if (hCell == NDeviceIoControl.INVALID_HANDLE_VALUE)
			{
				return false;
			}

			int dwBytesReturned;
			if (
				NDeviceIoControl.DeviceIoControl(
				hCell,
				CellIO.IOCTL_GSM_ANSWER,
				IntPtr.Zero,
				0x00,
				IntPtr.Zero,
				0x00,
				out dwBytesReturned,
				NDeviceIoControl.NULL
				)
			 )
			{
				bResult = true;
			}
			else
			{
				bResult = false;
			}
			return bResult;
		}

		/// <summary>
		/// Same shape as Answer, with the hang-up control code.
		/// </summary>
		private static bool HangUp(int hCell)
		{
			bool bResult = false;
			if (hCell == NDeviceIoControl.INVALID_HANDLE_VALUE)
			{
				return false;
			}

			int dwBytesReturned;
			if (
				NDeviceIoControl.DeviceIoControl(
				hCell,
				CellIO.IOCTL_GSM_HANGUP,
				IntPtr.Zero,
				0x00,
				IntPtr.Zero,
				0x00,
				out dwBytesReturned,
				NDeviceIoControl.NULL
				)
			 )
			{
				bResult = true;
			}
			else
			{
				bResult = false;
			}
			return bResult;
		}

		/// <summary>
		/// Pins the boxed bool and passes it as a one-byte input buffer; the pin is released in
		/// finally.
		/// </summary>
		private static bool Speaker(int hCell, bool isOpen)
		{
			bool bResult = false;
			if (hCell == NDeviceIoControl.INVALID_HANDLE_VALUE)
			{
				return false;
			}

			int dwBytesReturned;
			GCHandle gcHandle = GCHandle.Alloc(isOpen, GCHandleType.Pinned);
			IntPtr pBool = gcHandle.AddrOfPinnedObject();
			try
			{
				if (
					NDeviceIoControl.DeviceIoControl(
					hCell,
					CellIO.IOCTL_GSM_SPEAKER,
					pBool,
					1,
					IntPtr.Zero,
					0x00,
					out dwBytesReturned,
					NDeviceIoControl.NULL
					)
				 )
				{
					bResult = true;
				}
				else
				{
					bResult = false;
				}
			}
			catch (Exception ex)
			{
				throw ex;
			}
			finally
			{
				gcHandle.Free();
			}
			return bResult;
		}
		#endregion
	}
}
