using System;
using System.Threading;
using SCAN.Scanner1D;

namespace Examples
{
    /// <summary>
    /// Subscribes to OnScannerReader, starts one scan and prints the barcode, then scans the rest
    /// of the input continuously.
    /// </summary>
    static class ScannerExample
    {
        static readonly AutoResetEvent read = new AutoResetEvent(false);

        public static int Run()
        {
            Scanner scanner = Scanner.Instance();
            scanner.OnScannerReader += delegate(Scanner.BARCODE barCode)
            {
                Console.WriteLine("OnScannerReader: {0} ({1} characters) {2}", (Scanner.BarcodeType)barCode.type, barCode.len, barCode.code);
                read.Set();
            };

            Console.WriteLine("SSI_StartScan = {0}", Scanner.SSI_StartScan());
            if (!read.WaitOne(2000))
            {
                Console.WriteLine("no barcode");
                return 1;
            }

            // let the first scan's WndProc return before it could see IsContinue
            Thread.Sleep(100);
            Scanner.IsContinue = true;
            Scanner.ScanInterval = 200;
            Console.WriteLine("continuous scanning: SSI_StartScan = {0}", Scanner.SSI_StartScan());
            while (read.WaitOne(Scanner.ScanInterval + 1000))
            {
            }
            Scanner.IsContinue = false;

            scanner.Dispose();
            Console.WriteLine("Dispose done, SSI_StartScan = {0}", Scanner.SSI_StartScan());
            return 0;
        }
    }
}
