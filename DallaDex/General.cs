namespace DallaDex
{
	using System;
	using System.Collections;
	using System.Collections.Specialized;
	using System.Drawing;
	using System.IO;
	using System.Runtime.InteropServices;
	using System.Windows.Forms;
	using ExpTreeLib;
	using Microsoft.Win32;

	/// <summary>
	/// Helpers shared by the forms: image types, loading, image properties, input checks, menu
	/// icons, shell menus, sorting and the shell's file operations.
	/// </summary>
	public class General
	{
		#region Image types

		public static ConverterDLL.Converter imgConverter = null;

		/// <summary>
		/// Extensions of the types the converter reads and writes.
		/// </summary>
		public static string[] imgExtIn = new string[] { "jpg", "bmp", "gif", "png", "tiff", "ico" };
		public static string[] imgExtOut = new string[] { "jpg", "bmp", "gif", "png", "tiff", "ico" };

		/// <summary>
		/// Every extension a type goes by; the first is the type's own.
		/// </summary>
		public static ArrayList GetImgAltNames(string ext)
		{
			switch (ext.ToLower())
			{
				case "jpg": return new ArrayList(new string[] { "jpg", "jpeg", "jpe" });
				case "tiff": return new ArrayList(new string[] { "tiff", "tif" });
				default: return new ArrayList(new string[] { ext.ToLower() });
			}
		}

		/// <summary>
		/// The converter's format name for an extension, e.g. "jpeg" for "jpg".
		/// </summary>
		public static string GetImgExtID(string ext)
		{
			ext = ext.ToLower();
			foreach (string type in imgExtIn)
				if (GetImgAltNames(type).Contains(ext))
					return type == "jpg" ? "jpeg" : type;
			return ext;
		}

		private static bool IsType(string path, string[] types)
		{
			string ext = Path.GetExtension(path).TrimStart('.').ToLower();
			foreach (string type in types)
				if (GetImgAltNames(type).Contains(ext)) return true;
			return false;
		}

		public static bool IsImage(string path) { return IsType(path, imgExtIn); }
		public static bool IsImageOut(string path) { return IsType(path, imgExtOut); }

		public static Image LoadImage(string path)
		{
			Image img = null;
			ConverterDLL.Converter.LoadImg(path, ref img);
			return img;
		}

		#endregion

		#region Image properties

		/// <summary>
		/// Shows the file information and the EXIF properties of an image, owned by the form.
		/// </summary>
		public static void ShowImageInfo(Form owner, string path)
		{
			Form frm = new Form();
			frm.Text = "Properties of " + Path.GetFileName(path);
			frm.Size = new Size(460, 420);
			frm.StartPosition = FormStartPosition.CenterParent;
			frm.ShowInTaskbar = false;
			ListView lv = new ListView();
			lv.Dock = DockStyle.Fill;
			lv.View = View.Details;
			lv.FullRowSelect = true;
			lv.Columns.Add("Property", 180);
			lv.Columns.Add("Value", 250);

			ConverterDLL.Converter.FILE_INFO info = new ConverterDLL.Converter.FILE_INFO();
			if (imgConverter != null && imgConverter.GetFileInfo(path, ref info) == 0)
			{
				string[,] rows = {
					{ "File", path }, { "Format", info.FormatName + " (" + info.Description + ")" },
					{ "Size", info.FileSize.ToString("#,##0") + " Bytes" }, { "Dimensions", info.Width + " x " + info.Height },
					{ "Resolution", info.Xdpi + " x " + info.Ydpi + " dpi" },
					{ "Bits per pixel", (info.BitsPerComponent * info.ComponentsPerPixel).ToString() },
					{ "Images", info.NumberOfImages.ToString() }, { "Compression", info.CompressionDescription } };
				for (int i = 0; i < rows.GetLength(0); i++)
					lv.Items.Add(new ListViewItem(new string[] { rows[i, 0], rows[i, 1] }));
			}
			try
			{
				HybridDictionary exif = ImageInfo.ExifReader.GetReadableProperties(path);
				foreach (DictionaryEntry entry in exif)
					lv.Items.Add(new ListViewItem(new string[] { entry.Key.ToString(), entry.Value.ToString() }));
			}
			catch (Exception) { }

			Button btnOK = new Button();
			btnOK.Text = "OK";
			btnOK.Dock = DockStyle.Bottom;
			btnOK.DialogResult = DialogResult.OK;
			frm.Controls.Add(lv);
			frm.Controls.Add(btnOK);
			frm.AcceptButton = btnOK;
			frm.ShowDialog(owner);
		}

		#endregion

		#region Input checks and menus

		/// <summary>
		/// True when the box holds a whole number from min to max; otherwise tells the user.
		/// </summary>
		public static bool IsInteger(Form owner, string title, TextBox txt, int min, int max)
		{
			int value;
			if (int.TryParse(txt.Text.Trim(), out value) && value >= min && value <= max) return true;
			MessageBox.Show(owner, "Please enter a whole number from " + min + " to " + max + ".", title,
				MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
			return false;
		}

		/// <summary>
		/// Draws the image left of the menu item's text (an owner-drawn item).
		/// </summary>
		public static void SetMnuIcon(MenuItem mnu, Image img)
		{
			mnu.OwnerDraw = true;
			mnu.MeasureItem += delegate(object sender, MeasureItemEventArgs e)
			{
				SizeF size = e.Graphics.MeasureString(mnu.Text.Replace("&", ""), SystemInformation.MenuFont);
				e.ItemWidth = (int)size.Width + 24;
				e.ItemHeight = Math.Max(20, (int)size.Height + 4);
			};
			mnu.DrawItem += delegate(object sender, DrawItemEventArgs e)
			{
				bool selected = (e.State & DrawItemState.Selected) != 0;
				e.Graphics.FillRectangle(selected ? SystemBrushes.Highlight : SystemBrushes.Menu, e.Bounds);
				e.Graphics.DrawImage(img, e.Bounds.X + 2, e.Bounds.Y + (e.Bounds.Height - 16) / 2, 16, 16);
				StringFormat format = new StringFormat();
				format.HotkeyPrefix = System.Drawing.Text.HotkeyPrefix.Show;
				format.LineAlignment = StringAlignment.Center;
				Brush brush = !mnu.Enabled ? SystemBrushes.GrayText : selected ? SystemBrushes.HighlightText : SystemBrushes.MenuText;
				e.Graphics.DrawString(mnu.Text, SystemInformation.MenuFont, brush, new RectangleF(e.Bounds.X + 22, e.Bounds.Y, e.Bounds.Width - 22, e.Bounds.Height), format);
			};
		}

		private const string ShellMenuKey = "DallaDex.Open";

		/// <summary>
		/// Adds, for every input image type, the shell menu entry that opens the file here.
		/// </summary>
		public static void InstallShellMenu()
		{
			foreach (string type in imgExtIn)
				foreach (string ext in GetImgAltNames(type))
				{
					RegistryKey key = Registry.ClassesRoot.CreateSubKey(@"SystemFileAssociations\." + ext + @"\shell\" + ShellMenuKey);
					key.SetValue("", "Open with Image Converter");
					RegistryKey command = key.CreateSubKey("command");
					command.SetValue("", "\"" + Application.ExecutablePath + "\" open \"%1\"");
					command.Close();
					key.Close();
				}
		}

		public static void UninstallShellMenu()
		{
			foreach (string type in imgExtIn)
				foreach (string ext in GetImgAltNames(type))
					Registry.ClassesRoot.DeleteSubKeyTree(@"SystemFileAssociations\." + ext + @"\shell\" + ShellMenuKey, false);
		}

		#endregion

		#region Sorting

		/// <summary>
		/// Folders before files, then by the sort type (0 name, 1 extension, 2 size, 3 type,
		/// 4 date) times the sort order (1 or -1).
		/// </summary>
		public class FileSortTree : IComparer
		{
			private int sortType, sortOrder;

			public FileSortTree(int sortType, int sortOrder)
			{
				this.sortType = sortType;
				this.sortOrder = sortOrder;
			}

			public int Compare(object x, object y)
			{
				CShItem a = (CShItem)x, b = (CShItem)y;
				if (a.IsFolder != b.IsFolder) return a.IsFolder ? -1 : 1;
				int result = 0;
				switch (sortType)
				{
					case 1: result = string.Compare(Path.GetExtension(a.Path), Path.GetExtension(b.Path), true); break;
					case 2: result = a.Length.CompareTo(b.Length); break;
					case 3: result = string.Compare(a.TypeName, b.TypeName, true); break;
					case 4: result = a.IsDisk || b.IsDisk ? 0 : a.LastWriteTime.CompareTo(b.LastWriteTime); break;
				}
				if (result == 0) result = string.Compare(a.DisplayName, b.DisplayName, true);
				return result * sortOrder;
			}
		}

		/// <summary>
		/// The same order for the list's items, whose Tag is their CShItem.
		/// </summary>
		public class FileSortList : IComparer
		{
			private FileSortTree tree;

			public FileSortList(int sortType, int sortOrder) { tree = new FileSortTree(sortType, sortOrder); }

			public int Compare(object x, object y)
			{
				return tree.Compare(((ListViewItem)x).Tag, ((ListViewItem)y).Tag);
			}
		}

		#endregion

		#region Shell file operations

		public const int FO_Move = 0x0001;
		public const int FO_Copy = 0x0002;
		public const int FO_Delete = 0x0003;
		public const int FO_Rename = 0x0004;
		public const int FOF_MultiDestFiles = 0x0001;
		public const int FOF_RenameOnCollision = 0x0008;

		[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
		public struct SHFILEOPSTRUCT
		{
			public IntPtr hwnd;
			public int wFunc;
			public IntPtr pFrom;
			public IntPtr pTo;
			public short fFlags;
			public int fAnyOperationsAborted;
			public IntPtr hNameMappings;
			public string lpszProgressTitle;
		}

		[DllImport("shell32.dll", CharSet = CharSet.Unicode)]
		public static extern int SHFileOperation(ref SHFILEOPSTRUCT FileOp);

		#endregion
	}
}
