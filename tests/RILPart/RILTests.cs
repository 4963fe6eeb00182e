/*
 * Checks the RIL driver through the shared RIL.Instance, first that the instance is built from a
 * device name and cached, then that each group of calls (soft keyboard, sound, key hook, suspend,
 * dial-up and WAN, backlight, Wi-Fi, Bluetooth, UUID) returns what a caller relies on. All tests
 * share one process-wide instance, so state such as the current input method or the RAS connection
 * carries from one call to the next within a test.
 */
using System;
using System.IO;
using D300CS.RIL;
using Xunit;

namespace Tests.RILPart
{
    /// <summary>
    /// Through RIL.Instance as a caller gets it; the device name comes from stubs/registry
    /// (MONO_REGISTRY_PATH).
    /// </summary>
    public class RILTests
    {
        [Fact]
        public void DriverIsMadeFromTheDeviceName()
        {
            IRIL first = RIL.Instance;
            // The expected type name joins the namespace, RIL_ and the device name; an explicit
            // "D300SysUI" later gives this same type.
            Assert.Equal("D300CS.RIL.RIL_D300SysUI", first.GetType().FullName);
            // Repeated reads return the cached object until a constructor call replaces it.
            Assert.Same(first, RIL.Instance);

            // Constructing a RIL with no argument changes what RIL.Instance returns next.
            new RIL();
            Assert.NotSame(first, RIL.Instance);

            // an unknown driver leaves no instance, and the next access makes it again
            new RIL("NoSuchDevice");
            // After the unknown name, reading Instance builds the driver again from the registry
            // name, so its type matches the first.
            Assert.IsType(first.GetType(), RIL.Instance);
            new RIL("D300SysUI");
            Assert.IsType(first.GetType(), RIL.Instance);
        }

        [Fact]
        public void SoftKeyboardShowsHidesAndTellsTheInputMethod()
        {
            IRIL ril = RIL.Instance;
            // Input method 2 is accepted and becomes current; 7 is refused and leaves 2 in place.
            Assert.True(ril.ShowSoftKeyBoard(2));
            Assert.Equal(2, ril.GetCurrentIM());
            Assert.False(ril.ShowSoftKeyBoard(7));
            Assert.Equal(2, ril.GetCurrentIM());
            // Hiding the keyboard sets the current input method to 4.
            Assert.True(ril.HideIM());
            Assert.Equal(4, ril.GetCurrentIM());
        }

        [Fact]
        public void SoundPlaysOnlyAnExistingFileAndVolumeSteps()
        {
            IRIL ril = RIL.Instance;
            string sound = Path.GetTempFileName();
            // A temporary file exists, so it plays; closing succeeds once, and a second close
            // returns false.
            Assert.True(ril.PlaySound(sound));
            Assert.True(ril.CloseSound());
            Assert.False(ril.CloseSound());
            File.Delete(sound);
            // Once the file is deleted, the same path is refused.
            Assert.False(ril.PlaySound(sound));
            // The volume steps return nothing, so the test only checks that they do not throw.
            ril.AddVolume();
            ril.SubVolume();
        }

        [Fact]
        public void KeyHookGoesOnAndOffWithItsKeyList()
        {
            IRIL ril = RIL.Instance;
            // DeHook succeeds once after Hook; a second DeHook returns false because the hook is
            // already off.
            Assert.True(ril.Hook());
            ril.AddHookKeyValueToList(0x70);
            ril.RemoveHookKeyValueToList(0x70);
            Assert.True(ril.DeHook());
            Assert.False(ril.DeHook());
        }

        [Fact]
        public void SuspendsAfterAResumeRegistration()
        {
            IRIL ril = RIL.Instance;
            // Suspend is checked only after a resume registration with a handle and a message
            // value.
            ril.SetResumeRegister(new IntPtr(0x1000), 0x8001);
            Assert.True(ril.SetSystemPowerStateSuspend());
        }

        [Fact]
        public void DialUpAndWanStayConnectedUntilHangUpOrDisconnect()
        {
            IRIL ril = RIL.Instance;
            // A PPP dial makes the WAN check report connected; hang-up clears it and fails when
            // repeated.
            Assert.True(ril.DornerixRasPPPDial("user", "pwd", "#777"));
            Assert.True(ril.Dornerix_32WAN_IsRASConnected());
            Assert.True(ril.DornerixRasHangup());
            Assert.False(ril.Dornerix_32WAN_IsRASConnected());
            Assert.False(ril.DornerixRasHangup());

            // An empty entry name returns 623 and does not connect; a named entry returns 0 and
            // connects, and two disconnects return 0 and then 668.
            Assert.Equal(623, ril.Dornerix_32WAN_ConnectRAS("", "1234", IntPtr.Zero, false));
            Assert.Equal(0, ril.Dornerix_32WAN_ConnectRAS("WAN", "1234", IntPtr.Zero, true));
            Assert.True(ril.Dornerix_32WAN_IsRASConnected());
            Assert.Equal(0, ril.Dornerix_32WAN_DisConnectRAS());
            Assert.Equal(668, ril.Dornerix_32WAN_DisConnectRAS());
            Assert.False(ril.Dornerix_32WAN_IsRASConnected());
        }

        [Fact]
        public void RadioCalls()
        {
            IRIL ril = RIL.Instance;
            ril.AddBacklight();
            ril.SubBacklight();

            string config = Path.GetTempFileName();
            Assert.True(ril.ConnectWifi());
            // Wi-Fi by config returns 0 for an existing file and nonzero once the file is deleted.
            Assert.Equal(0, ril.ConnectWifiByConfig(config));
            File.Delete(config);
            Assert.NotEqual(0, ril.ConnectWifiByConfig(config));

            // Colon-separated addresses are accepted in mixed case; hyphen-separated ones are
            // refused.
            Assert.True(ril.BtConnect("00:11:22:AA:bb:55"));
            Assert.False(ril.BtConnect("00-11-22-AA-BB-55"));
            Assert.Equal(0x0201, ril.Version());
        }

        [Fact]
        public void UuidFillsTheBufferUpToTheSizeGiven()
        {
            IRIL ril = RIL.Instance;
            byte[] full = new byte[16];
            Assert.True(ril.GetUUID(full, full.Length));
            Assert.NotEqual(new byte[16], full);

            byte[] part = new byte[16];
            // A size of 4 writes only the first four bytes, taken from the same UUID (byte 3
            // matches the full read), and leaves the other twelve zero.
            Assert.True(ril.GetUUID(part, 4));
            Assert.Equal(full[3], part[3]);
            Assert.Equal(new byte[12], new ArraySegment<byte>(part, 4, 12));
        }
    }
}
