/*
 * Tests frmPrint in two ways. One calls its page handler directly, drawing onto a bitmap sheet to
 * check where two images per page land. The other prints three images to a PDF queue after a
 * preview, then counts the pages with pdfinfo.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Printing;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using DallaDex;
using Xunit;

namespace Tests
{
	public class PrintTests
	{
		[Fact]
		public void TwoPerPageStacksTheImagesInTheHalvesOfTheSheet()
		{
			string dir = Ui.Folder();
			List<string> files = new List<string> { Ui.Image(dir, "r.png", 40, 20, Color.Red), Ui.Image(dir, "b.png", 40, 20, Color.Blue) };
			Ui.Run(() =>
			{
				frmPrint print = new frmPrint(files);
				Ui.Get<RadioButton>(print, "rbImg2").Checked = true;
				Ui.Get<CheckBox>(print, "chkCentered").Checked = true;
				// PreparePrint runs before the page handler, as a print job would.
				Ui.Call(print, "PreparePrint");
				using (Bitmap sheet = new Bitmap(200, 400))
				using (Graphics g = Graphics.FromImage(sheet))
				{
					g.Clear(Color.White);
					Rectangle page = new Rectangle(0, 0, 200, 400);
					// The page bounds and margins both cover the whole 200 x 400 sheet.
					PrintPageEventArgs e = new PrintPageEventArgs(g, page, page, new PageSettings());
					Ui.Call(print, "printDoc_PrintPage", print, e);
					// Both images fit on one page, so no second page is asked for.
					Assert.False(e.HasMorePages);
					// Each 2:1 image fits its 200 x 200 half as 200 x 100, centred at y 50 and 250.
					Assert.Equal(Color.White.ToArgb(), sheet.GetPixel(100, 30).ToArgb());
					Assert.Equal(Color.Red.ToArgb(), sheet.GetPixel(100, 100).ToArgb());
					Assert.Equal(Color.Blue.ToArgb(), sheet.GetPixel(100, 300).ToArgb());
					Assert.Equal(Color.White.ToArgb(), sheet.GetPixel(100, 370).ToArgb());
				}
			});
		}

		static string Run(string file, string args)
		{
			ProcessStartInfo info = new ProcessStartInfo(file, args) { UseShellExecute = false, RedirectStandardOutput = true };
			// Reads all output before WaitForExit.
			using (Process p = Process.Start(info)) { string o = p.StandardOutput.ReadToEnd(); p.WaitForExit(); return o; }
		}

		[Fact]
		public void PrintsThreeImagesTwoPerPageToThePdfQueueAfterAPreview()
		{
			string dir = Ui.Folder();
			List<string> files = new[] { Color.Red, Color.Green, Color.Blue }.Select((c, i) => Ui.Image(dir, i + ".png", 60, 40, c)).ToList();
			string output = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "PDF");
			Directory.CreateDirectory(output);
			// Files already present are listed so that only a new PDF counts.
			string[] before = Directory.GetFiles(output);
			Ui.Run(() =>
			{
				frmPrint print = new frmPrint(files);
				print.Show();
				Application.DoEvents();
				Ui.Get<RadioButton>(print, "rbImg2").Checked = true;
				// The preview leaves the document's own controller for Print.
				Ui.Get<Button>(print, "btnPrintPreview").PerformClick();
				Ui.Get<Button>(print, "btnPrint").PerformClick();
			});
			string pdf = null;
			// Waits up to 120 × 500 ms, that is 60 s, for the PDF to appear.
			for (int i = 0; i < 120 && pdf == null; i++)
			{
				Thread.Sleep(500);
				pdf = Directory.GetFiles(output, "*.pdf").Except(before).FirstOrDefault();
			}
			Assert.NotNull(pdf);
			Thread.Sleep(1000);
			// Three images at two per page make 2 pages.
			Assert.Matches(@"Pages:\s+2\n", Run("pdfinfo", "\"" + pdf + "\""));
		}
	}
}
