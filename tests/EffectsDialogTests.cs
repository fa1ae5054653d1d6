/*
 * Tests the effects dialog frmEffects and its ImageView preview. Dialog builds a frmEffects with
 * the shared frmMain.imgConverter, calls StartForm with an effect name and files, and runs the
 * given action once Ui.Run finds the dialog shown modally. The tests check pixel values and file
 * formats after Apply and Apply All, conversion to new files, input validation, the dialog's size
 * across shows, and a command-line launch. That launch runs under mono, and xdotool finds the
 * windows by title.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using DallaDex;
using Xunit;

namespace Tests
{
	public class EffectsDialogTests
	{
		/// <summary>Opens the dialog for the effect as the menus do; act runs once it is shown.</summary>
		static List<string> Dialog(string effect, List<string> files, Action<frmEffects> act)
		{
			return Ui.Run(() =>
			{
				frmEffects dialog = new frmEffects();
				// The converter is assigned before StartForm, as the menus do.
				dialog.imgConverter = frmMain.imgConverter;
				dialog.StartForm(null, effect, files);
			}, f => { if (f is frmEffects) act((frmEffects)f); });
		}

		/// <summary>
		/// Pixel (1,1) lies inside even the 6 x 6 test images.
		/// </summary>
		static Color Pixel(string file) { using (Bitmap b = new Bitmap(file)) return b.GetPixel(1, 1); }

		[Fact]
		public void ApplyWritesTheCurrentFileAndApplyToAllEveryFile()
		{
			string dir = Ui.Folder();
			List<string> files = new List<string> { Ui.Image(dir, "a.png", 6, 6, Color.FromArgb(10, 20, 30)), Ui.Image(dir, "b.bmp", 6, 6, Color.FromArgb(200, 100, 0)) };
			Dialog("negative", files, f => Ui.Get<Button>(f, "btnApply").PerformClick());
			// Negative takes each channel from 255, so (10, 20, 30) becomes (245, 235, 225). Apply
			// changes only the current file.
			Assert.Equal(Color.FromArgb(245, 235, 225), Pixel(files[0]));
			Assert.Equal(Color.FromArgb(200, 100, 0), Pixel(files[1]));
			Dialog("negative", files, f => Ui.Get<Button>(f, "btnApplyAll").PerformClick());
			Assert.Equal(Color.FromArgb(10, 20, 30), Pixel(files[0]));
			// Apply All inverts both files. The first returns to its starting colour, and (200,
			// 100, 0) becomes (55, 155, 255).
			Assert.Equal(Color.FromArgb(55, 155, 255), Pixel(files[1]));
			// The BMP is rewritten in its own format.
			using (Bitmap b = new Bitmap(files[1])) Assert.Equal(ImageFormat.Bmp.Guid, b.RawFormat.Guid);
		}

		[Fact]
		public void ConvertWritesANewFileWithTheChosenExtension()
		{
			string dir = Ui.Folder();
			string png = Ui.Image(dir, "c.png", 8, 8, Color.Red);
			// With the default convert type, c.jpg is written next to c.png, which is kept.
			Dialog("convert", new List<string> { png }, f => Ui.Get<Button>(f, "btnApplyAll").PerformClick());
			string jpg = Path.Combine(dir, "c.jpg");
			using (Bitmap b = new Bitmap(jpg)) Assert.Equal(ImageFormat.Jpeg.Guid, b.RawFormat.Guid);
			Assert.True(File.Exists(png));

			// An icon kept at the image's own size.
			Dialog("convert", new List<string> { png }, f =>
			{
				Ui.Get<ComboBox>(f, "cboConvertType").SelectedItem = "ICO";
				// With the resize box cleared, the icon keeps the 8 x 8 size of its source.
				Ui.Get<CheckBox>(f, "chkICOResize").Checked = false;
				Ui.Get<Button>(f, "btnApply").PerformClick();
			});
			Image ico = General.LoadImage(Path.Combine(dir, "c.ico"));
			Assert.Equal(new Size(8, 8), ico.Size);
		}

		[Fact]
		public void ThePreviewFreesItsOldCacheWhenResized()
		{
			ImageView view = new ImageView();
			// The first resize makes the cached bitmap that is captured next.
			Ui.Call(view, "pnlImage_Resize", null, null);
			Bitmap cache = Ui.Get<Bitmap>(view, "bmpCache");
			view.Size = new Size(300, 200);
			Ui.Call(view, "pnlImage_Resize", null, null);
			// After the second resize the captured bitmap is disposed, so reading its Width
			// throws.
			Assert.Throws<ArgumentException>(() => cache.Width);
		}

		[Fact]
		public void ResizeRefusesAWordForAWidthAndWritesNothing()
		{
			string dir = Ui.Folder();
			string png = Ui.Image(dir, "r.png", 8, 8, Color.Red);
			byte[] before = File.ReadAllBytes(png);
			List<string> dialogs = Dialog("resize", new List<string> { png }, f =>
			{
				Ui.Get<RadioButton>(f, "rbResizeExact").Checked = true;
				Ui.Get<TextBox>(f, "txtResizeEW").Text = "abc";
				Ui.Get<Button>(f, "btnApplyAll").PerformClick();
			});
			// The word in the width field brings up a dialog captioned "Resize", and the file's
			// bytes stay the same.
			Assert.Contains(dialogs, d => d.EndsWith(":Resize"));
			Assert.Equal(before, File.ReadAllBytes(png));
		}

		[Fact]
		public void ASecondShowOfTheSameDialogHasTheSizeOfTheFirst()
		{
			List<string> files = new List<string> { Ui.Image(Ui.Folder(), "s.png", 8, 8, Color.Red) };
			List<Size> sizes = new List<Size>();
			Ui.Run(() =>
			{
				frmEffects dialog = new frmEffects();
				dialog.imgConverter = frmMain.imgConverter;
				dialog.StartForm(null, "negative", files);
				// A second StartForm on the same instance shows it again; Ui.Run hands the
				// re-shown dialog to the handler, which records its size each time.
				dialog.StartForm(null, "convert", files);
			}, f => sizes.Add(f.Size));
			Assert.Equal(2, sizes.Count);
			Assert.Equal(sizes[0], sizes[1]);
		}

		/// <summary>
		/// Polls xdotool for a window whose title matches name, every 500 ms for up to tries
		/// attempts (about 30 s by default). Returns the first id found, or null.
		/// </summary>
		static string XdoSearch(string name, int tries = 60)
		{
			for (int i = 0; i < tries; i++)
			{
				ProcessStartInfo info = new ProcessStartInfo("xdotool", "search --name \"" + name + "\"") { UseShellExecute = false, RedirectStandardOutput = true };
				using (Process p = Process.Start(info))
				{
					string id = p.StandardOutput.ReadToEnd().Trim();
					p.WaitForExit();
					// xdotool prints one id per line; only the first is used.
					if (id.Length > 0) return id.Split('\n')[0];
				}
				Thread.Sleep(500);
			}
			return null;
		}

		[Fact]
		public void CommandLineOpensTheDialogAloneForALowerCaseEffect()
		{
			string png = Ui.Image(Ui.Folder(), "l.png", 8, 8, Color.Gray);
			string exe = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "DallaDex.exe");
			// Passes the lower-case effect name and a "|"-separated file list that includes a file
			// which does not exist.
			using (Process program = Process.Start(new ProcessStartInfo("mono", "\"" + exe + "\" \"auto levels\" \"" + png + "|/missing.png\"") { UseShellExecute = false }))
			{
				try
				{
					// The licence nag comes first; its Continue button lets the program go on.
					string nag = XdoSearch("^Image Converter 2");
					Assert.NotNull(nag);
					Process.Start("xdotool", "mousemove --window " + nag + " 258 75 click 1").WaitForExit();
					// The effect dialog appears with its title as "Auto Levels".
					Assert.NotNull(XdoSearch("^Auto Levels$"));
					// One try only: the main window, titled "Image Converter", must not be open.
					Assert.Null(XdoSearch("^Image Converter$", 1));
				}
				finally { program.Kill(); }
			}
		}
	}
}
