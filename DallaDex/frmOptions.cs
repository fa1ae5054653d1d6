/*
 * Options dialog that edits picture save settings held in the public SaveParams field and installs
 * or removes shell menus. The caller fills SaveParams before the form loads; Load copies its
 * values into the JPEG, TIFF and PNG controls, and OK writes them back and returns
 * DialogResult.OK, while Cancel never touches SaveParams. Picking a picture type shows that
 * format's panel and hides the one shown before. The shell tab registers an open command in the
 * registry, then hands menu work to General.
 */
namespace DallaDex
{
	using System;
	using System.Drawing;
	using System.ComponentModel;
	using System.Windows.Forms;
	using Microsoft.Win32;

	public class frmOptions : System.Windows.Forms.Form
	{
		#region Vars

		private System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.Button btnOK;
		private System.Windows.Forms.TabPage tabShell;
		private System.Windows.Forms.Button btnUninstallShell;
		private System.Windows.Forms.Button btnInstallShell;
		private System.Windows.Forms.TabControl tabControl1;
		private System.Windows.Forms.GroupBox grpShowMenus;
		private System.Windows.Forms.CheckedListBox chklstFiles;
		private System.Windows.Forms.Button btnSelect;
		private System.Windows.Forms.Button button1;
		private System.Windows.Forms.TabPage tabSaveFormats;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.ComboBox cboPicTypes;
		private System.Windows.Forms.Label lblPFPicType;
		private System.Windows.Forms.Label lblJPGQuality;
		private System.Windows.Forms.NumericUpDown nudJPGQuality;
		private System.Windows.Forms.Panel pnlFormatPNG;
		private System.Windows.Forms.NumericUpDown nudPNGCompression;
		private System.Windows.Forms.Label lblPNGCompression;
		private System.Windows.Forms.ComboBox cboTIFFCompression;
		private System.Windows.Forms.Label lblTIFFCompression;
		private System.Windows.Forms.Panel pnlFormatTIFF;
		private System.Windows.Forms.Panel pnlFormatDef;
		private System.Windows.Forms.CheckBox chkJPGProgressive;
		private System.Windows.Forms.CheckBox chkJPGHuffman;
		private System.Windows.Forms.Panel pnlFormatJPG;
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// Panel currently visible on the formats tab; null until the first type is chosen, then
		/// hidden whenever another panel replaces it.
		/// </summary>
		private Panel pnlLastFormat = null;
		/// <summary>
		/// Load reads this, so it must be filled before the form is shown; after OK it holds the
		/// edited values.
		/// </summary>
		public ConverterDLL.Converter.SAVE_PARAMS SaveParams;
		#endregion

		#region private void InitializeComponent()
		/// <summary>
		/// Required method for Designer support.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmOptions));
			this.btnCancel = new System.Windows.Forms.Button();
			this.btnOK = new System.Windows.Forms.Button();
			this.tabShell = new System.Windows.Forms.TabPage();
			this.grpShowMenus = new System.Windows.Forms.GroupBox();
			this.button1 = new System.Windows.Forms.Button();
			this.btnSelect = new System.Windows.Forms.Button();
			this.chklstFiles = new System.Windows.Forms.CheckedListBox();
			this.btnUninstallShell = new System.Windows.Forms.Button();
			this.btnInstallShell = new System.Windows.Forms.Button();
			this.tabControl1 = new System.Windows.Forms.TabControl();
			this.tabSaveFormats = new System.Windows.Forms.TabPage();
			this.lblPFPicType = new System.Windows.Forms.Label();
			this.cboPicTypes = new System.Windows.Forms.ComboBox();
			this.label1 = new System.Windows.Forms.Label();
			this.pnlFormatTIFF = new System.Windows.Forms.Panel();
			this.cboTIFFCompression = new System.Windows.Forms.ComboBox();
			this.lblTIFFCompression = new System.Windows.Forms.Label();
			this.pnlFormatDef = new System.Windows.Forms.Panel();
			this.pnlFormatJPG = new System.Windows.Forms.Panel();
			this.chkJPGHuffman = new System.Windows.Forms.CheckBox();
			this.chkJPGProgressive = new System.Windows.Forms.CheckBox();
			this.nudJPGQuality = new System.Windows.Forms.NumericUpDown();
			this.lblJPGQuality = new System.Windows.Forms.Label();
			this.pnlFormatPNG = new System.Windows.Forms.Panel();
			this.nudPNGCompression = new System.Windows.Forms.NumericUpDown();
			this.lblPNGCompression = new System.Windows.Forms.Label();
			this.tabShell.SuspendLayout();
			this.grpShowMenus.SuspendLayout();
			this.tabControl1.SuspendLayout();
			this.tabSaveFormats.SuspendLayout();
			this.pnlFormatTIFF.SuspendLayout();
			this.pnlFormatJPG.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.nudJPGQuality)).BeginInit();
			this.pnlFormatPNG.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.nudPNGCompression)).BeginInit();
			this.SuspendLayout();
			// 
			// btnCancel
			// 
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Location = new System.Drawing.Point(320, 270);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(64, 24);
			this.btnCancel.TabIndex = 1;
			this.btnCancel.Text = "Cancel";
			this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
			// 
			// btnOK
			// 
			this.btnOK.Location = new System.Drawing.Point(248, 270);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new System.Drawing.Size(64, 24);
			this.btnOK.TabIndex = 2;
			this.btnOK.Text = "OK";
			this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
			// 
			// tabShell
			// 
			this.tabShell.Controls.Add(this.grpShowMenus);
			this.tabShell.Controls.Add(this.btnUninstallShell);
			this.tabShell.Controls.Add(this.btnInstallShell);
			this.tabShell.Location = new System.Drawing.Point(4, 22);
			this.tabShell.Name = "tabShell";
			this.tabShell.Size = new System.Drawing.Size(376, 230);
			this.tabShell.TabIndex = 0;
			this.tabShell.Text = "Shell Integration";
			// 
			// grpShowMenus
			// 
			this.grpShowMenus.Controls.Add(this.button1);
			this.grpShowMenus.Controls.Add(this.btnSelect);
			this.grpShowMenus.Controls.Add(this.chklstFiles);
			this.grpShowMenus.Location = new System.Drawing.Point(160, 8);
			this.grpShowMenus.Name = "grpShowMenus";
			this.grpShowMenus.Size = new System.Drawing.Size(208, 214);
			this.grpShowMenus.TabIndex = 2;
			this.grpShowMenus.TabStop = false;
			this.grpShowMenus.Text = "Show menus for";
			this.grpShowMenus.Visible = false;
			// 
			// button1
			// 
			this.button1.Location = new System.Drawing.Point(112, 188);
			this.button1.Name = "button1";
			this.button1.Size = new System.Drawing.Size(88, 20);
			this.button1.TabIndex = 2;
			this.button1.Text = "Deselect All";
			// 
			// btnSelect
			// 
			this.btnSelect.Location = new System.Drawing.Point(8, 188);
			this.btnSelect.Name = "btnSelect";
			this.btnSelect.Size = new System.Drawing.Size(88, 20);
			this.btnSelect.TabIndex = 1;
			this.btnSelect.Text = "Select All";
			// 
			// chklstFiles
			// 
			this.chklstFiles.Location = new System.Drawing.Point(8, 16);
			this.chklstFiles.Name = "chklstFiles";
			this.chklstFiles.Size = new System.Drawing.Size(192, 169);
			this.chklstFiles.TabIndex = 0;
			// 
			// btnUninstallShell
			// 
			this.btnUninstallShell.Location = new System.Drawing.Point(16, 48);
			this.btnUninstallShell.Name = "btnUninstallShell";
			this.btnUninstallShell.Size = new System.Drawing.Size(128, 24);
			this.btnUninstallShell.TabIndex = 1;
			this.btnUninstallShell.Text = "Uninstall Shell Menus";
			this.btnUninstallShell.Click += new System.EventHandler(this.btnUninstallShell_Click);
			// 
			// btnInstallShell
			// 
			this.btnInstallShell.Location = new System.Drawing.Point(16, 16);
			this.btnInstallShell.Name = "btnInstallShell";
			this.btnInstallShell.Size = new System.Drawing.Size(128, 24);
			this.btnInstallShell.TabIndex = 0;
			this.btnInstallShell.Text = "Install Shell Menus";
			this.btnInstallShell.Click += new System.EventHandler(this.btnInstallShell_Click);
			// 
			// tabControl1
			// 
			this.tabControl1.Controls.Add(this.tabSaveFormats);
			this.tabControl1.Controls.Add(this.tabShell);
			this.tabControl1.ItemSize = new System.Drawing.Size(95, 18);
			this.tabControl1.Location = new System.Drawing.Point(5, 8);
			this.tabControl1.Name = "tabControl1";
			this.tabControl1.SelectedIndex = 0;
			this.tabControl1.Size = new System.Drawing.Size(384, 256);
			this.tabControl1.TabIndex = 0;
			// 
			// tabSaveFormats
			// 
			this.tabSaveFormats.Controls.Add(this.lblPFPicType);
			this.tabSaveFormats.Controls.Add(this.cboPicTypes);
			this.tabSaveFormats.Controls.Add(this.label1);
			this.tabSaveFormats.Controls.Add(this.pnlFormatTIFF);
			this.tabSaveFormats.Controls.Add(this.pnlFormatDef);
			this.tabSaveFormats.Controls.Add(this.pnlFormatJPG);
			this.tabSaveFormats.Controls.Add(this.pnlFormatPNG);
			this.tabSaveFormats.Location = new System.Drawing.Point(4, 22);
			this.tabSaveFormats.Name = "tabSaveFormats";
			this.tabSaveFormats.Size = new System.Drawing.Size(376, 230);
			this.tabSaveFormats.TabIndex = 1;
			this.tabSaveFormats.Text = "Pictures Formats";
			// 
			// lblPFPicType
			// 
			this.lblPFPicType.AutoSize = true;
			this.lblPFPicType.Location = new System.Drawing.Point(16, 43);
			this.lblPFPicType.Name = "lblPFPicType";
			this.lblPFPicType.Size = new System.Drawing.Size(67, 13);
			this.lblPFPicType.TabIndex = 2;
			this.lblPFPicType.Text = "Picture Type";
			// 
			// cboPicTypes
			// 
			this.cboPicTypes.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cboPicTypes.Items.AddRange(new object[] {
															 "JPEG",
															 "TIFF",
															 "PNG"});
			this.cboPicTypes.Location = new System.Drawing.Point(88, 40);
			this.cboPicTypes.Name = "cboPicTypes";
			this.cboPicTypes.Size = new System.Drawing.Size(88, 21);
			this.cboPicTypes.TabIndex = 1;
			this.cboPicTypes.SelectedIndexChanged += new System.EventHandler(this.cboPicTypes_SelectedIndexChanged);
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((System.Byte)(204)));
			this.label1.Location = new System.Drawing.Point(24, 12);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(327, 16);
			this.label1.TabIndex = 0;
			this.label1.Text = "Formats used for saving pictures after applying effects";
			// 
			// pnlFormatTIFF
			// 
			this.pnlFormatTIFF.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.pnlFormatTIFF.Controls.Add(this.cboTIFFCompression);
			this.pnlFormatTIFF.Controls.Add(this.lblTIFFCompression);
			this.pnlFormatTIFF.Location = new System.Drawing.Point(20, 72);
			this.pnlFormatTIFF.Name = "pnlFormatTIFF";
			this.pnlFormatTIFF.Size = new System.Drawing.Size(336, 136);
			this.pnlFormatTIFF.TabIndex = 7;
			this.pnlFormatTIFF.Visible = false;
			// 
			// cboTIFFCompression
			// 
			this.cboTIFFCompression.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cboTIFFCompression.Items.AddRange(new object[] {
																	"No compression",
																	"RLE",
																	"LZW",
																	"Fax3",
																	"Fax3_2D",
																	"Fax4"});
			this.cboTIFFCompression.Location = new System.Drawing.Point(88, 13);
			this.cboTIFFCompression.Name = "cboTIFFCompression";
			this.cboTIFFCompression.Size = new System.Drawing.Size(104, 21);
			this.cboTIFFCompression.TabIndex = 1;
			// 
			// lblTIFFCompression
			// 
			this.lblTIFFCompression.AutoSize = true;
			this.lblTIFFCompression.Location = new System.Drawing.Point(16, 16);
			this.lblTIFFCompression.Name = "lblTIFFCompression";
			this.lblTIFFCompression.Size = new System.Drawing.Size(67, 13);
			this.lblTIFFCompression.TabIndex = 0;
			this.lblTIFFCompression.Text = "Compression";
			// 
			// pnlFormatDef
			// 
			this.pnlFormatDef.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.pnlFormatDef.Location = new System.Drawing.Point(20, 72);
			this.pnlFormatDef.Name = "pnlFormatDef";
			this.pnlFormatDef.Size = new System.Drawing.Size(336, 136);
			this.pnlFormatDef.TabIndex = 8;
			this.pnlFormatDef.Visible = false;
			// 
			// pnlFormatJPG
			// 
			this.pnlFormatJPG.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.pnlFormatJPG.Controls.Add(this.chkJPGHuffman);
			this.pnlFormatJPG.Controls.Add(this.chkJPGProgressive);
			this.pnlFormatJPG.Controls.Add(this.nudJPGQuality);
			this.pnlFormatJPG.Controls.Add(this.lblJPGQuality);
			this.pnlFormatJPG.Location = new System.Drawing.Point(20, 72);
			this.pnlFormatJPG.Name = "pnlFormatJPG";
			this.pnlFormatJPG.Size = new System.Drawing.Size(336, 136);
			this.pnlFormatJPG.TabIndex = 6;
			this.pnlFormatJPG.Visible = false;
			// 
			// chkJPGHuffman
			// 
			this.chkJPGHuffman.Location = new System.Drawing.Point(152, 40);
			this.chkJPGHuffman.Name = "chkJPGHuffman";
			this.chkJPGHuffman.Size = new System.Drawing.Size(160, 16);
			this.chkJPGHuffman.TabIndex = 3;
			this.chkJPGHuffman.Text = "Optimize Huffman Table";
			// 
			// chkJPGProgressive
			// 
			this.chkJPGProgressive.Location = new System.Drawing.Point(152, 16);
			this.chkJPGProgressive.Name = "chkJPGProgressive";
			this.chkJPGProgressive.Size = new System.Drawing.Size(112, 16);
			this.chkJPGProgressive.TabIndex = 2;
			this.chkJPGProgressive.Text = "Progressive";
			// 
			// nudJPGQuality
			// 
			this.nudJPGQuality.Location = new System.Drawing.Point(64, 13);
			this.nudJPGQuality.Name = "nudJPGQuality";
			this.nudJPGQuality.Size = new System.Drawing.Size(48, 20);
			this.nudJPGQuality.TabIndex = 1;
			this.nudJPGQuality.Value = new System.Decimal(new int[] {
																		65,
																		0,
																		0,
																		0});
			// 
			// lblJPGQuality
			// 
			this.lblJPGQuality.AutoSize = true;
			this.lblJPGQuality.Location = new System.Drawing.Point(16, 16);
			this.lblJPGQuality.Name = "lblJPGQuality";
			this.lblJPGQuality.Size = new System.Drawing.Size(39, 13);
			this.lblJPGQuality.TabIndex = 0;
			this.lblJPGQuality.Text = "Quality";
			// 
			// pnlFormatPNG
			// 
			this.pnlFormatPNG.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.pnlFormatPNG.Controls.Add(this.nudPNGCompression);
			this.pnlFormatPNG.Controls.Add(this.lblPNGCompression);
			this.pnlFormatPNG.Location = new System.Drawing.Point(20, 72);
			this.pnlFormatPNG.Name = "pnlFormatPNG";
			this.pnlFormatPNG.Size = new System.Drawing.Size(336, 136);
			this.pnlFormatPNG.TabIndex = 9;
			this.pnlFormatPNG.Visible = false;
			// 
			// nudPNGCompression
			// 
			this.nudPNGCompression.Location = new System.Drawing.Point(136, 13);
			this.nudPNGCompression.Maximum = new System.Decimal(new int[] {
																			   7,
																			   0,
																			   0,
																			   0});
			this.nudPNGCompression.Minimum = new System.Decimal(new int[] {
																			  1,
																			  0,
																			  0,
																			  0});
			this.nudPNGCompression.Name = "nudPNGCompression";
			this.nudPNGCompression.Size = new System.Drawing.Size(48, 20);
			this.nudPNGCompression.TabIndex = 1;
			this.nudPNGCompression.Value = new System.Decimal(new int[] {
																			7,
																			0,
																			0,
																			0});
			// 
			// lblPNGCompression
			// 
			this.lblPNGCompression.AutoSize = true;
			this.lblPNGCompression.Location = new System.Drawing.Point(16, 16);
			this.lblPNGCompression.Name = "lblPNGCompression";
			this.lblPNGCompression.Size = new System.Drawing.Size(108, 13);
			this.lblPNGCompression.TabIndex = 0;
			this.lblPNGCompression.Text = "Level of Compression";
			// 
			// frmOptions
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(394, 299);
			this.Controls.Add(this.btnOK);
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.tabControl1);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.Name = "frmOptions";
			this.Text = "Options";
			this.Load += new System.EventHandler(this.frmOptions_Load);
			this.tabShell.ResumeLayout(false);
			this.grpShowMenus.ResumeLayout(false);
			this.tabControl1.ResumeLayout(false);
			this.tabSaveFormats.ResumeLayout(false);
			this.tabSaveFormats.PerformLayout();
			this.pnlFormatTIFF.ResumeLayout(false);
			this.pnlFormatTIFF.PerformLayout();
			this.pnlFormatJPG.ResumeLayout(false);
			this.pnlFormatJPG.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.nudJPGQuality)).EndInit();
			this.pnlFormatPNG.ResumeLayout(false);
			this.pnlFormatPNG.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.nudPNGCompression)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion

		public frmOptions()
		{
			InitializeComponent();
		}

		#region protected override void Dispose( bool disposing )
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null) components.Dispose();
			}
			base.Dispose( disposing );
		}
		#endregion

		#region btnOK_Click, btnCancel_Click
		private void btnOK_Click(object sender, System.EventArgs e)
		{
			this.DialogResult = DialogResult.OK;

			SaveParams.Quality = (int)nudJPGQuality.Value;
			SaveParams.Progressive = chkJPGProgressive.Checked;
			SaveParams.OptimizeHuffmanTable = chkJPGHuffman.Checked;
			// Casts the list position straight to the enum, so the item order in
			// cboTIFFCompression must match the enum's numeric values.
			SaveParams.Compression = (ConverterDLL.Converter.TIFFCompression)cboTIFFCompression.SelectedIndex;
			SaveParams.CompressionLevel = (int)nudPNGCompression.Value;

			this.Close();
		}

		private void btnCancel_Click(object sender, System.EventArgs e)
		{
			this.DialogResult = DialogResult.Cancel;
			this.Close();
		}
		#endregion

		#region btnInstallShell_Click, btnUninstallShell_Click
		private void btnInstallShell_Click(object sender, System.EventArgs e)
		{
			#region Test
			// Any registry failure, such as no write access, is swallowed here and
			// General.InstallShellMenu below still runs.
			try
			{
				string exeFile = System.Windows.Forms.Application.ExecutablePath;
				string dir = System.Windows.Forms.Application.StartupPath;
				RegistryKey basekey,subkey;

				// add app path for multiple link from other applications
				basekey = Registry.ClassesRoot;
				// Each step reopens the chain from Applications with write access, because
				// CreateSubKey returns the new child and the parent keys are not kept.
				subkey = basekey.OpenSubKey("Applications",true).CreateSubKey("GARTATRO Image Converter.exe");
				subkey.SetValue("","");

				subkey = basekey.OpenSubKey("Applications",true).OpenSubKey("GARTATRO Image Converter.exe",true).CreateSubKey("shell");
				subkey.SetValue("","");
				subkey = basekey.OpenSubKey("Applications",true).OpenSubKey("GARTATRO Image Converter.exe",true).OpenSubKey("shell",true).CreateSubKey("open");
				subkey.SetValue("","");
				subkey = basekey.OpenSubKey("Applications",true).OpenSubKey("GARTATRO Image Converter.exe",true).OpenSubKey("shell",true).OpenSubKey("open",true).CreateSubKey("command");
				// Stores the quoted executable path followed by "%1", so the shell passes the
				// clicked file as the first argument even when paths contain spaces.
				subkey.SetValue("","\"" + exeFile + "\" " + "\"%1\"");
				subkey.Close();

				// close
				basekey.Close();
			}
			catch {}
			#endregion

			General.InstallShellMenu();
		}

		private void btnUninstallShell_Click(object sender, System.EventArgs e)
		{
			General.UninstallShellMenu();
		}
		#endregion

		#region frmOptions_Load, cboPicTypes_SelectedIndexChanged
		private void frmOptions_Load(object sender, System.EventArgs e)
		{
			// Lists every input extension checked; the group holding this list is hidden, so users
			// never see it.
			for (int i = 0; i < General.imgExtIn.Length; i++)
				chklstFiles.Items.Add(General.imgExtIn[i], true);

			#region Pics format
			// NumericUpDown throws ArgumentOutOfRangeException for values outside its range: 0–100
			// here by default, 1–7 for PNG below.
			nudJPGQuality.Value = SaveParams.Quality;
			chkJPGProgressive.Checked = SaveParams.Progressive;
			chkJPGHuffman.Checked = SaveParams.OptimizeHuffmanTable;

			cboTIFFCompression.SelectedIndex = (int)SaveParams.Compression;
			
			nudPNGCompression.Value = SaveParams.CompressionLevel;
			#endregion

			// Setting the index raises SelectedIndexChanged, which makes the JPEG panel visible
			// when the dialog opens.
			cboPicTypes.SelectedIndex = 0;
		}

		private void cboPicTypes_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			Panel curPnl = null;

			#region Select Panel
			switch (cboPicTypes.SelectedItem.ToString())
			{
				case "JPEG":
					curPnl = pnlFormatJPG;
					break;
				case "TIFF":
					curPnl = pnlFormatTIFF;
					break;
				case "PNG":
					curPnl = pnlFormatPNG;
					break;
				default:
					break;
			}
			#endregion

			// All format panels sit at the same spot, so the chosen one is brought to the front
			// before the previous one is hidden.
			curPnl.BringToFront(); // Show Panel
			curPnl.Visible = true;

			// Del Last
			if (pnlLastFormat != null)
				pnlLastFormat.Visible = false;

			// Save Panel
			pnlLastFormat = curPnl;
		}
		#endregion
	}
}
