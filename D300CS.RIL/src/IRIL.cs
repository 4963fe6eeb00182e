using System;
using System.Runtime.InteropServices;
using Microsoft.Win32; // RegistryKey

namespace D300CS.RIL 
{
    /// <summary>
    /// Base for every device driver. The loader in RIL builds a subclass by the name
    /// "D300CS.RIL.RIL_" plus a driver name, so a new driver must sit in the D300CS.RIL assembly
    /// and namespace, derive from this class, and have a public parameterless constructor.
    /// </summary>
    public abstract class IRIL
    {
        /// <summary>
        /// The concrete constructor calls this, so it runs once per created instance before any
        /// other member is used.
        /// </summary>
        public abstract void DriverInit();
        public abstract void DriverClose();

        /// <summary>
        /// 现实输入法---设置光标所在目标输入法
        /// nIndexIM=0---自定义输入法（ 需调用RegisterHotKey()注册自定义热键
        /// ---用户自定义对话框，需要什么输入法什么样，并且被使用者捕获）
        /// nIndexIM=1 ---标准英文键盘
        /// nIndexIM=2 ---中文输入法
        /// nIndexIM=3---手写输入法（手写按钮，上屏）
        /// </summary>
        public abstract bool ShowSoftKeyBoard(int nIndexIM);

        /// <summary>
        /// 隐藏当前正在活动的输入法
        /// </summary>
        public abstract bool HideIM();

        /// <summary>
        /// 获取当前光标所在目标输入法
        /// nIndexIM=0 ---自定义输入法
        /// nIndexIM=1 ---标准英文键盘
        /// nIndexIM=2 ---中文输入法
        /// nIndexIM=3---手写输入法（手写按钮，上屏）
        /// nIndexIM=4---无输入法
        /// </summary>
        public abstract int GetCurrentIM();

        /// <summary>
        /// 播放声音，否则在系统Windows下的sounds目录下
        /// </summary>
        public abstract bool PlaySound(string pszSound);

        /// <summary>
        /// 停止当前播放声音
        /// </summary>
        public abstract bool CloseSound();

        /// <summary>
        /// 设备音量调整  --增加
        /// </summary>
        public abstract void AddVolume();

        /// <summary>
        /// 设备音量调整 --减少
        /// </summary>
        public abstract void SubVolume();

        /// <summary>
        /// 安装按键HOOK
        /// </summary>
        public abstract bool Hook();

        /// <summary>
        /// 取消按键HOOK
        /// </summary>
        public abstract bool DeHook();

        /// <summary>
        /// 添加用户截获值，将该键值添加到截获列表中
        /// </summary>
        /// <param name="nKeyValue">待添加的键值，可以是虚拟键</param>
        public abstract void AddHookKeyValueToList(ulong nKeyValue);
        
        /// <summary>
        /// 添加用户截获值，将该键列表从截获列表中移除
        /// </summary>
        /// <param name="nKeyValue">待移除的键值，可以是虚拟键</param>
        public abstract void RemoveHookKeyValueToList(int nKeyValue);

        /// <summary>
        /// 设置设备挂起
        /// </summary>
        /// <returns></returns>
        public abstract bool SetSystemPowerStateSuspend();

        /// <summary>
        /// 设置设备当前的挂起状态--挂起并传送消息
        /// </summary>
        /// <param name="hResumeWnd">待接收消息的窗口句柄</param>
        /// <param name="msgID">待发送的消息号码</param>
        public abstract void SetResumeRegister(IntPtr hResumeWnd, int msgID);

        /// <summary>
        /// PPP拔号
        /// </summary>
        /// <param name="pszUser">用户名</param>
        /// <param name="pszPwd">密码</param>
        /// <param name="pszNumber">电话号</param>
        /// <returns>true为成功，false为失败</returns>
        public abstract bool DornerixRasPPPDial(string pszUser, string pszPwd, string pszNumber);

        /// <summary>
        /// Takes a connection name, a PIN and a progress window handle. The handle is passed
        /// through unchanged, and the Int32 result is whatever the native call returns.
        /// </summary>
        public abstract Int32 Dornerix_32WAN_ConnectRAS(string pszConnectionName, string pszPIN, IntPtr hProgress, bool bReconnect);
        public abstract Int32 Dornerix_32WAN_DisConnectRAS();
        /// <summary>
        /// Reports the native connection state. It does not check the result of an earlier connect
        /// call.
        /// </summary>
        public abstract bool Dornerix_32WAN_IsRASConnected();
        public abstract bool DornerixRasHangup();
        /// <summary>
        /// 增加屏幕背光亮度
        /// </summary>
        public abstract void AddBacklight();

        /// <summary>
        /// 减少屏幕背光亮度
        /// </summary>
        public abstract void SubBacklight();
        
        /// <summary>
        /// wifi连接
        /// </summary>
        /// <returns></returns>
        public abstract bool ConnectWifi();

        /// <summary>
        /// The returned Int32 is the native status code, not a bool, so callers must learn its
        /// success value from the native library.
        /// </summary>
        public abstract Int32 ConnectWifiByConfig(string strFileName);

        /// <summary>
        /// 蓝牙连接配置
        /// </summary>
        public abstract bool BtConnect(string szBtMAC);

        /// <summary>
        ///  radioversion
        /// </summary>
        /// <returns></returns>
        public abstract int Version();

        /// <summary>
        /// 获得设备UUID
        /// </summary>
        /// <returns></returns>
        public abstract bool GetUUID([System.Runtime.InteropServices.InAttribute()]byte[] strUUID, int UUIDSize);

    }
}
