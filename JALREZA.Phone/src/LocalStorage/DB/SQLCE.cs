/*
 * Stores call logs, contacts and text messages in a local SQL Server Compact database file next to
 * the executing assembly. It maps table rows to and from the CallLog, PhoneBook and SMSMessage
 * entity objects. CheckDBFileIsExist has to run before anything else on a new install, because it
 * creates the file and its three tables, each keyed by an identity ID. The query, insert, update
 * and delete methods share one static connection, which they open on demand when it is null or
 * closed. Each of those methods builds a fresh parameterized command and catches any exception,
 * returning false, null, zero, or an empty or partly filled list instead of throwing.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Data;
using System.Reflection;
using System.Data.SqlServerCe;
using JALREZA.Phone.CallLog;
using JALREZA.Phone.SMS;
using JALREZA.Phone.PhoneBook;

namespace JALREZA.Phone.LocalStorage.DB
{
    /// <summary>
    /// Every member shown is static, so DBFilePath and conn are process-wide state. Opening or
    /// closing the connection through any entry point changes what every other method sees.
    /// </summary>
    public class SQLCE
    {
        /// <summary>
        /// Read each time a connection string is built, so assigning another path before
        /// CheckDBFileIsExist or the first query points every method at that file. The path is
        /// wrapped in double quotes inside each connection string so that spaces in folder names
        /// stay part of the Data Source value.
        /// </summary>
        public static string DBFilePath = Path.Combine(SQLCE.GetAppRunPath(), "Phone.sdf");
        /// <summary>
        /// 得到exe路径
        /// </summary>
        /// <returns></returns>
        public static string GetAppRunPath()
        {
            // CodeBase is a file: URI; its local path less the file name is the assembly's folder,
            // with no trailing separator, which Path.Combine above joins with the file name.
            return Path.GetDirectoryName(new Uri(Assembly.GetExecutingAssembly().GetName().CodeBase).LocalPath);
        }

        /// <summary>
        /// Run once, only when the file is first created. Every column except ID allows NULL. The
        /// readers below pass StartTime, EndTime, the bit columns and the int columns through Parse
        /// calls, and a NULL becomes an empty string that Parse rejects. So a row holding NULL in
        /// any of those columns stops the reading method at that row. ID is an identity seeded at 1
        /// and stepping by 1.
        /// </summary>
        private static string CreateTableCallLog = @"CREATE TABLE [CallLog](
    ID int NOT NULL IDENTITY (1, 1),
	[StartTime] [datetime] NULL,
	[EndTime] [datetime] NULL,
	[CallType] [int] NULL,
	[OutGoing] [bit] NULL,
	[Connected] [bit] NULL,
	[Ended] [bit] NULL,
	[Roaming] [bit] NULL,
	[CallIDType] [int] NULL,
	[Number] [nvarchar](100) NULL,
	[Name] [nvarchar](100) NULL,
    [NameType] [nvarchar](100) NULL,
    [Note] [nvarchar](100) NULL,
    [Readed] [bit] NULL
    ) ;";
        /// <summary>
        /// A separate statement that must run after CreateTableCallLog on the same file. The
        /// primary key makes ID unique, which is what lets the ID lookups below read only the first
        /// returned row.
        /// </summary>
        private static string AddPKCallLog = @"ALTER TABLE CallLog ADD CONSTRAINT
	    PK_CallLog PRIMARY KEY 
	    (
	    ID
	    ) ;";

        /// <summary>
        /// Contact table with three text columns of up to 100 characters. When contacts are read
        /// back, only ID is parsed; the other columns are taken as strings, so NULLs there simply
        /// become empty strings.
        /// </summary>
        private static string CreateTablePhoneBook = @"CREATE TABLE [PhoneBook](
    ID int NOT NULL IDENTITY (1, 1),
	[PhoneNumber] [nvarchar](100) NULL,
	[Name] [nvarchar](100) NULL,
    [Unit] [nvarchar](100) NULL
    ) ;";
        /// <summary>
        /// Same pattern as the call log key, and likewise it must follow CreateTablePhoneBook.
        /// </summary>
        private static string AddPKPhoneBook = @"ALTER TABLE PhoneBook ADD CONSTRAINT
	    PK_PhoneBook PRIMARY KEY 
	    (
	    ID
	    ) ;";
        /// <summary>
        /// Message table. MessageText allows 4000 characters, the widest column in the schema. The
        /// status column is spelled messageStatus, and every SQL string in this class uses that
        /// same spelling for it.
        /// </summary>
        private static string CreateTableSMSMessage = @"CREATE TABLE [SMSMessage](
    ID int NOT NULL IDENTITY (1, 1),
	[Address] [nvarchar](100) NULL,
	[ReceiveTime] [datetime] NULL,
	[MessageText] [nvarchar](4000) NULL,
	[messageStatus] [int] NULL
    ) ;";
        private static string AddPKSMSMessage = @"ALTER TABLE SMSMessage ADD CONSTRAINT
	    PK_SMSMessage PRIMARY KEY 
	    (
	    ID
	    ) ;";
        /// <summary>
        /// 检查本地保存记录的文件是否存在
        /// </summary>
        /// <returns>存在返回True,不存在返回False</returns>
        public static bool CheckDBFileIsExist()
        {
            bool blReturn = false;

            // Only the file's existence is tested. A file that already exists is reported as ready
            // without being opened and without checking that the three tables are in it.
            if (!File.Exists(SQLCE.DBFilePath))
            {
                // CreateDatabase writes an empty database file at DBFilePath. This call sits
                // outside the try, so if it throws, the exception reaches the caller instead of
                // becoming a false result.
                SqlCeEngine engine = new SqlCeEngine("Data Source =\"" + SQLCE.DBFilePath + "\"");
                engine.CreateDatabase();

                // A connection object separate from the shared conn runs the DDL and is closed at
                // the end, so creating the database never changes the state the data methods rely
                // on.
                SqlCeConnection connection = new SqlCeConnection("Data Source=\"" + SQLCE.DBFilePath + "\"");
                try
                {
                    // The statements run in pairs on one command whose CommandText is swapped each
                    // time, with each CREATE before its ALTER. All six must succeed for the method
                    // to return true.
                    connection.Open();
                    SqlCeCommand cmd = connection.CreateCommand();
                    cmd.CommandText = SQLCE.CreateTableCallLog;
                    cmd.ExecuteNonQuery();
                    cmd.CommandText = SQLCE.AddPKCallLog;
                    cmd.ExecuteNonQuery();

                    cmd.CommandText = SQLCE.CreateTablePhoneBook;
                    cmd.ExecuteNonQuery();
                    cmd.CommandText = SQLCE.AddPKPhoneBook;
                    cmd.ExecuteNonQuery();

                    cmd.CommandText = SQLCE.CreateTableSMSMessage;
                    cmd.ExecuteNonQuery();
                    cmd.CommandText = SQLCE.AddPKSMSMessage;
                    cmd.ExecuteNonQuery();
                    cmd.Dispose();

                    blReturn = true;
                }
                catch (Exception)
                {
                    // A failed statement can leave a file holding only some of the tables. Closing
                    // first releases the file so it can be deleted, and deleting it means the next
                    // call finds no file and rebuilds from scratch. The finally block calls Close
                    // again, which does nothing on a connection that is already closed.
                    connection.Close();
                    File.Delete(SQLCE.DBFilePath);
                    blReturn = false;
                }
                finally
                {
                    connection.Close();
                }
            }
            else
            {
                blReturn = true;
            }
            return blReturn;
        }

        /// <summary>
        /// The single connection used by every data method. Each method tests it for null or Closed
        /// and only then calls OpenConnection, so an open connection is reused across calls until
        /// CloseConnection runs.
        /// </summary>
        private static SqlCeConnection conn;

        /// <summary>
        /// 判断文件连接是否可用
        /// </summary>
        /// <returns>True可用,False不可用</returns>
        public static bool OpenConnection()
        {
            bool blReturn = false;
            try
            {
                // A new connection object replaces conn on every call, whatever conn held before.
                // If Open throws, conn still points at the new, unopened object. The calling
                // method's command then fails when it executes, and that method's own catch
                // supplies its default result.
                conn = new SqlCeConnection("Data Source=\"" + SQLCE.DBFilePath + "\"");
                conn.Open();
                blReturn = true;
            }
            catch (Exception)
            {
                
            }
            return blReturn;
        }


        /// <summary>
        /// Returns false when Close throws, including when conn is still null because no data
        /// method or OpenConnection has run yet; the null dereference is caught. Closing leaves
        /// conn set, so the next data method sees State Closed and reopens through OpenConnection.
        /// </summary>
        public static bool CloseConnection()
        {
            bool blReturn = false;
            try
            {
                conn.Close();
                blReturn = true;
            }
            catch (Exception)
            {
                
            }
            return blReturn;
        }

        /// <summary>
        /// 检查表名是否为已知的表
        /// </summary>
        /// <param name="tableName">表名</param>
        /// <returns></returns>
        private static bool IsKnownTable(string tableName)
        {
            if (tableName == null)
            {
                return false;
            }
            // Guard for the two methods that paste tableName into SQL text. Only the three table
            // names created above pass, compared upper-cased and trimmed. For example, " callLog "
            // becomes CALLLOG and is accepted, while "Contacts" or null is rejected.
            switch (tableName.ToUpper().Trim())
            {
                case "CALLLOG":
                case "PHONEBOOK":
                case "SMSMESSAGE":
                    return true;
            }
            return false;
        }
        
        /// <summary>
        /// 删除指定ID的记录，如果删除成功则返回true,如果失败或异常返回false
        /// </summary>
        /// <param name="tableName">表名</param>
        /// <param name="dbID">要删除的记录ID</param>
        /// <returns></returns>
        public static bool DeleteByID(string tableName, int dbID)
        {
            bool blReturn = false;
            try
            {
                // A table name cannot be sent as a parameter, so it is concatenated into the
                // statement. This check limits it to the three known names before the connection
                // is touched, and returns false for anything else.
                if (!SQLCE.IsKnownTable(tableName))
                {
                    return blReturn;
                }

                // The connection is opened only when it is missing or Closed; a connection in any
                // other state is used as it is.
                if (conn == null || conn.State == System.Data.ConnectionState.Closed)
                {
                    SQLCE.OpenConnection();
                }


                SqlCeCommand cmd = conn.CreateCommand();
                cmd.CommandText = "DELETE FROM " + tableName + " WHERE ID=@ID";
                cmd.Parameters.Add(new SqlCeParameter("@ID", SqlDbType.Int));
                // Prepare runs with the parameter declared but not yet given a value. The value is
                // bound afterwards by name, the same order every parameterized method here
                // follows.
                cmd.Prepare();

                cmd.Parameters["@ID"].Value = dbID;

                // True only if a row was removed. An ID with no row gives zero affected rows and
                // false, the same result an exception produces.
                if (cmd.ExecuteNonQuery() > 0)
                {
                    blReturn = true;
                }

                cmd.Dispose();
            }
            catch (Exception)
            {
                
            }
            return blReturn;
        }

        /// <summary>
        /// 获取指定ID的记录
        /// </summary>
        /// <param name="tableName">表名</param>
        /// <param name="dbID">记录ID</param>
        /// <returns></returns>
        public static object GetObjectByID(string tableName, int dbID)
        {
            // Returns a CallLog, PhoneBook or SMSMessage boxed as object, chosen by tableName, so
            // the caller casts to the type that matches the table it passed. Null means an unknown
            // table, no row with that ID, or a failure while reading.
            object objReturn = null;
            DataTable dt = new DataTable();
            try
            {
                if (!SQLCE.IsKnownTable(tableName))
                {
                    return objReturn;
                }

                if (conn == null || conn.State == System.Data.ConnectionState.Closed)
                {
                    SQLCE.OpenConnection();
                }


                SqlCeCommand cmd = conn.CreateCommand();
                // The same guarded name concatenation as DeleteByID. SELECT * brings back every
                // column that the mappings below read by name.
                cmd.CommandText = "SELECT * FROM " + tableName + " WHERE ID=@ID";
                cmd.Parameters.Add(new SqlCeParameter("@ID", SqlDbType.Int));
                cmd.Prepare();

                cmd.Parameters["@ID"].Value = dbID;

                // Fill leaves an already open connection open, so conn stays usable for the next
                // call.
                SqlCeDataAdapter da = new SqlCeDataAdapter(cmd);
                da.Fill(dt);


                // ID is the primary key, so at most one row comes back and only Rows[0] is mapped.
                if (dt.Rows.Count > 0)
                {
                    // The same upper-cased, trimmed name that IsKnownTable accepted selects the
                    // mapping, so each name that passed the guard reaches one of these three
                    // cases.
                    switch (tableName.ToUpper().Trim())
                    {
                        case "CALLLOG":
                            JALREZA.Phone.CallLog.CallLog objCallLog = new JALREZA.Phone.CallLog.CallLog();
                            objCallLog.DBID = int.Parse(dt.Rows[0]["ID"].ToString());
                            // Values are turned into strings and parsed back; DateTime ToString
                            // and Parse both use the current culture. A NULL column becomes an
                            // empty string, which Parse rejects. objReturn is assigned only after
                            // every field is set, so such a failure yields null rather than a
                            // half-filled object.
                            objCallLog.StartTime = DateTime.Parse(dt.Rows[0]["StartTime"].ToString());
                            objCallLog.EndTime = DateTime.Parse(dt.Rows[0]["EndTime"].ToString());
                            // The int is cast straight to the enum, and a cast does not check the
                            // value. A stored number that is not a defined member is kept as that
                            // raw value.
                            objCallLog.CallType = (CallType)int.Parse(dt.Rows[0]["CallType"].ToString());
                            // Bit columns arrive as bool, whose ToString gives True or False, and
                            // bool.Parse reads those back.
                            objCallLog.OutGoing = bool.Parse(dt.Rows[0]["OutGoing"].ToString());
                            objCallLog.Connected = bool.Parse(dt.Rows[0]["Connected"].ToString());
                            objCallLog.Ended = bool.Parse(dt.Rows[0]["Ended"].ToString());
                            objCallLog.Roaming = bool.Parse(dt.Rows[0]["Roaming"].ToString());
                            objCallLog.CallIDType = (CallerIDType)int.Parse(dt.Rows[0]["CallIDType"].ToString());
                            objCallLog.Number = dt.Rows[0]["Number"].ToString();
                            objCallLog.Name = dt.Rows[0]["Name"].ToString();
                            objCallLog.NameType =  dt.Rows[0]["NameType"].ToString();
                            objCallLog.Note = dt.Rows[0]["Note"].ToString();
                            objCallLog.Readed = bool.Parse(dt.Rows[0]["Readed"].ToString());

                            objReturn = objCallLog;
                            break;
                        case "PHONEBOOK":
                            JALREZA.Phone.PhoneBook.PhoneBook objPhoneBook = new JALREZA.Phone.PhoneBook.PhoneBook();
                            objPhoneBook.DBID = int.Parse(dt.Rows[0]["ID"].ToString());
                            objPhoneBook.Name = dt.Rows[0]["Name"].ToString();
                            objPhoneBook.PhoneNumber = dt.Rows[0]["PhoneNumber"].ToString();
                            objPhoneBook.Unit = dt.Rows[0]["Unit"].ToString();

                            objReturn = objPhoneBook;
                            break;
                        case "SMSMESSAGE":
                            SMSMessage objSMS = new SMSMessage();
                            objSMS.DBID = int.Parse(dt.Rows[0]["ID"].ToString());
                            objSMS.Address = dt.Rows[0]["Address"].ToString();
                            objSMS.MessageStatus = (MessageStatus)int.Parse(dt.Rows[0]["messageStatus"].ToString());
                            objSMS.MessageText = dt.Rows[0]["MessageText"].ToString();
                            objSMS.ReceiveTime = DateTime.Parse(dt.Rows[0]["ReceiveTime"].ToString());

                            objReturn = objSMS;
                            break;
                    }
                }
            }
            catch (Exception)
            {
                
            }
            return objReturn;
        }

        /// <summary>
        /// 查询指定属性的通话记录
        /// </summary>
        /// <param name="callLog">通话记录实体对象</param>
        /// <returns></returns>
        public static List<CallLog.CallLog> GetCallLog(CallLog.CallLog callLog)
        {
            List<CallLog.CallLog> list = new List<CallLog.CallLog>();
            CallLog.CallLog objCallLog;
            DataTable dt = new DataTable();
            try
            {
                if (conn == null || conn.State == System.Data.ConnectionState.Closed)
                {
                    SQLCE.OpenConnection();
                }

                SqlCeCommand cmd = conn.CreateCommand();
                // Matches by equality on all fourteen columns at once, ID included. The probe must
                // therefore carry the stored ID and every other value exactly as stored. Because
                // ID is the primary key, the list holds at most one entry.
                cmd.CommandText = @"SELECT * FROM CallLog WHERE ID=@ID 
                                                            AND StartTime=@StartTime
                                                            AND EndTime=@EndTime
                                                            AND CallType=@CallType
                                                            AND OutGoing=@OutGoing
                                                            AND Connected=@Connected
                                                            AND Ended=@Ended
                                                            AND Roaming=@Roaming
                                                            AND CallIDType=@CallIDType
                                                            AND Number=@Number
                                                            AND Name=@Name
                                                            AND NameType=@NameType
                                                            AND Note=@Note
                                                            AND Readed=@Readed ORDER BY ID";
                cmd.Parameters.Add(new SqlCeParameter("@ID", SqlDbType.Int));
                cmd.Parameters.Add(new SqlCeParameter("@StartTime", SqlDbType.DateTime));
                cmd.Parameters.Add(new SqlCeParameter("@EndTime", SqlDbType.DateTime));
                cmd.Parameters.Add(new SqlCeParameter("@CallType", SqlDbType.Int));
                cmd.Parameters.Add(new SqlCeParameter("@OutGoing", SqlDbType.Bit));
                cmd.Parameters.Add(new SqlCeParameter("@Connected", SqlDbType.Bit));
                cmd.Parameters.Add(new SqlCeParameter("@Ended", SqlDbType.Bit));
                cmd.Parameters.Add(new SqlCeParameter("@Roaming", SqlDbType.Bit));
                cmd.Parameters.Add(new SqlCeParameter("@CallIDType", SqlDbType.Int));
                cmd.Parameters.Add(new SqlCeParameter("@Number", SqlDbType.NVarChar));
                cmd.Parameters.Add(new SqlCeParameter("@Name", SqlDbType.NVarChar));
                cmd.Parameters.Add(new SqlCeParameter("@NameType", SqlDbType.NVarChar));
                cmd.Parameters.Add(new SqlCeParameter("@Note", SqlDbType.NVarChar));
                cmd.Parameters.Add(new SqlCeParameter("@Readed", SqlDbType.Bit));
                cmd.Prepare();

                cmd.Parameters["@ID"].Value = callLog.DBID;
                cmd.Parameters["@StartTime"].Value = callLog.StartTime;
                cmd.Parameters["@EndTime"].Value = callLog.EndTime;
                cmd.Parameters["@CallType"].Value = callLog.CallType;
                cmd.Parameters["@OutGoing"].Value = callLog.OutGoing;
                cmd.Parameters["@Connected"].Value = callLog.Connected;
                cmd.Parameters["@Ended"].Value = callLog.Ended;
                cmd.Parameters["@Roaming"].Value = callLog.Roaming;
                cmd.Parameters["@CallIDType"].Value = callLog.CallIDType;
                cmd.Parameters["@Number"].Value = callLog.Number;
                cmd.Parameters["@Name"].Value = callLog.Name;
                cmd.Parameters["@NameType"].Value = callLog.NameType;
                cmd.Parameters["@Note"].Value = callLog.Note;
                cmd.Parameters["@Readed"].Value = callLog.Readed;

                SqlCeDataAdapter da = new SqlCeDataAdapter(cmd);
                da.Fill(dt);

                if (dt.Rows.Count > 0)
                {
                    // Rows are mapped in ID order. If one row fails to parse, the catch ends the
                    // loop and the rows already added are still returned. A short list can
                    // therefore mean fewer matches or a row that could not be read.
                    foreach (DataRow dr in dt.Rows)
                    {
                        objCallLog = new CallLog.CallLog();
                        objCallLog.DBID = int.Parse(dr["ID"].ToString());
                        objCallLog.StartTime = DateTime.Parse(dr["StartTime"].ToString());
                        objCallLog.EndTime = DateTime.Parse(dr["EndTime"].ToString());
                        objCallLog.CallType = (CallType)int.Parse(dr["CallType"].ToString());
                        objCallLog.OutGoing = bool.Parse(dr["OutGoing"].ToString());
                        objCallLog.Connected = bool.Parse(dr["Connected"].ToString());
                        objCallLog.Ended = bool.Parse(dr["Ended"].ToString());
                        objCallLog.Roaming = bool.Parse(dr["Roaming"].ToString());
                        objCallLog.CallIDType = (CallerIDType)int.Parse(dr["CallIDType"].ToString());
                        objCallLog.Number = dr["Number"].ToString();
                        objCallLog.Name = dr["Name"].ToString();
                        objCallLog.NameType = dr["NameType"].ToString();
                        objCallLog.Note = dr["Note"].ToString();
                        objCallLog.Readed = bool.Parse(dr["Readed"].ToString());

                        list.Add(objCallLog);
                    }
                }
            }
            catch (Exception)
            {

            }
            return list;
        }

        /// <summary>
        /// 获取指定类型的通话记录
        /// </summary>
        /// <param name="calltype">通话类型</param>
        /// <returns></returns>
        public static List<CallLog.CallLog> GetCallLogByCallType(CallType calltype)
        {
            List<CallLog.CallLog> list = new List<CallLog.CallLog>();
            CallLog.CallLog objCallLog;
            DataTable dt = new DataTable();
            try
            {
                if (conn == null || conn.State == System.Data.ConnectionState.Closed)
                {
                    SQLCE.OpenConnection();
                }

                SqlCeCommand cmd = conn.CreateCommand();
                // Every call of one type, lowest ID first. With the identity seed and step of 1,
                // that is the order in which rows were inserted.
                cmd.CommandText = "SELECT * FROM CallLog WHERE CallType=@CallType ORDER BY ID";
                cmd.Parameters.Add(new SqlCeParameter("@CallType", SqlDbType.Int));
                cmd.Prepare();

                cmd.Parameters["@CallType"].Value = calltype;
                SqlCeDataAdapter da = new SqlCeDataAdapter(cmd);
                da.Fill(dt);

                if (dt.Rows.Count > 0)
                {
                    foreach (DataRow dr in dt.Rows)
                    {
                        objCallLog = new CallLog.CallLog();
                        objCallLog.DBID = int.Parse(dr["ID"].ToString());
                        objCallLog.StartTime = DateTime.Parse(dr["StartTime"].ToString());
                        objCallLog.EndTime = DateTime.Parse(dr["EndTime"].ToString());
                        objCallLog.CallType = (CallType)int.Parse(dr["CallType"].ToString());
                        objCallLog.OutGoing = bool.Parse(dr["OutGoing"].ToString());
                        objCallLog.Connected = bool.Parse(dr["Connected"].ToString());
                        objCallLog.Ended = bool.Parse(dr["Ended"].ToString());
                        objCallLog.Roaming = bool.Parse(dr["Roaming"].ToString());
                        objCallLog.CallIDType = (CallerIDType)int.Parse(dr["CallIDType"].ToString());
                        objCallLog.Number = dr["Number"].ToString();
                        objCallLog.Name = dr["Name"].ToString();
                        objCallLog.NameType = dr["NameType"].ToString();
                        objCallLog.Note = dr["Note"].ToString();
                        objCallLog.Readed = bool.Parse(dr["Readed"].ToString());

                        list.Add(objCallLog);
                    }
                }
            }
            catch (Exception)
            {

            }
            return list;
        }

        /// <summary>
        /// 查询指定电话号码的通话记录
        /// </summary>
        /// <param name="number">电话号码</param>
        /// <returns></returns>
        public static List<CallLog.CallLog> GetCallLogByNumber(string number)
        {
            List<CallLog.CallLog> list = new List<CallLog.CallLog>();
            CallLog.CallLog objCallLog;
            DataTable dt = new DataTable();
            try
            {
                if (conn == null || conn.State == System.Data.ConnectionState.Closed)
                {
                    SQLCE.OpenConnection();
                }

                SqlCeCommand cmd = conn.CreateCommand();
                // A whole-string comparison with no wildcard or trimming. A number stored with
                // different spacing or prefix digits is not found.
                cmd.CommandText = "SELECT * FROM CallLog WHERE Number=@Number ORDER BY ID";
                cmd.Parameters.Add(new SqlCeParameter("@Number", SqlDbType.NVarChar));
                cmd.Prepare();

                cmd.Parameters["@Number"].Value = number;
                SqlCeDataAdapter da = new SqlCeDataAdapter(cmd);
                da.Fill(dt);

                if (dt.Rows.Count > 0)
                {
                    foreach (DataRow dr in dt.Rows)
                    {
                        objCallLog = new CallLog.CallLog();
                        objCallLog.DBID = int.Parse(dr["ID"].ToString());
                        objCallLog.StartTime = DateTime.Parse(dr["StartTime"].ToString());
                        objCallLog.EndTime = DateTime.Parse(dr["EndTime"].ToString());
                        objCallLog.CallType = (CallType)int.Parse(dr["CallType"].ToString());
                        objCallLog.OutGoing = bool.Parse(dr["OutGoing"].ToString());
                        objCallLog.Connected = bool.Parse(dr["Connected"].ToString());
                        objCallLog.Ended = bool.Parse(dr["Ended"].ToString());
                        objCallLog.Roaming = bool.Parse(dr["Roaming"].ToString());
                        objCallLog.CallIDType = (CallerIDType)int.Parse(dr["CallIDType"].ToString());
                        objCallLog.Number = dr["Number"].ToString();
                        objCallLog.Name = dr["Name"].ToString();
                        objCallLog.NameType = dr["NameType"].ToString();
                        objCallLog.Note = dr["Note"].ToString();
                        objCallLog.Readed = bool.Parse(dr["Readed"].ToString());

                        list.Add(objCallLog);
                    }
                }
            }
            catch (Exception)
            {

            }
            return list;
        }
        /// <summary>
        /// 查询指定名称的通话记录
        /// </summary>
        /// <param name="name">姓名</param>
        /// <returns></returns>
        public static List<CallLog.CallLog> GetCallLogByName(string name)
        {
            List<CallLog.CallLog> list = new List<CallLog.CallLog>();
            CallLog.CallLog objCallLog;
            DataTable dt = new DataTable();
            try
            {
                if (conn == null || conn.State == System.Data.ConnectionState.Closed)
                {
                    SQLCE.OpenConnection();
                }

                SqlCeCommand cmd = conn.CreateCommand();
                // Reads only the CallLog table, so it finds the name as it was saved with each
                // call, not the current PhoneBook entry for that number.
                cmd.CommandText = "SELECT * FROM CallLog WHERE Name=@Name ORDER BY ID";
                cmd.Parameters.Add(new SqlCeParameter("@Name", SqlDbType.NVarChar));
                cmd.Prepare();

                cmd.Parameters["@Name"].Value = name;
                SqlCeDataAdapter da = new SqlCeDataAdapter(cmd);
                da.Fill(dt);

                if (dt.Rows.Count > 0)
                {
                    foreach (DataRow dr in dt.Rows)
                    {
                        objCallLog = new CallLog.CallLog();
                        objCallLog.DBID = int.Parse(dr["ID"].ToString());
                        objCallLog.StartTime = DateTime.Parse(dr["StartTime"].ToString());
                        objCallLog.EndTime = DateTime.Parse(dr["EndTime"].ToString());
                        objCallLog.CallType = (CallType)int.Parse(dr["CallType"].ToString());
                        objCallLog.OutGoing = bool.Parse(dr["OutGoing"].ToString());
                        objCallLog.Connected = bool.Parse(dr["Connected"].ToString());
                        objCallLog.Ended = bool.Parse(dr["Ended"].ToString());
                        objCallLog.Roaming = bool.Parse(dr["Roaming"].ToString());
                        objCallLog.CallIDType = (CallerIDType)int.Parse(dr["CallIDType"].ToString());
                        objCallLog.Number = dr["Number"].ToString();
                        objCallLog.Name = dr["Name"].ToString();
                        objCallLog.NameType = dr["NameType"].ToString();
                        objCallLog.Note = dr["Note"].ToString();
                        objCallLog.Readed = bool.Parse(dr["Readed"].ToString());

                        list.Add(objCallLog);
                    }
                }
            }
            catch (Exception)
            {

            }
            return list;
        }

        /// <summary>
        /// 更新通话记录
        /// </summary>
        /// <param name="callLog">通话记录实体对象</param>
        /// <returns></returns>
        public static bool UpDateCallLog(CallLog.CallLog callLog)
        {
            bool blReturn = false;
            try
            {
                if (conn == null || conn.State == System.Data.ConnectionState.Closed)
                {
                    SQLCE.OpenConnection();
                }

                SqlCeCommand cmd = conn.CreateCommand();
                // Rewrites every column except ID on the row whose ID equals callLog.DBID. The
                // entity must be fully populated, because any property left at its default
                // overwrites the stored value.
                cmd.CommandText = @"UPDATE CallLog SET 
           StartTime=@StartTime
           ,EndTime=@EndTime
           ,CallType=@CallType
           ,OutGoing=@OutGoing
           ,Connected=@Connected
           ,Ended=@Ended
           ,Roaming=@Roaming
           ,CallIDType=@CallIDType
           ,Number=@Number
           ,Name=@Name
           ,NameType=@NameType
           ,Note=@Note
           ,Readed=@Readed
            WHERE ID=@ID";
                cmd.Parameters.Add(new SqlCeParameter("@StartTime", SqlDbType.DateTime));
                cmd.Parameters.Add(new SqlCeParameter("@EndTime", SqlDbType.DateTime));
                cmd.Parameters.Add(new SqlCeParameter("@CallType", SqlDbType.Int));
                cmd.Parameters.Add(new SqlCeParameter("@OutGoing", SqlDbType.Bit));
                cmd.Parameters.Add(new SqlCeParameter("@Connected", SqlDbType.Bit));
                cmd.Parameters.Add(new SqlCeParameter("@Ended", SqlDbType.Bit));
                cmd.Parameters.Add(new SqlCeParameter("@Roaming", SqlDbType.Bit));
                cmd.Parameters.Add(new SqlCeParameter("@CallIDType", SqlDbType.Int));
                cmd.Parameters.Add(new SqlCeParameter("@Number", SqlDbType.NVarChar));
                cmd.Parameters.Add(new SqlCeParameter("@Name", SqlDbType.NVarChar));
                cmd.Parameters.Add(new SqlCeParameter("@NameType", SqlDbType.NVarChar));
                cmd.Parameters.Add(new SqlCeParameter("@Note", SqlDbType.NVarChar));
                cmd.Parameters.Add(new SqlCeParameter("@Readed", SqlDbType.Bit));
                cmd.Parameters.Add(new SqlCeParameter("@ID", SqlDbType.Int));
                cmd.Prepare();

                cmd.Parameters["@StartTime"].Value = callLog.StartTime;
                cmd.Parameters["@EndTime"].Value = callLog.EndTime;
                // Enums are stored as their int values so they round-trip through the (CallType)
                // and (CallerIDType) int.Parse casts in the readers.
                cmd.Parameters["@CallType"].Value = (int)callLog.CallType;
                cmd.Parameters["@OutGoing"].Value = callLog.OutGoing;
                cmd.Parameters["@Connected"].Value = callLog.Connected;
                cmd.Parameters["@Ended"].Value = callLog.Ended;
                cmd.Parameters["@Roaming"].Value = callLog.Roaming;
                cmd.Parameters["@CallIDType"].Value = (int)callLog.CallIDType;
                cmd.Parameters["@Number"].Value = callLog.Number;
                cmd.Parameters["@Name"].Value = callLog.Name;
                cmd.Parameters["@NameType"].Value = callLog.NameType;
                cmd.Parameters["@Note"].Value = callLog.Note;
                cmd.Parameters["@Readed"].Value = callLog.Readed;
                cmd.Parameters["@ID"].Value = callLog.DBID;

                // The affected-row count is not checked. A DBID with no matching row still yields
                // true; only an exception gives false.
                cmd.ExecuteNonQuery();
                cmd.Dispose();
                blReturn = true;
            }
            catch (Exception)
            {

            }
            return blReturn;
        }

        /// <summary>
        /// 插入通话记录
        /// </summary>
        /// <param name="callLog">通话记录实体对象</param>
        /// <returns></returns>
        public static bool InsertCallLog(CallLog.CallLog callLog)
        {
            bool blReturn = false;
            try
            {
                if (conn == null || conn.State == System.Data.ConnectionState.Closed)
                {
                    SQLCE.OpenConnection();
                }

                SqlCeCommand cmd = conn.CreateCommand();
                // ID is left out so the identity column assigns it. The new value is read back
                // below into callLog.DBID, which is how a caller gets the key for UpDateCallLog or
                // DeleteByID.
                cmd.CommandText = @"INSERT INTO [CallLog]
           ([StartTime]
           ,[EndTime]
           ,[CallType]
           ,[OutGoing]
           ,[Connected]
           ,[Ended]
           ,[Roaming]
           ,[CallIDType]
           ,[Number]
           ,[Name]
           ,[NameType]
           ,[Note]
           ,[Readed])
     VALUES
           (@StartTime
           ,@EndTime
           ,@CallType
           ,@OutGoing
           ,@Connected
           ,@Ended
           ,@Roaming
           ,@CallIDType
           ,@Number
           ,@Name
           ,@NameType
           ,@Note
           ,@Readed)";
                cmd.Parameters.Add(new SqlCeParameter("@StartTime", SqlDbType.DateTime));
                cmd.Parameters.Add(new SqlCeParameter("@EndTime", SqlDbType.DateTime));
                cmd.Parameters.Add(new SqlCeParameter("@CallType", SqlDbType.Int));
                cmd.Parameters.Add(new SqlCeParameter("@OutGoing", SqlDbType.Bit));
                cmd.Parameters.Add(new SqlCeParameter("@Connected", SqlDbType.Bit));
                cmd.Parameters.Add(new SqlCeParameter("@Ended", SqlDbType.Bit));
                cmd.Parameters.Add(new SqlCeParameter("@Roaming", SqlDbType.Bit));
                cmd.Parameters.Add(new SqlCeParameter("@CallIDType", SqlDbType.Int));
                cmd.Parameters.Add(new SqlCeParameter("@Number", SqlDbType.NVarChar));
                cmd.Parameters.Add(new SqlCeParameter("@Name", SqlDbType.NVarChar));
                cmd.Parameters.Add(new SqlCeParameter("@NameType", SqlDbType.NVarChar));
                cmd.Parameters.Add(new SqlCeParameter("@Note", SqlDbType.NVarChar));
                cmd.Parameters.Add(new SqlCeParameter("@Readed", SqlDbType.Bit));
                cmd.Prepare();

                cmd.Parameters["@StartTime"].Value = callLog.StartTime;
                cmd.Parameters["@EndTime"].Value = callLog.EndTime;
                cmd.Parameters["@CallType"].Value = (int)callLog.CallType;
                cmd.Parameters["@OutGoing"].Value = callLog.OutGoing;
                cmd.Parameters["@Connected"].Value = callLog.Connected;
                cmd.Parameters["@Ended"].Value = callLog.Ended;
                cmd.Parameters["@Roaming"].Value = callLog.Roaming;
                cmd.Parameters["@CallIDType"].Value = (int)callLog.CallIDType;
                cmd.Parameters["@Number"].Value = callLog.Number;
                cmd.Parameters["@Name"].Value = callLog.Name;
                cmd.Parameters["@NameType"].Value = callLog.NameType;
                cmd.Parameters["@Note"].Value = callLog.Note;
                cmd.Parameters["@Readed"].Value = callLog.Readed;

                cmd.ExecuteNonQuery();

                // Reuses the same command on the shared connection. @@IDENTITY reports the last
                // identity value generated on that connection, so it has to run right after the
                // INSERT, before another insert uses conn. The loop reads the single row it
                // returns.
                cmd.CommandText = @"SELECT @@IDENTITY";
                cmd.Prepare();
                SqlCeDataReader dr = cmd.ExecuteReader();
                while (dr.Read())
                {
                    callLog.DBID = int.Parse(dr[0].ToString());
                }
                dr.Close();
                cmd.Dispose();

                // True is set only after both the insert and the identity read succeed. If the
                // insert works but the read throws, the row stays stored, DBID is unchanged and
                // the method returns false.
                blReturn = true;
            }
            catch (Exception)
            {

            }
            return blReturn;
        }

        /// <summary>
        /// 查询联系人
        /// </summary>
        /// <param name="phoneBook">条件</param>
        /// <returns></returns>
        public static List<PhoneBook.PhoneBook> GetPhoneBook(PhoneBook.PhoneBook phoneBook)
        {
            List<PhoneBook.PhoneBook> list = new List<PhoneBook.PhoneBook>();
            PhoneBook.PhoneBook objPhoneBook;
            DataTable dt = new DataTable();
            try
            {
                if (conn == null || conn.State == System.Data.ConnectionState.Closed)
                {
                    SQLCE.OpenConnection();
                }

                SqlCeCommand cmd = conn.CreateCommand();
                // A row matches when any one column equals the probe's value, not all of them. For
                // example, a probe with DBID 7 and Name N returns row 7 plus every row named N, in
                // ID order. The probe's PhoneNumber and Unit take part as well, so each of them
                // widens the result too.
                cmd.CommandText = @"SELECT * FROM PhoneBook WHERE ID=@ID 
                                                            OR PhoneNumber=@PhoneNumber
                                                            OR Name=@Name
                                                            OR Unit=@Unit ORDER BY ID";
                cmd.Parameters.Add(new SqlCeParameter("@ID", SqlDbType.Int));
                cmd.Parameters.Add(new SqlCeParameter("@PhoneNumber", SqlDbType.NVarChar));
                cmd.Parameters.Add(new SqlCeParameter("@Name", SqlDbType.NVarChar));
                cmd.Parameters.Add(new SqlCeParameter("@Unit", SqlDbType.NVarChar));
                cmd.Prepare();

                cmd.Parameters["@ID"].Value = phoneBook.DBID;
                cmd.Parameters["@PhoneNumber"].Value = phoneBook.PhoneNumber;
                cmd.Parameters["@Name"].Value = phoneBook.Name;
                cmd.Parameters["@Unit"].Value = phoneBook.Unit;

                SqlCeDataAdapter da = new SqlCeDataAdapter(cmd);
                da.Fill(dt);

                if (dt.Rows.Count > 0)
                {
                    foreach (DataRow dr in dt.Rows)
                    {
                        objPhoneBook = new PhoneBook.PhoneBook();
                        objPhoneBook.DBID = int.Parse(dr["ID"].ToString());
                        objPhoneBook.PhoneNumber = dr["PhoneNumber"].ToString();
                        objPhoneBook.Name = dr["Name"].ToString();
                        objPhoneBook.Unit = dr["Unit"].ToString();

                        list.Add(objPhoneBook);
                    }
                }
            }
            catch (Exception)
            {

            }
            return list;
        }

        /// <summary>
        /// 按电话号码查询
        /// </summary>
        /// <param name="phoneNumber">电话号码</param>
        /// <returns></returns>
        public static List<PhoneBook.PhoneBook> GetPhoneBookByPhoneNumber(string phoneNumber)
        {
            List<PhoneBook.PhoneBook> list = new List<PhoneBook.PhoneBook>();
            PhoneBook.PhoneBook objPhoneBook;
            DataTable dt = new DataTable();
            try
            {
                if (conn == null || conn.State == System.Data.ConnectionState.Closed)
                {
                    SQLCE.OpenConnection();
                }

                SqlCeCommand cmd = conn.CreateCommand();
                // An exact match on the stored string as the insert wrote it. Nothing in the
                // schema makes PhoneNumber unique, so several contacts can come back.
                cmd.CommandText = @"SELECT * FROM PhoneBook WHERE PhoneNumber=@PhoneNumber ORDER BY ID";
                cmd.Parameters.Add(new SqlCeParameter("@PhoneNumber", SqlDbType.NVarChar));
                cmd.Prepare();

                cmd.Parameters["@PhoneNumber"].Value = phoneNumber;
                SqlCeDataAdapter da = new SqlCeDataAdapter(cmd);
                da.Fill(dt);

                if (dt.Rows.Count > 0)
                {
                    foreach (DataRow dr in dt.Rows)
                    {
                        objPhoneBook = new PhoneBook.PhoneBook();
                        objPhoneBook.DBID = int.Parse(dr["ID"].ToString());
                        objPhoneBook.PhoneNumber = dr["PhoneNumber"].ToString();
                        objPhoneBook.Name = dr["Name"].ToString();
                        objPhoneBook.Unit = dr["Unit"].ToString();

                        list.Add(objPhoneBook);
                    }
                }
            }
            catch (Exception)
            {
                
            }
            return list;
        }
        /// <summary>
        /// 按姓名查询
        /// </summary>
        /// <param name="name">姓名</param>
        /// <returns></returns>
        public static List<PhoneBook.PhoneBook> GetPhoneBookByName(string name)
        {
            List<PhoneBook.PhoneBook> list = new List<PhoneBook.PhoneBook>();
            PhoneBook.PhoneBook objPhoneBook;
            DataTable dt = new DataTable();
            try
            {
                if (conn == null || conn.State == System.Data.ConnectionState.Closed)
                {
                    SQLCE.OpenConnection();
                }

                SqlCeCommand cmd = conn.CreateCommand();
                // Name is not unique in the schema either. Every contact with that exact name is
                // returned, lowest ID first.
                cmd.CommandText = @"SELECT * FROM PhoneBook WHERE Name=@Name ORDER BY ID";
                cmd.Parameters.Add(new SqlCeParameter("@Name", SqlDbType.NVarChar));
                cmd.Prepare();

                cmd.Parameters["@Name"].Value = name;
                SqlCeDataAdapter da = new SqlCeDataAdapter(cmd);
                da.Fill(dt);

                if (dt.Rows.Count > 0)
                {
                    foreach (DataRow dr in dt.Rows)
                    {
                        objPhoneBook = new PhoneBook.PhoneBook();
                        objPhoneBook.DBID = int.Parse(dr["ID"].ToString());
                        objPhoneBook.PhoneNumber = dr["PhoneNumber"].ToString();
                        objPhoneBook.Name = dr["Name"].ToString();
                        objPhoneBook.Unit = dr["Unit"].ToString();

                        list.Add(objPhoneBook);
                    }
                }
            }
            catch (Exception)
            {
                
            }
            return list;
        }

        /// <summary>
        /// 按单位名称查询
        /// </summary>
        /// <param name="unit">单位名称</param>
        /// <returns></returns>
        public static List<PhoneBook.PhoneBook> GetPhoneBookByUnit(string unit)
        {
            List<PhoneBook.PhoneBook> list = new List<PhoneBook.PhoneBook>();
            PhoneBook.PhoneBook objPhoneBook;
            DataTable dt = new DataTable();
            try
            {
                if (conn == null || conn.State == System.Data.ConnectionState.Closed)
                {
                    SQLCE.OpenConnection();
                }

                SqlCeCommand cmd = conn.CreateCommand();
                // Finds all contacts whose Unit equals the given text, with no wildcard, ordered
                // by ID.
                cmd.CommandText = @"SELECT * FROM PhoneBook WHERE Unit=@Unit ORDER BY ID";
                cmd.Parameters.Add(new SqlCeParameter("@Unit", SqlDbType.NVarChar));
                cmd.Prepare();

                cmd.Parameters["@Unit"].Value = unit;
                SqlCeDataAdapter da = new SqlCeDataAdapter(cmd);
                da.Fill(dt);

                if (dt.Rows.Count > 0)
                {
                    foreach (DataRow dr in dt.Rows)
                    {
                        objPhoneBook = new PhoneBook.PhoneBook();
                        objPhoneBook.DBID = int.Parse(dr["ID"].ToString());
                        objPhoneBook.PhoneNumber = dr["PhoneNumber"].ToString();
                        objPhoneBook.Name = dr["Name"].ToString();
                        objPhoneBook.Unit = dr["Unit"].ToString();

                        list.Add(objPhoneBook);
                    }
                }
            }
            catch (Exception)
            {
                
            }
            return list;
        }

        /// <summary>
        /// 更新联系人详细资料
        /// </summary>
        /// <param name="pb">条件</param>
        /// <returns></returns>
        public static bool UpDatePhoneBook(PhoneBook.PhoneBook pb)
        {
            bool blReturn = false;
            try
            {
                if (conn == null || conn.State == System.Data.ConnectionState.Closed)
                {
                    SQLCE.OpenConnection();
                }

                SqlCeCommand cmd = conn.CreateCommand();
                // All three text columns are overwritten from pb, keyed on pb.DBID. Unlike the
                // call log update, the result is true only when a row with that ID was changed, so
                // false covers both a missing ID and an exception.
                cmd.CommandText = @"UPDATE PhoneBook SET PhoneNumber=@PhoneNumber,Name=@Name,Unit=@Unit WHERE ID=@ID";
                cmd.Parameters.Add(new SqlCeParameter("@PhoneNumber", SqlDbType.NVarChar));
                cmd.Parameters.Add(new SqlCeParameter("@Name", SqlDbType.NVarChar));
                cmd.Parameters.Add(new SqlCeParameter("@Unit", SqlDbType.NVarChar));
                cmd.Parameters.Add(new SqlCeParameter("@ID", SqlDbType.Int));
                cmd.Prepare();

                cmd.Parameters["@PhoneNumber"].Value = pb.PhoneNumber;
                cmd.Parameters["@Name"].Value = pb.Name;
                cmd.Parameters["@Unit"].Value = pb.Unit;
                cmd.Parameters["@ID"].Value = pb.DBID;


                if (cmd.ExecuteNonQuery() > 0)
                {
                    blReturn = true;
                }

            }
            catch (Exception)
            {
                
            }
            return blReturn;
        }

        /// <summary>
        /// 加入通讯录
        /// </summary>
        /// <param name="phoneBook">通讯录实体对象</param>
        /// <returns></returns>
        public static bool InsertPhoneBook(PhoneBook.PhoneBook phoneBook)
        {
            bool blReturn = false;
            try
            {
                if (conn == null || conn.State == System.Data.ConnectionState.Closed)
                {
                    SQLCE.OpenConnection();
                }

                SqlCeCommand cmd = conn.CreateCommand();
                cmd.CommandText = "INSERT INTO PhoneBook(PhoneNumber,Name,Unit) VALUES(@PhoneNumber,@Name,@Unit)";
                cmd.Parameters.Add(new SqlCeParameter("@PhoneNumber", SqlDbType.NVarChar));
                cmd.Parameters.Add(new SqlCeParameter("@Name", SqlDbType.NVarChar));
                cmd.Parameters.Add(new SqlCeParameter("@Unit", SqlDbType.NVarChar));
                cmd.Prepare();

                cmd.Parameters["@PhoneNumber"].Value = phoneBook.PhoneNumber;
                cmd.Parameters["@Name"].Value = phoneBook.Name;
                cmd.Parameters["@Unit"].Value = phoneBook.Unit;


                // The return value is decided by the insert alone. Once a row is added, blReturn
                // is true even if the identity read that follows throws and phoneBook.DBID is left
                // unset.
                if (cmd.ExecuteNonQuery() > 0)
                {
                    blReturn = true;
                }

                // Runs on the same shared connection right after the insert, so @@IDENTITY gives
                // the key just generated for this contact.
                cmd.CommandText = @"SELECT @@IDENTITY";
                cmd.Prepare();
                SqlCeDataReader dr = cmd.ExecuteReader();
                while (dr.Read())
                {
                    phoneBook.DBID = int.Parse(dr[0].ToString());
                }
                dr.Close();
                cmd.Dispose();

            }
            catch (Exception)
            {

            }
            return blReturn;
        }

        /// <summary>
        /// 查询短信记录
        /// </summary>
        /// <param name="smsMessage">条件</param>
        /// <returns></returns>
        public static List<JALREZA.Phone.SMS.SMSMessage> GetSMSMessage(SMSMessage smsMessage)
        {
            List<JALREZA.Phone.SMS.SMSMessage> list = new List<SMSMessage>();
            SMSMessage objSMSMessage;
            DataTable dt = new DataTable();
            try
            {
                if (conn == null || conn.State == System.Data.ConnectionState.Closed)
                {
                    SQLCE.OpenConnection();
                }

                SqlCeCommand cmd = conn.CreateCommand();
                // Like GetPhoneBook, the five conditions are joined with OR. A row is returned
                // when its ID, address, receive time, text or status equals the probe's value. The
                // status is always bound, so every message whose status equals the probe's comes
                // back, whatever the other fields hold.
                cmd.CommandText = @"SELECT * FROM SMSMessage WHERE ID=@ID 
                                                            OR Address=@Address
                                                            OR ReceiveTime=@ReceiveTime
                                                            OR MessageText=@MessageText
                                                            OR messageStatus=@messageStatus ORDER BY ID";
                cmd.Parameters.Add(new SqlCeParameter("@ID", SqlDbType.Int));
                cmd.Parameters.Add(new SqlCeParameter("@Address", SqlDbType.NVarChar));
                cmd.Parameters.Add(new SqlCeParameter("@ReceiveTime", SqlDbType.DateTime));
                cmd.Parameters.Add(new SqlCeParameter("@MessageText", SqlDbType.NVarChar));
                cmd.Parameters.Add(new SqlCeParameter("@messageStatus", SqlDbType.Int));
                cmd.Prepare();

                cmd.Parameters["@ID"].Value = smsMessage.DBID;
                cmd.Parameters["@Address"].Value = smsMessage.Address;
                cmd.Parameters["@ReceiveTime"].Value = smsMessage.ReceiveTime;
                cmd.Parameters["@MessageText"].Value = smsMessage.MessageText;
                cmd.Parameters["@messageStatus"].Value = (int)smsMessage.MessageStatus;

                SqlCeDataAdapter da = new SqlCeDataAdapter(cmd);
                da.Fill(dt);

                if (dt.Rows.Count > 0)
                {
                    foreach (DataRow dr in dt.Rows)
                    {
                        objSMSMessage = new JALREZA.Phone.SMS.SMSMessage();
                        objSMSMessage.DBID = int.Parse(dr["ID"].ToString());
                        objSMSMessage.Address = dr["Address"].ToString();
                        // ReceiveTime is printed with the current culture and parsed back. A NULL
                        // time fails here, which ends the loop and leaves the rows read so far in
                        // the list.
                        objSMSMessage.ReceiveTime = DateTime.Parse(dr["ReceiveTime"].ToString());
                        objSMSMessage.MessageText = dr["MessageText"].ToString();
                        objSMSMessage.MessageStatus = (MessageStatus)int.Parse(dr["messageStatus"].ToString());

                        list.Add(objSMSMessage);
                    }
                }
            }
            catch (Exception)
            {
               
            }
            return list;
        }

        /// <summary>
        /// 按发送或者接受地址查询
        /// </summary>
        /// <param name="address">发送或者接受地址</param>
        /// <returns></returns>
        public static List<JALREZA.Phone.SMS.SMSMessage> GetSMSMessageByAddress(string address)
        {
            List<JALREZA.Phone.SMS.SMSMessage> list = new List<SMSMessage>();
            SMSMessage objSMSMessage;
            DataTable dt = new DataTable();
            try
            {
                if (conn == null || conn.State == System.Data.ConnectionState.Closed)
                {
                    SQLCE.OpenConnection();
                }

                SqlCeCommand cmd = conn.CreateCommand();
                // An exact match on Address, ordered by ID, with no wildcard or trimming.
                cmd.CommandText = @"SELECT * FROM SMSMessage WHERE Address=@Address ORDER BY ID";
                cmd.Parameters.Add(new SqlCeParameter("@Address", SqlDbType.NVarChar));
                cmd.Prepare();

                cmd.Parameters["@Address"].Value = address;
                SqlCeDataAdapter da = new SqlCeDataAdapter(cmd);
                da.Fill(dt);

                if (dt.Rows.Count > 0)
                {
                    foreach (DataRow dr in dt.Rows)
                    {
                        objSMSMessage = new JALREZA.Phone.SMS.SMSMessage();
                        objSMSMessage.DBID = int.Parse(dr["ID"].ToString());
                        objSMSMessage.Address = dr["Address"].ToString();
                        objSMSMessage.ReceiveTime = DateTime.Parse(dr["ReceiveTime"].ToString());
                        objSMSMessage.MessageText = dr["MessageText"].ToString();
                        objSMSMessage.MessageStatus = (MessageStatus)int.Parse(dr["messageStatus"].ToString());

                        list.Add(objSMSMessage);
                    }
                }
            }
            catch (Exception)
            {
                
            }
            return list;
        }

        /// <summary>
        /// 按短信内容查询
        /// </summary>
        /// <param name="messageText">短信内容</param>
        /// <returns></returns>
        public static List<JALREZA.Phone.SMS.SMSMessage> GetSMSMessageByMessageText(String messageText)
        {
            List<JALREZA.Phone.SMS.SMSMessage> list = new List<SMSMessage>();
            SMSMessage objSMSMessage;
            DataTable dt = new DataTable();
            try
            {
                if (conn == null || conn.State == System.Data.ConnectionState.Closed)
                {
                    SQLCE.OpenConnection();
                }

                SqlCeCommand cmd = conn.CreateCommand();
                // Compares the whole stored text, not a substring, so only messages identical to
                // messageText are returned.
                cmd.CommandText = @"SELECT * FROM SMSMessage WHERE MessageText=@MessageText ORDER BY ID";
                cmd.Parameters.Add(new SqlCeParameter("@MessageText", SqlDbType.NVarChar));
                cmd.Prepare();

                cmd.Parameters["@MessageText"].Value = messageText;
                SqlCeDataAdapter da = new SqlCeDataAdapter(cmd);
                da.Fill(dt);

                if (dt.Rows.Count > 0)
                {
                    foreach (DataRow dr in dt.Rows)
                    {
                        objSMSMessage = new JALREZA.Phone.SMS.SMSMessage();
                        objSMSMessage.DBID = int.Parse(dr["ID"].ToString());
                        objSMSMessage.Address = dr["Address"].ToString();
                        objSMSMessage.ReceiveTime = DateTime.Parse(dr["ReceiveTime"].ToString());
                        objSMSMessage.MessageText = dr["MessageText"].ToString();
                        objSMSMessage.MessageStatus = (MessageStatus)int.Parse(dr["messageStatus"].ToString());

                        list.Add(objSMSMessage);
                    }
                }
            }
            catch (Exception)
            {
                
            }
            return list;
        }

        /// <summary>
        /// 按短信状态查询
        /// </summary>
        /// <param name="messageStatus">短信状态</param>
        /// <returns></returns>
        public static List<JALREZA.Phone.SMS.SMSMessage> GetSMSMessageByMessageStatus(MessageStatus messageStatus)
        {
            List<JALREZA.Phone.SMS.SMSMessage> list = new List<SMSMessage>();
            SMSMessage objSMSMessage;
            DataTable dt = new DataTable();
            try
            {
                if (conn == null || conn.State == System.Data.ConnectionState.Closed)
                {
                    SQLCE.OpenConnection();
                }

                SqlCeCommand cmd = conn.CreateCommand();
                // Unlike GetSMSMessageCount, MessageStatus.All gets no special case here. It
                // matches only rows whose stored status equals the int value of All.
                cmd.CommandText = @"SELECT * FROM SMSMessage WHERE messageStatus=@messageStatus ORDER BY ID";
                cmd.Parameters.Add(new SqlCeParameter("@messageStatus", SqlDbType.Int));
                cmd.Prepare();
                cmd.Parameters["@messageStatus"].Value = (int)messageStatus;
                SqlCeDataAdapter da = new SqlCeDataAdapter(cmd);
                da.Fill(dt);

                if (dt.Rows.Count > 0)
                {
                    foreach (DataRow dr in dt.Rows)
                    {
                        objSMSMessage = new JALREZA.Phone.SMS.SMSMessage();
                        objSMSMessage.DBID = int.Parse(dr["ID"].ToString());
                        objSMSMessage.Address = dr["Address"].ToString();
                        objSMSMessage.ReceiveTime = DateTime.Parse(dr["ReceiveTime"].ToString());
                        objSMSMessage.MessageText = dr["MessageText"].ToString();
                        objSMSMessage.MessageStatus = (MessageStatus)int.Parse(dr["messageStatus"].ToString());

                        list.Add(objSMSMessage);
                    }
                }
            }
            catch (Exception)
            {
               
            }
            return list;
        }

        /// <summary>
        /// 更改短信记录
        /// </summary>
        /// <param name="sms">短信实体对象</param>
        /// <returns></returns>
        public static bool UpDateSMSMessage(SMSMessage sms)
        {
            bool blReturn = false;
            try
            {
                if (conn == null || conn.State == System.Data.ConnectionState.Closed)
                {
                    SQLCE.OpenConnection();
                }

                SqlCeCommand cmd = conn.CreateCommand();
                // Overwrites address, time, text and status for sms.DBID. Returns true only if a
                // row with that ID existed and was changed.
                cmd.CommandText = @"UPDATE SMSMessage SET Address=@Address,ReceiveTime=@ReceiveTime,MessageText=@MessageText,messageStatus=@messageStatus WHERE ID=@ID";
                cmd.Parameters.Add(new SqlCeParameter("@Address", SqlDbType.NVarChar));
                cmd.Parameters.Add(new SqlCeParameter("@ReceiveTime", SqlDbType.DateTime));
                cmd.Parameters.Add(new SqlCeParameter("@MessageText", SqlDbType.NVarChar));
                cmd.Parameters.Add(new SqlCeParameter("@messageStatus", SqlDbType.Int));
                cmd.Parameters.Add(new SqlCeParameter("@ID", SqlDbType.Int));
                cmd.Prepare();

                cmd.Parameters["@Address"].Value = sms.Address;
                cmd.Parameters["@ReceiveTime"].Value = sms.ReceiveTime;
                cmd.Parameters["@MessageText"].Value = sms.MessageText;
                cmd.Parameters["@messageStatus"].Value = (int)sms.MessageStatus;
                cmd.Parameters["@ID"].Value = sms.DBID;


                if (cmd.ExecuteNonQuery() > 0)
                {
                    blReturn = true;
                }

            }
            catch (Exception)
            {
                
            }
            return blReturn;
        }

        /// <summary>
        /// 保存短信记录
        /// </summary>
        /// <param name="smsMessage">短信实体对象</param>
        /// <returns></returns>
        public static bool InsertSMSMessage(SMSMessage smsMessage)
        {
            bool blReturn = false;
            try
            {
                if (conn == null || conn.State == System.Data.ConnectionState.Closed)
                {
                    SQLCE.OpenConnection();
                }

                SqlCeCommand cmd = conn.CreateCommand();
                cmd.CommandText = "INSERT INTO SMSMessage(Address,ReceiveTime,MessageText,messageStatus) VALUES(@Address,@ReceiveTime,@MessageText,@messageStatus)";
                cmd.Parameters.Add(new SqlCeParameter("@Address", SqlDbType.NVarChar));
                cmd.Parameters.Add(new SqlCeParameter("@ReceiveTime", SqlDbType.DateTime));
                cmd.Parameters.Add(new SqlCeParameter("@MessageText", SqlDbType.NVarChar));
                cmd.Parameters.Add(new SqlCeParameter("@messageStatus", SqlDbType.Int));
                cmd.Prepare();

                cmd.Parameters["@Address"].Value = smsMessage.Address;
                cmd.Parameters["@ReceiveTime"].Value = smsMessage.ReceiveTime;
                cmd.Parameters["@MessageText"].Value = smsMessage.MessageText;
                cmd.Parameters["@messageStatus"].Value = (int)smsMessage.MessageStatus;

                // As in InsertPhoneBook, true depends only on the insert. The identity read that
                // follows fills smsMessage.DBID and can fail without changing the result.
                if (cmd.ExecuteNonQuery() > 0)
                {
                    blReturn = true;
                }

                cmd.CommandText = @"SELECT @@IDENTITY";
                cmd.Prepare();
                SqlCeDataReader dr = cmd.ExecuteReader();
                while (dr.Read())
                {
                    smsMessage.DBID = int.Parse(dr[0].ToString());
                }
                dr.Close();
                cmd.Dispose();

            }
            catch (Exception)
            {

            }
            return blReturn;
        }

        /// <summary>
        /// 获取通话记录总数并返回通话记录集
        /// </summary>
        /// <param name="dt">记录DataTable</param>
        /// <returns></returns>
        public static int GetCallLogCount(ref DataTable dt)
        {
            int intReturn = 0;
            // dt is replaced before the try, so even when the query fails the caller gets a new
            // table rather than its old one, along with a count of 0.
            dt = new DataTable();
            try
            {
                if (conn == null || conn.State == System.Data.ConnectionState.Closed)
                {
                    SQLCE.OpenConnection();
                }

                SqlCeCommand cmd = conn.CreateCommand();
                // Counts by fetching every ID rather than COUNT(*), so dt also holds the ordered
                // keys. For example, rows with IDs 1, 4 and 9 give a count of 3 and dt rows 1, 4
                // and 9, which can be passed to GetObjectByID one at a time.
                cmd.CommandText = "SELECT ID FROM CallLog ORDER BY ID";
                SqlCeDataAdapter da = new SqlCeDataAdapter(cmd);
                da.Fill(dt);
                intReturn = dt.Rows.Count;
            }
            catch (Exception)
            {
                
            }
            return intReturn;
        }

        /// <summary>
        /// 按通话类型获取通话记录总数并返回通话记录集
        /// </summary>
        /// <param name="callType">通话类型</param>
        /// <param name="dt">通话记录DataTable</param>
        /// <returns></returns>
        public static int GetCallLogCount(CallType callType, ref DataTable dt)
        {
            int intReturn = 0;
            dt = new DataTable();
            try
            {
                if (conn == null || conn.State == System.Data.ConnectionState.Closed)
                {
                    SQLCE.OpenConnection();
                }

                SqlCeCommand cmd = conn.CreateCommand();
                // The enum's int value is concatenated into the SQL text rather than bound, and an
                // int renders as a plain number. For a type whose value is 2, the statement reads
                // WHERE CallType=2 ORDER BY ID.
                cmd.CommandText = "SELECT ID FROM CallLog WHERE CallType=" + (int)callType + " ORDER BY ID";
                SqlCeDataAdapter da = new SqlCeDataAdapter(cmd);
                da.Fill(dt);
                intReturn = dt.Rows.Count;
            }
            catch (Exception)
            {
                
            }
            return intReturn;
        }


        /// <summary>
        /// 获取联系人数量
        /// </summary>
        /// <param name="dt">联系人datatable</param>
        /// <returns></returns>
        public static int GetPhoneBookCount(ref DataTable dt)
        {
            int intReturn = 0;
            dt = new DataTable();
            try
            {
                if (conn == null || conn.State == System.Data.ConnectionState.Closed)
                {
                    SQLCE.OpenConnection();
                }

                SqlCeCommand cmd = conn.CreateCommand();
                // Same ID-list approach as GetCallLogCount, covering every contact.
                cmd.CommandText = "SELECT ID FROM PhoneBook ORDER BY ID";
                SqlCeDataAdapter da = new SqlCeDataAdapter(cmd);
                da.Fill(dt);
                intReturn = dt.Rows.Count;
            }
            catch (Exception)
            {
                
            }
            return intReturn;
        }

        /// <summary>
        /// 按短信状态获取短信数量
        /// </summary>
        /// <param name="messageStatus">短信状态</param>
        /// <param name="dt">短信DataTable</param>
        /// <returns></returns>
        public static int GetSMSMessageCount(MessageStatus messageStatus, ref DataTable dt)
        {
            int intReturn = 0;
            dt = new DataTable();
            try
            {
                if (conn == null || conn.State == System.Data.ConnectionState.Closed)
                {
                    SQLCE.OpenConnection();
                }

                SqlCeCommand cmd = conn.CreateCommand();
                string strSql = "";
                // All is treated as no filter, so the count covers every message. Any other status
                // is embedded as its int value, as GetCallLogCount does with a call type.
                if (messageStatus == MessageStatus.All)
                {
                    strSql = "SELECT ID FROM SMSMessage ORDER BY ID";
                }
                else
                {
                    strSql = "SELECT ID FROM SMSMessage WHERE messageStatus=" + (int)messageStatus + " ORDER BY ID";
                }
                cmd.CommandText = strSql;
                SqlCeDataAdapter da = new SqlCeDataAdapter(cmd);
                da.Fill(dt);
                intReturn = dt.Rows.Count;
            }
            catch (Exception)
            {
                
            }
            return intReturn;
        }


    }
}
