namespace DallaDex
{
    partial class frmPrint
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmPrint));
            this.btnPrint = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.pnlImg1 = new System.Windows.Forms.GroupBox();
            this.rbOriginalSize = new System.Windows.Forms.RadioButton();
            this.rbQuarterPageSize = new System.Windows.Forms.RadioButton();
            this.rbHalfPageSize = new System.Windows.Forms.RadioButton();
            this.rbFullPageSize = new System.Windows.Forms.RadioButton();
            this.chkCentered = new System.Windows.Forms.CheckBox();
            this.rbImg4 = new System.Windows.Forms.RadioButton();
            this.rbImg2 = new System.Windows.Forms.RadioButton();
            this.rbImg1 = new System.Windows.Forms.RadioButton();
            this.btnPageSetup = new System.Windows.Forms.Button();
            this.dlgPrintPreview = new System.Windows.Forms.PrintPreviewDialog();
            this.printDoc = new System.Drawing.Printing.PrintDocument();
            this.dlgPageSetup = new System.Windows.Forms.PageSetupDialog();
            this.btnPrintPreview = new System.Windows.Forms.Button();
            this.groupBox1.SuspendLayout();
            this.pnlImg1.SuspendLayout();
            this.SuspendLayout();
            // 
            // btnPrint
            // 
            this.btnPrint.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnPrint.Location = new System.Drawing.Point(159, 248);
            this.btnPrint.Name = "btnPrint";
            this.btnPrint.Size = new System.Drawing.Size(64, 24);
            this.btnPrint.TabIndex = 0;
            this.btnPrint.Text = "Print";
            this.btnPrint.UseVisualStyleBackColor = true;
            this.btnPrint.Click += new System.EventHandler(this.btnPrint_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(229, 248);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(64, 24);
            this.btnCancel.TabIndex = 1;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // groupBox1
            // 
            this.groupBox1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.groupBox1.Controls.Add(this.pnlImg1);
            this.groupBox1.Controls.Add(this.rbImg4);
            this.groupBox1.Controls.Add(this.rbImg2);
            this.groupBox1.Controls.Add(this.rbImg1);
            this.groupBox1.Location = new System.Drawing.Point(8, 5);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(285, 209);
            this.groupBox1.TabIndex = 2;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Options";
            // 
            // pnlImg1
            // 
            this.pnlImg1.Controls.Add(this.rbOriginalSize);
            this.pnlImg1.Controls.Add(this.rbQuarterPageSize);
            this.pnlImg1.Controls.Add(this.rbHalfPageSize);
            this.pnlImg1.Controls.Add(this.rbFullPageSize);
            this.pnlImg1.Controls.Add(this.chkCentered);
            this.pnlImg1.Location = new System.Drawing.Point(10, 43);
            this.pnlImg1.Name = "pnlImg1";
            this.pnlImg1.Size = new System.Drawing.Size(265, 107);
            this.pnlImg1.TabIndex = 5;
            this.pnlImg1.TabStop = false;
            // 
            // rbOriginalSize
            // 
            this.rbOriginalSize.AutoSize = true;
            this.rbOriginalSize.Location = new System.Drawing.Point(130, 11);
            this.rbOriginalSize.Name = "rbOriginalSize";
            this.rbOriginalSize.Size = new System.Drawing.Size(129, 17);
            this.rbOriginalSize.TabIndex = 4;
            this.rbOriginalSize.TabStop = true;
            this.rbOriginalSize.Text = "Original Size (in pixels)";
            this.rbOriginalSize.UseVisualStyleBackColor = true;
            // 
            // rbQuarterPageSize
            // 
            this.rbQuarterPageSize.AutoSize = true;
            this.rbQuarterPageSize.Location = new System.Drawing.Point(16, 57);
            this.rbQuarterPageSize.Name = "rbQuarterPageSize";
            this.rbQuarterPageSize.Size = new System.Drawing.Size(111, 17);
            this.rbQuarterPageSize.TabIndex = 3;
            this.rbQuarterPageSize.Text = "Quarter Page Size";
            this.rbQuarterPageSize.UseVisualStyleBackColor = true;
            // 
            // rbHalfPageSize
            // 
            this.rbHalfPageSize.AutoSize = true;
            this.rbHalfPageSize.Location = new System.Drawing.Point(16, 34);
            this.rbHalfPageSize.Name = "rbHalfPageSize";
            this.rbHalfPageSize.Size = new System.Drawing.Size(95, 17);
            this.rbHalfPageSize.TabIndex = 2;
            this.rbHalfPageSize.Text = "Half Page Size";
            this.rbHalfPageSize.UseVisualStyleBackColor = true;
            // 
            // rbFullPageSize
            // 
            this.rbFullPageSize.AutoSize = true;
            this.rbFullPageSize.Checked = true;
            this.rbFullPageSize.Location = new System.Drawing.Point(16, 11);
            this.rbFullPageSize.Name = "rbFullPageSize";
            this.rbFullPageSize.Size = new System.Drawing.Size(92, 17);
            this.rbFullPageSize.TabIndex = 1;
            this.rbFullPageSize.TabStop = true;
            this.rbFullPageSize.Text = "Full Page Size";
            this.rbFullPageSize.UseVisualStyleBackColor = true;
            // 
            // chkCentered
            // 
            this.chkCentered.AutoSize = true;
            this.chkCentered.Checked = true;
            this.chkCentered.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkCentered.Location = new System.Drawing.Point(16, 83);
            this.chkCentered.Name = "chkCentered";
            this.chkCentered.Size = new System.Drawing.Size(69, 17);
            this.chkCentered.TabIndex = 0;
            this.chkCentered.Text = "Centered";
            this.chkCentered.UseVisualStyleBackColor = true;
            // 
            // rbImg4
            // 
            this.rbImg4.AutoSize = true;
            this.rbImg4.Location = new System.Drawing.Point(10, 176);
            this.rbImg4.Name = "rbImg4";
            this.rbImg4.Size = new System.Drawing.Size(114, 17);
            this.rbImg4.TabIndex = 4;
            this.rbImg4.Text = "4 Images per Page";
            this.rbImg4.UseVisualStyleBackColor = true;
            this.rbImg4.CheckedChanged += new System.EventHandler(this.rbImg_CheckedChanged);
            // 
            // rbImg2
            // 
            this.rbImg2.AutoSize = true;
            this.rbImg2.Location = new System.Drawing.Point(11, 153);
            this.rbImg2.Name = "rbImg2";
            this.rbImg2.Size = new System.Drawing.Size(114, 17);
            this.rbImg2.TabIndex = 3;
            this.rbImg2.Text = "2 Images per Page";
            this.rbImg2.UseVisualStyleBackColor = true;
            this.rbImg2.CheckedChanged += new System.EventHandler(this.rbImg_CheckedChanged);
            // 
            // rbImg1
            // 
            this.rbImg1.AutoSize = true;
            this.rbImg1.Checked = true;
            this.rbImg1.Location = new System.Drawing.Point(11, 25);
            this.rbImg1.Name = "rbImg1";
            this.rbImg1.Size = new System.Drawing.Size(109, 17);
            this.rbImg1.TabIndex = 0;
            this.rbImg1.TabStop = true;
            this.rbImg1.Text = "1 Image per Page";
            this.rbImg1.UseVisualStyleBackColor = true;
            this.rbImg1.CheckedChanged += new System.EventHandler(this.rbImg_CheckedChanged);
            // 
            // btnPageSetup
            // 
            this.btnPageSetup.Location = new System.Drawing.Point(8, 220);
            this.btnPageSetup.Name = "btnPageSetup";
            this.btnPageSetup.Size = new System.Drawing.Size(91, 24);
            this.btnPageSetup.TabIndex = 3;
            this.btnPageSetup.Text = "Page Setup";
            this.btnPageSetup.UseVisualStyleBackColor = true;
            this.btnPageSetup.Click += new System.EventHandler(this.btnPageSetup_Click);
            // 
            // dlgPrintPreview
            // 
            this.dlgPrintPreview.AutoScrollMargin = new System.Drawing.Size(0, 0);
            this.dlgPrintPreview.AutoScrollMinSize = new System.Drawing.Size(0, 0);
            this.dlgPrintPreview.ClientSize = new System.Drawing.Size(400, 300);
            this.dlgPrintPreview.Document = this.printDoc;
            this.dlgPrintPreview.Enabled = true;
            this.dlgPrintPreview.Icon = ((System.Drawing.Icon)(resources.GetObject("dlgPrintPreview.Icon")));
            this.dlgPrintPreview.Name = "printPreviewDialog1";
            this.dlgPrintPreview.Visible = false;
            // 
            // printDoc
            // 
            this.printDoc.PrintPage += new System.Drawing.Printing.PrintPageEventHandler(this.printDoc_PrintPage);
            this.printDoc.BeginPrint += new System.Drawing.Printing.PrintEventHandler(this.printDoc_BeginPrint);
            // 
            // dlgPageSetup
            // 
            this.dlgPageSetup.Document = this.printDoc;
            // 
            // btnPrintPreview
            // 
            this.btnPrintPreview.Location = new System.Drawing.Point(8, 248);
            this.btnPrintPreview.Name = "btnPrintPreview";
            this.btnPrintPreview.Size = new System.Drawing.Size(91, 24);
            this.btnPrintPreview.TabIndex = 4;
            this.btnPrintPreview.Text = "Print Preview ...";
            this.btnPrintPreview.UseVisualStyleBackColor = true;
            this.btnPrintPreview.Click += new System.EventHandler(this.btnPrintPreview_Click);
            // 
            // frmPrint
            // 
            this.AcceptButton = this.btnPrint;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(301, 280);
            this.Controls.Add(this.btnPrintPreview);
            this.Controls.Add(this.btnPageSetup);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnPrint);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmPrint";
            this.Text = "Print Images";
            this.Load += new System.EventHandler(this.frmPrint_Load);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.pnlImg1.ResumeLayout(false);
            this.pnlImg1.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion
        private System.Windows.Forms.Button btnPrint;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.RadioButton rbImg1;
        private System.Windows.Forms.CheckBox chkCentered;
        private System.Windows.Forms.RadioButton rbImg4;
        private System.Windows.Forms.RadioButton rbImg2;
        private System.Windows.Forms.RadioButton rbQuarterPageSize;
        private System.Windows.Forms.RadioButton rbHalfPageSize;
        private System.Windows.Forms.RadioButton rbFullPageSize;
        private System.Windows.Forms.Button btnPageSetup;
        private System.Windows.Forms.PrintPreviewDialog dlgPrintPreview;
        private System.Drawing.Printing.PrintDocument printDoc;
        private System.Windows.Forms.RadioButton rbOriginalSize;
        private System.Windows.Forms.PageSetupDialog dlgPageSetup;
        private System.Windows.Forms.GroupBox pnlImg1;
        private System.Windows.Forms.Button btnPrintPreview;
    }
}
