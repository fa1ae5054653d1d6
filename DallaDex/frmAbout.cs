/*
 * About dialog: InitializeComponent lays out a bold name label, a version label and an OK button,
 * and the constructor fills in the version.
 */
namespace DallaDex
{
	using System;
	using System.Drawing;
	using System.Windows.Forms;

	/// <summary>
	/// Help > About: the program's name and version.
	/// </summary>
	public class frmAbout : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label lblName;
		private System.Windows.Forms.Label lblVersion;
		private System.Windows.Forms.Button btnOK;

		public frmAbout()
		{
			InitializeComponent();
			// ToString(2) keeps only major.minor, e.g. 1.4.
			lblVersion.Text = "Version " + typeof(frmAbout).Assembly.GetName().Version.ToString(2);
		}

		private void InitializeComponent()
		{
			this.lblName = new System.Windows.Forms.Label();
			this.lblVersion = new System.Windows.Forms.Label();
			this.btnOK = new System.Windows.Forms.Button();
			this.SuspendLayout();
			this.lblName.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold);
			this.lblName.Location = new System.Drawing.Point(16, 16);
			this.lblName.Size = new System.Drawing.Size(260, 24);
			this.lblName.Text = "Image Converter";
			this.lblVersion.Location = new System.Drawing.Point(16, 48);
			this.lblVersion.Size = new System.Drawing.Size(260, 20);
			this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.btnOK.Location = new System.Drawing.Point(200, 80);
			this.btnOK.Size = new System.Drawing.Size(75, 23);
			this.btnOK.Text = "OK";
			this.AcceptButton = this.btnOK;
			this.ClientSize = new System.Drawing.Size(292, 116);
			this.Controls.Add(this.lblName);
			this.Controls.Add(this.lblVersion);
			this.Controls.Add(this.btnOK);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "About";
			this.ResumeLayout(false);
		}
	}
}
