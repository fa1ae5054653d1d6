// Stand-in for ExpTreeLib, the Windows shell's folder tree (ExpTree, CShItem, ShellDll,
// SystemImageListManager), which cannot be had here. Only the members the program calls, over the
// real file system: Desktop as the root, My Computer with the drives, then real folders and files.
using System;
using System.Collections;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace ExpTreeLib
{
	public class ShellDll
	{
		public enum CSIDL { DESKTOP = 0x0000, PERSONAL = 0x0005, DRIVES = 0x0011 }
	}

	/// <summary>A shell item: a folder, a file, a disk, or one of the virtual folders.</summary>
	public class CShItem : IComparable
	{
		public static string strMyComputer = "My Computer";
		public const string MyComputerPath = "::{20D04FE0-3AEA-1069-A2D8-08002B30309D}";
		ShellDll.CSIDL special = (ShellDll.CSIDL)(-1);

		public string Path { get; private set; }
		public string DisplayName { get; private set; }
		public bool IsDisk { get; private set; }
		public bool IsFileSystem { get { return special != ShellDll.CSIDL.DRIVES; } }
		public bool IsFolder { get; private set; }
		// Like a shell item, an item keeps the size and date it had when it was made.
		public long Length { get; private set; }
		public DateTime LastWriteTime { get; private set; }
		// The items already handed back for this folder's sub-folders and files, by path.
		internal Hashtable dirs = new Hashtable(), files = new Hashtable();

		public string TypeName
		{
			get
			{
				if (IsDisk) return "Local Disk";
				if (IsFolder) return special == ShellDll.CSIDL.DRIVES ? "System Folder" : "File Folder";
				string ext = System.IO.Path.GetExtension(Path).TrimStart('.');
				return ext.Length == 0 ? "File" : ext.ToUpper() + " File";
			}
		}

		public CShItem(ShellDll.CSIDL folder)
		{
			special = folder;
			IsFolder = true;
			switch (folder)
			{
				case ShellDll.CSIDL.DRIVES: Path = MyComputerPath; DisplayName = strMyComputer; break;
				case ShellDll.CSIDL.PERSONAL: Path = Environment.GetFolderPath(Environment.SpecialFolder.Personal); DisplayName = "My Documents"; break;
				default: Path = Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory); DisplayName = "Desktop"; break;
			}
			LastWriteTime = Directory.GetLastWriteTime(Path);
		}

		public CShItem(string path)
		{
			Path = path;
			if (path == MyComputerPath) { special = ShellDll.CSIDL.DRIVES; DisplayName = strMyComputer; IsFolder = true; }
			else
			{
				IsFolder = Directory.Exists(path);
				IsDisk = IsFolder && System.IO.Path.GetPathRoot(path) == path;
				DisplayName = IsDisk ? path : System.IO.Path.GetFileName(path.TrimEnd(System.IO.Path.DirectorySeparatorChar));
			}
			if (IsFolder) LastWriteTime = Directory.GetLastWriteTime(path);
			else if (File.Exists(path)) { FileInfo info = new FileInfo(path); Length = info.Length; LastWriteTime = info.LastWriteTime; }
		}

		/// <summary>The item already handed back for path, else a new one; seen collects the
		/// items of this enumeration, so a gone path is dropped and comes back as a new item.</summary>
		static CShItem Known(Hashtable known, Hashtable seen, string path, Func<CShItem> make)
		{
			CShItem item = (CShItem)known[path] ?? make();
			seen[path] = item;
			return item;
		}

		/// <summary>Sub-folders; the Desktop also holds My Computer and My Documents, and My
		/// Computer holds the drives.</summary>
		public ArrayList GetDirectories(bool hidden)
		{
			ArrayList list = new ArrayList();
			Hashtable seen = new Hashtable();
			if (special == ShellDll.CSIDL.DRIVES)
			{
				foreach (DriveInfo d in DriveInfo.GetDrives())
					if (d.DriveType == DriveType.Fixed || d.RootDirectory.FullName == "/") list.Add(Known(dirs, seen, d.RootDirectory.FullName, () => new CShItem(d.RootDirectory.FullName)));
			}
			else
			{
				if (special == ShellDll.CSIDL.DESKTOP)
				{
					list.Add(Known(dirs, seen, MyComputerPath, () => new CShItem(ShellDll.CSIDL.DRIVES)));
					list.Add(Known(dirs, seen, "::PERSONAL", () => new CShItem(ShellDll.CSIDL.PERSONAL)));
				}
				try
				{
					if (Directory.Exists(Path))
						foreach (string dir in Directory.GetDirectories(Path))
							if (hidden || (new DirectoryInfo(dir).Attributes & FileAttributes.Hidden) == 0 && !System.IO.Path.GetFileName(dir).StartsWith("."))
								list.Add(Known(dirs, seen, dir, () => new CShItem(dir)));
				}
				catch (Exception) { }
			}
			dirs = seen;
			return list;
		}

		public ArrayList GetFiles()
		{
			ArrayList list = new ArrayList();
			Hashtable seen = new Hashtable();
			if (special != ShellDll.CSIDL.DRIVES && Directory.Exists(Path))
				try { foreach (string file in Directory.GetFiles(Path)) list.Add(Known(files, seen, file, () => new CShItem(file))); }
				catch (Exception) { }
			files = seen;
			return list;
		}

		public int CompareTo(object obj)
		{
			return string.Compare(DisplayName, ((CShItem)obj).DisplayName, StringComparison.OrdinalIgnoreCase);
		}

		public override string ToString() { return DisplayName; }
	}

	/// <summary>The icons of the list and the tree: 0 folder, 1 file, 2 disk (plain drawings).</summary>
	public class SystemImageListManager
	{
		static ImageList small, large;

		static ImageList Icons(int size)
		{
			ImageList list = new ImageList();
			list.ImageSize = new Size(size, size);
			list.ColorDepth = ColorDepth.Depth32Bit;
			Color[] fill = { Color.Khaki, Color.White, Color.Silver };
			foreach (Color c in fill)
			{
				Bitmap b = new Bitmap(size, size);
				using (Graphics g = Graphics.FromImage(b))
				{
					Rectangle r = new Rectangle(size / 8, size / 4, size * 3 / 4, size / 2);
					if (c == Color.White) r = new Rectangle(size / 4, size / 8, size / 2, size * 3 / 4);
					g.FillRectangle(new SolidBrush(c), r);
					g.DrawRectangle(Pens.Gray, r);
				}
				list.Images.Add(b);
			}
			return list;
		}

		public static ImageList SmallImageList { get { return small ?? (small = Icons(16)); } }
		public static ImageList LargeImageList { get { return large ?? (large = Icons(32)); } }

		public static void SetListViewImageList(ListView listView, bool forLargeIcons, bool forceUpdate)
		{
			if (forLargeIcons) listView.LargeImageList = LargeImageList;
			else listView.SmallImageList = SmallImageList;
		}

		public static int GetIconIndex(ref CShItem item, bool open)
		{
			return item.IsDisk ? 2 : item.IsFolder ? 0 : 1;
		}
	}

	/// <summary>The folder tree: the Desktop at its root, children loaded when a node opens.</summary>
	public class ExpTree : UserControl
	{
		public enum StartDir { Desktop = 0x0000, MyComputer = 0x0011, Personal = 0x0005 }
		public delegate void ExpTreeNodeSelectedEventHandler(string SelPath, CShItem Item);
		public event ExpTreeNodeSelectedEventHandler ExpTreeNodeSelected;

		readonly TreeView tree = new TreeView();
		StartDir startUpDirectory = StartDir.Desktop;

		public ExpTree()
		{
			tree.Dock = DockStyle.Fill;
			tree.HideSelection = false;
			tree.ImageList = SystemImageListManager.SmallImageList;
			tree.BeforeExpand += (s, e) => Fill(e.Node);
			tree.AfterSelect += (s, e) =>
			{
				CShItem item = (CShItem)e.Node.Tag;
				// A folder opened anew is read anew, as the shell does.
				item.dirs.Clear();
				item.files.Clear();
				if (ExpTreeNodeSelected != null) ExpTreeNodeSelected(item.Path, item);
			};
			Controls.Add(tree);
			Root();
		}

		public StartDir StartUpDirectory
		{
			get { return startUpDirectory; }
			set { startUpDirectory = value; Root(); }
		}

		void Root()
		{
			tree.Nodes.Clear();
			tree.Nodes.Add(Node(new CShItem((ShellDll.CSIDL)startUpDirectory)));
		}

		static TreeNode Node(CShItem item)
		{
			CShItem i = item;
			int icon = SystemImageListManager.GetIconIndex(ref i, false);
			TreeNode node = new TreeNode(item.DisplayName, icon, icon);
			node.Tag = item;
			node.Nodes.Add(new TreeNode(""));
			return node;
		}

		static void Fill(TreeNode node)
		{
			if (node.Nodes.Count != 1 || node.Nodes[0].Tag != null) return;
			node.Nodes.Clear();
			ArrayList dirs = ((CShItem)node.Tag).GetDirectories(false);
			if (node.Parent != null) dirs.Sort();
			foreach (CShItem dir in dirs) node.Nodes.Add(Node(dir));
		}

		static bool Under(string path, string folder)
		{
			if (path == folder) return true;
			string f = folder.EndsWith(Path.DirectorySeparatorChar.ToString()) ? folder : folder + Path.DirectorySeparatorChar;
			return path.StartsWith(f);
		}

		public bool ExpandANode(CShItem item) { return ExpandANode(item.Path); }

		/// <summary>Opens the tree down to path, selects that folder and raises
		/// ExpTreeNodeSelected; false when no node leads there.</summary>
		public bool ExpandANode(string path)
		{
			TreeNode node = tree.Nodes[0];
			while (((CShItem)node.Tag).Path != path)
			{
				Fill(node);
				TreeNode next = null;
				foreach (TreeNode child in node.Nodes)
				{
					CShItem c = (CShItem)child.Tag;
					if (c.Path == path || c.IsFileSystem && Under(path, c.Path) && (next == null || c.Path.Length > ((CShItem)next.Tag).Path.Length)) next = child;
				}
				if (next == null && ((CShItem)node.Tag).Path != CShItem.MyComputerPath)
					foreach (TreeNode child in node.Nodes)
						if (((CShItem)child.Tag).Path == CShItem.MyComputerPath) next = child;
				if (next == null) return false;
				node.Expand();
				node = next;
			}
			if (tree.SelectedNode == node) tree.SelectedNode = null;
			tree.SelectedNode = node;
			node.EnsureVisible();
			return true;
		}
	}
}
