using System;
using System.Collections.Generic;
using System.Threading;
using RFID.HF;

namespace Examples
{
    /// <summary>
    /// Opens the reader, inventories once, writes then reads the tag found, runs the continuous
    /// inventory for a moment and lists the IDs seen, closes; prints each result.
    /// </summary>
    static class RfidExample
    {
        public static int Run()
        {
            const string password = "FFFFFFFFFFFF";
            int ret = Hf.RfidOpen();
            Console.WriteLine("RfidOpen = {0}", ret);
            if (ret == 0)
            {
                return 1;
            }

            EPC epc = default(EPC);
            ret = Hf.RfidInventoryOnce(ref epc, 100);
            Console.WriteLine("RfidInventoryOnce = {0}, id = {1}, count = {2}", ret, epc.id, epc.count);
            if (ret != 0)
            {
                string id = epc.id.Replace(" ", "");
                Console.WriteLine("RfidWriteTagData(bank 1, offset 0, 0A0B0C0D) = {0}", Hf.RfidWriteTagData(id, password, 1, 0, "0A0B0C0D"));
                Console.WriteLine("RfidReadTagData(bank 1, offset 0, 2 words) = {0}", Hf.RfidReadTagData(id, password, 1, 0, 2));
            }

            Console.WriteLine("RfidInventoryStart = {0}", Hf.RfidInventoryStart());
            Thread.Sleep(300);
            Console.WriteLine("RfidInventoryStop = {0}", Hf.RfidInventoryStop());
            int count = Hf.RfidGetTagIDCount();
            Console.WriteLine("RfidGetTagIDCount = {0}", count);
            foreach (EPC seen in Hf.RfidGetTagIDs(count))
            {
                Console.WriteLine("  {0}  seen {1} times", seen.id, seen.count);
            }

            Hf.RfidClose();
            Console.WriteLine("RfidClose done");
            return 0;
        }
    }
}
