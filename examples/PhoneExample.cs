using System;
using System.Collections.Generic;
using System.Threading;
using JALREZA.Phone;
using JALREZA.Phone.LocalStorage.DB;
using JALREZA.Phone.Module;
using JALREZA.Phone.PhoneBook;
using CallLogEntry = JALREZA.Phone.CallLog.CallLog;

namespace Examples
{
    /// <summary>
    /// Makes sure a contact is in the phone book, calls that number and hangs up, prints the call
    /// log row with the contact's name, then the network mode and base station.
    /// </summary>
    static class PhoneExample
    {
        public static int Run()
        {
            const string number = "13800138000";

            // the phone part starts on first use: database, modem, status queue
            Call call = Call.GetInstance();
            ManualResetEvent hungUp = new ManualResetEvent(false);
            call.OnHangUpEvent += delegate { hungUp.Set(); };
            Console.WriteLine("database: {0}", SQLCE.DBFilePath);

            if (PhoneBook.GetPhoneBookByPhoneNumber(number) == null)
            {
                PhoneBook contact = new PhoneBook();
                contact.PhoneNumber = number;
                contact.Name = "Zhang San";
                contact.Unit = "Sales";
                Console.WriteLine("phone book: added at {0}", new PhoneBookCollection().Add(contact));
            }
            Console.WriteLine("phone book: {0} is {1}", number, PhoneBook.GetNameByPhoneNumber(number));

            Console.WriteLine("MakeCall = {0}", Call.MakeCall(number));
            Console.WriteLine("HangUp = {0}", Call.HangUp());
            if (!hungUp.WaitOne(5000))
            {
                Console.WriteLine("no hang-up came back from the queue");
                return 1;
            }

            List<CallLogEntry> log = SQLCE.GetCallLogByNumber(number);
            CallLogEntry last = log[log.Count - 1];
            Console.WriteLine("call log #{0}: {1} {2} ({3}) {4}, {5} to {6}, connected {7}, ended {8}, note {9}",
                last.DBID, last.CallType, last.Number, last.Name, last.CallIDType,
                last.StartTime, last.EndTime, last.Connected, last.Ended, last.Note);

            Console.WriteLine("network mode: {0}", EVDO.GetNetWorkMode());
            EVDOLocationInfo bs = EVDO.GetEVDOLocationInfo();
            Console.WriteLine("base station: SID {0}, NID {1}, BSID {2}", bs.SID, bs.NID, bs.BaseStationID);
            return 0;
        }
    }
}
