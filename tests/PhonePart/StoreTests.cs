/*
 * Exercises the SQLCE store for the phone book, call log and SMS tables: insert, update, lookup by
 * field, count and delete, plus the list behaviour of PhoneBookCollection. FreshDatabase's
 * constructor runs first and points SQLCE at a new temporary file, and this constructor then
 * requires CheckDBFileIsExist to return true. Each insert writes the new row's ID into the
 * object's DBID, starting at 1 in every fresh file. The helpers build entries with fixed field
 * values, so each test can check exact results.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.IO;
using JALREZA.Phone.CallLog;
using JALREZA.Phone.LocalStorage.DB;
using JALREZA.Phone.PhoneBook;
using JALREZA.Phone.SMS;
using Xunit;
using CallLogEntry = JALREZA.Phone.CallLog.CallLog;

namespace Tests.PhonePart
{
    public class StoreTests : FreshDatabase
    {
        public StoreTests()
        {
            Assert.True(SQLCE.CheckDBFileIsExist());
        }

        static PhoneBook Contact(string number, string name, string unit)
        {
            PhoneBook contact = new PhoneBook();
            contact.PhoneNumber = number;
            contact.Name = name;
            contact.Unit = unit;
            return contact;
        }

        /// <summary>
        /// The start is at 9:minute:00.250, and the end 95 seconds later is 9:(minute+1):35.250.
        /// </summary>
        static CallLogEntry Call(string number, CallType type, int minute)
        {
            CallLogEntry log = new CallLogEntry();
            log.StartTime = new DateTime(2026, 12, 1, 9, minute, 0, 250);
            log.EndTime = log.StartTime.AddSeconds(95);
            log.CallType = type;
            log.Number = number;
            log.Name = "Li Si";
            log.Note = "Hangup";
            return log;
        }

        [Fact]
        public void DatabaseIsMadeOnceAndKeepsItsData()
        {
            // GetAppRunPath is the folder of the assembly that holds SQLCE.
            Assert.Equal(Path.GetDirectoryName(typeof(SQLCE).Assembly.Location), SQLCE.GetAppRunPath());
            Assert.True(SQLCE.InsertPhoneBook(Contact("10086", "Service", "Sales")));
            // After the connection is closed, CheckDBFileIsExist keeps the data, and the contact
            // is still found.
            SQLCE.CloseConnection();
            Assert.True(SQLCE.CheckDBFileIsExist());
            Assert.Single(SQLCE.GetPhoneBookByPhoneNumber("10086"));

            Assert.True(SQLCE.OpenConnection());
            Assert.True(SQLCE.CloseConnection());
            // OpenConnection on a path with no file returns false and does not create that file.
            SQLCE.DBFilePath = file + ".missing";
            Assert.False(SQLCE.OpenConnection());
            Assert.False(File.Exists(SQLCE.DBFilePath));
        }

        [Fact]
        public void ObjectsAreFoundAndDeletedOnlyInTheThreeTables()
        {
            PhoneBook contact = Contact("10086", "Service", "Sales");
            SQLCE.InsertPhoneBook(contact);
            // Only the PhoneBook, CallLog and SMSMessage names are accepted. Another name or null
            // gives null, and a name followed by more SQL is refused. " phonebook " still works
            // with spaces and lower case.
            Assert.Null(SQLCE.GetObjectByID("Contacts", contact.DBID));
            Assert.Null(SQLCE.GetObjectByID(null, contact.DBID));
            Assert.False(SQLCE.DeleteByID("PhoneBook WHERE 1=1; --", contact.DBID));
            Assert.Equal("Service", ((PhoneBook)SQLCE.GetObjectByID(" phonebook ", contact.DBID)).Name);

            Assert.True(SQLCE.DeleteByID("PhoneBook", contact.DBID));
            // A second delete finds no row and returns false.
            Assert.False(SQLCE.DeleteByID("PhoneBook", contact.DBID));
            Assert.Null(SQLCE.GetObjectByID("PhoneBook", contact.DBID));
        }

        [Fact]
        public void CallLogRowsAreInsertedUpdatedQueriedCountedDeletedAndMarkedRead()
        {
            CallLogEntry first = Call("13800138000", CallType.Incoming, 30);
            CallLogEntry second = Call("13800138000", CallType.Missed, 31);
            second.Readed = false;
            Assert.True(SQLCE.InsertCallLog(first));
            Assert.True(SQLCE.InsertCallLog(second));
            // IDs follow insert order: 1, then 2.
            Assert.Equal(1, first.DBID);
            Assert.Equal(2, second.DBID);

            first.Note = "CONNECT";
            Assert.True(SQLCE.UpDateCallLog(first));
            CallLogEntry back = (CallLogEntry)SQLCE.GetObjectByID("CallLog", first.DBID);
            Assert.Equal("CONNECT", back.Note);
            // First's end, 9:30:00.250 plus 95 s, comes back as 9:31:35 with the milliseconds
            // gone. The update leaves CallType unchanged.
            Assert.Equal(new DateTime(2026, 12, 1, 9, 31, 35), back.EndTime);
            Assert.Equal(CallType.Incoming, back.CallType);

            List<CallLogEntry> exact = SQLCE.GetCallLog(second);
            Assert.Single(exact);
            Assert.Equal(CallType.Missed, exact[0].CallType);
            // Roaming is one of the fields GetCallLog compares, so false matches no stored row.
            second.Roaming = false;
            Assert.Empty(SQLCE.GetCallLog(second));

            Assert.Single(SQLCE.GetCallLogByCallType(CallType.Missed));
            Assert.Equal(2, SQLCE.GetCallLogByNumber("13800138000").Count);
            // Number matching is exact, so a number one digit short finds nothing.
            Assert.Empty(SQLCE.GetCallLogByNumber("1380013800"));
            Assert.Equal(2, SQLCE.GetCallLogByName("Li Si").Count);
            DataTable ids = null;
            // The count also fills ids through ref. Filtered by Incoming, its one row's ID column,
            // a long, is first's DBID.
            Assert.Equal(2, SQLCE.GetCallLogCount(ref ids));
            Assert.Equal(1, SQLCE.GetCallLogCount(CallType.Incoming, ref ids));
            Assert.Equal(first.DBID, (long)ids.Rows[0]["ID"]);

            // True only when an unread row is changed. The row already read, and then the deleted
            // row, both give false.
            Assert.True(CallLogEntry.MarkMessageAsReaded(second.DBID));
            Assert.True(((CallLogEntry)SQLCE.GetObjectByID("CallLog", second.DBID)).Readed);
            Assert.False(CallLogEntry.MarkMessageAsReaded(second.DBID));
            Assert.True(SQLCE.DeleteByID("CallLog", second.DBID));
            Assert.False(CallLogEntry.MarkMessageAsReaded(second.DBID));
            Assert.Equal(1, SQLCE.GetCallLogCount(ref ids));
        }

        [Fact]
        public void PhoneBookEntriesAreInsertedUpdatedAndFoundByNumber()
        {
            PhoneBook contact = Contact("10086", "Service", "Sales");
            Assert.True(SQLCE.InsertPhoneBook(contact));
            Assert.True(SQLCE.InsertPhoneBook(Contact("10010", "Service", "Sales")));
            Assert.Equal(1, contact.DBID);

            contact.Name = "China Mobile";
            Assert.True(SQLCE.UpDatePhoneBook(contact));
            // An unknown number gives an empty name and a null entry.
            Assert.Equal("China Mobile", PhoneBook.GetNameByPhoneNumber("10086"));
            Assert.Equal(contact.DBID, PhoneBook.GetPhoneBookByPhoneNumber("10086").DBID);
            Assert.Equal(string.Empty, PhoneBook.GetNameByPhoneNumber("12345"));
            Assert.Null(PhoneBook.GetPhoneBookByPhoneNumber("12345"));

            // After the rename only one entry is named "Service", while both are still in "Sales".
            Assert.Single(SQLCE.GetPhoneBookByName("Service"));
            Assert.Equal(2, SQLCE.GetPhoneBookByUnit("Sales").Count);
            PhoneBook byName = new PhoneBook();
            byName.Name = "China Mobile";
            // A PhoneBook with only Name set finds the one renamed entry.
            Assert.Single(SQLCE.GetPhoneBook(byName));
        }

        [Fact]
        public void PhoneBookCollectionKeepsIndexAndIdInStep()
        {
            PhoneBookCollection book = new PhoneBookCollection();
            Assert.Equal(0, book.Count);
            // Add returns the new index. After Insert(0, …) the new entry C is read at index 2,
            // not 0.
            Assert.Equal(0, book.Add(Contact("1001", "A", "A unit")));
            Assert.Equal(1, book.Add(Contact("1002", "B", "B unit")));
            book.Insert(0, Contact("1003", "C", "C unit"));
            Assert.Equal(3, book.Count);
            Assert.Equal("C", book[2].Name);

            PhoneBook b = book[1];
            Assert.True(book.Contains(b));
            Assert.Equal(1, book.IndexOf(b));
            b.Unit = "Support";
            // Writing the entry back through the indexer keeps the new Unit.
            book[1] = b;
            Assert.Equal("Support", book[1].Unit);

            // RemoveAt(0) drops A, leaving B at 0 and C at 1.
            book.RemoveAt(0);
            Assert.Equal(2, book.Count);
            Assert.Equal("B", book[0].Name);
            Assert.Equal(0, book.IndexOf(book[0]));
            Assert.Equal("C", book[1].Name);

            List<string> names = new List<string>();
            foreach (PhoneBook entry in book)
            {
                names.Add(entry.Name);
            }
            Assert.Equal(new[] { "B", "C" }, names);
            IEnumerator steps = book.GetEnumerator();
            int count = 0;
            // The count < 5 bound stops the loop even if MoveNext never returned false; it ends
            // after 2 steps.
            while (count < 5 && steps.MoveNext())
            {
                count++;
            }
            Assert.Equal(2, count);
            PhoneBook[] copy = new PhoneBook[2];
            book.CopyTo(copy, 0);
            Assert.Equal("C", copy[1].Name);

            // B is removed, and a fresh object with B's fields is not found either.
            book.Remove(copy[0]);
            Assert.Equal(1, book.Count);
            Assert.False(book.Contains(Contact("1002", "B", "B unit")));
            book.Clear();
            Assert.Equal(0, book.Count);
            // Refresh reloads one entry after Clear left zero, so Clear empties only the list,
            // while the two removals took their rows out of the table.
            book.Refresh();
            Assert.Equal(1, book.Count);
        }

        [Fact]
        public void SmsMessagesAreInsertedUpdatedQueriedAndCountedByStatus()
        {
            SMSMessage unread = new SMSMessage();
            unread.Address = "10086";
            unread.ReceiveTime = new DateTime(2026, 12, 1, 8, 0, 0);
            unread.MessageText = "Your balance is 10.00";
            unread.MessageStatus = MessageStatus.UnRead;
            SMSMessage sent = new SMSMessage();
            sent.Address = "13800138000";
            sent.ReceiveTime = new DateTime(2026, 12, 1, 8, 5, 0);
            sent.MessageText = "On my way";
            sent.MessageStatus = MessageStatus.Sended;
            Assert.True(SQLCE.InsertSMSMessage(unread));
            Assert.True(SQLCE.InsertSMSMessage(sent));
            // sent is the second insert, so it gets DBID 2.
            Assert.Equal(2, sent.DBID);

            unread.MessageStatus = MessageStatus.Readed;
            unread.ReceiveTime = new DateTime(2026, 12, 2, 8, 0, 0);
            // The update rewrites both the status and the receive time.
            Assert.True(SQLCE.UpDateSMSMessage(unread));
            SMSMessage back = (SMSMessage)SQLCE.GetObjectByID("SMSMessage", unread.DBID);
            Assert.Equal(MessageStatus.Readed, back.MessageStatus);
            Assert.Equal(new DateTime(2026, 12, 2, 8, 0, 0), back.ReceiveTime);

            Assert.Single(SQLCE.GetSMSMessageByAddress("10086"));
            Assert.Single(SQLCE.GetSMSMessageByMessageText("On my way"));
            Assert.Single(SQLCE.GetSMSMessageByMessageStatus(MessageStatus.Sended));
            SMSMessage byAddress = new SMSMessage();
            byAddress.Address = "13800138000";
            Assert.Equal(sent.DBID, SQLCE.GetSMSMessage(byAddress)[0].DBID);

            DataTable ids = null;
            // All counts both messages. After the update, nothing is UnRead.
            Assert.Equal(2, SQLCE.GetSMSMessageCount(MessageStatus.All, ref ids));
            Assert.Equal(1, SQLCE.GetSMSMessageCount(MessageStatus.Readed, ref ids));
            Assert.Equal(0, SQLCE.GetSMSMessageCount(MessageStatus.UnRead, ref ids));
        }
    }
}
