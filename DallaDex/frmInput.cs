/*
 * Modal one-line prompt: Start sets the caption, label and initial text; the caller reads txtText
 * after OK.
 */
namespace DallaDex
{
	using System;
	using System.Drawing;
	using System.Windows.Forms;

	/// <summary>
	/// Asks for one line of text, e.g. a file's new name.
	/// </summary>
	public class frmInput : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label lblText;
		public System.Windows.Forms.TextBox txtText;
		private System.Windows.Forms.Button btnOK;
		private System.Windows.Forms.Button btnCancel;

		public frmInput()
		{
			InitializeComponent();
		}

		private void InitializeComponent()
		{
			this.lblText = new System.Windows.Forms.Label();
			this.txtText = new System.Windows.Forms.TextBox();
			this.btnOK = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.SuspendLayout();
			this.lblText.Location = new System.Drawing.Point(12, 12);
			this.lblText.Size = new System.Drawing.Size(300, 16);
			this.txtText.Location = new System.Drawing.Point(12, 32);
			this.txtText.Size = new System.Drawing.Size(300, 20);
			this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.btnOK.Location = new System.Drawing.Point(156, 64);
			this.btnOK.Size = new System.Drawing.Size(75, 23);
			this.btnOK.Text = "OK";
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Location = new System.Drawing.Point(237, 64);
			this.btnCancel.Size = new System.Drawing.Size(75, 23);
			this.btnCancel.Text = "Cancel";
			this.AcceptButton = this.btnOK;
			this.CancelButton = this.btnCancel;
			this.ClientSize = new System.Drawing.Size(324, 100);
			this.Controls.Add(this.lblText);
			this.Controls.Add(this.txtText);
			this.Controls.Add(this.btnOK);
			this.Controls.Add(this.btnCancel);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		/// <summary>
		/// Returns OK or Cancel from the buttons' DialogResult values; txtText keeps whatever was
		/// typed.
		/// </summary>
		public DialogResult Start(Form owner, string title, string label, string text)
		{
			this.Text = title;
			lblText.Text = label;
			txtText.Text = text;
			return this.ShowDialog(owner);
		}
	}
}
