/*
 * Start-up dialog that puts the licence object's name, version and registration status into its
 * caption and label.
 */
namespace DallaDex
{
	using System;
	using System.Drawing;
	using System.Windows.Forms;

	/// <summary>
	/// Shows the registration status of the licence; closing it lets start-up go on.
	/// </summary>
	public class frmStatus : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label lblStatus;
		private System.Windows.Forms.Button btnOK;

		public frmStatus(NETLock.Master master)
		{
			InitializeComponent();
			this.Text = master.SoftwareName + " " + master.SoftwareVersion;
			// strRegStatus is shown exactly as the licence object reports it.
			lblStatus.Text = "Registration status: " + master.strRegStatus;
		}

		private void InitializeComponent()
		{
			this.lblStatus = new System.Windows.Forms.Label();
			this.btnOK = new System.Windows.Forms.Button();
			this.SuspendLayout();
			this.lblStatus.Location = new System.Drawing.Point(16, 16);
			this.lblStatus.Size = new System.Drawing.Size(280, 40);
			this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.btnOK.Location = new System.Drawing.Point(221, 64);
			this.btnOK.Size = new System.Drawing.Size(75, 23);
			this.btnOK.Text = "Continue";
			this.AcceptButton = this.btnOK;
			this.ClientSize = new System.Drawing.Size(312, 100);
			this.Controls.Add(this.lblStatus);
			this.Controls.Add(this.btnOK);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.ResumeLayout(false);
		}
	}
}
