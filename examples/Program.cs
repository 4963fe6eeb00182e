using System;

namespace Examples
{
    /// <summary>
    /// One short example per library, picked by the first argument.
    /// </summary>
    static class Program
    {
        static int Main(string[] args)
        {
            string name = args.Length > 0 ? args[0].ToLowerInvariant() : "";
            switch (name)
            {
                case "camera":
                    return CameraExample.Run(args.Length > 1 ? args[1] : "photo.bmp");
                case "phone":
                    return PhoneExample.Run();
                case "ril":
                    return RILExample.Run();
                case "rfid":
                    return RfidExample.Run();
                case "scanner":
                    return ScannerExample.Run();
                case "ndeviceiocontrol":
                    return NDeviceIOControlExample.Run();
                default:
                    Console.WriteLine("usage: Examples.exe camera [photo path] | phone | ril | scanner | rfid | ndeviceiocontrol");
                    return 1;
            }
        }
    }
}
