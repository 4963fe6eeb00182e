/*
 * Presents the phone book entries in the SQL CE database as a non-generic IList. GetCount reloads
 * _ID_DataTable with row IDs and returns the count, which is cached in _count; positions map to
 * database IDs through that table. Calls that change the list write to the database, then reload
 * the count and the table. Items are read from the database each time they are requested,
 * including during enumeration.
 */
using System;
using System.Collections;

using System.Data;
using JALREZA.Phone.LocalStorage.DB;

namespace JALREZA.Phone.PhoneBook
{
    /// <summary>
    /// Summary description for PhoneBookCollection.
    /// </summary>
    public class PhoneBookCollection : IList
    {

        //RESULTING COUNT
        private int _count;

        //Internal Tables holding IDs
        private DataTable _ID_DataTable = new DataTable();

        /// <summary>
        /// Initializes a new instance of the PhoneBookCollection class.
        /// </summary>
        public PhoneBookCollection()
        {
            _count = this.GetCount();
        }

        public void Refresh()
        {
            _count = this.GetCount();
        }

        /// <summary>
        /// The table is passed by ref, so the same call both returns the count and refreshes the ID
        /// list, which keeps positions and Count in step.
        /// </summary>
        internal int GetCount()
        {
            return SQLCE.GetPhoneBookCount(ref _ID_DataTable);
        }

        public int Capacity
        {
            get { return Int32.MaxValue; }
        }

        public PhoneBook this[int index]
        {
            get { return this.ReadPhoneBook(index); }
            // The index is not passed on; which row is updated depends only on the PhoneBook
            // assigned.
            set { SQLCE.UpDatePhoneBook(value); }
        }

        private PhoneBook ReadPhoneBook(int index)
        {
            
            object phonebook = SQLCE.GetObjectByID("PhoneBook", Utility.GetDbIDByIndex(_ID_DataTable, index));
            if ( phonebook == null )
            {
                return null;
            }
            return (PhoneBook)phonebook;
        }

        //IList Items
        public bool IsReadOnly
        {
            get
            {
                return false;
            }
        }

        public bool IsFixedSize
        {
            get
            {
                return false;
            }
        }

        object IList.this[int index]
        {
            get { return this[index]; }
            // Assignments through the IList interface are discarded; only the typed indexer
            // writes.
            set
            {
            }
        }

        /// <summary>
        /// The index argument is not used; the entry is inserted into the database and the count
        /// and ID table are reloaded.
        /// </summary>
        public void Insert(int index, object value)
        {
            
            SQLCE.InsertPhoneBook((PhoneBook)value);
            _count = this.GetCount();
        }

        public void RemoveAt(int index)
        {
            
            // The position is resolved against the ID table as it stood before the delete; the
            // reload afterwards shifts later positions down by one.
            SQLCE.DeleteByID("PhoneBook", Utility.GetDbIDByIndex(_ID_DataTable, index));
            _count = this.GetCount();
        }

        public void Remove(Object phonebook)
        {
            
            SQLCE.DeleteByID("PhoneBook", ((PhoneBook)phonebook).DBID);
            _count = this.GetCount();
        }

        public bool Contains(Object phonebook)
        {
            if (SQLCE.GetPhoneBook((PhoneBook)phonebook).Count <= 0)
                return false;
            else
                return true;
        }
        #region
        /// <summary>
        /// Only the cached count is reset; database rows and the ID table stay, and the next
        /// Refresh, insert or removal restores the real count.
        /// </summary>
        public void Clear()
        {
            _count = 0;
        }

        #endregion

        public int IndexOf(Object value)
        {
            // Uses the ID of the first database row matching the value, and falls back to the
            // value's own DBID when no row matches.
            System.Collections.Generic.List<PhoneBook> phoneBookList = SQLCE.GetPhoneBook((PhoneBook)value);

            if (phoneBookList.Count > 0)
            {
                return Utility.GetIndexByDbID(_ID_DataTable, phoneBookList[0].DBID);
            }

            return Utility.GetIndexByDbID(_ID_DataTable, ((PhoneBook)value).DBID);
        }

        public Int32 Add(Object value)
        {
            //Add to the SQL 
            if (SQLCE.InsertPhoneBook((PhoneBook)value))
            {
                _count = this.GetCount();

                // Returns the new count minus one, so with 5 entries a successful insert reloads 6
                // and returns 5; -1 means the insert reported failure.
                return _count - 1;
            }
            else
                return -1;
        }

        #region ICollection Members
        bool ICollection.IsSynchronized
        {
            get { return false; }
        }

        public int Count
        {
            get { return _count; }
        }

        public void CopyTo(Array array, Int32 index)
        {
            
            // index is the start position in this collection, not in the array: with Count 5 and
            // index 2, items 2 to 4 fill array slots 0 to 2.
            for (int i = index; i < this.Count; i++)
            {
                array.SetValue(this[i], i - index);
            }
            
        }

        public object SyncRoot
        {
            get { return this; }
        }
        #endregion
        #region IEnumerable Members

        public IEnumerator GetEnumerator()
        {
            return new PhoneBookEnumerator(this);
        }
        #endregion

        private class PhoneBookEnumerator : IEnumerator
        {
            private PhoneBookCollection m_parent;
            private Int32 m_index, m_count;

            internal PhoneBookEnumerator(PhoneBookCollection parent)
            {
                m_count = 0;
                m_parent = parent;
                m_index = -1;
            }

            #region IEnumerator Members

            public void Reset()
            {
                m_index = -1;
                m_count = 0;
            }

            public object Current
            {
                get
                {
                    // Each read of Current hits the database, may advance m_index past null
                    // entries and increments m_count, so reading it twice for one position changes
                    // the enumerator state.
                    PhoneBook Temp = m_parent[m_index];

                    //check if this is a empty phonebook, obtained by restoring default phonebook, if so, move next, if not, will cause NullReference
                    while (Temp == null)
                    {
                        if (!MoveNext())
                        {
                            break;
                        }
                        Temp = m_parent[m_index];
                    }

                    if (Temp != null)
                    {
                        // m_count counts only entries actually returned, so MoveNext stops once
                        // that many non-null entries have been read, or at the end of the ID table.
                        m_count++;
                        return Temp;
                    }
                    else
                        return new PhoneBook();
                }
            }

            public bool MoveNext()
            {
                m_index++;

                // Ends at whichever comes first: the position reaching Count, or Count entries
                // already returned by Current.
                if (m_index < m_parent.Count && m_count < m_parent.Count)
                    return true;
                else
                    return false;
            }
            #endregion
        }
    }

}
