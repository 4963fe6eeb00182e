/*
 * Drives Call through whole call flows on a fresh database. It records every event Call raises as
 * a string, plays modem statuses into the status queue, then checks the order of the events and
 * the single CallLog row written for the number. Outgoing calls start with Call.MakeCall, incoming
 * ones with a RING status. Two semaphores let the test thread wait for the queue thread: one for
 * the hang-up event and one for each status change.
 */
using System;
using System.Collections.Generic;
using System.MessagingCE;
using System.Text;
using System.Threading;
using JALREZA.Phone;
using JALREZA.Phone.CallLog;
using JALREZA.Phone.LocalStorage.DB;
using JALREZA.Phone.Module;
using JALREZA.Phone.PhoneBook;
using Xunit;
using CallLogEntry = JALREZA.Phone.CallLog.CallLog;

namespace Tests.PhonePart
{
    /// <summary>
    /// The modem posts no statuses of its own here: where a test needs a RING or a CONNECT, it writes
    /// the PhoneMSG image to the phone status queue by name, as the modem would. Statuses are handled
    /// on the queue's own thread, so each test waits for the event of its last status.
    /// </summary>
    public class CallTests : FreshDatabase
    {
        readonly Call call;
        /// <summary>
        /// Filled on the queue's thread and read by the test thread, so it is only touched under
        /// its own lock.
        /// </summary>
        readonly List<string> events = new List<string>();
        /// <summary>
        /// Released once per OnHangUpEvent.
        /// </summary>
        readonly SemaphoreSlim hungUp = new SemaphoreSlim(0);
        /// <summary>
        /// Released once per OnStatusChangeEvent, for tests that end without a hang-up event.
        /// </summary>
        readonly SemaphoreSlim changed = new SemaphoreSlim(0);

        public CallTests()
        {
            // Makes the database at the path FreshDatabase set before Call writes its log rows.
            SQLCE.CheckDBFileIsExist();
            call = new Call();
            call.OnStatusChangeEvent += delegate(PhoneStatus status) { Add("status " + status); changed.Release(); };
            call.OnBusyEvent += delegate { Add("busy"); };
            call.OnMissingEvent += delegate { Add("missing"); };
            call.OnActiveEvent += delegate { Add("active"); };
            call.OnIncomingEventWithCallerID += delegate(CallerID id) { Add("incoming " + id.CallerNumer + " " + id.CallerIDType); };
            call.OnHangUpEvent += delegate { Add("hang up"); hungUp.Release(); };
        }

        /// <summary>
        /// Call is closed before the base class closes the connection and deletes the database
        /// file.
        /// </summary>
        public override void Dispose()
        {
            call.Close();
            base.Dispose();
        }

        void Add(string e)
        {
            lock (events)
            {
                events.Add(e);
            }
        }

        /// <summary>
        /// The PhoneMSG image: phoneStatus, then RILCallInfo (seven ints, RILAddress, description).
        /// </summary>
        static void Modem(PhoneStatus status, string number)
        {
            // 4 status bytes + 28 for seven ints + (16 + 512) for RILAddress + 512 for the
            // description + 4 makes 1076 bytes. The first RILCallInfo int at offset 4 holds 1072,
            // the RILAddress size 528 goes at offset 32, and the number is written in UTF-16 at
            // offset 48, just past RILAddress's four ints. Everything else stays zero.
            byte[] image = new byte[4 + 7 * 4 + (4 * 4 + 512) + 512 + 4];
            BitConverter.GetBytes((int)status).CopyTo(image, 0);
            BitConverter.GetBytes(image.Length - 4).CopyTo(image, 4);
            BitConverter.GetBytes(4 * 4 + 512).CopyTo(image, 32);
            Encoding.Unicode.GetBytes(number).CopyTo(image, 48);
            // Opened by name, so the message reaches the queue Call reads. -1 waits without end
            // for room.
            Assert.True(new P2PMessageQueue(false, "PHONE STATUS MSGQ").Send(new Message(image), -1));
        }

        void WaitHangUp()
        {
            // The five-second bound makes a missing event fail the test instead of hanging it.
            Assert.True(hungUp.Wait(5000), "no hang-up event");
        }

        static CallLogEntry OnlyRow(string number)
        {
            List<CallLogEntry> rows = SQLCE.GetCallLogByNumber(number);
            Assert.Single(rows);
            return rows[0];
        }

        [Fact]
        public void OutgoingCallIsDialedAndLoggedWithTheContactsName()
        {
            // The contact is stored first, so the logged call gets its name.
            PhoneBook contact = new PhoneBook();
            contact.PhoneNumber = "13800138000";
            contact.Name = "Zhang San";
            new PhoneBookCollection().Add(contact);

            // MakeCall raises "status Dial" itself, ahead of the three modem statuses.
            Assert.Equal(CallResult.RIL_RESULT_OK, Call.MakeCall("13800138000"));
            Modem(PhoneStatus.DIALING, "13800138000");
            Modem(PhoneStatus.ALERTING, "13800138000");
            Modem(PhoneStatus.CONNECT, "13800138000");
            Assert.True(Call.SendDTMF("123#"));
            Assert.True(Call.Speaker(true));
            Assert.True(Call.HangUp());
            WaitHangUp();

            CallLogEntry row = OnlyRow("13800138000");
            Assert.Equal("Zhang San", row.Name);
            Assert.Equal(CallType.Outgoing, row.CallType);
            Assert.True(row.OutGoing);
            Assert.True(row.Connected);
            Assert.True(row.Ended);
            Assert.Equal("Hangup", row.Note);
            // On an outgoing call, CONNECT raises busy and then active.
            Assert.Equal(new[] { "status Dial", "status DIALING", "status ALERTING", "status CONNECT", "busy", "active", "status Hangup", "hang up" }, events);
        }

        [Fact]
        public void RingThenConnectRaisesMissing()
        {
            // A RING with a number raises incoming with type Available. CONNECT after RING raises
            // missing and then active.
            Modem(PhoneStatus.RING, "10086");
            Modem(PhoneStatus.CONNECT, "10086");
            Modem(PhoneStatus.Hangup, "10086");
            WaitHangUp();
            Assert.Equal(new[] { "status RING", "incoming 10086 Available", "status CONNECT", "missing", "active", "status Hangup", "hang up" }, events);
        }

        [Fact]
        public void RepeatedStatusRaisesNothingAndOneRingWithoutNumberIsSwallowed()
        {
            // A repeated status raises nothing, so only one status event is waited for.
            Modem(PhoneStatus.RING, "");
            Modem(PhoneStatus.RING, "");
            Assert.True(changed.Wait(5000));
            // as the first RING stored it
            Assert.Equal(CallerIDType.Unavailable, OnlyRow("").CallIDType);
            Modem(PhoneStatus.RING, "");
            Modem(PhoneStatus.Hangup, "");
            WaitHangUp();
            // The three RINGs give a single "status RING". The empty number is raised as Hidden,
            // though the row stores Unavailable.
            Assert.Equal(new[] { "status RING", "incoming  Hidden", "status Hangup", "hang up" }, events);
        }

        [Fact]
        public void DialThenHangupIsAnUnconnectedOutgoingCall()
        {
            // No modem statuses are played, so the row stays unconnected.
            Call.MakeCall("10010");
            Call.HangUp();
            WaitHangUp();
            CallLogEntry row = OnlyRow("10010");
            Assert.Equal(CallType.Outgoing, row.CallType);
            Assert.False(row.Connected);
            Assert.True(row.Ended);
        }

        [Fact]
        public void AnsweredIncomingCallIsLogged()
        {
            Modem(PhoneStatus.RING, "10020");
            // Answering after RING logs an incoming call that is connected and read.
            Assert.True(Call.Answer());
            Assert.True(Call.HangUp());
            WaitHangUp();
            CallLogEntry row = OnlyRow("10020");
            Assert.Equal(CallType.Incoming, row.CallType);
            Assert.False(row.OutGoing);
            Assert.True(row.Connected);
            Assert.True(row.Ended);
            Assert.True(row.Readed);
        }

        [Fact]
        public void RingThenNoCarrierIsMissedAndUnread()
        {
            Modem(PhoneStatus.RING, "10030");
            Modem(PhoneStatus.NO_CARRIER, "10030");
            // One wait for each status event, RING and NO_CARRIER, before the row is read.
            Assert.True(changed.Wait(5000));
            Assert.True(changed.Wait(5000));
            CallLogEntry row = OnlyRow("10030");
            Assert.Equal(CallType.Missed, row.CallType);
            Assert.False(row.Connected);
            Assert.False(row.Readed);
            Assert.Equal(CallerIDType.Available, row.CallIDType);
        }

        [Fact]
        public void RingThenHangupIsRefused()
        {
            Modem(PhoneStatus.RING, "10040");
            // Hanging up while it rings logs the call as Refuse, ended and read.
            Call.HangUp();
            WaitHangUp();
            CallLogEntry row = OnlyRow("10040");
            Assert.Equal(CallType.Refuse, row.CallType);
            Assert.True(row.Ended);
            Assert.True(row.Readed);
        }

        [Fact]
        public void NetworkModeAndBaseStationAreReadFromTheModem()
        {
            // Reported modes 0, 1, 2 and 7 map to NoService, CDMA, CDMA_HDRHYBRID and HDR, and an
            // unset variable (null) also gives HDR.
            string[] reported = { "0", "1", "2", "7", null };
            EVDOMode[] expected = { EVDOMode.NoService, EVDOMode.CDMA, EVDOMode.CDMA_HDRHYBRID, EVDOMode.HDR, EVDOMode.HDR };
            for (int i = 0; i < reported.Length; i++)
            {
                Environment.SetEnvironmentVariable("MODEM_NETWORK_MODE", reported[i]);
                Assert.Equal(expected[i], EVDO.GetNetWorkMode());
            }

            // The variable holds SID, NID and base station ID separated by commas. Once it is
            // removed, SID comes back as 0.
            Environment.SetEnvironmentVariable("MODEM_EVDO_BSINFO", "13824,1,4321");
            EVDOLocationInfo station = EVDO.GetEVDOLocationInfo();
            Assert.Equal(13824, station.SID);
            Assert.Equal(1, station.NID);
            Assert.Equal(4321, station.BaseStationID);
            Environment.SetEnvironmentVariable("MODEM_EVDO_BSINFO", null);
            Assert.Equal(0, EVDO.GetEVDOLocationInfo().SID);
        }
    }
}
