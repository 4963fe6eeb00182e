using System;
using System.Drawing;
using System.Windows.Forms;

using System.ComponentModel;

namespace UHF_Csharp
{
	public partial class MainForm : System.Windows.Forms.Form
	{
		private IContainer components;

		protected override void Dispose(bool disposing)
		{
			base.Dispose(disposing);
		}

		#region Windows Forms Designer generated code

		void InitializeComponent()
		{
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.tabPageInventory = new System.Windows.Forms.TabPage();
            this.txtPassword = new System.Windows.Forms.TextBox();
            this.txtLength = new System.Windows.Forms.TextBox();
            this.txtAddress = new System.Windows.Forms.TextBox();
            this.txtContent = new System.Windows.Forms.TextBox();
            this.txtBank = new System.Windows.Forms.TextBox();
            this.listViewDetail = new System.Windows.Forms.ListView();
            this.column1 = new System.Windows.Forms.ColumnHeader();
            this.column2 = new System.Windows.Forms.ColumnHeader();
            this.btnClear = new System.Windows.Forms.Button();
            this.btnWrite = new System.Windows.Forms.Button();
            this.btnRead = new System.Windows.Forms.Button();
            this.btnOnce = new System.Windows.Forms.Button();
            this.btnContinue = new System.Windows.Forms.Button();
            this.btnStop = new System.Windows.Forms.Button();
            this.label2 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.tabPageConfig = new System.Windows.Forms.TabPage();
            this.panel2 = new System.Windows.Forms.Panel();
            this.radioButton_NXP = new System.Windows.Forms.RadioButton();
            this.radioButton_TI = new System.Windows.Forms.RadioButton();
            this.panel1 = new System.Windows.Forms.Panel();
            this.radioButton_15693 = new System.Windows.Forms.RadioButton();
            this.radioButton_14443A = new System.Windows.Forms.RadioButton();
            this.bt_cardtypeSet = new System.Windows.Forms.Button();
            this.bt_cardtypeGet = new System.Windows.Forms.Button();
            this.label9 = new System.Windows.Forms.Label();
            this.bt_ProtocolSet = new System.Windows.Forms.Button();
            this.bt_ProtocolGet = new System.Windows.Forms.Button();
            this.label8 = new System.Windows.Forms.Label();
            this.lblVersion = new System.Windows.Forms.Label();
            this.timer1 = new System.Windows.Forms.Timer();
            this.tabControl1.SuspendLayout();
            this.tabPageInventory.SuspendLayout();
            this.tabPageConfig.SuspendLayout();
            this.panel2.SuspendLayout();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // tabControl1
            // 
            this.tabControl1.Controls.Add(this.tabPageInventory);
            this.tabControl1.Controls.Add(this.tabPageConfig);
            this.tabControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabControl1.Location = new System.Drawing.Point(0, 0);
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            this.tabControl1.Size = new System.Drawing.Size(238, 295);
            this.tabControl1.TabIndex = 0;
            // 
            // tabPageInventory
            // 
            this.tabPageInventory.Controls.Add(this.txtPassword);
            this.tabPageInventory.Controls.Add(this.txtLength);
            this.tabPageInventory.Controls.Add(this.txtAddress);
            this.tabPageInventory.Controls.Add(this.txtContent);
            this.tabPageInventory.Controls.Add(this.txtBank);
            this.tabPageInventory.Controls.Add(this.listViewDetail);
            this.tabPageInventory.Controls.Add(this.btnClear);
            this.tabPageInventory.Controls.Add(this.btnWrite);
            this.tabPageInventory.Controls.Add(this.btnRead);
            this.tabPageInventory.Controls.Add(this.btnOnce);
            this.tabPageInventory.Controls.Add(this.btnContinue);
            this.tabPageInventory.Controls.Add(this.btnStop);
            this.tabPageInventory.Controls.Add(this.label2);
            this.tabPageInventory.Controls.Add(this.label1);
            this.tabPageInventory.Location = new System.Drawing.Point(4, 25);
            this.tabPageInventory.Name = "tabPageInventory";
            this.tabPageInventory.Size = new System.Drawing.Size(230, 266);
            this.tabPageInventory.Text = "Inventory";
            // 
            // txtPassword
            // 
            this.txtPassword.Location = new System.Drawing.Point(150, 159);
            this.txtPassword.Name = "txtPassword";
            this.txtPassword.Size = new System.Drawing.Size(65, 23);
            this.txtPassword.TabIndex = 4;
            // 
            // txtLength
            // 
            this.txtLength.Location = new System.Drawing.Point(102, 159);
            this.txtLength.Name = "txtLength";
            this.txtLength.Size = new System.Drawing.Size(40, 23);
            this.txtLength.TabIndex = 4;
            // 
            // txtAddress
            // 
            this.txtAddress.Location = new System.Drawing.Point(54, 159);
            this.txtAddress.Name = "txtAddress";
            this.txtAddress.Size = new System.Drawing.Size(40, 23);
            this.txtAddress.TabIndex = 4;
            // 
            // txtContent
            // 
            this.txtContent.Location = new System.Drawing.Point(8, 214);
            this.txtContent.Multiline = true;
            this.txtContent.Name = "txtContent";
            this.txtContent.ScrollBars = System.Windows.Forms.ScrollBars.Both;
            this.txtContent.Size = new System.Drawing.Size(207, 43);
            this.txtContent.TabIndex = 4;
            // 
            // txtBank
            // 
            this.txtBank.Location = new System.Drawing.Point(6, 159);
            this.txtBank.Name = "txtBank";
            this.txtBank.Size = new System.Drawing.Size(40, 23);
            this.txtBank.TabIndex = 4;
            // 
            // listViewDetail
            // 
            this.listViewDetail.Columns.Add(this.column1);
            this.listViewDetail.Columns.Add(this.column2);
            this.listViewDetail.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular);
            this.listViewDetail.Location = new System.Drawing.Point(0, 54);
            this.listViewDetail.Name = "listViewDetail";
            this.listViewDetail.Size = new System.Drawing.Size(221, 82);
            this.listViewDetail.TabIndex = 2;
            this.listViewDetail.View = System.Windows.Forms.View.Details;
            // 
            // column1
            // 
            this.column1.Text = "ID";
            this.column1.Width = 154;
            // 
            // column2
            // 
            this.column2.Text = "Nums";
            this.column2.Width = 60;
            // 
            // btnClear
            // 
            this.btnClear.Location = new System.Drawing.Point(150, 188);
            this.btnClear.Name = "btnClear";
            this.btnClear.Size = new System.Drawing.Size(65, 20);
            this.btnClear.TabIndex = 1;
            this.btnClear.Text = "Clear";
            this.btnClear.Click += new System.EventHandler(this.BtnClearClick);
            // 
            // btnWrite
            // 
            this.btnWrite.Location = new System.Drawing.Point(79, 188);
            this.btnWrite.Name = "btnWrite";
            this.btnWrite.Size = new System.Drawing.Size(65, 20);
            this.btnWrite.TabIndex = 1;
            this.btnWrite.Text = "Write";
            this.btnWrite.Click += new System.EventHandler(this.BtnWriteClick);
            // 
            // btnRead
            // 
            this.btnRead.Location = new System.Drawing.Point(8, 188);
            this.btnRead.Name = "btnRead";
            this.btnRead.Size = new System.Drawing.Size(65, 20);
            this.btnRead.TabIndex = 1;
            this.btnRead.Text = "Read";
            this.btnRead.Click += new System.EventHandler(this.BtnReadClick);
            // 
            // btnOnce
            // 
            this.btnOnce.Location = new System.Drawing.Point(8, 28);
            this.btnOnce.Name = "btnOnce";
            this.btnOnce.Size = new System.Drawing.Size(65, 20);
            this.btnOnce.TabIndex = 1;
            this.btnOnce.Text = "Once";
            this.btnOnce.Click += new System.EventHandler(this.BtnOnceClick);
            // 
            // btnContinue
            // 
            this.btnContinue.Location = new System.Drawing.Point(80, 28);
            this.btnContinue.Name = "btnContinue";
            this.btnContinue.Size = new System.Drawing.Size(65, 20);
            this.btnContinue.TabIndex = 1;
            this.btnContinue.Text = "Continue";
            this.btnContinue.Click += new System.EventHandler(this.BtnContinueClick);
            // 
            // btnStop
            // 
            this.btnStop.Enabled = false;
            this.btnStop.Location = new System.Drawing.Point(152, 28);
            this.btnStop.Name = "btnStop";
            this.btnStop.Size = new System.Drawing.Size(65, 20);
            this.btnStop.TabIndex = 1;
            this.btnStop.Text = "Stop";
            this.btnStop.Click += new System.EventHandler(this.BtnStopClick);
            // 
            // label2
            // 
            this.label2.Location = new System.Drawing.Point(8, 139);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(216, 20);
            this.label2.Text = "Bank   Address  Length   Password";
            // 
            // label1
            // 
            this.label1.ForeColor = System.Drawing.Color.Blue;
            this.label1.Location = new System.Drawing.Point(4, 4);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(64, 20);
            this.label1.Text = "Inventory";
            // 
            // tabPageConfig
            // 
            this.tabPageConfig.Controls.Add(this.panel2);
            this.tabPageConfig.Controls.Add(this.panel1);
            this.tabPageConfig.Controls.Add(this.bt_cardtypeSet);
            this.tabPageConfig.Controls.Add(this.bt_cardtypeGet);
            this.tabPageConfig.Controls.Add(this.label9);
            this.tabPageConfig.Controls.Add(this.bt_ProtocolSet);
            this.tabPageConfig.Controls.Add(this.bt_ProtocolGet);
            this.tabPageConfig.Controls.Add(this.label8);
            this.tabPageConfig.Controls.Add(this.lblVersion);
            this.tabPageConfig.Location = new System.Drawing.Point(4, 25);
            this.tabPageConfig.Name = "tabPageConfig";
            this.tabPageConfig.Size = new System.Drawing.Size(230, 266);
            this.tabPageConfig.Text = "Config";
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.radioButton_NXP);
            this.panel2.Controls.Add(this.radioButton_TI);
            this.panel2.Location = new System.Drawing.Point(4, 109);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(223, 30);
            // 
            // radioButton_NXP
            // 
            this.radioButton_NXP.Location = new System.Drawing.Point(26, 5);
            this.radioButton_NXP.Name = "radioButton_NXP";
            this.radioButton_NXP.Size = new System.Drawing.Size(59, 20);
            this.radioButton_NXP.TabIndex = 18;
            this.radioButton_NXP.Text = "NXP";
            this.radioButton_NXP.CheckedChanged += new System.EventHandler(this.checkedchanged_nxp);
            // 
            // radioButton_TI
            // 
            this.radioButton_TI.Location = new System.Drawing.Point(134, 5);
            this.radioButton_TI.Name = "radioButton_TI";
            this.radioButton_TI.Size = new System.Drawing.Size(59, 20);
            this.radioButton_TI.TabIndex = 19;
            this.radioButton_TI.Text = "TI";
            this.radioButton_TI.CheckedChanged += new System.EventHandler(this.checkedchanged_ti);
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.radioButton_15693);
            this.panel1.Controls.Add(this.radioButton_14443A);
            this.panel1.Location = new System.Drawing.Point(4, 26);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(223, 28);
            // 
            // radioButton_15693
            // 
            this.radioButton_15693.Location = new System.Drawing.Point(138, 3);
            this.radioButton_15693.Name = "radioButton_15693";
            this.radioButton_15693.Size = new System.Drawing.Size(74, 20);
            this.radioButton_15693.TabIndex = 14;
            this.radioButton_15693.Text = "15693";
            this.radioButton_15693.CheckedChanged += new System.EventHandler(this.checkedchanged_15693);
            // 
            // radioButton_14443A
            // 
            this.radioButton_14443A.Location = new System.Drawing.Point(24, 3);
            this.radioButton_14443A.Name = "radioButton_14443A";
            this.radioButton_14443A.Size = new System.Drawing.Size(74, 20);
            this.radioButton_14443A.TabIndex = 13;
            this.radioButton_14443A.Text = "14443A";
            this.radioButton_14443A.CheckedChanged += new System.EventHandler(this.checkedchanged_14443A);
            // 
            // bt_cardtypeSet
            // 
            this.bt_cardtypeSet.Location = new System.Drawing.Point(123, 147);
            this.bt_cardtypeSet.Name = "bt_cardtypeSet";
            this.bt_cardtypeSet.Size = new System.Drawing.Size(72, 20);
            this.bt_cardtypeSet.TabIndex = 21;
            this.bt_cardtypeSet.Text = "Set";
            this.bt_cardtypeSet.Click += new System.EventHandler(this.bt_cardtypeSet_Click);
            // 
            // bt_cardtypeGet
            // 
            this.bt_cardtypeGet.Location = new System.Drawing.Point(30, 147);
            this.bt_cardtypeGet.Name = "bt_cardtypeGet";
            this.bt_cardtypeGet.Size = new System.Drawing.Size(72, 20);
            this.bt_cardtypeGet.TabIndex = 20;
            this.bt_cardtypeGet.Text = "Get";
            this.bt_cardtypeGet.Click += new System.EventHandler(this.bt_cardtypeGet_Click);
            // 
            // label9
            // 
            this.label9.ForeColor = System.Drawing.Color.Blue;
            this.label9.Location = new System.Drawing.Point(4, 83);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(226, 20);
            this.label9.Text = "15693 Card Manufacturer";
            // 
            // bt_ProtocolSet
            // 
            this.bt_ProtocolSet.Location = new System.Drawing.Point(123, 60);
            this.bt_ProtocolSet.Name = "bt_ProtocolSet";
            this.bt_ProtocolSet.Size = new System.Drawing.Size(72, 20);
            this.bt_ProtocolSet.TabIndex = 16;
            this.bt_ProtocolSet.Text = "Set";
            this.bt_ProtocolSet.Click += new System.EventHandler(this.bt_ProtocolSet_Click);
            // 
            // bt_ProtocolGet
            // 
            this.bt_ProtocolGet.Location = new System.Drawing.Point(30, 60);
            this.bt_ProtocolGet.Name = "bt_ProtocolGet";
            this.bt_ProtocolGet.Size = new System.Drawing.Size(72, 20);
            this.bt_ProtocolGet.TabIndex = 15;
            this.bt_ProtocolGet.Text = "Get";
            this.bt_ProtocolGet.Click += new System.EventHandler(this.bt_ProtocolGet_Click);
            // 
            // label8
            // 
            this.label8.ForeColor = System.Drawing.Color.Blue;
            this.label8.Location = new System.Drawing.Point(4, 3);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(83, 20);
            this.label8.Text = "Protocol";
            // 
            // lblVersion
            // 
            this.lblVersion.Location = new System.Drawing.Point(4, 248);
            this.lblVersion.Name = "lblVersion";
            this.lblVersion.Size = new System.Drawing.Size(223, 18);
            // 
            // timer1
            // 
            this.timer1.Tick += new System.EventHandler(this.Timer1Tick);
            // 
            // MainForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(238, 295);
            this.Controls.Add(this.tabControl1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Name = "MainForm";
            this.Text = "H3";
            this.Closing += new System.ComponentModel.CancelEventHandler(this.MainFormClosing);
            this.tabControl1.ResumeLayout(false);
            this.tabPageInventory.ResumeLayout(false);
            this.tabPageConfig.ResumeLayout(false);
            this.panel2.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.ResumeLayout(false);
        }
		#endregion
		
		private System.Windows.Forms.TabControl tabControl1;
		private System.Windows.Forms.TabPage tabPageInventory;
		private System.Windows.Forms.TabPage tabPageConfig;
		private System.Windows.Forms.Button btnOnce;
		private System.Windows.Forms.Button btnContinue;
		private System.Windows.Forms.Button btnStop;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.ListView listViewDetail;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.TextBox txtPassword;
		private System.Windows.Forms.TextBox txtLength;
		private System.Windows.Forms.TextBox txtAddress;
		private System.Windows.Forms.TextBox txtBank;
		private System.Windows.Forms.Button btnClear;
		private System.Windows.Forms.Button btnWrite;
		private System.Windows.Forms.Button btnRead;
		private System.Windows.Forms.TextBox txtContent;
		private System.Windows.Forms.ColumnHeader column1;
		private System.Windows.Forms.ColumnHeader column2;
		private System.Windows.Forms.Timer timer1;
		private System.Windows.Forms.Label lblVersion;
		private System.Windows.Forms.RadioButton radioButton_14443A;
		private System.Windows.Forms.Label label8;
		private System.Windows.Forms.Button bt_ProtocolSet;
		private System.Windows.Forms.Button bt_ProtocolGet;
		private System.Windows.Forms.RadioButton radioButton_15693;
		private System.Windows.Forms.Button bt_cardtypeSet;
		private System.Windows.Forms.Button bt_cardtypeGet;
		private System.Windows.Forms.Label label9;
		private System.Windows.Forms.RadioButton radioButton_NXP;
		private System.Windows.Forms.RadioButton radioButton_TI;
        private Panel panel2;
        private Panel panel1;
	}
}
