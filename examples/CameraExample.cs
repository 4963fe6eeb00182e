using System;
using System.Windows.Forms;
using JALREZA.Camera_TI;

namespace Examples
{
    /// <summary>
    /// Initialises the camera on a window handle, starts the video, focuses, configures and saves
    /// a photo, switches the flash on and off, stops and releases; prints each code.
    /// </summary>
    static class CameraExample
    {
        public static int Run(string photoPath)
        {
            const int width = 640, height = 480, format = 0;
            using (Form preview = new Form())
            {
                Print("CameraInit", Caerma_TI.CameraInit(preview.Handle));
                Print("CameraStartVideo", Caerma_TI.CameraStartVideo());
                Print("CameraFocus", Caerma_TI.CameraFocus(0));
                Print("TakePhotoConfig", Caerma_TI.TakePhotoConfig(width, height, format, width * height * 3));
                int saved = Caerma_TI.TakePhotoSave(width, height, format, photoPath);
                Print("TakePhotoSave " + photoPath, saved);
                Print("FlashLightOn", Caerma_TI.FlashLightOn());
                Print("FlashLightOff", Caerma_TI.FlashLightOff());
                Print("CameraStopVideo", Caerma_TI.CameraStopVideo());
                Print("CameraDeinit", Caerma_TI.CameraDeinit());
                return saved;
            }
        }

        static void Print(string call, int code)
        {
            Console.WriteLine("{0} = {1} ({2})", call, code, (Caerma_TI.Result_t)code);
        }
    }
}
