using System;
using System.IO;
using D300CS.RIL;

namespace Examples
{
    /// <summary>
    /// Gets the device's driver through RIL.Instance and goes through its groups of calls,
    /// printing what each returns.
    /// </summary>
    static class RILExample
    {
        public static int Run()
        {
            IRIL ril = RIL.Instance;
            Console.WriteLine("RIL.Instance = {0}", ril.GetType().FullName);

            Console.WriteLine("ShowSoftKeyBoard(1) = {0}, GetCurrentIM = {1}", ril.ShowSoftKeyBoard(1), ril.GetCurrentIM());
            Console.WriteLine("HideIM = {0}, GetCurrentIM = {1}", ril.HideIM(), ril.GetCurrentIM());

            string sound = Path.GetTempFileName();
            Console.WriteLine("PlaySound = {0}, CloseSound = {1}", ril.PlaySound(sound), ril.CloseSound());
            ril.AddVolume();
            ril.SubVolume();
            Console.WriteLine("AddVolume, SubVolume done");

            Console.WriteLine("Hook = {0}", ril.Hook());
            ril.AddHookKeyValueToList(0x70);
            ril.RemoveHookKeyValueToList(0x70);
            Console.WriteLine("DeHook = {0}", ril.DeHook());

            ril.SetResumeRegister(new IntPtr(0x1000), 0x8001);
            Console.WriteLine("SetSystemPowerStateSuspend = {0}", ril.SetSystemPowerStateSuspend());

            Console.WriteLine("DornerixRasPPPDial = {0}, connected = {1}", ril.DornerixRasPPPDial("user", "pwd", "#777"), ril.Dornerix_32WAN_IsRASConnected());
            Console.WriteLine("DornerixRasHangup = {0}, connected = {1}", ril.DornerixRasHangup(), ril.Dornerix_32WAN_IsRASConnected());
            Console.WriteLine("Dornerix_32WAN_ConnectRAS = {0}", ril.Dornerix_32WAN_ConnectRAS("WAN", "1234", IntPtr.Zero, false));
            Console.WriteLine("Dornerix_32WAN_DisConnectRAS = {0}", ril.Dornerix_32WAN_DisConnectRAS());

            ril.AddBacklight();
            ril.SubBacklight();
            Console.WriteLine("AddBacklight, SubBacklight done");

            Console.WriteLine("ConnectWifi = {0}, ConnectWifiByConfig = {1}", ril.ConnectWifi(), ril.ConnectWifiByConfig(sound));
            Console.WriteLine("BtConnect = {0}", ril.BtConnect("00:11:22:33:44:55"));
            Console.WriteLine("Version = 0x{0:X}", ril.Version());

            byte[] uuid = new byte[16];
            Console.WriteLine("GetUUID = {0}, {1}", ril.GetUUID(uuid, uuid.Length), BitConverter.ToString(uuid));
            File.Delete(sound);
            return 0;
        }
    }
}
