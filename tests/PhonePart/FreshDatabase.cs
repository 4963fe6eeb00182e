using System;
using System.IO;
using JALREZA.Phone.LocalStorage.DB;

namespace Tests.PhonePart
{
    /// <summary>
    /// Points SQLCE at a new database file for each test and makes its tables.
    /// </summary>
    public class FreshDatabase : IDisposable
    {
        protected readonly string file = Path.Combine(Path.GetTempPath(), "phone-" + Guid.NewGuid().ToString("N") + ".sdf");

        public FreshDatabase()
        {
            SQLCE.CloseConnection();
            SQLCE.DBFilePath = file;
        }

        public virtual void Dispose()
        {
            SQLCE.CloseConnection();
            File.Delete(file);
        }
    }
}
