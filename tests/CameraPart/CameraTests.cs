/*
 * Runs the Caerma_TI camera calls through their integer result codes: init against a window
 * handle, starting and stopping video, focus, photo configuration and saving, and the flash. Each
 * test relies on call order. Video must run before focus works, and a photo can be saved only
 * after TakePhotoConfig, with the same width, height and format. A saved photo is checked as a BMP
 * by reading the signature and the width and height fields of its header.
 */
using System;
using System.IO;
using JALREZA.Camera_TI;
using Xunit;

namespace Tests.CameraPart
{
    public class CameraTests
    {
        /// <summary>
        /// Cast once, so every Assert.Equal compares an int with the int the API returns.
        /// </summary>
        const int Success = (int)Caerma_TI.Result_t.RESULT_SUCCESS;

        public CameraTests()
        {
            // xUnit builds a new instance for every test, so this drops any init or running video
            // a previous test left behind.
            Caerma_TI.CameraDeinit();
        }

        [Fact]
        public void InitFailsOnANullWindowAndSucceedsOnAHandle()
        {
            // A zero window handle makes init fail, while any non-zero value such as 0x1234 is
            // accepted.
            Assert.Equal((int)Caerma_TI.Result_t.RESULT_ERR_INITFAILED, Caerma_TI.CameraInit(IntPtr.Zero));
            Assert.Equal(Success, Caerma_TI.CameraInit(new IntPtr(0x1234)));
            Assert.Equal(Success, Caerma_TI.CameraDeinit());
        }

        [Fact]
        public void VideoStartsOnceAndStopsOnce()
        {
            Caerma_TI.CameraInit(new IntPtr(0x1234));
            Assert.Equal(Success, Caerma_TI.CameraStartVideo());
            // A second start while video runs gives VIDEOSTARTING, and a second stop gives
            // VIDEOHASSTOPED.
            Assert.Equal((int)Caerma_TI.Result_t.RESULT_ERR_VIDEOSTARTING, Caerma_TI.CameraStartVideo());
            Assert.Equal(Success, Caerma_TI.CameraStopVideo());
            Assert.Equal((int)Caerma_TI.Result_t.RESULT_ERR_VIDEOHASSTOPED, Caerma_TI.CameraStopVideo());
        }

        [Fact]
        public void FocusNeedsTheVideo()
        {
            Caerma_TI.CameraInit(new IntPtr(0x1234));
            // Before video starts, focus is refused with the same code a stopped video gives.
            Assert.Equal((int)Caerma_TI.Result_t.RESULT_ERR_VIDEOHASSTOPED, Caerma_TI.CameraFocus(0));
            Caerma_TI.CameraStartVideo();
            Assert.Equal(Success, Caerma_TI.CameraFocus(0));
            Caerma_TI.CameraStopVideo();
        }

        [Fact]
        public void PhotoIsSavedWithTheConfiguredSizeOnly()
        {
            string path = Path.Combine(Path.GetTempPath(), "camera-test.bmp");
            File.Delete(path);
            Caerma_TI.CameraInit(new IntPtr(0x1234));
            Caerma_TI.CameraStartVideo();

            // Saving before TakePhotoConfig gives PARAMETER. The config asks for 320×240 in format
            // 0, with a buffer of 320*240*3 = 230400 bytes, which is three bytes per pixel.
            Assert.Equal((int)Caerma_TI.Result_t.RESULT_ERR_PARAMETER, Caerma_TI.TakePhotoSave(320, 240, 0, path));
            Assert.Equal(Success, Caerma_TI.TakePhotoConfig(320, 240, 0, 320 * 240 * 3));
            Assert.Equal((int)Caerma_TI.Result_t.RESULT_ERR_PARAMETER, Caerma_TI.TakePhotoSave(640, 240, 0, path));
            Assert.Equal((int)Caerma_TI.Result_t.RESULT_ERR_PARAMETER, Caerma_TI.TakePhotoSave(320, 240, 1, path));
            Assert.Equal((int)Caerma_TI.Result_t.RESULT_ERR_PHOTONAME, Caerma_TI.TakePhotoSave(320, 240, 0, ""));
            Assert.Equal((int)Caerma_TI.Result_t.RESULT_ERR_PHOTONAME, Caerma_TI.TakePhotoSave(320, 240, 0, "/no/such/folder/p.bmp"));
            Assert.False(File.Exists(path));

            Assert.Equal(Success, Caerma_TI.TakePhotoSave(320, 240, 0, path));
            byte[] bmp = File.ReadAllBytes(path);
            // In the BMP layout the file starts with 'BM', and the header holds the width at byte
            // 18 and the height at byte 22 as little-endian ints.
            Assert.Equal((byte)'B', bmp[0]);
            Assert.Equal((byte)'M', bmp[1]);
            Assert.Equal(320, BitConverter.ToInt32(bmp, 18));
            Assert.Equal(240, BitConverter.ToInt32(bmp, 22));
            File.Delete(path);
        }

        [Fact]
        public void FlashGoesOnAndOff()
        {
            // The flash is switched without any CameraInit first.
            Assert.Equal(Success, Caerma_TI.FlashLightOn());
            Assert.Equal(Success, Caerma_TI.FlashLightOff());
        }
    }
}
