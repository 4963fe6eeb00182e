/*
 * Drives MainForm as the program shows it, clicking its buttons by name and reading its controls,
 * with one tag in RFID_TAGS. Show and every click go through Run, whose 50 ms timer closes any
 * other open form and records its text in messages, because MessageBox.Show blocks until the box
 * is closed. Each test builds a new form with the reader closed, so showing the form is what opens
 * the reader, and Dispose closes both. Continuous inventory is watched with Pump, since the list
 * changes only while messages are processed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using RFID.HF;
using UHF_Csharp;
using Xunit;

namespace Tests.UHFCsharpPart
{
    /// <summary>
    /// Through MainForm as Program runs it: the form is shown and its buttons are clicked by name.
    /// MessageBox.Show is modal, so each click runs while a timer closes the boxes it shows and
    /// keeps their texts. One tag is in the field.
    /// </summary>
    public class MainFormTests : IDisposable
    {
        /// <summary>
        /// The tag ID as the form lists it, in space-separated byte pairs.
        /// </summary>
        const string TagText = "E0 04 01 00 12 34 56 78";

        readonly MainForm form;
        /// <summary>
        /// The texts of every box the timer closed, in order; tests clear it between steps so they
        /// check only the latest boxes.
        /// </summary>
        readonly List<string> messages = new List<string>();

        public MainFormTests()
        {
            Environment.SetEnvironmentVariable("RFID_TAGS", "E004010012345678");
            // Closing first lets the form's own open succeed when it is shown.
            Hf.RfidClose();
            form = new MainForm();
        }

        public void Dispose()
        {
            form.Dispose();
            Hf.RfidClose();
        }

        T Find<T>(string name) where T : Control
        {
            // Searches nested containers too; indexing throws if no control has that name.
            return (T)form.Controls.Find(name, true)[0];
        }

        void Run(Action action)
        {
            System.Windows.Forms.Timer closer = new System.Windows.Forms.Timer();
            closer.Interval = 50;
            closer.Tick += delegate
            {
                // Copies OpenForms first, because closing a form changes the collection during the
                // loop.
                foreach (Form open in new List<Form>(Application.OpenForms.Cast<Form>()))
                {
                    if (open != form)
                    {
                        // Takes the private msgbox_text field when the form's type has one, and
                        // otherwise the form's caption.
                        FieldInfo text = open.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance);
                        messages.Add(text != null ? (string)text.GetValue(open) : open.Text);
                        open.Close();
                    }
                }
            };
            closer.Start();
            // The timer ticks on this thread, so it fires only while action is pumping messages
            // inside a modal box; that is when the box gets closed.
            action();
            // Stopped as soon as action returns, so no later tick closes anything.
            closer.Stop();
            closer.Dispose();
        }

        void Show()
        {
            Run(form.Show);
        }

        void Click(string button)
        {
            Run(Find<Button>(button).PerformClick);
        }

        void Pump(int milliseconds)
        {
            // Processes queued messages and timer ticks for the given time, sleeping 10 ms between
            // passes.
            DateTime end = DateTime.Now.AddMilliseconds(milliseconds);
            while (DateTime.Now < end)
            {
                Application.DoEvents();
                Thread.Sleep(10);
            }
        }

        ListView List
        {
            get { return Find<ListView>("listViewDetail"); }
        }

        void SelectFirstRow()
        {
            // Sets both the selection and the focused item, so the read and write handlers see the
            // first row as the chosen tag.
            List.Items[0].Selected = true;
            List.FocusedItem = List.Items[0];
        }

        [Fact]
        public void StartOpensTheReaderAndShowsProtocolAndManufacturer()
        {
            // Sets the protocol and manufacturer directly, then closes, so the form reads them
            // when it opens the reader on Show.
            Hf.RfidOpen();
            Hf.RfidSetMode(Hf.PROTOCOL_ISO14443A);
            Hf.RfidIOControl(Hf.IOCTL_SET_CARD_MANUFACTURER, new byte[] { 0, 0, 0, 1 }, 4, null, 0, IntPtr.Zero);
            Hf.RfidClose();

            Show();
            // A successful open shows no box, and the radio buttons show 14443A and TI for
            // manufacturer value 1.
            Assert.Empty(messages);
            Assert.True(Find<RadioButton>("radioButton_14443A").Checked);
            Assert.True(Find<RadioButton>("radioButton_TI").Checked);
            Assert.Equal("FFFFFFFFFFFF", Find<TextBox>("txtPassword").Text);

            form.Close();
            // Closing the form closes the reader, so a direct open succeeds again.
            Assert.NotEqual(0, Hf.RfidOpen());
        }

        [Fact]
        public void StartTellsWhenTheReaderCannotOpen()
        {
            // Opening first makes the form's open fail; it shows one box and leaves both protocol
            // radio buttons unchecked.
            Hf.RfidOpen();
            Show();
            Assert.Equal(new[] { "Fail to open the device!" }, messages);
            Assert.False(Find<RadioButton>("radioButton_14443A").Checked || Find<RadioButton>("radioButton_15693").Checked);
        }

        [Fact]
        public void OnceAddsARowThenAddsToItsCount()
        {
            Show();
            Click("btnOnce");
            Assert.Single(List.Items);
            Assert.Equal(TagText, List.Items[0].Text);
            Assert.Equal("1", List.Items[0].SubItems[1].Text);
            Click("btnOnce");
            // A second inventory of the same tag raises its count to 2 without adding a row, and
            // the header shows one distinct ID.
            Assert.Single(List.Items);
            Assert.Equal("2", List.Items[0].SubItems[1].Text);
            Assert.Equal("(ID Total 1)", List.Columns[0].Text);
            Assert.Empty(messages);
        }

        [Fact]
        public void ContinueKeepsTheCountsCurrentUntilStop()
        {
            Show();
            Click("btnOnce");
            Click("btnContinue");
            // Continue disables its own button while running; after 400 ms of pumping, the count
            // has passed the 1 from the first Once.
            Assert.False(Find<Button>("btnContinue").Enabled);
            Pump(400);
            Assert.Single(List.Items);
            int polled = int.Parse(List.Items[0].SubItems[1].Text);
            Assert.True(polled > 2);

            Click("btnStop");
            // Stop enables Continue again; the first 200 ms lets any last update land, after which
            // the count stays the same.
            Assert.True(Find<Button>("btnContinue").Enabled);
            Pump(200);
            int stopped = int.Parse(List.Items[0].SubItems[1].Text);
            Pump(200);
            Assert.Equal(stopped, int.Parse(List.Items[0].SubItems[1].Text));
            Assert.Empty(messages);
        }

        [Fact]
        public void ReadFillsTheContentFromTheSelectedTag()
        {
            Show();
            Click("btnRead");
            // Read with no selected row shows a prompt and reads nothing.
            Assert.Equal(new[] { "Please select a tag" }, messages);

            Click("btnOnce");
            SelectFirstRow();
            Find<TextBox>("txtBank").Text = "1";
            Find<TextBox>("txtLength").Text = "2";
            messages.Clear();
            Click("btnRead");
            Assert.Equal(new[] { "Read tag data successfully!" }, messages);
            // Bank 1 with length 2 reads two words, four zero bytes, from the tag as it starts.
            Assert.Equal("00 00 00 00", Find<TextBox>("txtContent").Text);

            // A wrong password makes the read fail.
            Find<TextBox>("txtPassword").Text = "000000000000";
            messages.Clear();
            Click("btnRead");
            Assert.Equal(new[] { "Fail to read tag data!" }, messages);
        }

        [Fact]
        public void WriteWritesTheContentToTheSelectedTag()
        {
            Show();
            Click("btnOnce");
            SelectFirstRow();
            Find<TextBox>("txtBank").Text = "1";
            Click("btnWrite");
            // An empty content box is refused before anything is written.
            Assert.Equal(new[] { "The data to write cannot be empty!" }, messages);

            Find<TextBox>("txtContent").Text = "ABCD";
            messages.Clear();
            Click("btnWrite");
            Assert.Equal(new[] { "Write tag data successfully!" }, messages);

            Click("btnClear");
            Assert.Equal(string.Empty, Find<TextBox>("txtContent").Text);
            Find<TextBox>("txtLength").Text = "1";
            Click("btnRead");
            // With length 1, one word reads back, and "ABCD" shows as "AB CD".
            Assert.Equal("AB CD", Find<TextBox>("txtContent").Text);

            messages.Clear();
            // Writing the spaced text back succeeds and reads the same word, so the spaces in the
            // content are accepted.
            Click("btnWrite");
            Assert.Equal(new[] { "Write tag data successfully!" }, messages);
            Click("btnClear");
            Click("btnRead");
            Assert.Equal("AB CD", Find<TextBox>("txtContent").Text);
        }

        [Fact]
        public void ProtocolAndManufacturerAreSetAndGot()
        {
            Show();
            // The protocol and manufacturer controls are on the second tab.
            Find<TabControl>("tabControl1").SelectedIndex = 1;

            Find<RadioButton>("radioButton_14443A").Checked = true;
            Assert.False(Find<RadioButton>("radioButton_15693").Checked);
            Click("bt_ProtocolSet");
            Find<RadioButton>("radioButton_15693").Checked = true;
            // Checking 15693 and then pressing Get puts the radio back to 14443A, matching mode 11
            // in the reader; setting 15693 gives mode 13.
            Click("bt_ProtocolGet");
            Assert.True(Find<RadioButton>("radioButton_14443A").Checked);
            int mode = 0;
            Hf.RfidGetMode(ref mode);
            Assert.Equal(11, mode);

            Find<RadioButton>("radioButton_15693").Checked = true;
            Click("bt_ProtocolSet");
            Hf.RfidGetMode(ref mode);
            Assert.Equal(13, mode);

            Find<RadioButton>("radioButton_TI").Checked = true;
            Click("bt_cardtypeSet");
            Find<RadioButton>("radioButton_NXP").Checked = true;
            // Manufacturer set and get round-trip for both TI and NXP.
            Click("bt_cardtypeGet");
            Assert.True(Find<RadioButton>("radioButton_TI").Checked);
            Find<RadioButton>("radioButton_NXP").Checked = true;
            Click("bt_cardtypeSet");
            Click("bt_cardtypeGet");
            Assert.True(Find<RadioButton>("radioButton_NXP").Checked);

            // Only the set buttons show boxes, one for each of the four set clicks; the get
            // buttons show none.
            Assert.Equal(new[] { "设置协议成功！", "设置协议成功！", "设置成功！", "设置成功！" }, messages);
        }
    }
}
