/*
 * Tests the 1D scanner wrapper, where creating a Scanner registers a message window, the driver
 * posts read messages to the last window registered, and WndProc turns them into OnScannerReader
 * events. Handlers add each event to a blocking queue that tests drain with a timeout.
 * SCANNER_BARCODES lists the input as semicolon-separated entries, each a number and a code joined
 * by a colon. The enable state, ScanInterval, IsContinue and the parameters are static, so each
 * test enables scanning first and puts back what it changes.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Threading;
using Microsoft.WindowsCE.Forms;
using SCAN.Scanner1D;
using Xunit;

namespace Tests.ScannerPart
{
    /// <summary>
    /// The barcodes in front of the scanner (SCANNER_BARCODES) are read when a Scanner registers
    /// its window; the driver posts to the last window registered. Dispose leaves scanning
    /// disabled, so each test enables it.
    /// </summary>
    public class ScannerTests
    {
        /// <summary>
        /// Lets a test put messages straight into a window's queue, beside those the driver posts.
        /// </summary>
        [DllImport("Coredll.dll")]
        static extern bool PostMessage(IntPtr hWnd, int msg, IntPtr wParam, IntPtr lParam);

        /// <summary>
        /// A second window on the same message loop: its WndProc runs once every message posted
        /// before it has been handled.
        /// </summary>
        class Probe : MessageWindow
        {
            /// <summary>
            /// Must be set before anything is posted to the probe, since WndProc calls it for every
            /// message.
            /// </summary>
            public Action Handle;

            protected override void WndProc(ref Message m)
            {
                Handle();
            }
        }

        /// <summary>
        /// Filled by the OnScannerReader handlers, so a test thread can wait on events raised
        /// during message handling.
        /// </summary>
        readonly BlockingCollection<Scanner.BARCODE> read = new BlockingCollection<Scanner.BARCODE>();

        /// <summary>
        /// The input is set and scanning enabled before the Scanner is created, because the
        /// barcodes are read when its window registers.
        /// </summary>
        Scanner NewScanner(string barcodes)
        {
            Environment.SetEnvironmentVariable("SCANNER_BARCODES", barcodes);
            Scanner.SSI_EnableScan();
            Scanner scanner = new Scanner();
            scanner.OnScannerReader += read.Add;
            return scanner;
        }

        string Next()
        {
            Scanner.BARCODE barCode;
            // Waits up to five seconds and fails with a message instead of hanging.
            Assert.True(read.TryTake(out barCode, 5000), "no barcode reached OnScannerReader");
            return barCode.code;
        }

        [Fact]
        public void ScanReachesTheSubscribersOfTheInstance()
        {
            Environment.SetEnvironmentVariable("SCANNER_BARCODES", "13:6901234567892");
            Scanner.SSI_EnableScan();
            Scanner scanner = Scanner.Instance();
            // Instance always returns the same Scanner.
            Assert.Same(scanner, Scanner.Instance());
            scanner.OnScannerReader += read.Add;

            Assert.True(Scanner.SSI_StartScan());
            Scanner.BARCODE barCode;
            Assert.True(read.TryTake(out barCode, 5000));
            // For the entry "13:6901234567892" the event carries type EAN_13, length 13 and the
            // code text.
            Assert.Equal((uint)Scanner.BarcodeType.EAN_13, barCode.type);
            Assert.Equal(13u, barCode.len);
            Assert.Equal("6901234567892", barCode.code);

            // A second start after the only code has been read returns false.
            Assert.False(Scanner.SSI_StartScan());
            scanner.Dispose();
        }

        [Fact]
        public void ContinuousScanningReadsTheRestOfTheInput()
        {
            Scanner scanner = NewScanner("2:ONE;2:TWO;0:THREE");
            // A 20 ms interval with continuous mode makes one start deliver every remaining code
            // in order; finally resets both statics to false and 500.
            Scanner.ScanInterval = 20;
            Scanner.IsContinue = true;
            try
            {
                Assert.True(Scanner.SSI_StartScan());
                Assert.Equal(new[] { "ONE", "TWO", "THREE" }, new[] { Next(), Next(), Next() });
            }
            finally
            {
                Scanner.IsContinue = false;
                Scanner.ScanInterval = 500;
                scanner.Dispose();
            }
        }

        [Fact]
        public void ScanningIsEnabledDisabledStartedAndStopped()
        {
            Scanner scanner = NewScanner("0:ABC");
            // While scanning is disabled, both start and stop fail; after enabling again, start
            // works.
            Assert.True(Scanner.SSI_DisableScan());
            Assert.False(Scanner.SSI_StartScan());
            Assert.False(Scanner.SSI_StopScan());
            Assert.True(Scanner.SSI_EnableScan());
            Assert.True(Scanner.SSI_StartScan());
            Assert.Equal("ABC", Next());
            // Raising the event uses up the data, so none is ready afterwards.
            Assert.False(Scanner.SSI_IsDataReady());
            Assert.True(Scanner.SSI_StopScan());
            scanner.Dispose();
        }

        [Fact]
        public void WndProcRaisesNothingForOtherMessagesOrWithoutData()
        {
            // Checks that WndProc raises nothing for a message with another ID or another wParam
            // while data is ready, and nothing for SM_DATAREADY once the data has been reset. The
            // probe records the ready flag at the end of each phase.
            Scanner scanner = NewScanner("0:A;0:B;0:C");
            Probe probe = new Probe();
            List<bool> readyAtProbe = new List<bool>();
            SemaphoreSlim probed = new SemaphoreSlim(0);
            probe.Handle = delegate
            {
                readyAtProbe.Add(Scanner.SSI_IsDataReady());
                probed.Release();
            };
            List<string> codes = new List<string>();
            scanner.OnScannerReader += delegate(Scanner.BARCODE barCode)
            {
                codes.Add(barCode.code);
                if (codes.Count == 1)
                {
                    // B's data is ready while these two are handled
                    PostMessage(scanner.Hwnd, Scanner.WM_READMSG, new IntPtr(1), IntPtr.Zero);
                    PostMessage(scanner.Hwnd, Scanner.WM_READMSG + 1, new IntPtr((int)Scanner.ScannerMessage.SM_DATAREADY), IntPtr.Zero);
                    PostMessage(probe.Hwnd, 0, IntPtr.Zero, IntPtr.Zero);
                    // The start comes after the three posts, so B is already ready when they are
                    // handled and the driver's own message for B is queued behind the probe.
                    Scanner.SSI_StartScan();
                }
                else if (codes.Count == 2)
                {
                    // C's data is reset before its SM_DATAREADY is handled
                    Scanner.SSI_StartScan();
                    // Resetting right after the start clears C's data, so the driver's message for
                    // C raises nothing and the probe sees no data ready.
                    Scanner.SSI_ResetData();
                    PostMessage(probe.Hwnd, 0, IntPtr.Zero, IntPtr.Zero);
                }
            };

            Assert.True(Scanner.SSI_StartScan());
            // Each wait marks the end of one phase; only A and B reach the handler.
            Assert.True(probed.Wait(5000));
            Assert.True(probed.Wait(5000));
            Assert.Equal(new[] { "A", "B" }, codes);
            Assert.Equal(new[] { true, false }, readyAtProbe);
            scanner.Dispose();
        }

        [Fact]
        public void ParametersStartFromFactoryDefaultsAndReadBack()
        {
            Scanner.SCANNER_PARAMS factory = new Scanner.SCANNER_PARAMS();
            // A new struct is filled with the factory values, such as LaserOnTime 30 and EAN_13
            // enabled.
            Assert.True(Scanner.SSI_GetParams(ref factory));
            Assert.Equal(30, factory.LaserOnTime);
            Assert.Equal(1, factory.EAN_13);

            // The struct is copied, so changes here leave factory intact for the restore in
            // finally.
            Scanner.SCANNER_PARAMS changed = factory;
            changed.BeeperVolume = 2;
            changed.ParameterEvent = 1;
            try
            {
                Assert.True(Scanner.SSI_SetParams(ref changed));
                Scanner.SCANNER_PARAMS back = new Scanner.SCANNER_PARAMS();
                Assert.True(Scanner.SSI_GetParams(ref back));
                // Comparing whole structs checks that every field round-trips, not only the two
                // that were changed.
                Assert.Equal(changed, back);
            }
            finally
            {
                Scanner.SSI_SetParams(ref factory);
            }
        }

        [Fact]
        public void DisposeDisablesScanningAndUnregistersTheWindow()
        {
            Scanner first = NewScanner("0:ONE;0:TWO");
            // The second Scanner registers later, so the driver posts to it; disposing the first
            // still disables scanning globally.
            Scanner second = new Scanner();
            second.OnScannerReader += read.Add;
            first.Dispose();
            Assert.False(Scanner.SSI_StartScan());
            Assert.True(Scanner.SSI_EnableScan());
            Assert.True(Scanner.SSI_StartScan());
            Assert.Equal("ONE", Next());

            // After the last window is disposed, start fails even with scanning enabled.
            second.Dispose();
            Scanner.SSI_EnableScan();
            Assert.False(Scanner.SSI_StartScan());
        }
    }
}
