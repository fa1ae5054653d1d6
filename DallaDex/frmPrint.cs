/*
 * Prints a list of image files through one PrintDocument, placing one, two or four images on each
 * page. The constructor copies the paths and reuses printer settings kept in a static field across
 * instances of the form. PreparePrint copies the form's options into fields. Printing or
 * previewing then raises BeginPrint and repeated PrintPage calls. Each PrintPage loads the next
 * images from disk, scales each to fit its page cell while keeping its aspect ratio, draws them,
 * and sets HasMorePages until all paths are used. Load failures set err, which btnPrint_Click
 * reports after printing.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Printing;
using System.Windows.Forms;

namespace DallaDex
{
    public partial class frmPrint : Form
    {
        /// <summary>
        /// Set to 1, 2 or 4 by PreparePrint; PrintPage treats any value other than 1 or 2 as the
        /// four-cell grid.
        /// </summary>
        private int imgPerPage = 1;
        private bool Centered = false;
        /// <summary>
        /// 0 is full page, 1 half, 2 quarter and 3 original pixel size; it is read only when
        /// imgPerPage is 1.
        /// </summary>
        private int SingleImgMode = 0;
        private List<string> imgPaths = new List<string>();
        /// <summary>
        /// Index of the next path to load, shared across PrintPage calls of one print run.
        /// </summary>
        private int curImg = 0;
        private bool err = false;
        /// <summary>
        /// Static, so Page Setup choices made in one instance carry over to later instances.
        /// </summary>
        static PrinterSettings printerSettings = null;

        public frmPrint(List<string> _imgPaths)
        {
            InitializeComponent();

            imgPaths = new List<string>(_imgPaths);

            // The first instance stores its dialog's settings object; later instances hand that
            // stored object to both the document and the dialog.
            if (printerSettings == null)
            {
                printerSettings = dlgPageSetup.PrinterSettings;
            }
            else
            {
                printDoc.PrinterSettings = dlgPageSetup.PrinterSettings = printerSettings;
            }
        }

        private void frmPrint_Load(object sender, EventArgs e)
        {
            // The form closes itself right after loading when no printer is installed.
            if (PrinterSettings.InstalledPrinters.Count == 0)
            {
                MessageBox.Show(this, "No printers found", Text,
                    MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                Close();
            }
        }

        private void printDoc_BeginPrint(object sender, PrintEventArgs e)
        {
            // Every run, including the preview's rendering, starts again from the first path.
            curImg = 0;
        }

        private void printDoc_PrintPage(object sender, PrintPageEventArgs e)
        {
            try
            {
                List<Image> printImgs = new List<Image>();
                Image img = null;

                // Fills up to imgPerPage slots. An unreadable file still uses up its path but no
                // slot, so later paths move up onto this page. If every remaining file fails, the
                // page prints blank.
                while (printImgs.Count < imgPerPage && curImg < imgPaths.Count)
                {
                    try
                    {
                        img = Image.FromFile(imgPaths[curImg]);
                    }
                    catch { img = null; err = true; }

                    // Advanced even on failure, so a bad file is skipped rather than retried
                    // forever.
                    curImg++;

                    if (img != null)
                    {
                        printImgs.Add(img);
                    }
                }

                int i;

                List<Rectangle> printAreas = new List<Rectangle>();
                // Example: a 850x1100 page at two per page gives two 850x550 cells stacked
                // vertically; at four per page it gives four 425x550 quadrants.
                if (imgPerPage == 1)
                {
                    printAreas.Add(e.PageBounds);
                }
                else if (imgPerPage == 2)
                {
                    printAreas.Add(new Rectangle(e.PageBounds.Left, e.PageBounds.Top, e.PageBounds.Width, e.PageBounds.Height / 2));
                    printAreas.Add(new Rectangle(e.PageBounds.Left, e.PageBounds.Top + e.PageBounds.Height / 2, e.PageBounds.Width, e.PageBounds.Height / 2));
                }
                else//4
                {
                    printAreas.Add(new Rectangle(e.PageBounds.Left, e.PageBounds.Top, e.PageBounds.Width / 2, e.PageBounds.Height / 2));
                    printAreas.Add(new Rectangle(e.PageBounds.Left + e.PageBounds.Width / 2, e.PageBounds.Top, e.PageBounds.Width / 2, e.PageBounds.Height / 2));
                    printAreas.Add(new Rectangle(e.PageBounds.Left, e.PageBounds.Top + e.PageBounds.Height / 2, e.PageBounds.Width / 2, e.PageBounds.Height / 2));
                    printAreas.Add(new Rectangle(e.PageBounds.Left + e.PageBounds.Width / 2, e.PageBounds.Top + e.PageBounds.Height / 2, e.PageBounds.Width / 2, e.PageBounds.Height / 2));
                }

                for (i = 0; i < printImgs.Count && i < printAreas.Count; i++)
                {
                    img = printImgs[i];

                    int x;
                    int y;
                    int w;
                    int h;

                    int areaW;
                    int areaH;

                    if (imgPerPage == 1)
                    {
                        if (SingleImgMode == 0)
                        {
                            areaW = printAreas[i].Width;
                            areaH = printAreas[i].Height;
                        }
                        else if (SingleImgMode == 1)
                        {
                            areaW = printAreas[i].Width / 2;
                            areaH = printAreas[i].Height / 2;
                        }
                        else if (SingleImgMode == 2)
                        {
                            areaW = printAreas[i].Width / 4;
                            areaH = printAreas[i].Height / 4;
                        }
                        else if (SingleImgMode == 3)
                        {
                            // An equal aspect ratio takes the first fit branch, so the image is
                            // drawn at its own pixel dimensions in page units.
                            areaW = img.Width;
                            areaH = img.Height;
                        }
                        else
                        {
                            areaW = printAreas[i].Width;
                            areaH = printAreas[i].Height;
                        }
                    }
                    else
                    {
                        areaW = printAreas[i].Width;
                        areaH = printAreas[i].Height;
                    }

                    // Fits to the tighter side. A 400x200 image (ratio 2) in an 850x550 cell
                    // (ratio about 1.55) is wider, so w=850 and h=425. A 200x400 image instead
                    // gets h=550 and w=275.
                    if ((double)img.Width / (double)img.Height >= (double)areaW / (double)areaH)
                    {
                        w = areaW;
                        h = (int)((double)w / ((double)img.Width / (double)img.Height));
                    }
                    else
                    {
                        h = areaH;
                        w = (int)((double)h * ((double)img.Width / (double)img.Height));
                    }


                    x = y = 0;

                    if (Centered)
                    {
                        // Centering uses the whole cell even when SingleImgMode shrank the area. A
                        // half-size w=425 on an 850-wide page gives x=212.
                        x = (printAreas[i].Width - w) / 2;
                        y = (printAreas[i].Height - h) / 2;
                    }

                    // Without centering, the image sits at the cell's top-left corner.
                    e.Graphics.DrawImage(img, printAreas[i].X + x, printAreas[i].Y + y, w, h);
                }

                // The page's images are released once drawn, so their files are not held.
                foreach (Image printed in printImgs)
                    printed.Dispose();
            }
            catch
            {
            }

            // Decided only from how many paths were consumed, whether they loaded or not.
            if (curImg >= imgPaths.Count)
            {
                e.HasMorePages = false;
            }
            else
            {
                e.HasMorePages = true;
            }
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
            Close();
        }

        private void rbImg_CheckedChanged(object sender, EventArgs e)
        {
            // The size and centering options apply only to single-image pages, so their group is
            // enabled only then.
            pnlImg1.Enabled = rbImg1.Checked;
        }

        private void btnPageSetup_Click(object sender, EventArgs e)
        {
            dlgPageSetup.ShowDialog(this);
        }

        private void btnPrint_Click(object sender, EventArgs e)
        {
            // Must run first, so the fields match the controls and curImg and err are reset.
            PreparePrint();

            printDoc.Print();

            if (err)
            {
                // err is set only by image load failures in PrintPage.
                MessageBox.Show(this, "One or more images couldn't be printed", "DallaDex",
                    MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }

            Close();
        }

        private void btnPrintPreview_Click(object sender, EventArgs e)
        {
            PreparePrint();
            // The preview puts its own controller on the document; Print needs the one it had.
            PrintController controller = printDoc.PrintController;
            dlgPrintPreview.ShowDialog(this);
            printDoc.PrintController = controller;
        }

        private void PreparePrint()
        {
            if (rbImg1.Checked)
            {
                imgPerPage = 1;
            }
            else if (rbImg2.Checked)
            {
                imgPerPage = 2;
            }
            else if (rbImg4.Checked)
            {
                imgPerPage = 4;
            }

            Centered = chkCentered.Checked;

            // Falls back to full page when no size option is checked.
            SingleImgMode = 0;

            if (rbFullPageSize.Checked)
            {
                SingleImgMode = 0;
            }
            else if (rbHalfPageSize.Checked)
            {
                SingleImgMode = 1;
            }
            else if (rbQuarterPageSize.Checked)
            {
                SingleImgMode = 2;
            }
            else if (rbOriginalSize.Checked)
            {
                SingleImgMode = 3;
            }

            curImg = 0;
            err = false;
        }
    }
}
