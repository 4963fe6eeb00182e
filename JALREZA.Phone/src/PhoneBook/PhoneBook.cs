/*
 * Holds one phone book entry, which has a number, a name and a unit, and offers static lookups by
 * phone number through SQLCE. Both lookups run the same query and use only the first match, so
 * when several entries share a number, the one the query returns first wins. GetNameByPhoneNumber
 * gives an empty string when nothing matches, and GetPhoneBookByPhoneNumber gives null in that
 * case.
 */
using System;
using System.Collections.Generic;
using JALREZA.Phone.LocalStorage.DB;

namespace JALREZA.Phone.PhoneBook
{
    public class PhoneBook
    {
        private int _DBID;
        private string _PhoneNumber = String.Empty;
        private string _Name = String.Empty;
        private string _Unit = String.Empty;

        public int DBID
        {
            get { return _DBID; }
            set { _DBID = value; }
        }
        public string PhoneNumber
        {
            get { return _PhoneNumber; }
            set { _PhoneNumber = value; }
        }
        public string Name
        {
            get { return _Name; }
            set { _Name = value; }
        }
        public string Unit
        {
            get { return _Unit; }
            set { _Unit = value; }
        }

        /// <summary>
        /// Returns only the name of the first matching entry, or an empty string when the number
        /// has no entry.
        /// </summary>
        static public string GetNameByPhoneNumber(string sPhoneNumber)
        {
            string sResult = String.Empty;

            List<PhoneBook> list = SQLCE.GetPhoneBookByPhoneNumber(sPhoneNumber);
            if (list.Count > 0)
            {
                sResult = list[0].Name;
            }

            return sResult;
        }

        /// <summary>
        /// Returns the whole first matching entry, or null when there is none, so callers must
        /// check before using it.
        /// </summary>
        static public PhoneBook GetPhoneBookByPhoneNumber(string sPhoneNumber)
        {
            PhoneBook phoneBook = null;

            List<PhoneBook> list = SQLCE.GetPhoneBookByPhoneNumber(sPhoneNumber);
            if (list.Count > 0)
            {
                phoneBook = list[0];
            }

            return phoneBook;
        }
    }
}
