/*
 * Drives the static Hf reader API against two tags described in RFID_TAGS: Tag1 under the default
 * password and Tag2 under its own. The constructor opens a fresh reader for each test and Dispose
 * closes it, because opening twice without a close fails. The tests cover single and continuous
 * inventory and the per-tag counts they build, word-addressed reads and writes that need a
 * matching ID and password, lock and kill, the protocol mode, and the manufacturer control code.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using RFID.HF;
using Xunit;

namespace Tests.RfidPart
{
    /// <summary>
    /// The reader is opened on two tags in the field (RFID_TAGS), the second with its own password.
    /// </summary>
    public class HfTests : IDisposable
    {
        /// <summary>
        /// IDs are given as 16 hex digits; reads and inventory return them as space-separated byte
        /// pairs.
        /// </summary>
        const string Tag1 = "E004010012345678";
        const string Tag2 = "E0040100AABBCCDD";
        /// <summary>
        /// The password for Tag1; Tag2 overrides it with the value after its colon in RFID_TAGS.
        /// </summary>
        const string Password = "FFFFFFFFFFFF";

        public HfTests()
        {
            // Entries are comma-separated, and a colon suffix gives that tag its own password.
            Environment.SetEnvironmentVariable("RFID_TAGS", Tag1 + ", " + Tag2 + ":001122334455");
            // Closing first means an open left over from an earlier test cannot make this open
            // fail.
            Hf.RfidClose();
            Assert.NotEqual(0, Hf.RfidOpen());
        }

        public void Dispose()
        {
            Hf.RfidClose();
        }

        [Fact]
        public void OpensOnceUntilClosed()
        {
            // A second open without a close returns 0; after a close it succeeds again.
            Assert.Equal(0, Hf.RfidOpen());
            Hf.RfidClose();
            Assert.NotEqual(0, Hf.RfidOpen());
        }

        [Fact]
        public void InventoryOnceGivesOneTagWithItsIdAsText()
        {
            EPC epc = default(EPC);
            // The test expects a default EPC to read its id as the empty string.
            Assert.Equal(string.Empty, epc.id);
            // Each single inventory returns the next tag in turn, each with a count of 1.
            Assert.NotEqual(0, Hf.RfidInventoryOnce(ref epc, 100));
            Assert.Equal("E0 04 01 00 12 34 56 78", epc.id);
            Assert.Equal(1, epc.count);
            Assert.NotEqual(0, Hf.RfidInventoryOnce(ref epc, 100));
            Assert.Equal("E0 04 01 00 AA BB CC DD", epc.id);

            // After two single inventories the test expects a tag count of 1, not 2.
            Assert.Equal(1, Hf.RfidGetTagIDCount());
        }

        [Fact]
        public void ContinuousInventoryCountsEachTagUntilStopped()
        {
            Assert.NotEqual(0, Hf.RfidInventoryStart());
            // The 200 ms wait lets several rounds run; stop succeeds once and then returns 0.
            Thread.Sleep(200);
            Assert.NotEqual(0, Hf.RfidInventoryStop());
            Assert.Equal(0, Hf.RfidInventoryStop());

            Assert.Equal(2, Hf.RfidGetTagIDCount());
            List<EPC> tags = Hf.RfidGetTagIDs(2);
            Assert.Equal(2, tags.Count);
            Assert.Equal("E0 04 01 00 12 34 56 78", tags[0].id);
            Assert.Equal("E0 04 01 00 AA BB CC DD", tags[1].id);
            // Tag2 was seen more than once, and reading the list again gives the same count, so
            // reading does not reset the counts.
            Assert.True(tags[1].count > 1);
            Assert.Equal(tags[1].count, Hf.RfidGetTagIDs(2)[1].count);

            // Asking for 1 entry returns one, even though two tags are counted.
            Assert.Single(Hf.RfidGetTagIDs(1));
        }

        [Fact]
        public void WrittenDataReadsBackForTheRightIdAndPassword()
        {
            // address and length count two-byte words
            Assert.Equal(2, Hf.RfidWriteTagData(Tag1, Password, 1, 2, "0A0BFF01"));
            // Writing four bytes at word address 2 of bank 1 reports 2 words; reading 2 words
            // returns the same bytes.
            Assert.Equal("0A 0B FF 01", Hf.RfidReadTagData(Tag1, Password, 1, 2, 2));
            // One word, EEDD, overwrites word 2. Reading 3 words from address 1 then gives word 1
            // (00 00), word 2 (EE DD) and word 3 (FF 01), and the spaces around the ID are
            // ignored.
            Assert.Equal(1, Hf.RfidWriteTagData(Tag1, Password, 1, 2, "EEDD"));
            Assert.Equal("00 00 EE DD FF 01", Hf.RfidReadTagData(" " + Tag1 + " ", Password, 1, 1, 3));

            // Tag2 refuses the default password for both write and read but accepts its own; an
            // unknown ID reads as null.
            Assert.Equal(0, Hf.RfidWriteTagData(Tag2, Password, 1, 0, "0102"));
            Assert.Null(Hf.RfidReadTagData(Tag2, Password, 1, 0, 1));
            Assert.Equal(1, Hf.RfidWriteTagData(Tag2, "001122334455", 1, 0, "0102"));
            Assert.Null(Hf.RfidReadTagData("E004010000000000", Password, 1, 0, 1));
        }

        [Fact]
        public void LockedTagRefusesWritesAndKilledTagIsGone()
        {
            // Lock mode 1 makes writes return 0 and leaves the data at zero; mode 0 unlocks it.
            Assert.NotEqual(0, Hf.RfidLockTag(Tag1, Password, 1));
            Assert.Equal(0, Hf.RfidWriteTagData(Tag1, Password, 1, 0, "0102"));
            Assert.Equal("00 00", Hf.RfidReadTagData(Tag1, Password, 1, 0, 1));
            Assert.NotEqual(0, Hf.RfidLockTag(Tag1, Password, 0));
            Assert.Equal(1, Hf.RfidWriteTagData(Tag1, Password, 1, 0, "0102"));

            // Kill fails with the wrong password; after a kill, reads of Tag1 return null and the
            // second inventory finds Tag2.
            Assert.Equal(0, Hf.RfidKillTag(Tag1, "000000000000"));
            Assert.NotEqual(0, Hf.RfidKillTag(Tag1, Password));
            Assert.Null(Hf.RfidReadTagData(Tag1, Password, 1, 0, 1));
            EPC epc = default(EPC);
            Hf.RfidInventoryOnce(ref epc, 100);
            Hf.RfidInventoryOnce(ref epc, 100);
            Assert.Equal("E0 04 01 00 AA BB CC DD", epc.id);
        }

        [Fact]
        public void ProtocolModeReadsBack()
        {
            // ISO 14443A reads back as mode 11; an unknown mode, 99, is refused and leaves 11 in
            // place.
            Assert.NotEqual(0, Hf.RfidSetMode(Hf.PROTOCOL_ISO14443A));
            int mode = 0;
            Assert.NotEqual(0, Hf.RfidGetMode(ref mode));
            Assert.Equal(11, mode);
            Assert.Equal(0, Hf.RfidSetMode(99));
            Hf.RfidGetMode(ref mode);
            Assert.Equal(11, mode);
        }

        [Fact]
        public void IOControlSetsAndGetsTheCardManufacturer()
        {
            // The manufacturer value is four bytes with 1 in the last; set and get each return the
            // byte count 4, and an unknown code, 9, returns 0.
            byte[] set = { 0, 0, 0, 1 };
            Assert.Equal(4, Hf.RfidIOControl(Hf.IOCTL_SET_CARD_MANUFACTURER, set, 4, null, 0, IntPtr.Zero));
            byte[] get = new byte[4];
            Assert.Equal(4, Hf.RfidIOControl(Hf.IOCTL_GET_CARD_MANUFACTURER, null, 0, get, 4, IntPtr.Zero));
            Assert.Equal(1, get[3]);
            Assert.Equal(0, Hf.RfidIOControl(9, null, 0, get, 4, IntPtr.Zero));
        }

        [Fact]
        public void MessageBeepSounds()
        {
            Assert.True(Hf.MessageBeep(SoundType.MB_OK));
            Assert.True(Hf.MessageBeep(SoundType.MB_ICONEXCLAMATION));
        }
    }
}
