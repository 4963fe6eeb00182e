/*
 * Implements IRIL for the D300SysUI driver, which RIL creates by reflection through the
 * parameterless constructor. Each override hands its arguments to a P/Invoke declaration and
 * returns that call's result, so what a return value or failure means is decided by the native
 * libraries. The class holds no managed state, and DriverInit and DriverClose are empty, so no
 * call order is needed on the managed side. The file also declares a public class whose only
 * member is a default constructor.
 */
using System;
using System.Runtime.InteropServices;
using Microsoft.Win32; // RegistryKey

namespace D300CS.RIL 
{
    /// <summary>
    /// Maps each IRIL member one to one onto an export of D300SysUI.dll, or onto JALREZA.dll for the
    /// dial-up and WAN group. No wrapper checks or converts values; arguments and results pass
    /// through as they are.
    /// </summary>
    class RIL_D300SysUI : IRIL
    {
        /// <summary>
        /// CharSet.Ansi makes the marshaller turn string arguments into ANSI byte strings, and a
        /// bool return is read by default as a 4-byte Win32 BOOL, so any nonzero native value
        /// becomes true.
        /// </summary>
        [DllImport("D300SysUI.dll", EntryPoint = "D300SysUI_SipShowIM", CharSet = CharSet.Ansi)]
        public static extern bool D300SysUI_SipShowIM();
        [DllImport("D300SysUI.dll", EntryPoint = "D300SysUI_SipHideIM", CharSet = CharSet.Ansi)]
        public static extern bool D300SysUI_SipHideIM();
        [DllImport("D300SysUI.dll", EntryPoint = "D300SysUI_SipGetCurrentIM", CharSet = CharSet.Ansi)]
        public static extern int D300SysUI_SipGetCurrentIM();
        /// <summary>
        /// The index follows the 0 to 3 scheme given for ShowSoftKeyBoard.
        /// </summary>
        [DllImport("D300SysUI.dll", EntryPoint = "D300SysUI_SipSetCurrentIndexIM", CharSet = CharSet.Ansi)]
        public static extern bool D300SysUI_SipSetCurrentIndexIM(int nIndexIM);
        [DllImport("D300SysUI.dll", EntryPoint = "D300SysUI_SipSetCurrentNameIM", CharSet = CharSet.Ansi)]
        public static extern bool D300SysUI_SipSetCurrentNameIM(string szNameIM);
        /// <summary>
        /// Without an EntryPoint, the export is looked up under the method's own name, here
        /// D300SysUI_PlaySound.
        /// </summary>
        [DllImport("D300SysUI.dll", CharSet = CharSet.Ansi)]
        public static extern bool D300SysUI_PlaySound(string pszSound);
        [DllImport("D300SysUI.dll", CharSet = CharSet.Ansi)]
        public static extern bool D300SysUI_CloseSound();
        [DllImport("D300SysUI.dll", CharSet = CharSet.Ansi)]
        public static extern void D300SysUI_AddVolume();
        [DllImport("D300SysUI.dll", CharSet = CharSet.Ansi)]
        public static extern void D300SysUI_SubVolume();
        [DllImport("D300SysUI.dll", CharSet = CharSet.Ansi)]
        public static extern bool D300SysUI_Hook();
        [DllImport("D300SysUI.dll", CharSet = CharSet.Ansi)]
        public static extern bool D300SysUI_DeHook();
        /// <summary>
        /// The key value crosses as a 64-bit ulong, while the matching removal export takes a
        /// 32-bit int.
        /// </summary>
        [DllImport("D300SysUI.dll", CharSet = CharSet.Ansi)]
        public static extern void D300SysUI_AddHookKeyValueToList(ulong nKeyValue);
        [DllImport("D300SysUI.dll", CharSet = CharSet.Ansi)]
        public static extern void D300SysUI_RemoveHookKeyValueToList(int nKeyValue);
        [DllImport("D300SysUI.dll", CharSet = CharSet.Ansi)]
        public static extern bool D300SysUI_SetSystemPowerStateSuspend();
        /// <summary>
        /// The window handle crosses as an IntPtr at pointer width, and msgID as a 32-bit int.
        /// </summary>
        [DllImport("D300SysUI.dll", CharSet = CharSet.Ansi)]
        public static extern void D300SysUI_SetResumeRegister(IntPtr hResumeWnd, int msgID);
        /// <summary>
        /// Dial-up and WAN functions come from JALREZA.dll, a different library from the rest of this
        /// class, so that DLL must also be deployed.
        /// </summary>
        [DllImport("JALREZA.dll", CharSet = CharSet.Ansi)]
        public static extern bool RasPPPDial(string pszUser, string pszPwd, string pszNumber);
        /// <summary>
        /// hProgress passes as a raw handle and bReconnect as a 4-byte BOOL by default; the Int32
        /// status comes back as the native side returns it.
        /// </summary>
        [DllImport("JALREZA.dll", CharSet = CharSet.Ansi)]
        public static extern Int32 _32WAN_ConnectRAS(string pszConnectionName, string pszPIN, IntPtr hProgress, bool bReconnect);
        [DllImport("JALREZA.dll", CharSet = CharSet.Ansi)]
        public static extern Int32 _32WAN_DisConnectRAS();
        [DllImport("JALREZA.dll", CharSet = CharSet.Ansi)]
        public static extern bool _32WAN_IsRASConnected();
        [DllImport("JALREZA.dll", CharSet = CharSet.Ansi)]
        public static extern bool RasHangup();
        [DllImport("D300SysUI.dll", CharSet = CharSet.Ansi)]
        public static extern void D300SysUI_AddBacklight();
        [DllImport("D300SysUI.dll", CharSet = CharSet.Ansi)]
        public static extern void D300SysUI_SubBacklight();
        [DllImport("D300SysUI.dll", CharSet = CharSet.Ansi)]
        public static extern bool D300SysUI_ConnectWifi();
        [DllImport("D300SysUI.dll", CharSet = CharSet.Ansi)]
        public static extern Int32 D300SysUI_ConnectWifiByConfig(string strFileName);
        [DllImport("D300SysUI.dll", CharSet = CharSet.Ansi)]
        public static extern bool D300SysUI_BtConnect(string szBtMAC);
        [DllImport("D300SysUI.dll", CharSet = CharSet.Ansi)]
        public static extern int D300SysUI_Version();
        /// <summary>
        /// The byte array is passed as a pointer to its first element, and UUIDSize tells the
        /// native side how many bytes it may use, so it should not exceed the array's length.
        /// </summary>
        [DllImport("D300SysUI.dll", CharSet = CharSet.Ansi)]
        public static extern bool D300SysUI_GetUUID(byte[] strUUID, int UUIDSize);

        /// <summary>
        /// RIL reaches this constructor through Assembly.CreateInstance. DriverInit is empty, so no
        /// native library loads here. Each DLL loads on the first call to one of its imports, and a
        /// missing DLL or export throws at that call, not during creation.
        /// </summary>
        public RIL_D300SysUI()        
        {            
            DriverInit();            
        }
        #region DornerixApi
        public override void DriverInit()
        {
        }

        public override void DriverClose()
        {
         
        }

        /// <summary>
        /// 现实输入法---设置光标所在目标输入法
        /// nIndexIM=0---自定义输入法（ 需调用RegisterHotKey()注册自定义热键
        /// ---用户自定义对话框，需要什么输入法什么样，并且被使用者捕获）
        /// nIndexIM=1 ---标准英文键盘
        /// nIndexIM=2 ---中文输入法
        /// nIndexIM=3---手写输入法（手写按钮，上屏）
        /// </summary>
        public override bool ShowSoftKeyBoard(int nIndexIM)
        {
            // Selects the input method by index, not by name. The index is not range-checked here,
            // so any int reaches the native side as given.
            return D300SysUI_SipSetCurrentIndexIM(nIndexIM);
        }
        
        /// <summary>
        /// 隐藏当前正在活动的输入法
        /// </summary>
        public override bool HideIM()
        {
            return D300SysUI_SipHideIM();
        }

        /// <summary>
        /// 获取当前光标所在目标输入法
        /// nIndexIM=0 ---自定义输入法
        /// nIndexIM=1 ---标准英文键盘
        /// nIndexIM=2 ---中文输入法
        /// nIndexIM=3---手写输入法（手写按钮，上屏）
        /// nIndexIM=4---无输入法
        /// </summary>
        public override int GetCurrentIM()
        {
            return D300SysUI_SipGetCurrentIM();
        }

        /// <summary>
        /// 播放声音，否则在系统Windows下的sounds目录下
        /// </summary>
        public override bool PlaySound(string pszSound)
        {
            // pszSound is converted to the current ANSI code page before the call, so characters
            // outside that page may not survive the conversion.
            return D300SysUI_PlaySound(pszSound);
        }

        /// <summary>
        /// 停止当前播放声音
        /// </summary>
        public override bool CloseSound()
        {
            return D300SysUI_CloseSound();
        }

        /// <summary>
        /// 设备音量调整  --增加
        /// </summary>
        public override void AddVolume()
        {
            D300SysUI_AddVolume();
        }

        /// <summary>
        /// 设备音量调整 --减少
        /// </summary>
        public override void SubVolume()
        {
            D300SysUI_SubVolume();
        }

        /// <summary>
        /// 安装按键HOOK
        /// </summary>
        public override bool Hook()
        {
            // The hook works together with AddHookKeyValueToList and RemoveHookKeyValueToList,
            // which change the list of keys to intercept; DeHook removes the hook.
            return D300SysUI_Hook();
        }
        
        /// <summary>
        /// 取消按键HOOK
        /// </summary>
        public override bool DeHook()
        {
            return D300SysUI_DeHook();
        }

        /// <summary>
        /// 添加用户截获值，将该键值添加到截获列表中
        /// </summary>
        /// <param name="nKeyValue">待添加的键值，可以是虚拟键</param>
        public override void AddHookKeyValueToList(ulong nKeyValue)
        {
            D300SysUI_AddHookKeyValueToList(nKeyValue);
        }

        /// <summary>
        /// 添加用户截获值，将该键列表从截获列表中移除
        /// </summary>
        /// <param name="nKeyValue">待移除的键值，可以是虚拟键</param>
        public override void RemoveHookKeyValueToList(int nKeyValue)
        {
            D300SysUI_RemoveHookKeyValueToList(nKeyValue);
        }

        /// <summary>
        /// 设置设备挂起
        /// </summary>
        /// <returns></returns>
        public override bool SetSystemPowerStateSuspend()
        {
            // The bool returned is the native function's result, passed on unchanged.
            return D300SysUI_SetSystemPowerStateSuspend();
        }

        /// <summary>
        /// 设置设备当前的挂起状态--挂起并传送消息
        /// </summary>
        /// <param name="hResumeWnd">待接收消息的窗口句柄</param>
        /// <param name="msgID">待发送的消息号码</param>
        public override void SetResumeRegister(IntPtr hResumeWnd, int msgID)
        {
            D300SysUI_SetResumeRegister(hResumeWnd, msgID);
        }

        #endregion

        #region WWanApi
        /// <summary>
        /// PPP拔号
        /// </summary>
        /// <param name="pszUser">用户名</param>
        /// <param name="pszPwd">密码</param>
        /// <param name="pszNumber">电话号</param>
        /// <returns>true为成功，false为失败</returns>
        public override bool DornerixRasPPPDial(string pszUser, string pszPwd, string pszNumber)
        {
            // The user name, password and number go to JALREZA.dll as ANSI strings, and this
            // method stores none of them.
            return RasPPPDial(pszUser, pszPwd, pszNumber);
        }

        public override Int32 Dornerix_32WAN_ConnectRAS(string pszConnectionName, string pszPIN, IntPtr hProgress, bool bReconnect)
        {
            // Unlike DornerixRasPPPDial, this returns the native Int32 status instead of a bool,
            // and does not map it to a bool here.
            return _32WAN_ConnectRAS(pszConnectionName, pszPIN, hProgress, bReconnect);
        }

        public override Int32 Dornerix_32WAN_DisConnectRAS()
        {
            // Returns the Int32 status from the native disconnect as it is.
            return _32WAN_DisConnectRAS();
        }

        public override bool Dornerix_32WAN_IsRASConnected()
        {
            // Reports connection state from the native side on each call; no state is cached here.
            return _32WAN_IsRASConnected();
        }

        public override bool DornerixRasHangup()
        {
            // Hangs up through JALREZA.dll, the same library used for PPP dialling.
            return RasHangup();
        }
        #endregion

        #region RADIOApi
        /// <summary>
        /// 增加屏幕背光亮度
        /// </summary>
        public override void AddBacklight()
        {
            // Backlight changes happen one step per call; the step size and limits are set by the
            // native side.
            D300SysUI_AddBacklight();
        }

        /// <summary>
        /// 减少屏幕背光亮度
        /// </summary>
        public override void SubBacklight()
        {
            D300SysUI_SubBacklight();
        }

        /// <summary>
        /// wifi连接配置
        /// </summary>
        /// <returns></returns>
        public override bool ConnectWifi()
        {
            return D300SysUI_ConnectWifi();
        }

        public override Int32 ConnectWifiByConfig(string strFileName)
        {
            // Only the file name string is marshalled, and nothing here opens or checks the file.
            return D300SysUI_ConnectWifiByConfig(strFileName);
        }

        /// <summary>
        /// 蓝牙连接配置
        /// </summary>
        public override bool BtConnect(string szBtMAC)
        {
            // szBtMAC passes as text in whatever format the caller gives; no parsing or validation
            // happens here.
            return D300SysUI_BtConnect(szBtMAC);
        }

        /// <summary>
        ///  radioversion
        /// </summary>
        /// <returns></returns>
        public override int Version()
        {
            // The int version comes straight from the native export, with no conversion.
            return D300SysUI_Version();
        }

        /// <summary>
        /// 获得设备UUID
        /// </summary>
        /// <returns></returns>
        public override bool GetUUID(
            [System.Runtime.InteropServices.InAttribute()]byte[] byUUID, int UUIDSize)
        {
            // Passes the caller's buffer and size straight through; besides the buffer's contents,
            // the bool is the only result.
            return D300SysUI_GetUUID(byUUID, UUIDSize);
        }
        #endregion
    }

    /// <summary>
    /// Has only an empty default constructor and no fields, so creating one has no effect.
    /// </summary>
    public class EmptyPlaceholder
    {
        public EmptyPlaceholder()
        {
        }
    }
}
