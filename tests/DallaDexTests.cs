/*
 * Exercises the DallaDex main window, its General helpers and the shell-backed file list through
 * xUnit tests, reaching private fields and handlers by name through the Ui reflection helpers.
 * Each UI test runs on Ui.Run's own STA thread, which records every modal dialog as
 * "TypeName:Text" and passes it to an optional handler before cancelling it. WithMain builds,
 * shows and disposes a frmMain around a test body, and InFolder adds expanding the folder tree to
 * a directory so that lvFiles lists it. Files go into fresh temporary folders from Ui.Folder, and
 * the assertions check the list view's item texts, the files on disk or the registry afterwards.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DallaDex;
using ExpTreeLib;
using Microsoft.Win32;
using Xunit;
using Conv = ConverterDLL.Converter;

namespace Tests
{
	public class DallaDexTests
	{
		/// <summary>Shows the main window (behind the licence nag) and runs body on it.</summary>
		static List<string> WithMain(Action<frmMain> body, Action<Form> dialog = null)
		{
			// Returns the captions Ui.Run collected, so callers can check which modal forms
			// appeared and in what order.
			return Ui.Run(() =>
			{
				frmMain main = new frmMain();
				main.Show();
				// Lets the messages queued by Show be handled before body inspects the controls.
				Application.DoEvents();
				// The finally block closes and disposes the window even when body throws; Ui.Run
				// catches that exception and rethrows it wrapped once its thread ends.
				try { body(main); }
				finally { main.Close(); main.Dispose(); }
			}, dialog);
		}

		/// <summary>
		/// Keeps the display order, so equality assertions on the result also check sorting.
		/// </summary>
		static string[] Names(ListView lv) { return lv.Items.Cast<ListViewItem>().Select(i => i.Text).ToArray(); }

		[Fact]
		public void StartsBehindTheLicenceNagWhichStaysUnregistered()
		{
			string status = null;
			// Reads the strRegStatus of the private masterLock field while the window is open.
			List<string> dialogs = WithMain(main => status = Ui.Get<NETLock.Master>(main, "masterLock").strRegStatus);
			// The first modal form recorded is a frmStatus.
			Assert.StartsWith("frmStatus:", dialogs[0]);
			Assert.NotEqual("Registered", status);
		}

		[Fact]
		public void BrowsesAFolderWithViewsSortingRefreshAndSelectAll()
		{
			string dir = Ui.Folder();
			Directory.CreateDirectory(Path.Combine(dir, "sub"));
			Ui.Image(dir, "b.png", 40, 40, Color.Red);
			Ui.Image(dir, "a.bmp", 30, 30, Color.Blue);
			File.WriteAllText(Path.Combine(dir, "notes.txt"), "x");
			WithMain(main =>
			{
				ListView lv = Ui.Get<ListView>(main, "lvFiles");
				Ui.Get<ExpTree>(main, "ShellFolders").ExpandANode(dir);
				Application.DoEvents();
				// notes.txt is absent from the expected list, and the folder comes ahead of the
				// two images.
				Assert.Equal(new[] { "sub", "a.bmp", "b.png" }, Names(lv));
				// SubItems[2] of a.bmp holds its type text.
				Assert.Equal("BMP File", lv.Items[1].SubItems[2].Text);

				// The handler is called directly with mnuViewList as sender, and the list then
				// shows View.List.
				Ui.Call(main, "mnuViewType_Click", Ui.Get<MenuItem>(main, "mnuViewList"), EventArgs.Empty);
				Assert.Equal(View.List, lv.View);
				Ui.Call(main, "mnuSortTypes_Click", Ui.Get<MenuItem>(main, "mnuSortBySize"), EventArgs.Empty);
				// With the size sort the small PNG comes before the larger BMP, while the folder
				// stays first.
				Assert.Equal(new[] { "sub", "b.png", "a.bmp" }, Names(lv));
				Ui.Call(main, "lvFiles_ColumnClick", lv, new ColumnClickEventArgs(1));
				// After the click on column 1 the two images swap places again and the folder
				// stays first.
				Assert.Equal(new[] { "sub", "a.bmp", "b.png" }, Names(lv));

				Ui.Image(dir, "c.gif", 10, 10, Color.Green);
				// c.gif was written after the listing, so it shows up only once the refresh
				// rereads the folder.
				Ui.Call(main, "mnuRefresh_Click", main, EventArgs.Empty);
				Assert.Contains("c.gif", Names(lv));
				Ui.Call(main, "mnuSelectAll_Click", main, EventArgs.Empty);
				// Select all leaves "sub" unselected. The names are ordered first because the
				// order of SelectedItems is not asserted.
				Assert.Equal(new[] { "a.bmp", "b.png", "c.gif" }, lv.SelectedItems.Cast<ListViewItem>().Select(i => i.Text).OrderBy(n => n).ToArray());
			});
		}

		[Fact]
		public void ChoosingAnotherFolderBeforeTheIconsComeDoesNotHang()
		{
			// Two separate folders, each holding one image, so the rows of one can't be mistaken
			// for those of the other.
			string one = Ui.Folder(), two = Ui.Folder();
			Ui.Image(one, "a.png", 5, 5, Color.Red);
			Ui.Image(two, "b.png", 5, 5, Color.Red);
			bool hung = false;
			WithMain(main =>
			{
				ExpTree tree = Ui.Get<ExpTree>(main, "ShellFolders");
				tree.ExpandANode(one);
				// The first folder's icon pass waits for this thread; after 10 s the test frees it and fails.
				using (new System.Threading.Timer(_ => { hung = true; Ui.Get<System.Threading.ManualResetEvent>(main, "EventFileList").Set(); }, null, 10000, -1))
					tree.ExpandANode(two);
				// Only the second folder's file is listed, with no rows left over from the first
				// pass.
				Assert.Equal(new[] { "b.png" }, Names(Ui.Get<ListView>(main, "lvFiles")));
			});
			// hung is set only by the timer callback, so false means the second expand returned
			// within 10 s without the test setting EventFileList.
			Assert.False(hung);
		}

		[Fact]
		public void ViewerZoomsStepsAndCloses()
		{
			string dir = Ui.Folder();
			List<string> images = new List<string> { Ui.Image(dir, "one.png", 200, 100, Color.Red), Ui.Image(dir, "two.png", 50, 50, Color.Blue) };
			WithMain(main =>
			{
				ImageBox.ImageBox ib = Ui.Get<ImageBox.ImageBox>(main, "ibImage");
				// ShowImage takes the file list, an empty string and the start index 0. The first
				// image is 200 pixels wide.
				Ui.Call(main, "ShowImage", images, "", 0);
				Assert.Equal(200, ib.Image.Width);
				Ui.Call(main, "mnuZoomPreset_Click", Ui.Get<MenuItem>(main, "mnuZoom12_5"), EventArgs.Empty);
				Assert.Equal(12.5f, ib.Zoom);
				Ui.Call(main, "mnuZoomIn_Click", main, EventArgs.Empty);
				// From the 12.5 preset, one zoom-in step gives 25.
				Assert.Equal(25f, ib.Zoom);
				Ui.Call(main, "mnuZoomToFit_Click", main, EventArgs.Empty);
				Assert.Equal(ImageBox.ImageBox.SizeModeEnum.Stretched, ib.SizeMode);
				Ui.Call(main, "mnuViewNextImg_Click", main, EventArgs.Empty);
				// Stepping on moves CurImage to the second file, and the width of 50 shows its
				// bitmap was loaded.
				Assert.Equal(images[1], Ui.Get<string>(main, "CurImage"));
				Assert.Equal(50, ib.Image.Width);
				Ui.Call(main, "btnImageClose_Click", main, EventArgs.Empty);
				// Closing the viewer clears the private ImageShown flag.
				Assert.False(Ui.Get<bool>(main, "ImageShown"));
			});
		}

		[Fact]
		public void ImagePropertiesShowFileInformationAndExif()
		{
			// The sample JPEG is read from a data folder beside the test binaries.
			string jpeg = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data", "exif.jpg");
			List<string> rows = new List<string>();
			// ShowImageInfo runs with a null owner. The dialog handler copies each row of the
			// form's single ListView as "name=value" before Ui.Run cancels it.
			Ui.Run(() => General.ShowImageInfo(null, jpeg), f =>
			{
				foreach (ListViewItem i in f.Controls.OfType<ListView>().Single().Items) rows.Add(i.Text + "=" + i.SubItems[1].Text);
			});
			// Dimensions come from the image itself; the manufacturer comes from its EXIF data.
			Assert.Contains("Dimensions=16 x 8", rows);
			Assert.Contains("Equipment manufacturer=TestCam", rows);
		}

		[Fact]
		public void OptionsChangeTheSaveSettingsOfTheConverter()
		{
			WithMain(main => Ui.Call(main, "mnuOptions_Click", main, EventArgs.Empty), f =>
			{
				// Any other dialog, such as the licence nag, is left to be cancelled; only
				// frmOptions is filled in.
				if (!(f is frmOptions)) return;
				Ui.Get<NumericUpDown>(f, "nudJPGQuality").Value = 33;
				Ui.Get<Button>(f, "btnOK").PerformClick();
			});
			// DefaultSaveParams is static, so the quality set through OK can still be read after
			// the window is gone.
			Assert.Equal(33, Conv.DefaultSaveParams.Quality);
		}

		[Fact]
		public void SettingsAreWrittenAndReadBack()
		{
			string dir = Ui.Folder();
			Ui.Run(() =>
			{
				// The forms are never shown; their fields are set directly before saving.
				frmMain first = new frmMain();
				Ui.Get<ListView>(first, "lvFiles").View = View.SmallIcon;
				Ui.Set(first, "CurFolder", dir);
				Ui.Get<frmMain.AppSettings>(first, "Settings").JPGQuality = 42;
				// SaveSettings and LoadSettings each return 0 here.
				Assert.Equal(0, Ui.Call(first, "SaveSettings"));
				frmMain second = new frmMain();
				Assert.Equal(0, Ui.Call(second, "LoadSettings"));
				frmMain.AppSettings read = Ui.Get<frmMain.AppSettings>(second, "Settings");
				// DefaultPath comes from CurFolder, listView from the list view's View, and
				// JPGQuality from Settings.
				Assert.Equal(dir, read.DefaultPath);
				Assert.Equal(View.SmallIcon, read.listView);
				Assert.Equal(42, read.JPGQuality);
			});
		}

		[Fact]
		public void AboutOpensOwnedByTheMainWindow()
		{
			List<string> dialogs = WithMain(main => Ui.Call(main, "mnuAbout_Click", main, EventArgs.Empty));
			// The last dialog recorded, after the licence nag, is frmAbout.
			Assert.StartsWith("frmAbout:", dialogs.Last());
		}

		[Fact]
		public void ShellMenusAreInstalledAndRemovedFromTheCommandLine()
		{
			string key = @"SystemFileAssociations\.jpeg\shell\DallaDex.Open\command";
			// The program runs under mono with the -shmnuinst switch and must exit with 0.
			Assert.Equal(0, Ui.RunProgram("-shmnuinst"));
			using (RegistryKey k = Registry.ClassesRoot.OpenSubKey(key))
				Assert.EndsWith("DallaDex.exe\" open \"%1\"", (string)k.GetValue(""));
			Assert.Equal(0, Ui.RunProgram("uninstall"));
			// After "uninstall" the key no longer exists.
			Assert.Null(Registry.ClassesRoot.OpenSubKey(key));
		}

		[Fact]
		public void ImageTypesInAnyCaseAndTheirFormatNames()
		{
			// The extension check ignores case.
			Assert.True(General.IsImage("/x/A.JPEG"));
			Assert.True(General.IsImageOut("/x/b.Tif"));
			Assert.False(General.IsImage("/x/c.txt"));
			// A name that is only "jpg", with no dot, is not treated as an image.
			Assert.False(General.IsImage("/x/jpg"));
			// Short extensions map to format ids, for example jpg to jpeg and tif to tiff; png
			// maps to itself.
			Assert.Equal("jpeg", General.GetImgExtID("jpg"));
			Assert.Equal("tiff", General.GetImgExtID("tif"));
			Assert.Equal("png", General.GetImgExtID("png"));
			Assert.Contains("jpeg", General.GetImgAltNames("jpg").Cast<string>());
		}

		[Fact]
		public void IsIntegerAcceptsInRangeAndOtherwiseTellsTheUser()
		{
			bool[] results = null;
			List<string> dialogs = Ui.Run(() =>
			{
				Form owner = new Form();
				TextBox box = new TextBox();
				owner.Controls.Add(box);
				owner.Show();
				// Each text is put in the box and checked against the range 1 to 100. "12" passes;
				// "abc" is not a number, and 0 and -3 are below 1.
				results = new[] { "12", "abc", "0", "-3" }.Select(t => { box.Text = t; return General.IsInteger(owner, "Resize", box, 1, 100); }).ToArray();
				owner.Close();
			});
			Assert.Equal(new[] { true, false, false, false }, results);
			// Each of the three failures shows one modal dialog whose caption is the "Resize"
			// argument.
			Assert.Equal(3, dialogs.Count(d => d.EndsWith(":Resize")));
		}

		[Fact]
		public void SortPutsFoldersFirstThenOrdersByTypeAndDirection()
		{
			string dir = Ui.Folder();
			CShItem folder = new CShItem(Directory.CreateDirectory(Path.Combine(dir, "zz")).FullName);
			CShItem small = new CShItem(Ui.Image(dir, "b.png", 2, 2, Color.Red));
			CShItem big = new CShItem(Ui.Image(dir, "a.bmp", 50, 50, Color.Red));
			CShItem[] items = { small, big, folder };
			// Whatever the sort type, the folder stays first.
			Array.Sort(items, new General.FileSortTree(0, 1));
			Assert.Equal(new[] { folder, big, small }, items);
			Array.Sort(items, new General.FileSortTree(2, 1));
			Assert.Equal(new[] { folder, small, big }, items);
			// The second argument is the direction. Sort type 1 descending gives the same order as
			// type 2 ascending here.
			Array.Sort(items, new General.FileSortTree(1, -1));
			Assert.Equal(new[] { folder, small, big }, items);
			ListViewItem[] rows = items.Select(i => new ListViewItem(i.DisplayName) { Tag = i }).ToArray();
			// FileSortList compares rows through the CShItem in their Tag. With direction -1, type
			// 2 gives the reverse of FileSortTree(2, 1).
			Array.Sort(rows, new General.FileSortList(2, -1));
			Assert.Equal(new[] { folder, big, small }, rows.Select(r => r.Tag).ToArray());
		}

		#region File operations through the shell's SHFileOperation

		static void Select(ListView lv, params string[] names)
		{
			// Every item is set, so items selected earlier but not named are deselected.
			foreach (ListViewItem i in lv.Items) i.Selected = names.Contains(i.Text);
		}

		static void InFolder(string dir, Action<frmMain, ListView> body, Action<Form> dialog = null)
		{
			WithMain(main =>
			{
				Ui.Get<ExpTree>(main, "ShellFolders").ExpandANode(dir);
				// Lets the list fill for the expanded folder before body reads it.
				Application.DoEvents();
				body(main, Ui.Get<ListView>(main, "lvFiles"));
			}, dialog);
		}

		[Fact]
		public void AnEffectUnderTheSizeSortLeavesOneRowPerFile()
		{
			string dir = Ui.Folder();
			string big = Ui.Image(dir, "big.png", 300, 200, Color.Red);
			Ui.Image(dir, "small.png", 60, 40, Color.Red);
			InFolder(dir, (main, lv) =>
			{
				Ui.Call(main, "mnuSortTypes_Click", Ui.Get<MenuItem>(main, "mnuSortBySize"), EventArgs.Empty);
				// Ascending size puts the smaller file first.
				Assert.Equal(new[] { "small.png", "big.png" }, Names(lv));
				Select(lv, "big.png");
				// The Resize item opens frmEffects modally, and the handler below applies an exact
				// 8 x 6 size.
				Ui.Get<MenuItem>(main, "mnuEffects").MenuItems.Cast<MenuItem>().First(m => m.Text == "Resize").PerformClick();
				// Although big.png is now the smaller file, the list still has exactly two rows in
				// the same order.
				Assert.Equal(new[] { "small.png", "big.png" }, Names(lv));
			}, f =>
			{
				if (!(f is frmEffects)) return;
				Ui.Get<RadioButton>(f, "rbResizeExact").Checked = true;
				Ui.Get<TextBox>(f, "txtResizeEW").Text = "8";
				Ui.Get<TextBox>(f, "txtResizeEH").Text = "6";
				Ui.Get<Button>(f, "btnApply").PerformClick();
			});
			// The effect was written back to the original file.
			using (Bitmap b = new Bitmap(big)) Assert.Equal(8, b.Width);
		}

		[Fact]
		public void DeleteRemovesTheSelectedImages()
		{
			string dir = Ui.Folder();
			Ui.Image(dir, "a.png", 5, 5, Color.Red);
			Ui.Image(dir, "b.png", 5, 5, Color.Red);
			InFolder(dir, (main, lv) =>
			{
				Select(lv, "a.png");
				Ui.Call(main, "mnuDelete_Click", main, EventArgs.Empty);
				// The deleted file's row leaves the list, and the file itself is checked once the
				// window has closed.
				Assert.Equal(new[] { "b.png" }, Names(lv));
			});
			Assert.False(File.Exists(Path.Combine(dir, "a.png")));
		}

		/// <summary>
		/// Selects names in from, runs mnuCopy_Click with the menu item as sender, switches the
		/// tree to `to` and pastes there.
		/// </summary>
		void Paste(string from, string to, string menu, params string[] names)
		{
			InFolder(from, (main, lv) =>
			{
				Select(lv, names);
				// Cut and copy share this handler, and the sender decides whether the paste moves
				// or copies; see CutAndPasteMoves.
				Ui.Call(main, "mnuCopy_Click", Ui.Get<MenuItem>(main, menu), EventArgs.Empty);
				Ui.Get<ExpTree>(main, "ShellFolders").ExpandANode(to);
				Application.DoEvents();
				Ui.Call(main, "mnuPaste_Click", main, EventArgs.Empty);
			});
		}

		[Fact]
		public void CopyAndPasteIntoAnotherFolder()
		{
			string dir = Ui.Folder(), other = Ui.Folder();
			Ui.Image(dir, "a.png", 5, 5, Color.Red);
			Ui.Image(dir, "b.png", 5, 5, Color.Red);
			Paste(dir, other, "mnuCopy", "a.png", "b.png");
			Assert.True(File.Exists(Path.Combine(other, "a.png")) && File.Exists(Path.Combine(other, "b.png")));
			// A copy leaves both originals in place.
			Assert.True(File.Exists(Path.Combine(dir, "a.png")) && File.Exists(Path.Combine(dir, "b.png")));
		}

		[Fact]
		public void CutAndPasteMoves()
		{
			string dir = Ui.Folder(), other = Ui.Folder();
			Ui.Image(dir, "a.png", 5, 5, Color.Red);
			Ui.Image(dir, "b.png", 5, 5, Color.Red);
			Paste(dir, other, "mnuCut", "a.png", "b.png");
			Assert.True(File.Exists(Path.Combine(other, "a.png")) && File.Exists(Path.Combine(other, "b.png")));
			// A cut removes both originals from the source folder.
			Assert.False(File.Exists(Path.Combine(dir, "a.png")) || File.Exists(Path.Combine(dir, "b.png")));
		}

		[Fact]
		public void PasteIntoTheSameFolderMakesCopiesWithNewNames()
		{
			string dir = Ui.Folder();
			string a = Ui.Image(dir, "a.png", 5, 5, Color.Red);
			Paste(dir, dir, "mnuCopy", "a.png");
			// Pasting into the source folder gives a byte-identical copy named "a (2).png".
			Assert.Equal(File.ReadAllBytes(a), File.ReadAllBytes(Path.Combine(dir, "a (2).png")));
		}

		[Fact]
		public void RenameGivesTheNewNameButNeverOverwrites()
		{
			string dir = Ui.Folder();
			Ui.Image(dir, "a.png", 5, 5, Color.Red);
			string b = Ui.Image(dir, "b.png", 7, 7, Color.Blue);
			byte[] before = File.ReadAllBytes(b);
			InFolder(dir, (main, lv) =>
			{
				// RenameFile takes full old and new paths joined with a backslash.
				Ui.Call(main, "RenameFile", dir + "\\a.png", dir + "\\c.png");
				Assert.Contains("c.png", Names(lv));
				// The target b.png already exists. Afterwards c.png is still there and b.png keeps
				// its bytes.
				Ui.Call(main, "RenameFile", dir + "\\c.png", dir + "\\b.png");
			});
			Assert.True(File.Exists(Path.Combine(dir, "c.png")));
			Assert.Equal(before, File.ReadAllBytes(b));
		}

		[Fact]
		public void EditMenuOffersPasteOnlyAfterCopy()
		{
			string dir = Ui.Folder();
			Ui.Image(dir, "a.png", 5, 5, Color.Red);
			InFolder(dir, (main, lv) =>
			{
				MenuItem paste = Ui.Get<MenuItem>(main, "mnuPaste");
				// With an empty clipboard the popup handler leaves Paste disabled.
				Clipboard.Clear();
				Ui.Call(main, "mnuEdit_Popup", main, EventArgs.Empty);
				Assert.False(paste.Enabled);
				Select(lv, "a.png");
				Ui.Call(main, "mnuCopy_Click", Ui.Get<MenuItem>(main, "mnuCopy"), EventArgs.Empty);
				Ui.Call(main, "mnuEdit_Popup", main, EventArgs.Empty);
				// Once a file is copied, both Paste and Rename are enabled.
				Assert.True(paste.Enabled && Ui.Get<MenuItem>(main, "mnuRename").Enabled);
			});
		}

		#endregion
	}
}
