/*
 * Windows Forms front end for an HF RFID reader, driven entirely through the static Hf class. On
 * load it fills default read parameters, opens the device and mirrors the reader's protocol and
 * card-manufacturer settings into the Config radio buttons. Inventory runs either once, adding the
 * counts to existing rows, or continuously, where an 80 ms timer polls the reader and overwrites
 * row counts. Read and Write take the ID from the focused list row and pass the parsed bank,
 * address, length and password fields to the reader. Hf calls report failure with 0 or null, and
 * the device is closed when the form closes.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using RFID.HF;

namespace UHF_Csharp
{
    public partial class MainForm : Form
    {
        public MainForm()
        {
            //
            // The InitializeComponent() call is required for Windows Forms
            // designer support.
            //
            InitializeComponent();

            // Device setup runs in Load, after InitializeComponent has created the controls it
            // writes to.
            this.Load += MainForm_Load;
        }

        private void MainForm_Load(object sender, EventArgs e)
        {
            txtBank.Text = "0";
            txtAddress.Text = "0";
            txtLength.Text = "1";
            txtPassword.Text = "FFFFFFFFFFFF";
            // A zero result means the open failed; returning here skips querying the protocol and
            // manufacturer.
            int ret = Hf.RfidOpen();
            if (ret == 0)
            {
                MessageBox.Show("Fail to open the device!");
                return;
            }
            GetProtocol();
            GetManufacturer();
        }

        void BtnOnceClick(object sender, EventArgs e)
        {
            // pepc is passed by reference so the reader can fill in the ID and its count.
            EPC pepc = default(EPC);

            int ret = Hf.RfidInventoryOnce(ref pepc, 100);
            if (ret == 0)
            {
                Hf.MessageBeep(SoundType.MB_ICONEXCLAMATION);
                MessageBox.Show("Inventory once failed");
                return;
            }

            // Passing true makes showList add this count to an existing row instead of replacing
            // it.
            showList(pepc, true);
        }

        void BtnContinueClick(object sender, EventArgs e)
        {
            // The buttons are swapped before starting so a second start cannot be issued; they are
            // restored if the start fails.
            btnContinue.Enabled = false;
            btnStop.Enabled = true;
            // Continuous mode reports counts that replace row values, so earlier rows are cleared
            // first.
            listViewDetail.Items.Clear();

            if (Hf.RfidInventoryStart() == 0)
            {
                Hf.MessageBeep(SoundType.MB_ICONEXCLAMATION);
                MessageBox.Show("RfidInventoryStart failed");
                btnContinue.Enabled = true;
                btnStop.Enabled = false;
                return;
            }

            // Each tick polls the reader on the UI thread every 80 ms until Stop disables the
            // timer.
            timer1.Interval = 80;
            timer1.Enabled = true;
        }

        void BtnStopClick(object sender, EventArgs e)
        {
            if (Hf.RfidInventoryStop() == 0)
            {
                Hf.MessageBeep(SoundType.MB_ICONEXCLAMATION);
                MessageBox.Show("RfidInventoryStop failed");
            }

            // The timer and buttons are reset even when the stop call fails, so the form always
            // leaves continuous mode.
            timer1.Enabled = false;
            btnContinue.Enabled = true;
            btnStop.Enabled = false;
        }

        void BtnReadClick(object sender, EventArgs e)
        {
            // Cleared first so a failed read leaves the content box empty.
            txtContent.Text = string.Empty;

            if (listViewDetail.FocusedItem == null)
            {
                Hf.MessageBeep(SoundType.MB_ICONEXCLAMATION);
                MessageBox.Show("Please select a tag");
                return;
            }
            // Sub-item 0 is the ID column; its spaces are removed before the ID is sent to the
            // reader.
            string epcid = listViewDetail.FocusedItem.SubItems[0].Text;
            if (string.IsNullOrEmpty(epcid))
            {
                return;
            }
            epcid = epcid.Replace(" ", "");

            // These fields must hold decimal integers; empty or non-numeric text makes
            // Convert.ToInt32 throw FormatException.
            int bank = Convert.ToInt32(txtBank.Text);
            int address = Convert.ToInt32(txtAddress.Text);
            int length = Convert.ToInt32(txtLength.Text);

            // A null result signals a failed read.
            string data = Hf.RfidReadTagData(epcid, txtPassword.Text.Trim(), bank, address, length);
            if (data == null)
            {
                Hf.MessageBeep(SoundType.MB_ICONEXCLAMATION);
                MessageBox.Show("Fail to read tag data!");
                return;
            }

            txtContent.Text = data;
            Hf.MessageBeep(SoundType.MB_OK);
            MessageBox.Show("Read tag data successfully!");
        }

        void BtnWriteClick(object sender, EventArgs e)
        {
            if (listViewDetail.FocusedItem == null)
            {
                Hf.MessageBeep(SoundType.MB_ICONEXCLAMATION);
                MessageBox.Show("Please select a tag");
                return;
            }

            if (txtContent.Text.Trim() == String.Empty)
            {
                Hf.MessageBeep(SoundType.MB_ICONEXCLAMATION);
                MessageBox.Show("The data to write cannot be empty!");
                return;
            }

            string epcid = listViewDetail.FocusedItem.SubItems[0].Text;
            if (String.IsNullOrEmpty(epcid))
            {
                return;
            }
            epcid = epcid.Replace(" ", "");

            int bank = Convert.ToInt32(txtBank.Text);
            int address = Convert.ToInt32(txtAddress.Text);

            // Only bank and address are parsed here; the length field is not read, and the trimmed
            // content box text is sent as the data.
            int ret = Hf.RfidWriteTagData(epcid, txtPassword.Text, bank, address, txtContent.Text.Trim());
            if (ret == 0)
            {
                Hf.MessageBeep(SoundType.MB_ICONEXCLAMATION);
                MessageBox.Show("Fail to write tag data!");
                return;
            }

            Hf.MessageBeep(SoundType.MB_OK);
            MessageBox.Show("Write tag data successfully!");
        }

        void BtnClearClick(object sender, EventArgs e)
        {
            txtContent.Text = string.Empty;
        }

        private void bt_ProtocolGet_Click(object sender, EventArgs e) {
            
            GetProtocol();
        }

        private void bt_ProtocolSet_Click(object sender, EventArgs e) {
            // Any state other than 14443A checked, including neither button checked, sets ISO
            // 15693.
            if (radioButton_14443A.Checked) {
                // A nonzero result means success, as with the other reader calls here.
                if (Hf.RfidSetMode(Hf.PROTOCOL_ISO14443A) != 0) {
                    MessageBox.Show("设置协议成功！");
                } else {
                    MessageBox.Show("设置协议失败！");
                }
            } else {
                if (Hf.RfidSetMode(Hf.PROTOCOL_ISO15693) != 0)
                {
                    MessageBox.Show("设置协议成功！");
                }
                else {
                    MessageBox.Show("设置协议失败！");
                }
            }
        }
        private void bt_cardtypeGet_Click(object sender, EventArgs e) {
            GetManufacturer();
        }
        private void bt_cardtypeSet_Click(object sender, EventArgs e) {
            // SetManufacturer sends the code chosen by the NXP/TI radio buttons and reports
            // whether the reader accepted it.
            if (SetManufacturer()) {
                MessageBox.Show("设置成功！");
            } else {
                MessageBox.Show("设置失败！");
            }
        }

        private void checkedchanged_14443A(object sender, EventArgs e) {
            // Only a change to checked is passed on, so the other button's own handler sees an
            // unchecked state and stops, which avoids a loop between the two handlers.
            if (radioButton_14443A.Checked) {
                radioButton_15693.Checked = !radioButton_14443A.Checked;
            }
        }

        private void checkedchanged_15693(object sender, EventArgs e) {
            if (radioButton_15693.Checked) {
                radioButton_14443A.Checked = !radioButton_15693.Checked;
            }
        }

        #region internal helper functions
        
        
        
        /// <summary>
        /// Keeps NXP and TI mutually exclusive in the same way as the protocol buttons.
        /// </summary>
        private void checkedchanged_nxp(object sender, EventArgs e) {
            if (radioButton_NXP.Checked) {
                radioButton_TI.Checked = !radioButton_NXP.Checked;
            }
        }

        private void checkedchanged_ti(object sender, EventArgs e) {
            if (radioButton_TI.Checked) {
                radioButton_NXP.Checked = !radioButton_TI.Checked;
            }
        }

        void Timer1Tick(object sender, EventArgs e)
        {
            // The current tag count sizes the ID list request; a null or empty list leaves the
            // rows unchanged.
            int totalCount = Hf.RfidGetTagIDCount();
            List<EPC> lstEPC = Hf.RfidGetTagIDs(totalCount);
            if (lstEPC == null || lstEPC.Count == 0)
            {
                return;
            }

            foreach (EPC epc in lstEPC)
                showList(epc, false);
        }

        void MainFormClosing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            Hf.RfidClose();
        }
        
        /// <summary>
        /// Merges one reading into the list, keyed by exact ID text. Counts below 1 are ignored. A
        /// new ID gets a row and a beep. In once mode an existing row adds the counts, so a row
        /// showing 3 plus a reading of 2 becomes 5. In continuous mode the row takes the reported
        /// count and beeps only when it changes, so a row at 5 with another report of 5 stays
        /// silent.
        /// </summary>
        private void showList(EPC pepc, bool isOnce)
        {
            if (pepc.count < 1)
            {
                return;
            }

            string epcId = pepc.id;
            int count = pepc.count;

            ListViewItem lvi = getListViewItem(epcId);
            if (lvi == null)
            {
                lvi = new ListViewItem(epcId);
                lvi.SubItems.Add(count.ToString());
                listViewDetail.Items.Add(lvi);
                Hf.MessageBeep(SoundType.MB_OK);
            }
            else
            {
                if (isOnce)
                {
                    int oldCount = Convert.ToInt32(lvi.SubItems[1].Text);
                    lvi.SubItems[1].Text = (oldCount + count).ToString();
                    Hf.MessageBeep(SoundType.MB_OK);
                }
                else
                {
                    if (lvi.SubItems[1].Text != count.ToString())
                    {
                        lvi.SubItems[1].Text = count.ToString();
                        Hf.MessageBeep(SoundType.MB_OK);
                    }
                }

            }
            // The first column's header text is overwritten with the number of distinct IDs
            // listed.
            listViewDetail.Columns[0].Text = string.Format("(ID Total {0})", listViewDetail.Items.Count);
        }

        /// <summary>
        /// Linear search comparing each row's text with ID; returns null when nothing matches.
        /// </summary>
        private ListViewItem getListViewItem(string ID)
        {
            if (listViewDetail.Items.Count == 0)
            {
                return null;
            }
            foreach (ListViewItem lvi in listViewDetail.Items)
            {
                if (lvi.Text == ID)
                    return lvi;
            }
            return null;
        }

        private bool GetManufacturer()
        {
            // The manufacturer code comes back in byte 3 of a 4-byte buffer.
            byte[] InBuffer = new byte[4];
            int nRtnBytes = Hf.RfidIOControl(Hf.IOCTL_GET_CARD_MANUFACTURER, null, 0, InBuffer, 4, IntPtr.Zero);
            // On failure the radio buttons are left as they were.
            if (nRtnBytes == 0)
            {
                return false;
            }

            // Any code other than TI is shown as NXP.
            if (InBuffer[3] == (int)HFCardManufacturer.Card_TI)
            {
                radioButton_TI.Checked = true;
            }
            else
            {
                radioButton_NXP.Checked = true;
            }

            return true;
        }

        private bool SetManufacturer()
        {
            // Only byte 3 carries the code; bytes 0 to 2 stay zero.
            byte[] OutBuffer = new byte[4];
            if (radioButton_TI.Checked)
            {
                OutBuffer[3] = (byte)HFCardManufacturer.Card_TI;
            }
            else
            {
                OutBuffer[3] = (byte)HFCardManufacturer.Card_NXP;
            }

            int nRtnBytes = Hf.RfidIOControl(Hf.IOCTL_SET_CARD_MANUFACTURER, OutBuffer, 4, null, 0, IntPtr.Zero);
            if (nRtnBytes == 0)
            {
                return false;
            }

            return true;
        }

        private void GetProtocol() {
            Int32 mode = 0;
            if (Hf.RfidGetMode(ref mode) != 0) {
                // Every mode other than 14443A is shown as 15693.
                if (mode == Hf.PROTOCOL_ISO14443A) {
                    radioButton_14443A.Checked = true;
                } else {
                    radioButton_15693.Checked = true;
                }
            } else {
                // When the mode cannot be read, the form falls back to showing 14443A.
                radioButton_14443A.Checked = true;
            }
        }


        #endregion
    }
}
