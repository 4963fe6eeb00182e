/*
 * Builds the device driver as an IRIL by loading the D300CS.RIL assembly and creating the class
 * named "D300CS.RIL.RIL_" plus a driver name. The result goes into one static field that the
 * Instance property and both constructors share, so building a RIL replaces what Instance returns.
 */
using System;

using System.Text; // StringBuilder
using System.Diagnostics;

namespace D300CS.RIL
{
    public class RIL
    {
        public RIL()
        {
            string driverName = RILGetName();
            CreateInstance(driverName);
        }

        static IRIL m_Instance;
        
        public static IRIL Instance
        {
            get
            {
                // While creation fails, the field stays null, so each access retries and may still
                // return null.
                if (m_Instance == null)
                {
                    string driverName = RILGetName();
                    CreateInstance(driverName);
                }
                return m_Instance;
            }
        }

        static void CreateInstance(string driverName)
        {
            try
            {
                // With the name from RILGetName the type is D300CS.RIL.RIL_D300SysUI; an unknown
                // type name yields null, not an exception.
                m_Instance = (IRIL)System.Reflection.Assembly.Load("D300CS.RIL").
                    CreateInstance("D300CS.RIL.RIL_" + driverName);
            }
            catch (Exception e)
            {
                Debug.WriteLine(e);
                m_Instance = null;
            }
        }

        /// <summary>
        ///  选择合适的设备驱动库
        /// </summary>
        /// <returns></returns>
        internal static string RILGetName()
        {
            Microsoft.Win32.RegistryKey Key = Microsoft.Win32.Registry.LocalMachine.OpenSubKey("Ident");
            String strName = Key.GetValue("Name").ToString().Trim();
            Key.Close();
            return "D300SysUI";
        }

        public RIL(string driverName)
        {
            CreateInstance(driverName);
        }
    }
}
