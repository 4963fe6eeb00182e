/*
 * Keeps a record of one phone call and keeps the stored call log up to date as the call's status
 * changes. ProcCallLog is called with each status event and the number. It works on one shared
 * record in the static callLog and remembers the last handled status in m_PhoneStatus. A Dial
 * event or the first RING creates a record and inserts it through SQLCE. Each later allowed pair
 * of previous and new status changes fields on that same object and updates the row.
 * MarkMessageAsReaded works apart from that: it loads a stored record by its database id and
 * clears its unread state.
 */
using System;
using System.Collections.Generic;
using JALREZA.Phone;
using JALREZA.Phone.LocalStorage.DB;

namespace JALREZA.Phone.CallLog
{
    public class CallLog
    {
        private int _DBID;
        private DateTime _StartTime;
        private DateTime _EndTime;
        private CallType _CallType;
        /// <summary>
        /// A new record starts with these flags true; both insert paths in ProcCallLog overwrite
        /// OutGoing, Connected, Ended and Roaming, but Readed stays true unless a missed call sets
        /// it false.
        /// </summary>
        private bool _OutGoing= true;
        private bool _Connected=true;
        private bool _Ended=true;
        private bool _Roaming=true;
        private CallerIDType _CallIDType;
        private string _Number = String.Empty;
        private string _Name = String.Empty;
        private string _NameType = String.Empty;
        private string _Note = String.Empty;
        private bool _Readed = true;

        public int DBID
        {
            get { return _DBID; }
            set { _DBID = value; }
        }
        public DateTime StartTime
        {
            get { return _StartTime; }
            set { _StartTime = value; }
        }
        public DateTime EndTime
        {
            get { return _EndTime; }
            set { _EndTime = value; }
        }
        public CallType CallType
        {
            get { return _CallType; }
            set { _CallType = value; }
        }
        public bool OutGoing
        {
            get { return _OutGoing; }
            set { _OutGoing = value; }
        }
        public bool Connected
        {
            get { return _Connected; }
            set { _Connected = value; }
        }
        public bool Ended
        {
            get { return _Ended; }
            set { _Ended = value; }
        }
        public bool Roaming
        {
            get { return _Roaming; }
            set { _Roaming = value; }
        }
        public CallerIDType CallIDType
        {
            get { return _CallIDType; }
            set { _CallIDType = value; }
        }
        public string Number
        {
            get { return _Number; }
            set { _Number = value; }
        }
        public string Name
        {
            get { return _Name; }
            set { _Name = value; }
        }
        public string NameType
        {
            get { return _NameType; }
            set { _NameType = value; }
        }
        public string Note
        {
            get { return _Note; }
            set { _Note = value; }
        }
        public bool Readed
        {
            get { return _Readed; }
            set { _Readed = value; }
        }

        /// <summary>
        /// Returns true only when the row exists, was still unread, and the update reports success;
        /// a record that is already read gives false and is not written again.
        /// </summary>
        public static bool MarkMessageAsReaded(int dbIndex)
        {
            bool bSuccess = false;

            // The stored object is cast straight to CallLog, so the "CallLog" lookup is expected
            // to give this type.
            object obj = SQLCE.GetObjectByID("CallLog", dbIndex);
            if (obj == null)
            { return false; }

            CallLog log = (CallLog)obj;
            if (log != null && !log.Readed)
            {
                log.Readed = true;
                bSuccess = SQLCE.UpDateCallLog(log);
            }

            return bSuccess;
        }

        /// <summary>
        /// Shared across calls: the record being tracked and the status last acted on, which
        /// together decide which branch of ProcCallLog a new event takes.
        /// </summary>
        internal static CallLog callLog = null;
        internal static PhoneStatus m_PhoneStatus = PhoneStatus.NO_CALL;
        /// <summary>
        /// Every path returns true, including events that match no transition, so the result does
        /// not report whether anything was written.
        /// </summary>
        static internal bool ProcCallLog(PhoneStatus phoneStatus, string sNumber)
        {
            // A repeated RING while already ringing keeps the current record, so one incoming call
            // gives one row and not one per ring.
            if (phoneStatus == PhoneStatus.Dial || (phoneStatus == PhoneStatus.RING && m_PhoneStatus != PhoneStatus.RING))
            {
                callLog = new CallLog();
            }

            if (callLog != null)
            {
                // The number and caller-ID are filled only once per record, on the first event
                // that reaches here after it is created.
                if (String.IsNullOrEmpty(callLog.Number))
                {
                    callLog.Number = sNumber;
                    if (!String.IsNullOrEmpty(sNumber))
                    {
                        callLog.CallIDType = CallerIDType.Available;

                        // Only the first phone book match is used for the name; with no match the
                        // name stays empty.
                        List<JALREZA.Phone.PhoneBook.PhoneBook> list = SQLCE.GetPhoneBookByPhoneNumber(sNumber);
                        if (list.Count > 0)
                        {
                            callLog.Name = list[0].Name;
                        }
                    }
                    else
                    {
                        callLog.CallIDType = CallerIDType.Unavailable;
                    }
                }
            }

            // Dial always sets CallIDType to Available, overriding the Unavailable set above when
            // the dialled number is empty.
            if (phoneStatus == PhoneStatus.Dial)
            {
                callLog.CallIDType = CallerIDType.Available;
                callLog.CallType = CallType.Outgoing;
                callLog.Connected = false;
                callLog.Ended = false;
                callLog.Note = phoneStatus.ToString();
                callLog.OutGoing = true;
                callLog.Roaming = false;
                callLog.StartTime = DateTime.Now;
                callLog.EndTime = DateTime.Now;
                // The record is inserted here; the later branches update this same object, so the
                // row is changed in place as the call goes on.
                SQLCE.InsertCallLog(callLog);

                m_PhoneStatus = phoneStatus;
                return true;
            }

            // Outgoing progress Dial, then DIALING, then ALERTING: only EndTime and Note move
            // forward, and the call stays open.
            if ((m_PhoneStatus == PhoneStatus.Dial && phoneStatus == PhoneStatus.DIALING)
                || (m_PhoneStatus == PhoneStatus.DIALING && phoneStatus == PhoneStatus.ALERTING))
            {
                callLog.Ended = false;
                callLog.EndTime = DateTime.Now;
                callLog.Note = phoneStatus.ToString();
                SQLCE.UpDateCallLog(callLog);

                m_PhoneStatus = phoneStatus;
                return true;
            }

            // An outgoing call that ends before it connects; Connected stays false as set at Dial,
            // so such a row shows an attempt that was never answered.
            if ((m_PhoneStatus == PhoneStatus.Dial && phoneStatus == PhoneStatus.Hangup)
                || (m_PhoneStatus == PhoneStatus.DIALING && phoneStatus == PhoneStatus.Hangup)
                || (m_PhoneStatus == PhoneStatus.ALERTING && phoneStatus == PhoneStatus.Hangup)
                || (m_PhoneStatus == PhoneStatus.DIALING && phoneStatus == PhoneStatus.NO_CARRIER)
                || (m_PhoneStatus == PhoneStatus.ALERTING && phoneStatus == PhoneStatus.NO_CARRIER)
                || (m_PhoneStatus == PhoneStatus.ALERTING && phoneStatus == PhoneStatus.BUSY))
            {
                callLog.Ended = true;
                callLog.EndTime = DateTime.Now;
                callLog.Note = phoneStatus.ToString();
                SQLCE.UpDateCallLog(callLog);

                m_PhoneStatus = phoneStatus;
                return true;
            }

            // A repeated CONNECT is accepted too, and each one moves EndTime forward, so EndTime
            // minus StartTime tracks the talk time so far.
            if ((m_PhoneStatus == PhoneStatus.ALERTING && phoneStatus == PhoneStatus.CONNECT)
                || (m_PhoneStatus == PhoneStatus.CONNECT && phoneStatus == PhoneStatus.CONNECT))
            {
                callLog.Ended = false;
                callLog.Connected = true;
                callLog.EndTime = DateTime.Now;
                callLog.Note = phoneStatus.ToString();
                SQLCE.UpDateCallLog(callLog);

                m_PhoneStatus = phoneStatus;
                return true;
            }

            // For example Dial, DIALING, ALERTING, CONNECT, Hangup ends with Connected and Ended
            // both true and EndTime at the hang-up moment.
            if ((m_PhoneStatus == PhoneStatus.CONNECT && phoneStatus == PhoneStatus.Hangup)
                || (m_PhoneStatus == PhoneStatus.CONNECT && phoneStatus == PhoneStatus.NO_CARRIER))
            {
                callLog.Ended = true;
                callLog.Connected = true;
                callLog.EndTime = DateTime.Now;
                callLog.Note = phoneStatus.ToString();
                SQLCE.UpDateCallLog(callLog);

                m_PhoneStatus = phoneStatus;
                return true;
            }

            //////
            //incoming
            //////
            if (phoneStatus == PhoneStatus.RING)
            {
                // phoneStatus is RING here, so this reduces to the last status not being RING; a
                // repeated RING falls through with no change.
                if (m_PhoneStatus != PhoneStatus.RING || phoneStatus != PhoneStatus.RING)
                {
                    // The caller-ID type was set with the number above, as this record is new.
                    callLog.CallType = CallType.Incoming;
                    callLog.Connected = false;
                    callLog.Ended = false;
                    callLog.Note = phoneStatus.ToString();
                    callLog.OutGoing = false;
                    callLog.Roaming = false;
                    callLog.StartTime = DateTime.Now;
                    callLog.EndTime = DateTime.Now;
                    SQLCE.InsertCallLog(callLog);

                    m_PhoneStatus = phoneStatus;
                    return true;
                }
            }

            // Ringing stopped by the network gives a missed call, which is flagged unread so it
            // stays marked until MarkMessageAsReaded clears it.
            if (m_PhoneStatus == PhoneStatus.RING && phoneStatus == PhoneStatus.NO_CARRIER)
            {
                callLog.CallType = CallType.Missed;
                callLog.Connected = false;
                callLog.Ended = true;
                callLog.EndTime = DateTime.Now;
                callLog.Note = phoneStatus.ToString();
                callLog.Readed = false;
                SQLCE.UpDateCallLog(callLog);

                m_PhoneStatus = phoneStatus;
                return true;
            }

            // A hang-up while ringing is recorded as refused, with Readed left true.
            if (m_PhoneStatus == PhoneStatus.RING && phoneStatus == PhoneStatus.Hangup)
            {
                callLog.CallType = CallType.Refuse;
                callLog.Connected = false;
                callLog.Ended = true;
                callLog.EndTime = DateTime.Now;
                callLog.Note = phoneStatus.ToString();
                SQLCE.UpDateCallLog(callLog);

                m_PhoneStatus = phoneStatus;
                return true;
            }

            // An incoming call is connected only by Answer; a CONNECT after RING matches no branch
            // and changes nothing.
            if (m_PhoneStatus == PhoneStatus.RING && phoneStatus == PhoneStatus.Answer)
            {
                callLog.CallType = CallType.Incoming;
                callLog.Ended = false;
                callLog.Connected = true;
                callLog.EndTime = DateTime.Now;
                callLog.Note = phoneStatus.ToString();
                SQLCE.UpDateCallLog(callLog);

                m_PhoneStatus = phoneStatus;
                return true;
            }

            // && binds tighter than ||, so this is the two pairs Answer then NO_CARRIER and Answer
            // then Hangup.
            if (m_PhoneStatus == PhoneStatus.Answer && phoneStatus == PhoneStatus.NO_CARRIER
                || m_PhoneStatus == PhoneStatus.Answer && phoneStatus == PhoneStatus.Hangup)
            {
                callLog.CallType = CallType.Incoming;
                callLog.Ended = true;
                callLog.Connected = true;
                callLog.EndTime = DateTime.Now;
                callLog.Note = phoneStatus.ToString();
                SQLCE.UpDateCallLog(callLog);

                m_PhoneStatus = phoneStatus;
                return true;
            }

            // Any other pair, such as an event with no prior Dial or RING, leaves both the record
            // and m_PhoneStatus unchanged.
            return true;
        }
    }
}
