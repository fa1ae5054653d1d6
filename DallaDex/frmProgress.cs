/*
 * Progress dialog for batch work: StartForm sets the range to the file count and Progress advances
 * it. Cancel and the close box only set DialogResult, which the caller polls.
 */
namespace DallaDex
{
	using System;
	using System.Drawing;
	using System.Windows.Forms;

	/// <summary>
	/// Progress of an effect over several files; Cancel sets DialogResult to Cancel, and the
	/// caller sets Done before it closes the form.
	/// </summary>
	public class frmProgress : System.Windows.Forms.Form
	{
		public System.Windows.Forms.Label lblFile;
		private System.Windows.Forms.ProgressBar pbProgress;
		private System.Windows.Forms.Button btnCancel;
		public bool Done = false;

		public frmProgress()
		{
			InitializeComponent();
		}

		private void InitializeComponent()
		{
			this.lblFile = new System.Windows.Forms.Label();
			this.pbProgress = new System.Windows.Forms.ProgressBar();
			this.btnCancel = new System.Windows.Forms.Button();
			this.SuspendLayout();
			this.lblFile.Location = new System.Drawing.Point(12, 12);
			this.lblFile.Size = new System.Drawing.Size(360, 16);
			this.pbProgress.Location = new System.Drawing.Point(12, 36);
			this.pbProgress.Size = new System.Drawing.Size(360, 20);
			this.btnCancel.Location = new System.Drawing.Point(297, 66);
			this.btnCancel.Size = new System.Drawing.Size(75, 23);
			this.btnCancel.Text = "Cancel";
			this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
			this.ClientSize = new System.Drawing.Size(384, 100);
			this.Controls.Add(this.lblFile);
			this.Controls.Add(this.pbProgress);
			this.Controls.Add(this.btnCancel);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Closing += new System.ComponentModel.CancelEventHandler(this.frmProgress_Closing);
			this.ResumeLayout(false);
		}

		public void StartForm(string title, int count)
		{
			this.Text = title;
			pbProgress.Minimum = 0;
			pbProgress.Maximum = count;
			pbProgress.Value = 0;
		}

		public void Progress(int steps)
		{
			// Clamped at Maximum, so extra steps cannot push Value out of range.
			pbProgress.Value = Math.Min(pbProgress.Maximum, pbProgress.Value + steps);
		}

		private void btnCancel_Click(object sender, System.EventArgs e)
		{
			this.DialogResult = DialogResult.Cancel;
		}

		// Until the caller is done, closing the window only asks to cancel.
		private void frmProgress_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			if (!Done)
			{
				// Keeps the form open and only signals cancel; once Done is true, Close really
				// closes it.
				e.Cancel = true;
				this.DialogResult = DialogResult.Cancel;
			}
		}
	}
}
