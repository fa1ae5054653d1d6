/*
 * Main window of an image browser and converter. A shell folder tree on the left fills a list with
 * the subfolders and image files of the chosen folder, and opening an image swaps that list for a
 * zoomable viewer with its own toolbar. The static Main reads the command line first: it can
 * install or remove a shell menu, open or print files, or run one effect on files without showing
 * the main window. Effects, filters and conversions are handed to a separate effects form that
 * shares the converter, and afterwards the list or the current image is reloaded. Settings are
 * read from an XML file beside the executable on load and written back on close.
 */
using System;
using System.Drawing;
using System.Collections;
using System.Threading;
using System.ComponentModel;
using System.Windows.Forms;
using ImageBox;
using ConverterDLL;
using ExpTreeLib;
using NETLock;
using System.Runtime.InteropServices;
using System.Xml;
using System.IO;
using System.Collections.Generic;

namespace DallaDex
{
	/// <summary>
	/// The form also hosts the entry point. Passing false to the constructor skips building the
	/// controls, so command-line paths can make an instance just to run the registration check.
	/// </summary>
	public class frmMain : System.Windows.Forms.Form
	{
        /// <summary>
        /// Created once in Main and handed to General and to the effects forms, so every load, save
        /// and effect uses the same converter.
        /// </summary>
        public static ConverterDLL.Converter imgConverter = null;
		/// <summary>
		/// Holds the values persisted in Settings.xml. The field initialisers are the defaults used
		/// when the file is missing or a node cannot be parsed.
		/// </summary>
		public class AppSettings
		{
			public String DefaultPath;
			public View listView;
			public int JPGQuality = 65;
			public bool JPGProgressive = false;
			public bool JPGHuffman = false;
			public int TIFFCompression = 0;
			public int PNGCompression = 7;
			public AppSettings()
			{
				this.DefaultPath = null;
				this.listView = View.LargeIcon;
			}
		}

        /// <summary>
        /// The item texts double as command names. Effects_Click lowercases a clicked item's text
        /// and strips '&amp;', and Main builds its list of accepted command-line actions from these
        /// same arrays, so renaming an entry changes both.
        /// </summary>
        private static String[] _Filters = new String[] {"Adjust", "AdjustHLS", "Auto Color Correction", "Auto Contrast", "Auto Levels",
                                               "Auto White Balance", "Blur", "Brightness", "Contrast", "Emboss", "Gamma",
                                               "Gaussian Blur", "Negative", "Reduce Noise", "Sharpen", "Soften"};
        private static String[] _FiltersO = new String[] {"Balance", "Edge Detect", "Enhance Detail", "Enhance Focus", "Equalize", "Focus Restoration",
                                         "Log Correction", "Median Box", "Median Cross", "Normalize", "Sepia","-",
                                         "Average","Minimum","Maximum"};
		/// <summary>
		/// "-" entries become menu separators and are skipped when Main builds command names.
		/// </summary>
		private static String[] _Effects = new String[] {"Convert",	"-", "Auto Crop", "Crop", "Flip", "Resize", "Rotate"	};

        /// <summary>
        /// Ends with a backslash so that file names such as "Settings.xml" and "Plugins\\" can be
        /// appended directly.
        /// </summary>
        public static String AppPath = Application.StartupPath + @"\";
		private System.Windows.Forms.MainMenu mnuMain;
		private System.Windows.Forms.Splitter splitMain;
		private System.Windows.Forms.MenuItem mnuFile;
		private System.Windows.Forms.MenuItem mnuEffects;
		private System.Windows.Forms.MenuItem mnuHelp;
		private System.Windows.Forms.MenuItem mnuViewLargeIcon;
		private System.Windows.Forms.MenuItem mnuViewSmallIcon;
		private System.Windows.Forms.MenuItem mnuViewList;
		private System.Windows.Forms.MenuItem mnuViewDetails;
		private System.Windows.Forms.MenuItem mnuAbout;
		private System.Windows.Forms.ToolBar tlbMain;
		private System.Windows.Forms.ToolBarButton tlbViewLargeIcons;
		private System.Windows.Forms.ToolBarButton tlbViewSmallIcons;
		private System.Windows.Forms.ToolBarButton tlbViewList;
		private System.Windows.Forms.ToolBarButton tlbViewDetails;
		private System.Windows.Forms.MenuItem mnuView;
		private System.Windows.Forms.Panel pnlMain;
		internal System.Windows.Forms.ListView lvFiles;
		internal System.Windows.Forms.ColumnHeader ColumnHeaderName;
		internal System.Windows.Forms.ColumnHeader ColumnHeaderSize;
		internal System.Windows.Forms.ColumnHeader ColumnHeaderType;
		internal System.Windows.Forms.ColumnHeader ColumnHeaderModifyDate;
		private System.Windows.Forms.Panel pnlLeft;
		private ExpTreeLib.ExpTree ShellFolders;
		private System.Windows.Forms.StatusBar sbMain;
		private System.Windows.Forms.MenuItem mnuTools;
		private System.Windows.Forms.MenuItem mnuOptions;
		private System.Windows.Forms.MenuItem mnuFilters;
		private System.Windows.Forms.Panel pnlImage0;
		private System.Windows.Forms.Panel pnlImageTitle;
		private System.Windows.Forms.Label lblImageTitle;
		private System.Windows.Forms.Button btnImageClose;
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.ToolBar tlbImage;
		private System.Windows.Forms.ImageList imglTlbImage;
		private System.Windows.Forms.MenuItem mnuExit;
		private System.Windows.Forms.ToolBarButton tlbZoomIn;
		private System.Windows.Forms.ToolBarButton tlbZoomOut;
		private System.Windows.Forms.ToolBarButton tlbZooms;
		private MenuItem menuItem1;
		private MenuItem mnuZoom;
		private MenuItem mnuZoom25;
		private MenuItem mnuZoom50;
		private MenuItem mnuZoom100;
		private MenuItem mnuZoom200;
		private MenuItem mnuZoom400;
		private MenuItem mnuZoom800;
		private MenuItem mnuZoomIn;
		private MenuItem mnuZoomOut;
		private MenuItem mnuZoomToFit;
		private ToolBarButton tlbZoomToFit;
		private ToolBarButton tlbViewPrev;
		private ToolBarButton tlbViewNext;
		private ContextMenu popImage;
		private ImageList imglMain;
		private ImageList imglIcons;
		private ToolBarButton tlbDelete;
		private ToolBarButton toolBarButton2;
		private MenuItem mnuEdit;
		private MenuItem mnuDelete;
		private MenuItem menuItem5;
		private MenuItem mnuSelectAll;
		private MenuItem mnuDeselectAll;
		private MenuItem mnuCut;
		private MenuItem mnuPaste;
		private MenuItem mnuCopy;
		private ToolBarButton tlbCut;
		private ToolBarButton tlbCopy;
		private ToolBarButton tlbPaste;
		private ToolBarButton toolBarButton1;
		private MenuItem menuItem2;
		private MenuItem mnuRefresh;
		private MenuItem menuItem3;
		private MenuItem mnuRename;
		private ContextMenu popEdit;
		private MenuItem menuItem4;
		private MenuItem mnuSort;
		private MenuItem mnuSortByName;
		private MenuItem mnuSortByExt;
		private MenuItem mnuSortBySize;
		private MenuItem mnuSortByDate;
		private MenuItem mnuSortByType;
		private ToolBarButton tlbZoom100;
		private MenuItem menuItem6;
		private MenuItem mnuImageProp;
		private MenuItem menuItem7;
		private MenuItem mnuViewNextImg;
		private MenuItem mnuViewPrevImg;
		private MenuItem menuItem8;
		private MenuItem mnuOpen;
		private OpenFileDialog dlgOpen;
		private MenuItem mnuZoom12_5;
		private MenuItem mnuZoom1600;
		private MenuItem mnuHelpH;
		private ImageBox.ImageBox ibImage;
		private ToolBarButton tlbZoom;
		private ToolBarButton tlbPointer;
		private ToolBarButton toolBarButton3;
		private MenuItem menuItem10;
		private MenuItem mnuPrint;

		//Event for main file list
		private ManualResetEvent EventFileList = new ManualResetEvent(true);
		//Effects form
		frmEffects frmEffects = new frmEffects();
		//App settings
		AppSettings Settings = new AppSettings();

        /// <summary>
        /// Set when images come from the Open dialog or the command line. While it is non-empty,
        /// previous and next step through this list, and effects and delete act on all of its
        /// entries rather than on the list selection.
        /// </summary>
        public List<String> OpenImages = new List<String>();
        String CurEffect = "";
        /// <summary>
        /// Path of the folder shown in lvFiles. Paste and rename build target paths from it, and
        /// SaveSettings stores it as the next start folder.
        /// </summary>
        String CurFolder = "";
        /// <summary>
        /// Either 1 or -1. It is passed with SortType to the sort comparers and is flipped when the
        /// current sort column is clicked again.
        /// </summary>
        private int SortOrder = 1;
		/// <summary>
		/// Position in OpenImages of the shown image. It is -1 when a single file was opened from
		/// the list, which puts ViewPrevNextImg into list mode.
		/// </summary>
		private int CurImageIndex = -1;
		/// <summary>
		/// Must stay in ascending order, because zoom in and zoom out search it for the
		/// neighbouring preset.
		/// </summary>
		private float[] zooms = new float[] {12.5f, 25, 50, 100, 200, 400, 800, 1600};
		/// <summary>
		/// Menu items that only make sense while an image is shown. ShowImage enables them and
		/// HideImage disables them.
		/// </summary>
		private MenuItem[] mnuImgs;
		/// <summary>
		/// Switches selection-based helpers, refresh and effects between the file list and the
		/// image viewer.
		/// </summary>
		bool ImageShown = false;
		string CurImage;

		public frmMain() { _frmMain(true); }

		public frmMain(bool fullLoad)
		{ _frmMain(fullLoad); }

		/// <summary>
		/// Shared body of both constructors. With fullLoad false it returns before
		/// InitializeComponent, so no control exists and only methods that need none, such as
		/// Trialware, can be used.
		/// </summary>
		public void _frmMain(bool fullLoad)
		{
            if (fullLoad == false)
                return;

			InitializeComponent();

			// These start disabled because no image is shown at startup.
			mnuImgs = new MenuItem[6] {mnuZoom, mnuZoomToFit, mnuZoomIn, mnuZoomOut, mnuViewPrevImg, mnuViewNextImg};

			for (int i = 0; i < mnuImgs.Length; i++)
				mnuImgs[i].Enabled = false;

			AddEffectsMenus(mnuFilters, _Filters);
			AddEffectsMenus(mnuEffects, _Effects);

			// The less common filters go into an "Others" submenu placed after a separator at the
			// end of Filters.
			MenuItem mnuOthers = new MenuItem("Others");
			AddEffectsMenus(mnuOthers, _FiltersO);

			mnuFilters.MenuItems.Add(new MenuItem("-"));
			mnuFilters.MenuItems.Add(mnuOthers);


			//Create import file list
			String plugExtIn = "All Supported Images|";
			// The first pass joins every pattern into one "All Supported Images" entry, and the
			// second adds one entry per format. For formats {jpg,png} with alternate names
			// {jpg,jpeg} and {png}, the result is "All Supported
			// Images|*.jpg;*.jpeg;*.png|JPG|*.jpg;*.jpeg|PNG|*.png".
			for (int i = 0; i < General.imgExtIn.Length; i++)
			{
				ArrayList Alt = General.GetImgAltNames(General.imgExtIn[i]);
				String strAlt = "";
				for (int k = 0; k < Alt.Count; k++)
					strAlt += ((k > 0) ? ";" : "") + "*." + Alt[k].ToString();
				plugExtIn += ((i > 0) ? ";" : "") + strAlt;
			}
			for (int i = 0; i < General.imgExtIn.Length; i++)
			{
				ArrayList Alt = General.GetImgAltNames(General.imgExtIn[i]);
				String strAlt = "";
				for (int k = 0; k < Alt.Count; k++)
					strAlt += ((k > 0) ? ";" : "") + "*." + Alt[k].ToString();
				plugExtIn += "|" + General.imgExtIn[i].ToUpper() + "|" + strAlt;
			}
			dlgOpen.Filter = plugExtIn;
			dlgOpen.FilterIndex = 0;
		}

		/// <summary>
		/// Appends one menu item per string. "-" becomes a separator, and every other item gets
		/// Effects_Click, which derives the action from the item's text.
		/// </summary>
		private void AddEffectsMenus(MenuItem Parent, String[] items)
		{
			for (int i = 0; i < items.Length; i++)
			{
                MenuItem m;
				if (items[i] == "-")
					m = new MenuItem("-");
				else
					m = new MenuItem(items[i], new EventHandler(Effects_Click));

				Parent.MenuItems.Add(m);
			}
		}

		#region Windows Form Designer generated code

		/// <summary>
		/// Disposes the designer container, which owns the menus and image lists created with it.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Designer-built layout. pnlImage0 (the viewer) and lvFiles both fill pnlMain, and the
		/// viewer starts hidden. tlbImage also starts hidden until an image is shown. Both Cut and
		/// Copy call mnuCopy_Click, which tells them apart by the menu text. The Edit menu and the
		/// right-click menu share mnuEdit_Popup for enabling items.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmMain));
			this.mnuMain = new System.Windows.Forms.MainMenu(this.components);
			this.mnuFile = new System.Windows.Forms.MenuItem();
			this.mnuOpen = new System.Windows.Forms.MenuItem();
			this.menuItem10 = new System.Windows.Forms.MenuItem();
			this.mnuPrint = new System.Windows.Forms.MenuItem();
			this.menuItem8 = new System.Windows.Forms.MenuItem();
			this.mnuExit = new System.Windows.Forms.MenuItem();
			this.mnuEdit = new System.Windows.Forms.MenuItem();
			this.mnuCut = new System.Windows.Forms.MenuItem();
			this.mnuCopy = new System.Windows.Forms.MenuItem();
			this.mnuPaste = new System.Windows.Forms.MenuItem();
			this.menuItem3 = new System.Windows.Forms.MenuItem();
			this.mnuRename = new System.Windows.Forms.MenuItem();
			this.mnuDelete = new System.Windows.Forms.MenuItem();
			this.menuItem5 = new System.Windows.Forms.MenuItem();
			this.mnuSelectAll = new System.Windows.Forms.MenuItem();
			this.mnuDeselectAll = new System.Windows.Forms.MenuItem();
			this.mnuView = new System.Windows.Forms.MenuItem();
			this.mnuRefresh = new System.Windows.Forms.MenuItem();
			this.menuItem2 = new System.Windows.Forms.MenuItem();
			this.mnuImageProp = new System.Windows.Forms.MenuItem();
			this.menuItem6 = new System.Windows.Forms.MenuItem();
			this.mnuViewLargeIcon = new System.Windows.Forms.MenuItem();
			this.mnuViewSmallIcon = new System.Windows.Forms.MenuItem();
			this.mnuViewList = new System.Windows.Forms.MenuItem();
			this.mnuViewDetails = new System.Windows.Forms.MenuItem();
			this.menuItem4 = new System.Windows.Forms.MenuItem();
			this.mnuSort = new System.Windows.Forms.MenuItem();
			this.mnuSortByName = new System.Windows.Forms.MenuItem();
			this.mnuSortByExt = new System.Windows.Forms.MenuItem();
			this.mnuSortBySize = new System.Windows.Forms.MenuItem();
			this.mnuSortByType = new System.Windows.Forms.MenuItem();
			this.mnuSortByDate = new System.Windows.Forms.MenuItem();
			this.menuItem1 = new System.Windows.Forms.MenuItem();
			this.mnuViewPrevImg = new System.Windows.Forms.MenuItem();
			this.mnuViewNextImg = new System.Windows.Forms.MenuItem();
			this.menuItem7 = new System.Windows.Forms.MenuItem();
			this.mnuZoom = new System.Windows.Forms.MenuItem();
			this.mnuZoom12_5 = new System.Windows.Forms.MenuItem();
			this.mnuZoom25 = new System.Windows.Forms.MenuItem();
			this.mnuZoom50 = new System.Windows.Forms.MenuItem();
			this.mnuZoom100 = new System.Windows.Forms.MenuItem();
			this.mnuZoom200 = new System.Windows.Forms.MenuItem();
			this.mnuZoom400 = new System.Windows.Forms.MenuItem();
			this.mnuZoom800 = new System.Windows.Forms.MenuItem();
			this.mnuZoom1600 = new System.Windows.Forms.MenuItem();
			this.mnuZoomIn = new System.Windows.Forms.MenuItem();
			this.mnuZoomOut = new System.Windows.Forms.MenuItem();
			this.mnuZoomToFit = new System.Windows.Forms.MenuItem();
			this.mnuEffects = new System.Windows.Forms.MenuItem();
			this.mnuFilters = new System.Windows.Forms.MenuItem();
			this.mnuTools = new System.Windows.Forms.MenuItem();
			this.mnuOptions = new System.Windows.Forms.MenuItem();
			this.mnuHelp = new System.Windows.Forms.MenuItem();
			this.mnuHelpH = new System.Windows.Forms.MenuItem();
			this.mnuAbout = new System.Windows.Forms.MenuItem();
			this.tlbMain = new System.Windows.Forms.ToolBar();
			this.tlbCut = new System.Windows.Forms.ToolBarButton();
			this.tlbCopy = new System.Windows.Forms.ToolBarButton();
			this.tlbPaste = new System.Windows.Forms.ToolBarButton();
			this.toolBarButton1 = new System.Windows.Forms.ToolBarButton();
			this.tlbDelete = new System.Windows.Forms.ToolBarButton();
			this.toolBarButton2 = new System.Windows.Forms.ToolBarButton();
			this.tlbViewLargeIcons = new System.Windows.Forms.ToolBarButton();
			this.tlbViewSmallIcons = new System.Windows.Forms.ToolBarButton();
			this.tlbViewList = new System.Windows.Forms.ToolBarButton();
			this.tlbViewDetails = new System.Windows.Forms.ToolBarButton();
			this.imglMain = new System.Windows.Forms.ImageList(this.components);
			this.splitMain = new System.Windows.Forms.Splitter();
			this.pnlMain = new System.Windows.Forms.Panel();
			this.pnlImage0 = new System.Windows.Forms.Panel();
			this.ibImage = new ImageBox.ImageBox();
			this.pnlImageTitle = new System.Windows.Forms.Panel();
			this.lblImageTitle = new System.Windows.Forms.Label();
			this.btnImageClose = new System.Windows.Forms.Button();
			this.lvFiles = new System.Windows.Forms.ListView();
			this.ColumnHeaderName = new System.Windows.Forms.ColumnHeader();
			this.ColumnHeaderSize = new System.Windows.Forms.ColumnHeader();
			this.ColumnHeaderType = new System.Windows.Forms.ColumnHeader();
			this.ColumnHeaderModifyDate = new System.Windows.Forms.ColumnHeader();
			this.pnlLeft = new System.Windows.Forms.Panel();
			this.ShellFolders = new ExpTreeLib.ExpTree();
			this.sbMain = new System.Windows.Forms.StatusBar();
			this.tlbImage = new System.Windows.Forms.ToolBar();
			this.tlbViewPrev = new System.Windows.Forms.ToolBarButton();
			this.tlbViewNext = new System.Windows.Forms.ToolBarButton();
			this.tlbSep1 = new System.Windows.Forms.ToolBarButton();
			this.tlbPointer = new System.Windows.Forms.ToolBarButton();
			this.tlbZoom = new System.Windows.Forms.ToolBarButton();
			this.toolBarButton3 = new System.Windows.Forms.ToolBarButton();
			this.tlbZoomOut = new System.Windows.Forms.ToolBarButton();
			this.tlbZoomIn = new System.Windows.Forms.ToolBarButton();
			this.tlbZooms = new System.Windows.Forms.ToolBarButton();
			this.tlbZoom100 = new System.Windows.Forms.ToolBarButton();
			this.tlbZoomToFit = new System.Windows.Forms.ToolBarButton();
			this.imglTlbImage = new System.Windows.Forms.ImageList(this.components);
			this.popImage = new System.Windows.Forms.ContextMenu();
			this.imglIcons = new System.Windows.Forms.ImageList(this.components);
			this.popEdit = new System.Windows.Forms.ContextMenu();
			this.dlgOpen = new System.Windows.Forms.OpenFileDialog();
			this.skinEngine1 = new Sunisoft.IrisSkin.SkinEngine(((System.ComponentModel.Component)(this)));
			this.pnlMain.SuspendLayout();
			this.pnlImage0.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.ibImage)).BeginInit();
			this.pnlImageTitle.SuspendLayout();
			this.pnlLeft.SuspendLayout();
			this.SuspendLayout();
			// 
			// mnuMain
			// 
			this.mnuMain.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
				this.mnuFile,
				this.mnuEdit,
				this.mnuView,
				this.mnuEffects,
				this.mnuFilters,
				this.mnuTools,
				this.mnuHelp});
			// 
			// mnuFile
			// 
			this.mnuFile.Index = 0;
			this.mnuFile.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
				this.mnuOpen,
				this.menuItem10,
				this.mnuPrint,
				this.menuItem8,
				this.mnuExit});
			this.mnuFile.Text = "&File";
			// 
			// mnuOpen
			// 
			this.mnuOpen.Index = 0;
			this.mnuOpen.Shortcut = System.Windows.Forms.Shortcut.CtrlO;
			this.mnuOpen.Text = "&Open";
			this.mnuOpen.Click += new System.EventHandler(this.mnuOpen_Click);
			// 
			// menuItem10
			// 
			this.menuItem10.Index = 1;
			this.menuItem10.Text = "-";
			// 
			// mnuPrint
			// 
			this.mnuPrint.Index = 2;
			this.mnuPrint.Shortcut = System.Windows.Forms.Shortcut.CtrlP;
			this.mnuPrint.Text = "Print...";
			this.mnuPrint.Click += new System.EventHandler(this.mnuPrint_Click);
			// 
			// menuItem8
			// 
			this.menuItem8.Index = 3;
			this.menuItem8.Text = "-";
			// 
			// mnuExit
			// 
			this.mnuExit.Index = 4;
			this.mnuExit.Shortcut = System.Windows.Forms.Shortcut.AltF4;
			this.mnuExit.Text = "E&xit";
			this.mnuExit.Click += new System.EventHandler(this.mnuExit_Click);
			// 
			// mnuEdit
			// 
			this.mnuEdit.Index = 1;
			this.mnuEdit.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
				this.mnuCut,
				this.mnuCopy,
				this.mnuPaste,
				this.menuItem3,
				this.mnuRename,
				this.mnuDelete,
				this.menuItem5,
				this.mnuSelectAll,
				this.mnuDeselectAll});
			this.mnuEdit.Text = "&Edit";
			this.mnuEdit.Popup += new System.EventHandler(this.mnuEdit_Popup);
			// 
			// mnuCut
			// 
			this.mnuCut.Index = 0;
			this.mnuCut.Shortcut = System.Windows.Forms.Shortcut.CtrlX;
			this.mnuCut.Text = "Cu&t";
			this.mnuCut.Click += new System.EventHandler(this.mnuCopy_Click);
			// 
			// mnuCopy
			// 
			this.mnuCopy.Index = 1;
			this.mnuCopy.Shortcut = System.Windows.Forms.Shortcut.CtrlC;
			this.mnuCopy.Text = "&Copy";
			this.mnuCopy.Click += new System.EventHandler(this.mnuCopy_Click);
			// 
			// mnuPaste
			// 
			this.mnuPaste.Index = 2;
			this.mnuPaste.Shortcut = System.Windows.Forms.Shortcut.CtrlV;
			this.mnuPaste.Text = "&Paste";
			this.mnuPaste.Click += new System.EventHandler(this.mnuPaste_Click);
			// 
			// menuItem3
			// 
			this.menuItem3.Index = 3;
			this.menuItem3.Text = "-";
			// 
			// mnuRename
			// 
			this.mnuRename.Index = 4;
			this.mnuRename.Text = "&Rename";
			this.mnuRename.Click += new System.EventHandler(this.mnuRename_Click);
			// 
			// mnuDelete
			// 
			this.mnuDelete.Index = 5;
			this.mnuDelete.Shortcut = System.Windows.Forms.Shortcut.Del;
			this.mnuDelete.Text = "&Delete";
			this.mnuDelete.Click += new System.EventHandler(this.mnuDelete_Click);
			// 
			// menuItem5
			// 
			this.menuItem5.Index = 6;
			this.menuItem5.Text = "-";
			// 
			// mnuSelectAll
			// 
			this.mnuSelectAll.Index = 7;
			this.mnuSelectAll.Shortcut = System.Windows.Forms.Shortcut.CtrlA;
			this.mnuSelectAll.Text = "&Select All Pictures";
			this.mnuSelectAll.Click += new System.EventHandler(this.mnuSelectAll_Click);
			// 
			// mnuDeselectAll
			// 
			this.mnuDeselectAll.Index = 8;
			this.mnuDeselectAll.Text = "&Deselect All";
			this.mnuDeselectAll.Click += new System.EventHandler(this.mnuDeselectAll_Click);
			// 
			// mnuView
			// 
			this.mnuView.Index = 2;
			this.mnuView.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
				this.mnuRefresh,
				this.menuItem2,
				this.mnuImageProp,
				this.menuItem6,
				this.mnuViewLargeIcon,
				this.mnuViewSmallIcon,
				this.mnuViewList,
				this.mnuViewDetails,
				this.menuItem4,
				this.mnuSort,
				this.menuItem1,
				this.mnuViewPrevImg,
				this.mnuViewNextImg,
				this.menuItem7,
				this.mnuZoom,
				this.mnuZoomIn,
				this.mnuZoomOut,
				this.mnuZoomToFit});
			this.mnuView.Text = "&View";
			this.mnuView.Popup += new System.EventHandler(this.mnuView_Popup);
			// 
			// mnuRefresh
			// 
			this.mnuRefresh.Index = 0;
			this.mnuRefresh.Shortcut = System.Windows.Forms.Shortcut.CtrlR;
			this.mnuRefresh.Text = "&Refresh";
			this.mnuRefresh.Click += new System.EventHandler(this.mnuRefresh_Click);
			// 
			// menuItem2
			// 
			this.menuItem2.Index = 1;
			this.menuItem2.Text = "-";
			// 
			// mnuImageProp
			// 
			this.mnuImageProp.Index = 2;
			this.mnuImageProp.Shortcut = System.Windows.Forms.Shortcut.CtrlI;
			this.mnuImageProp.Text = "Image &Properties";
			this.mnuImageProp.Click += new System.EventHandler(this.mnuImageProp_Click);
			// 
			// menuItem6
			// 
			this.menuItem6.Index = 3;
			this.menuItem6.Text = "-";
			// 
			// mnuViewLargeIcon
			// 
			this.mnuViewLargeIcon.Checked = true;
			this.mnuViewLargeIcon.Index = 4;
			this.mnuViewLargeIcon.Text = "Lar&ge Icons";
			this.mnuViewLargeIcon.Click += new System.EventHandler(this.mnuViewType_Click);
			// 
			// mnuViewSmallIcon
			// 
			this.mnuViewSmallIcon.Index = 5;
			this.mnuViewSmallIcon.Text = "S&mall Icons";
			this.mnuViewSmallIcon.Click += new System.EventHandler(this.mnuViewType_Click);
			// 
			// mnuViewList
			// 
			this.mnuViewList.Index = 6;
			this.mnuViewList.Text = "&List";
			this.mnuViewList.Click += new System.EventHandler(this.mnuViewType_Click);
			// 
			// mnuViewDetails
			// 
			this.mnuViewDetails.Index = 7;
			this.mnuViewDetails.Text = "&Details";
			this.mnuViewDetails.Click += new System.EventHandler(this.mnuViewType_Click);
			// 
			// menuItem4
			// 
			this.menuItem4.Index = 8;
			this.menuItem4.Text = "-";
			// 
			// mnuSort
			// 
			this.mnuSort.Index = 9;
			this.mnuSort.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
				this.mnuSortByName,
				this.mnuSortByExt,
				this.mnuSortBySize,
				this.mnuSortByType,
				this.mnuSortByDate});
			this.mnuSort.Text = "&Arrange Items";
			// 
			// mnuSortByName
			// 
			this.mnuSortByName.Checked = true;
			this.mnuSortByName.Index = 0;
			this.mnuSortByName.Text = "By &Name";
			this.mnuSortByName.Click += new System.EventHandler(this.mnuSortTypes_Click);
			// 
			// mnuSortByExt
			// 
			this.mnuSortByExt.Index = 1;
			this.mnuSortByExt.Text = "By &Extension";
			this.mnuSortByExt.Click += new System.EventHandler(this.mnuSortTypes_Click);
			// 
			// mnuSortBySize
			// 
			this.mnuSortBySize.Index = 2;
			this.mnuSortBySize.Text = "By &Size";
			this.mnuSortBySize.Click += new System.EventHandler(this.mnuSortTypes_Click);
			// 
			// mnuSortByType
			// 
			this.mnuSortByType.Index = 3;
			this.mnuSortByType.Text = "By &Type";
			this.mnuSortByType.Click += new System.EventHandler(this.mnuSortTypes_Click);
			// 
			// mnuSortByDate
			// 
			this.mnuSortByDate.Index = 4;
			this.mnuSortByDate.Text = "By &Date";
			this.mnuSortByDate.Click += new System.EventHandler(this.mnuSortTypes_Click);
			// 
			// menuItem1
			// 
			this.menuItem1.Index = 10;
			this.menuItem1.Text = "-";
			// 
			// mnuViewPrevImg
			// 
			this.mnuViewPrevImg.Index = 11;
			this.mnuViewPrevImg.Text = "View Previous Image";
			this.mnuViewPrevImg.Click += new System.EventHandler(this.mnuViewPrevImg_Click);
			// 
			// mnuViewNextImg
			// 
			this.mnuViewNextImg.Index = 12;
			this.mnuViewNextImg.Text = "View Next Image";
			this.mnuViewNextImg.Click += new System.EventHandler(this.mnuViewNextImg_Click);
			// 
			// menuItem7
			// 
			this.menuItem7.Index = 13;
			this.menuItem7.Text = "-";
			// 
			// mnuZoom
			// 
			this.mnuZoom.Index = 14;
			this.mnuZoom.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
				this.mnuZoom12_5,
				this.mnuZoom25,
				this.mnuZoom50,
				this.mnuZoom100,
				this.mnuZoom200,
				this.mnuZoom400,
				this.mnuZoom800,
				this.mnuZoom1600});
			this.mnuZoom.Text = "&Zoom";
			// 
			// mnuZoom12_5
			// 
			this.mnuZoom12_5.Index = 0;
			this.mnuZoom12_5.Text = "12.5%";
			this.mnuZoom12_5.Click += new System.EventHandler(this.mnuZoomPreset_Click);
			// 
			// mnuZoom25
			// 
			this.mnuZoom25.Index = 1;
			this.mnuZoom25.Text = "25%";
			this.mnuZoom25.Click += new System.EventHandler(this.mnuZoomPreset_Click);
			// 
			// mnuZoom50
			// 
			this.mnuZoom50.Index = 2;
			this.mnuZoom50.Text = "50%";
			this.mnuZoom50.Click += new System.EventHandler(this.mnuZoomPreset_Click);
			// 
			// mnuZoom100
			// 
			this.mnuZoom100.Index = 3;
			this.mnuZoom100.Text = "100%";
			this.mnuZoom100.Click += new System.EventHandler(this.mnuZoomPreset_Click);
			// 
			// mnuZoom200
			// 
			this.mnuZoom200.Index = 4;
			this.mnuZoom200.Text = "200%";
			this.mnuZoom200.Click += new System.EventHandler(this.mnuZoomPreset_Click);
			// 
			// mnuZoom400
			// 
			this.mnuZoom400.Index = 5;
			this.mnuZoom400.Text = "400%";
			this.mnuZoom400.Click += new System.EventHandler(this.mnuZoomPreset_Click);
			// 
			// mnuZoom800
			// 
			this.mnuZoom800.Index = 6;
			this.mnuZoom800.Text = "800%";
			this.mnuZoom800.Click += new System.EventHandler(this.mnuZoomPreset_Click);
			// 
			// mnuZoom1600
			// 
			this.mnuZoom1600.Index = 7;
			this.mnuZoom1600.Text = "1600%";
			this.mnuZoom1600.Click += new System.EventHandler(this.mnuZoomPreset_Click);
			// 
			// mnuZoomIn
			// 
			this.mnuZoomIn.Index = 15;
			this.mnuZoomIn.Text = "Zoom &In";
			this.mnuZoomIn.Click += new System.EventHandler(this.mnuZoomIn_Click);
			// 
			// mnuZoomOut
			// 
			this.mnuZoomOut.Index = 16;
			this.mnuZoomOut.Text = "Zoom Out";
			this.mnuZoomOut.Click += new System.EventHandler(this.mnuZoomOut_Click);
			// 
			// mnuZoomToFit
			// 
			this.mnuZoomToFit.Index = 17;
			this.mnuZoomToFit.Text = "Zoom To &Fit";
			this.mnuZoomToFit.Click += new System.EventHandler(this.mnuZoomToFit_Click);
			// 
			// mnuEffects
			// 
			this.mnuEffects.Index = 3;
			this.mnuEffects.Text = "&Effects";
			// 
			// mnuFilters
			// 
			this.mnuFilters.Index = 4;
			this.mnuFilters.Text = "Filters";
			// 
			// mnuTools
			// 
			this.mnuTools.Index = 5;
			this.mnuTools.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
				this.mnuOptions});
			this.mnuTools.Text = "&Tools";
			// 
			// mnuOptions
			// 
			this.mnuOptions.Index = 0;
			this.mnuOptions.Text = "&Options ...";
			this.mnuOptions.Click += new System.EventHandler(this.mnuOptions_Click);
			// 
			// mnuHelp
			// 
			this.mnuHelp.Index = 6;
			this.mnuHelp.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
				this.mnuHelpH,
				this.mnuAbout});
			this.mnuHelp.Text = "&Help";
			// 
			// mnuHelpH
			// 
			this.mnuHelpH.Index = 0;
			this.mnuHelpH.Text = "Help";
			this.mnuHelpH.Click += new System.EventHandler(this.mnuHelpH_Click);
			// 
			// mnuAbout
			// 
			this.mnuAbout.Index = 1;
			this.mnuAbout.Text = "&About";
			this.mnuAbout.Click += new System.EventHandler(this.mnuAbout_Click);
			// 
			// tlbMain
			// 
			this.tlbMain.Appearance = System.Windows.Forms.ToolBarAppearance.Flat;
			this.tlbMain.Buttons.AddRange(new System.Windows.Forms.ToolBarButton[] {
				this.tlbCut,
				this.tlbCopy,
				this.tlbPaste,
				this.toolBarButton1,
				this.tlbDelete,
				this.toolBarButton2,
				this.tlbViewLargeIcons,
				this.tlbViewSmallIcons,
				this.tlbViewList,
				this.tlbViewDetails});
			this.tlbMain.DropDownArrows = true;
			this.tlbMain.ImageList = this.imglMain;
			this.tlbMain.Location = new System.Drawing.Point(0, 0);
			this.tlbMain.Name = "tlbMain";
			this.tlbMain.ShowToolTips = true;
			this.tlbMain.Size = new System.Drawing.Size(901, 28);
			this.tlbMain.TabIndex = 0;
			this.tlbMain.ButtonClick += new System.Windows.Forms.ToolBarButtonClickEventHandler(this.tlbMain_ButtonClick);
			// 
			// tlbCut
			// 
			this.tlbCut.ImageIndex = 5;
			this.tlbCut.Name = "tlbCut";
			this.tlbCut.Tag = "Cut";
			this.tlbCut.ToolTipText = "Cut";
			// 
			// tlbCopy
			// 
			this.tlbCopy.ImageIndex = 6;
			this.tlbCopy.Name = "tlbCopy";
			this.tlbCopy.Tag = "Copy";
			this.tlbCopy.ToolTipText = "Copy";
			// 
			// tlbPaste
			// 
			this.tlbPaste.ImageIndex = 7;
			this.tlbPaste.Name = "tlbPaste";
			this.tlbPaste.Tag = "Paste";
			this.tlbPaste.ToolTipText = "Paste";
			// 
			// toolBarButton1
			// 
			this.toolBarButton1.Name = "toolBarButton1";
			this.toolBarButton1.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
			// 
			// tlbDelete
			// 
			this.tlbDelete.ImageIndex = 4;
			this.tlbDelete.Name = "tlbDelete";
			this.tlbDelete.Tag = "Delete";
			this.tlbDelete.ToolTipText = "Delete selected files or folder";
			// 
			// toolBarButton2
			// 
			this.toolBarButton2.Name = "toolBarButton2";
			this.toolBarButton2.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
			// 
			// tlbViewLargeIcons
			// 
			this.tlbViewLargeIcons.ImageIndex = 0;
			this.tlbViewLargeIcons.Name = "tlbViewLargeIcons";
			this.tlbViewLargeIcons.Pushed = true;
			this.tlbViewLargeIcons.Tag = "View Large Icons";
			this.tlbViewLargeIcons.ToolTipText = "View Large Icons";
			// 
			// tlbViewSmallIcons
			// 
			this.tlbViewSmallIcons.ImageIndex = 1;
			this.tlbViewSmallIcons.Name = "tlbViewSmallIcons";
			this.tlbViewSmallIcons.Tag = "View Small Icons";
			this.tlbViewSmallIcons.ToolTipText = "View Small Icons";
			// 
			// tlbViewList
			// 
			this.tlbViewList.ImageIndex = 2;
			this.tlbViewList.Name = "tlbViewList";
			this.tlbViewList.Tag = "View List";
			this.tlbViewList.ToolTipText = "View List";
			// 
			// tlbViewDetails
			// 
			this.tlbViewDetails.ImageIndex = 3;
			this.tlbViewDetails.Name = "tlbViewDetails";
			this.tlbViewDetails.Tag = "View Details";
			this.tlbViewDetails.ToolTipText = "View Details";
			// 
			// imglMain
			// 
			this.imglMain.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imglMain.ImageStream")));
			this.imglMain.TransparentColor = System.Drawing.Color.Silver;
			this.imglMain.Images.SetKeyName(0, "");
			this.imglMain.Images.SetKeyName(1, "");
			this.imglMain.Images.SetKeyName(2, "");
			this.imglMain.Images.SetKeyName(3, "");
			this.imglMain.Images.SetKeyName(4, "");
			this.imglMain.Images.SetKeyName(5, "");
			this.imglMain.Images.SetKeyName(6, "");
			this.imglMain.Images.SetKeyName(7, "");
			// 
			// splitMain
			// 
			this.splitMain.Location = new System.Drawing.Point(223, 56);
			this.splitMain.Name = "splitMain";
			this.splitMain.Size = new System.Drawing.Size(5, 533);
			this.splitMain.TabIndex = 2;
			this.splitMain.TabStop = false;
			// 
			// pnlMain
			// 
			this.pnlMain.Controls.Add(this.pnlImage0);
			this.pnlMain.Controls.Add(this.lvFiles);
			this.pnlMain.Dock = System.Windows.Forms.DockStyle.Fill;
			this.pnlMain.Location = new System.Drawing.Point(228, 56);
			this.pnlMain.Name = "pnlMain";
			this.pnlMain.Size = new System.Drawing.Size(673, 533);
			this.pnlMain.TabIndex = 3;
			// 
			// pnlImage0
			// 
			this.pnlImage0.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(247)))), ((int)(((byte)(242)))), ((int)(((byte)(234)))));
			this.pnlImage0.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.pnlImage0.Controls.Add(this.ibImage);
			this.pnlImage0.Controls.Add(this.pnlImageTitle);
			this.pnlImage0.Dock = System.Windows.Forms.DockStyle.Fill;
			this.pnlImage0.Location = new System.Drawing.Point(0, 0);
			this.pnlImage0.Name = "pnlImage0";
			this.pnlImage0.Size = new System.Drawing.Size(673, 533);
			this.pnlImage0.TabIndex = 7;
			this.pnlImage0.Visible = false;
			// 
			// ibImage
			// 
			this.ibImage.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(247)))), ((int)(((byte)(242)))), ((int)(((byte)(234)))));
			this.ibImage.CurrentSelection = ((System.Drawing.RectangleF)(resources.GetObject("ibImage.CurrentSelection")));
			this.ibImage.Dock = System.Windows.Forms.DockStyle.Fill;
			this.ibImage.Image = null;
			this.ibImage.ImageOffset = ((System.Drawing.PointF)(resources.GetObject("ibImage.ImageOffset")));
			this.ibImage.ImagePosition = ImageBox.ImageBox.ImagePositionEnum.Center;
			this.ibImage.Location = new System.Drawing.Point(0, 20);
			this.ibImage.Mode = ImageBox.ImageBox.ImageBoxMode.Pointer;
			this.ibImage.Name = "ibImage";
			this.ibImage.SelectionMode = ImageBox.ImageBox.SelectionModeEnum.None;
			this.ibImage.SelectionShape = ImageBox.ImageBox.SelectionShapeEnum.Rectangle;
			this.ibImage.Size = new System.Drawing.Size(669, 509);
			this.ibImage.SizeMode = ImageBox.ImageBox.SizeModeEnum.Centered;
			this.ibImage.TabIndex = 2;
			this.ibImage.TabStop = false;
			this.ibImage.Zoom = 100F;
			// 
			// pnlImageTitle
			// 
			this.pnlImageTitle.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(192)))));
			this.pnlImageTitle.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.pnlImageTitle.Controls.Add(this.lblImageTitle);
			this.pnlImageTitle.Controls.Add(this.btnImageClose);
			this.pnlImageTitle.Dock = System.Windows.Forms.DockStyle.Top;
			this.pnlImageTitle.Location = new System.Drawing.Point(0, 0);
			this.pnlImageTitle.Name = "pnlImageTitle";
			this.pnlImageTitle.Size = new System.Drawing.Size(669, 20);
			this.pnlImageTitle.TabIndex = 1;
			// 
			// lblImageTitle
			// 
			this.lblImageTitle.BackColor = System.Drawing.Color.DarkSeaGreen;
			this.lblImageTitle.Dock = System.Windows.Forms.DockStyle.Fill;
			this.lblImageTitle.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			this.lblImageTitle.ForeColor = System.Drawing.Color.White;
			this.lblImageTitle.Location = new System.Drawing.Point(0, 0);
			this.lblImageTitle.Name = "lblImageTitle";
			this.lblImageTitle.Size = new System.Drawing.Size(649, 16);
			this.lblImageTitle.TabIndex = 2;
			this.lblImageTitle.Text = "Image Title";
			// 
			// btnImageClose
			// 
			this.btnImageClose.BackColor = System.Drawing.Color.Silver;
			this.btnImageClose.Dock = System.Windows.Forms.DockStyle.Right;
			this.btnImageClose.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.btnImageClose.Font = new System.Drawing.Font("Arial Black", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			this.btnImageClose.Image = ((System.Drawing.Image)(resources.GetObject("btnImageClose.Image")));
			this.btnImageClose.Location = new System.Drawing.Point(649, 0);
			this.btnImageClose.Name = "btnImageClose";
			this.btnImageClose.Size = new System.Drawing.Size(16, 16);
			this.btnImageClose.TabIndex = 3;
			this.btnImageClose.UseVisualStyleBackColor = false;
			this.btnImageClose.Click += new System.EventHandler(this.btnImageClose_Click);
			// 
			// lvFiles
			// 
			this.lvFiles.Activation = System.Windows.Forms.ItemActivation.OneClick;
			this.lvFiles.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(247)))), ((int)(((byte)(242)))), ((int)(((byte)(234)))));
			this.lvFiles.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
				this.ColumnHeaderName,
				this.ColumnHeaderSize,
				this.ColumnHeaderType,
				this.ColumnHeaderModifyDate});
			this.lvFiles.Cursor = System.Windows.Forms.Cursors.Default;
			this.lvFiles.Dock = System.Windows.Forms.DockStyle.Fill;
			this.lvFiles.FullRowSelect = true;
			this.lvFiles.Location = new System.Drawing.Point(0, 0);
			this.lvFiles.Name = "lvFiles";
			this.lvFiles.Size = new System.Drawing.Size(673, 533);
			this.lvFiles.TabIndex = 6;
			this.lvFiles.UseCompatibleStateImageBehavior = false;
			this.lvFiles.DoubleClick += new System.EventHandler(this.lvFiles_DoubleClick);
			this.lvFiles.SelectedIndexChanged += new System.EventHandler(this.lvFiles_SelectedIndexChanged);
			this.lvFiles.ColumnClick += new System.Windows.Forms.ColumnClickEventHandler(this.lvFiles_ColumnClick);
			this.lvFiles.MouseDown += new System.Windows.Forms.MouseEventHandler(this.lvFiles_MouseDown);
			// 
			// ColumnHeaderName
			// 
			this.ColumnHeaderName.Text = "Name";
			this.ColumnHeaderName.Width = 180;
			// 
			// ColumnHeaderSize
			// 
			this.ColumnHeaderSize.Text = "Size";
			this.ColumnHeaderSize.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			this.ColumnHeaderSize.Width = 80;
			// 
			// ColumnHeaderType
			// 
			this.ColumnHeaderType.Text = "Type";
			this.ColumnHeaderType.Width = 100;
			// 
			// ColumnHeaderModifyDate
			// 
			this.ColumnHeaderModifyDate.Text = "Modified";
			this.ColumnHeaderModifyDate.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			this.ColumnHeaderModifyDate.Width = 80;
			// 
			// pnlLeft
			// 
			this.pnlLeft.Controls.Add(this.ShellFolders);
			this.pnlLeft.Dock = System.Windows.Forms.DockStyle.Left;
			this.pnlLeft.Location = new System.Drawing.Point(0, 56);
			this.pnlLeft.Name = "pnlLeft";
			this.pnlLeft.Size = new System.Drawing.Size(223, 533);
			this.pnlLeft.TabIndex = 4;
			// 
			// ShellFolders
			// 
			this.ShellFolders.Dock = System.Windows.Forms.DockStyle.Fill;
			this.ShellFolders.Location = new System.Drawing.Point(0, 0);
			this.ShellFolders.Name = "ShellFolders";
			this.ShellFolders.Size = new System.Drawing.Size(223, 533);
			this.ShellFolders.StartUpDirectory = ExpTreeLib.ExpTree.StartDir.Desktop;
			this.ShellFolders.TabIndex = 2;
			this.ShellFolders.ExpTreeNodeSelected += new ExpTreeLib.ExpTree.ExpTreeNodeSelectedEventHandler(this.ShellFolders_ExpTreeNodeSelected);
			// 
			// sbMain
			// 
			this.sbMain.Location = new System.Drawing.Point(0, 589);
			this.sbMain.Name = "sbMain";
			this.sbMain.Size = new System.Drawing.Size(901, 14);
			this.sbMain.TabIndex = 5;
			// 
			// tlbImage
			// 
			this.tlbImage.Appearance = System.Windows.Forms.ToolBarAppearance.Flat;
			this.tlbImage.Buttons.AddRange(new System.Windows.Forms.ToolBarButton[] {
				this.tlbViewPrev,
				this.tlbViewNext,
				this.tlbSep1,
				this.tlbPointer,
				this.tlbZoom,
				this.toolBarButton3,
				this.tlbZoomOut,
				this.tlbZoomIn,
				this.tlbZooms,
				this.tlbZoom100,
				this.tlbZoomToFit});
			this.tlbImage.DropDownArrows = true;
			this.tlbImage.ImageList = this.imglTlbImage;
			this.tlbImage.Location = new System.Drawing.Point(0, 28);
			this.tlbImage.Name = "tlbImage";
			this.tlbImage.ShowToolTips = true;
			this.tlbImage.Size = new System.Drawing.Size(901, 28);
			this.tlbImage.TabIndex = 6;
			this.tlbImage.TextAlign = System.Windows.Forms.ToolBarTextAlign.Right;
			this.tlbImage.Visible = false;
			this.tlbImage.ButtonClick += new System.Windows.Forms.ToolBarButtonClickEventHandler(this.tlbImage_ButtonClick);
			// 
			// tlbViewPrev
			// 
			this.tlbViewPrev.ImageIndex = 4;
			this.tlbViewPrev.Name = "tlbViewPrev";
			this.tlbViewPrev.Tag = "View Prev";
			this.tlbViewPrev.ToolTipText = "View Previous Image";
			// 
			// tlbViewNext
			// 
			this.tlbViewNext.ImageIndex = 5;
			this.tlbViewNext.Name = "tlbViewNext";
			this.tlbViewNext.Tag = "View Next";
			this.tlbViewNext.ToolTipText = "View Next Image";
			// 
			// tlbSep1
			// 
			this.tlbSep1.Name = "tlbSep1";
			this.tlbSep1.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
			// 
			// tlbPointer
			// 
			this.tlbPointer.ImageIndex = 7;
			this.tlbPointer.Name = "tlbPointer";
			this.tlbPointer.Pushed = true;
			this.tlbPointer.Tag = "Pointer";
			this.tlbPointer.ToolTipText = "Pointer & Pan";
			// 
			// tlbZoom
			// 
			this.tlbZoom.ImageIndex = 2;
			this.tlbZoom.Name = "tlbZoom";
			this.tlbZoom.Tag = "Zoom";
			this.tlbZoom.ToolTipText = "Zoom";
			// 
			// toolBarButton3
			// 
			this.toolBarButton3.Name = "toolBarButton3";
			this.toolBarButton3.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
			// 
			// tlbZoomOut
			// 
			this.tlbZoomOut.ImageIndex = 0;
			this.tlbZoomOut.Name = "tlbZoomOut";
			this.tlbZoomOut.Tag = "Zoom Out";
			this.tlbZoomOut.ToolTipText = "Zoom Out";
			// 
			// tlbZoomIn
			// 
			this.tlbZoomIn.ImageIndex = 1;
			this.tlbZoomIn.Name = "tlbZoomIn";
			this.tlbZoomIn.Tag = "Zoom In";
			this.tlbZoomIn.ToolTipText = "Zoom In";
			// 
			// tlbZooms
			// 
			this.tlbZooms.ImageIndex = 2;
			this.tlbZooms.Name = "tlbZooms";
			this.tlbZooms.Style = System.Windows.Forms.ToolBarButtonStyle.DropDownButton;
			this.tlbZooms.Tag = "Zoom";
			// 
			// tlbZoom100
			// 
			this.tlbZoom100.ImageIndex = 6;
			this.tlbZoom100.Name = "tlbZoom100";
			this.tlbZoom100.Tag = "Zoom100";
			this.tlbZoom100.ToolTipText = "Zoom 100%";
			// 
			// tlbZoomToFit
			// 
			this.tlbZoomToFit.ImageIndex = 3;
			this.tlbZoomToFit.Name = "tlbZoomToFit";
			this.tlbZoomToFit.Tag = "Zoom To Fit";
			this.tlbZoomToFit.ToolTipText = "Zoom To Fit";
			// 
			// imglTlbImage
			// 
			this.imglTlbImage.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imglTlbImage.ImageStream")));
			this.imglTlbImage.TransparentColor = System.Drawing.Color.Transparent;
			this.imglTlbImage.Images.SetKeyName(0, "");
			this.imglTlbImage.Images.SetKeyName(1, "");
			this.imglTlbImage.Images.SetKeyName(2, "");
			this.imglTlbImage.Images.SetKeyName(3, "");
			this.imglTlbImage.Images.SetKeyName(4, "");
			this.imglTlbImage.Images.SetKeyName(5, "");
			this.imglTlbImage.Images.SetKeyName(6, "");
			this.imglTlbImage.Images.SetKeyName(7, "pan.ico");
			this.imglTlbImage.Images.SetKeyName(8, "zoom_area.ico");
			// 
			// imglIcons
			// 
			this.imglIcons.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imglIcons.ImageStream")));
			this.imglIcons.TransparentColor = System.Drawing.Color.Transparent;
			this.imglIcons.Images.SetKeyName(0, "");
			// 
			// popEdit
			// 
			this.popEdit.Popup += new System.EventHandler(this.mnuEdit_Popup);
			// 
			// dlgOpen
			// 
			this.dlgOpen.Multiselect = true;
			// 
			// skinEngine1
			// 
			this.skinEngine1.FormCaptionPosX = 40;
			this.skinEngine1.FormCaptionPosY = 8;
			this.skinEngine1.SerialNumber = "IRISSKIN-SERIAL-NUMBER";
			this.skinEngine1.SkinFile = null;
			this.skinEngine1.SkinStreamMain = ((System.IO.Stream)(resources.GetObject("skinEngine1.SkinStreamMain")));
			// 
			// frmMain
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(901, 603);
			this.Controls.Add(this.pnlMain);
			this.Controls.Add(this.splitMain);
			this.Controls.Add(this.pnlLeft);
			this.Controls.Add(this.sbMain);
			this.Controls.Add(this.tlbImage);
			this.Controls.Add(this.tlbMain);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.Menu = this.mnuMain;
			this.Name = "frmMain";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Image Converter";
			this.Closing += new System.ComponentModel.CancelEventHandler(this.frmMain_Closing);
			this.Load += new System.EventHandler(this.frmMain_Load);
			this.pnlMain.ResumeLayout(false);
			this.pnlImage0.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.ibImage)).EndInit();
			this.pnlImageTitle.ResumeLayout(false);
			this.pnlLeft.ResumeLayout(false);
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		#endregion

		#region Init functions

		/// <summary>
		/// Entry point. Args[0] is the executable, so exactly two args means a single switch, and
		/// three or more mean an action followed by a '|'-separated file list.
		/// </summary>
		[STAThread]
		static void Main()
		{
            int ec = 0;
            String[] ConsoleArgs = Environment.GetCommandLineArgs();
            // The plugin path is set before the converter is constructed, and the converter is
            // shared with General before any form can use it.
            Converter.SetPluginsPath(AppPath + "Plugins\\");
            imgConverter = new Converter(ref ec);
            General.imgConverter = imgConverter;
            // An unrecognised single switch falls through to the normal main window at the end.
            if (ConsoleArgs.Length == 2)
            {
                
                if (ConsoleArgs[1] == "-shmnuinst")
                {
                    General.InstallShellMenu();
                    return;
                }
                else if (ConsoleArgs[1] == "uninstall")
                {
                    General.UninstallShellMenu();
                    return;
                }
            }
            else if (ConsoleArgs.Length >= 3)
            {
                String action = ConsoleArgs[1];
                // For example, "open" "C:\\a.jpg|C:\\b.png" yields two paths. Paths that do not
                // exist are dropped here, so the later forms only receive existing files.
                String[] files = ConsoleArgs[2].Split('|');

                List<String> existing = new List<string>();
                for (int i = 0; i < files.Length; i++)
                {
                    if (File.Exists(files[i]))
                        existing.Add(files[i]);
                }

                if (String.Compare(action, "open", true) == 0)
                {                  
                    //Open files
                    frmMain f = new frmMain();
                    f.OpenImages = existing;
                    Application.Run(f);
                    return;
                }
                else if (String.Compare(action, "print", true) == 0)
                {

                    // A control-less instance is used only to run the registration check before
                    // the print form becomes the application window.
                    frmMain f = new frmMain(false);
                    f.Trialware();
                    frmPrint frmPrint = new frmPrint(existing);
                    Application.Run(frmPrint);
                    return;
                }
                else
                {
                    // Every effect and filter name is collected in lowercase. IndexOf compares
                    // exactly, so "auto crop" matches but "Auto Crop" does not and opens the main
                    // window instead.
                    ArrayList cmds = new ArrayList();
                    for (int i = 0; i < _Effects.Length; i++)
                        if (_Effects[i] != "-")
                            cmds.Add(_Effects[i].ToLower());
                    for (int i = 0; i < _Filters.Length; i++)
                        if (_Filters[i] != "-")
                            cmds.Add(_Filters[i].ToLower());
                    for (int i = 0; i < _FiltersO.Length; i++)
                        if (_FiltersO[i] != "-")
                            cmds.Add(_FiltersO[i].ToLower());

                    if (cmds.IndexOf(action) >= 0)
                    {
                        // Runs the effect on the files with no owner form and no message loop from
                        // Application.Run.
                        frmMain f1 = new frmMain(false);
                        f1.Trialware();
                        frmEffects frmEffects = new frmEffects();
                        frmEffects.imgConverter = imgConverter;
                        frmEffects.StartForm(null, action, existing);
                    }
                    else
                    {
                        Application.Run(new frmMain());
                    }
                    return;
                }
            }

            Application.Run(new frmMain());
		}

		/// <summary>
		/// Startup order matters. Settings are loaded and pushed to the converter before the start
		/// folder is expanded and before the list view style is applied. Command-line images are
		/// shown last, after the list exists.
		/// </summary>
		private void frmMain_Load(object sender, EventArgs e)
		{
            Trialware();
			ibImage.Register("IMAGEBOX-LICENSE-KEY");

			// The right-click menu is built from the Edit items plus copies of the Effects and
			// Filters menus.
			popEdit.MergeMenu(mnuEdit);
			popEdit.MenuItems.Add(new MenuItem("-"));
			popEdit.MenuItems.Add(mnuEffects.CloneMenu());
			popEdit.MenuItems.Add(mnuFilters.CloneMenu());

			frmEffects.imgConverter = imgConverter;

			//Initialize listview icons
			ExpTreeLib.SystemImageListManager.SetListViewImageList(lvFiles, true, false);
			ExpTreeLib.SystemImageListManager.SetListViewImageList(lvFiles, false, false);

			// The zoom drop-down on the image toolbar reuses the presets of the View > Zoom
			// submenu.
			ContextMenu Zooms = new ContextMenu();
			Zooms.MergeMenu(mnuZoom);
			tlbZooms.DropDownMenu = Zooms;

			// A missing or unreadable file replaces all settings with defaults whose start folder
			// is the user's Personal folder.
			if (LoadSettings() != 0) //cannot find settings file
				LoadDefaultSettings();
			SetSaveParams();
			
			if (Settings.DefaultPath != null)
				ShellFolders.ExpandANode(Settings.DefaultPath);
			else
				ShellFolders.ExpandANode(new CShItem(ShellDll.CSIDL.DESKTOP));

			EnableEffects();

			// Calling the view-type handler with the matching menu item sets lvFiles.View and
			// syncs the menu checks and toolbar buttons in one place.
			MenuItem mnuViewType = null;
			switch (Settings.listView)
			{
				case View.Details:
					mnuViewType = mnuViewDetails;
					break;
				case View.LargeIcon:
					mnuViewType = mnuViewLargeIcon;
					break;
				case View.SmallIcon:
					mnuViewType = mnuViewSmallIcon;
					break;
				case View.List:
					mnuViewType = mnuViewList;
					break;
			}
			mnuViewType_Click(mnuViewType, null);

            if (OpenImages.Count > 0)
                ShowImage(OpenImages, "", 0);

			LoadMenuIcons();

		}

		/// <summary>
		/// Returns 0 on success and 1 if the file cannot be opened or parsed. Each child of the
		/// root element is parsed on its own, and a value that fails to convert is ignored so the
		/// default or any earlier value stays.
		/// </summary>
		private int LoadSettings()
		{
			int result = 0;
			XmlTextReader textReader = null;
			try
			{
				textReader = new XmlTextReader(AppPath + "Settings.xml");
				textReader.XmlResolver = null;
				
				System.Xml.XmlDocument doc = new System.Xml.XmlDocument();
				doc.Load(textReader);
				System.Xml.XmlNodeList nodes = doc.ChildNodes[0].ChildNodes;
				foreach (System.Xml.XmlNode node in nodes)
				{
					try
					{
						String value = node.InnerText;
						switch (node.Name)
						{
							case "DefaultPath":
								this.Settings.DefaultPath = value;
								break;
							case "ListView":
								// The number is the View enum value written by SaveSettings, for
								// example "1" gives View.Details.
								this.Settings.listView = (View)Convert.ToInt32(value);
								break;
							case "JPGQuality":
								this.Settings.JPGQuality = Convert.ToInt32(value);
								break;
							case "JPGProgressive":
								this.Settings.JPGProgressive = Convert.ToBoolean(value);
								break;
							case "JPGHuffman":
								this.Settings.JPGHuffman = Convert.ToBoolean(value);
								break;
							case "TIFFCompression":
								this.Settings.TIFFCompression = Convert.ToInt32(value);
								break;
							case "PNGCompression":
								this.Settings.PNGCompression = Convert.ToInt32(value);
								break;
						}
					}
					catch {}
				}
			}
			catch	{ result = 1;}
			finally { if (textReader != null)	textReader.Close(); }
			return result;
		}

		/// <summary>
		/// Copies the settings into the converter's static default save parameters, which later
		/// saves use. It must run again whenever Settings change.
		/// </summary>
		private void SetSaveParams()
		{
			Converter.DefaultSaveParams.Quality = this.Settings.JPGQuality;
			Converter.DefaultSaveParams.Progressive = this.Settings.JPGProgressive;
			Converter.DefaultSaveParams.OptimizeHuffmanTable = this.Settings.JPGHuffman;
			Converter.DefaultSaveParams.CompressionLevel = this.Settings.PNGCompression;
			Converter.DefaultSaveParams.Compression = (Converter.TIFFCompression)this.Settings.TIFFCompression;
		}

		/// <summary>
		/// Replaces Settings with a fresh object, so the format defaults from AppSettings apply as
		/// well. It always returns 0.
		/// </summary>
		private int LoadDefaultSettings()
		{
			this.Settings = new AppSettings();
			this.Settings.DefaultPath = System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal);
			return 0;
		}

		/// <summary>
		/// Writes the current list view style and CurFolder rather than Settings.DefaultPath, so
		/// the folder open at close becomes the next start folder. Any failure returns 1 and is
		/// ignored by the caller.
		/// </summary>
		private int SaveSettings()
		{
			XmlTextWriter textWrite = null;
			int result = 0;
			try
			{
				textWrite = new XmlTextWriter(AppPath + "Settings.xml", null);
				textWrite.Formatting = Formatting.Indented;
				//Start
				textWrite.WriteStartElement("Settings");
				
				//Save ListView Type
				textWrite.WriteStartElement("ListView");
				textWrite.WriteString("" + (int)lvFiles.View);
				textWrite.WriteEndElement();

				//Save Default Path
				textWrite.WriteStartElement("DefaultPath");
				textWrite.WriteString(this.CurFolder);
				textWrite.WriteEndElement();

				//Save JPG Quality
				textWrite.WriteStartElement("JPGQuality");
				textWrite.WriteString(this.Settings.JPGQuality.ToString());
				textWrite.WriteEndElement();

				//Save JPG Progressive
				textWrite.WriteStartElement("JPGProgressive");
				textWrite.WriteString(this.Settings.JPGProgressive.ToString());
				textWrite.WriteEndElement();

				//Save JPG Huffman
				textWrite.WriteStartElement("JPGHuffman");
				textWrite.WriteString(this.Settings.JPGHuffman.ToString());
				textWrite.WriteEndElement();

				//Save TIFF Compression
				textWrite.WriteStartElement("TIFFCompression");
				textWrite.WriteString(this.Settings.TIFFCompression.ToString());
				textWrite.WriteEndElement();

				//Save PNG Compression
				textWrite.WriteStartElement("PNGCompression");
				textWrite.WriteString(this.Settings.PNGCompression.ToString());
				textWrite.WriteEndElement();
				
				//End
				textWrite.WriteEndElement();
			}
			catch { result = 1; }
			finally
			{
				if (textWrite != null)
					textWrite.Close();
			}
			return result;
		}

		/// <summary>
		/// The imglMain indices match the toolbar's ImageIndex values: 0 to 3 for the view styles,
		/// 4 delete, 5 cut, 6 copy and 7 paste.
		/// </summary>
		private void LoadMenuIcons()
		{
			//Exit
			General.SetMnuIcon(this.mnuExit, imglIcons.Images[0]);

			//View
			General.SetMnuIcon(mnuViewLargeIcon, imglMain.Images[0]);
			General.SetMnuIcon(mnuViewSmallIcon, imglMain.Images[1]);
			General.SetMnuIcon(mnuViewList, imglMain.Images[2]);
			General.SetMnuIcon(mnuViewDetails, imglMain.Images[3]);

			//Edit
			General.SetMnuIcon(mnuDelete, imglMain.Images[4]);
			General.SetMnuIcon(mnuCut, imglMain.Images[5]);
			General.SetMnuIcon(mnuCopy, imglMain.Images[6]);
			General.SetMnuIcon(mnuPaste, imglMain.Images[7]);
		}
        #endregion

        #region Functions that give info about selected files

        /// <summary>
        /// In viewer mode this is always true. Otherwise it is true only if at least one selected
        /// list item is an image, since folders and other files may be selected too.
        /// </summary>
        bool areSelectedFiles()
        {
            if (!ImageShown)
            {
                for (int i = 0; i < lvFiles.SelectedItems.Count; i++)
                    if (General.IsImage(((CShItem)lvFiles.SelectedItems[i].Tag).Path))
                        return true;
            }
            else
                return true;
            return false;
        }

        /// <summary>
        /// In viewer mode this returns every open image, or just CurImage when the image came from
        /// the list. Otherwise it returns only the selected paths that are images.
        /// </summary>
        List<String> getSelectedFiles()
        {
            List<String> f = new List<String>();
            if (!ImageShown)
            {
                for (int i = 0; i < lvFiles.SelectedItems.Count; i++)
                {
                    String path = ((CShItem)lvFiles.SelectedItems[i].Tag).Path;
                    if (General.IsImage(path))
                        f.Add(path);
                }
            }
            else
            {
                if (OpenImages.Count > 0)
                    f = new List<String>(OpenImages);
                else
                    f.Add(CurImage);
            }
            return f;
        }

        #endregion

        #region Traversing folders

        private void ShellFolders_ExpTreeNodeSelected(String SelPath, CShItem Item)
		{
			OpenFolder(Item);
		}

		/// <summary>
		/// Wraps the path in a shell item for the main OpenFolder.
		/// </summary>
		private void OpenFolder(String path)
		{
			OpenFolder(new CShItem(path));
		}

		#region Public Functions about adding items in Listview

		private void AddItemToList(CShItem fitem)
		{
			AddItemToList(fitem, -1);
		}

		/// <summary>
		/// Add an item to ListView in a specified position
		/// </summary>
		/// <param name="fitem">Item to add</param>
		/// <param name="pos">Position to add: -1 if last</param>
		private void AddItemToList(CShItem fitem, int pos)
		{
			ListViewItem newItem = CreateListItem(fitem);
			// A negative position appends, and any other value inserts before the item at that
			// index.
			if (pos < 0)
				lvFiles.Items.Add(newItem);
			else
				lvFiles.Items.Insert(pos, newItem);
		}

		/// <summary>
		/// Creates a ListViewItem item for fitem.
		/// </summary>
		private ListViewItem CreateListItem(CShItem fitem)
		{
			// Files get a size column. Sizes above 1024 bytes show as kilobytes, for example 2048
			// gives "2 KB", and smaller ones show in bytes, for example 500 gives "500 Bytes".
			// Folders and drives get an empty size, and drives also get an empty date.
			ListViewItem newItem = new ListViewItem(fitem.DisplayName);
			if (!fitem.IsDisk && fitem.IsFileSystem && !fitem.IsFolder)
			{
				if (fitem.Length > 1024)
					newItem.SubItems.Add((fitem.Length / 1024).ToString("#,### KB"));
				else
					newItem.SubItems.Add(fitem.Length.ToString("##0 Bytes"));
			}
			else
			{
				newItem.SubItems.Add("");
			}
			newItem.SubItems.Add(fitem.TypeName);
			if (fitem.IsDisk)
				newItem.SubItems.Add("");
			else
				newItem.SubItems.Add(fitem.LastWriteTime.ToString());
		
			// The shell item is kept in Tag, and every other method reads paths and folder flags
			// back from it.
			newItem.Tag = fitem;
			return newItem;
		}
		#endregion

		/// <summary>
		/// Rebuilds the list for a folder. For My Computer only the child directories (drives) are
		/// listed. Elsewhere, subfolders and image files are listed.
		/// </summary>
		private void OpenFolder(CShItem Item)
		{
			// Set before HideImage, whose call to RefreshFileList then returns at once instead of
			// merging against the old folder's items.
			OpeningFolder = true;
			ArrayList alDirs = new ArrayList();
			ArrayList alFiles = new ArrayList();
			LastSelectedFolder = Item;
			CurFolder = Item.Path;
            CurFolderItem = Item; 
			if (!Item.DisplayName.Equals(CShItem.strMyComputer))
			{
				alDirs = Item.GetDirectories(false);
				ArrayList fsi_files = Item.GetFiles();
				for (int i = 0; i < fsi_files.Count; i++)
					if (General.IsImage(((CShItem)fsi_files[i]).Path))
						alFiles.Add(fsi_files[i]);
			}
			else
			{
				alDirs = Item.GetDirectories(false);
			}
			HideImage();
			int items = alDirs.Count + alFiles.Count;
			if (items > 0)
			{
				alDirs.Sort();
				alFiles.Sort();
				ArrayList FullList = new ArrayList();
				FullList.AddRange(alDirs.ToArray());
				FullList.AddRange(alFiles.ToArray());
				// The final order comes from the same comparer that RefreshFileList uses, which
				// its merge relies on.
				FullList.Sort(new General.FileSortTree(this.SortType, this.SortOrder));
				// EventFileList is reset when an icon pass starts and set when it ends. This wait
				// keeps the list from being cleared during a pass. The pass runs on this thread
				// through Invoke, so messages are pumped while waiting.
				while (!EventFileList.WaitOne(10)) Application.DoEvents();
				this.lvFiles.BeginUpdate();
				lvFiles.Items.Clear();
				ArrayList list_img = new ArrayList();
				for (int i = 0; i < FullList.Count; i++)
				{
					AddItemToList((CShItem)FullList[i]);
					// Every index is queued because none of the fresh items has an icon yet.
					list_img.Add(i);
				}
				lvFiles.EndUpdate();
				LoadListImages(list_img);
			}
			else
			{
				lvFiles.Items.Clear();
			}
			OpeningFolder = false;
		}

		bool OpeningFolder = false;

		/// <summary>
		/// Merges the list in place with the folder's current contents, keeping existing items. It
		/// assumes lvFiles is already in FileSortTree order for the current SortType and SortOrder.
		/// </summary>
		private void RefreshFileList()
		{
			if (OpeningFolder)
				return;

			lvFiles.SuspendLayout();


			//Check and delete missing files and directories

			for (int i = 0; i < lvFiles.Items.Count; i++)
			{
				CShItem ShItem = (CShItem)lvFiles.Items[i].Tag;
				if (ShItem.IsFileSystem)
				{
					String path = ShItem.Path;
					if (ShItem.IsFolder)
					{
						if (!System.IO.Directory.Exists(path))
							lvFiles.Items[i--].Remove();
					}
					else
					{
						if (!System.IO.File.Exists(path))
							lvFiles.Items[i--].Remove();
					}
				}
			}

			//add new files and folders
			ArrayList alDirs = CurFolderItem.GetDirectories(false);
			ArrayList alFiles = CurFolderItem.GetFiles();
			ArrayList imgFiles = new ArrayList();
			for (int i = 0; i < alFiles.Count; i++)
			{
				if (General.IsImage(((CShItem)alFiles[i]).Path))
					imgFiles.Add(alFiles[i]);
			}

			CShItem[] FullList = new CShItem[alDirs.Count + imgFiles.Count];
			for (int i = 0; i < alDirs.Count; i++)
				FullList[i] = (CShItem)alDirs[i];
			for (int i = 0; i < imgFiles.Count; i++)
				FullList[i + alDirs.Count] = (CShItem)imgFiles[i];

			Array.Sort(FullList, new General.FileSortTree(this.SortType, this.SortOrder));

			General.FileSortTree FileSorter = new General.FileSortTree(this.SortType, this.SortOrder);
			int Pos = 0;
			ArrayList list_img = new ArrayList();
			// Both lists are sorted, so a single forward cursor finds each insert point. For
			// existing [a,c] and folder [a,b,c,d], b is inserted at 1 and d at 3, so indices {1,3}
			// are queued for icons. Each insert lies beyond the ones before, so queued indices do
			// not shift.
			for (int i = 0; i < FullList.Length; i++)
			{
				CShItem Item = FullList[i];
				while (Pos < lvFiles.Items.Count && FileSorter.Compare((CShItem)lvFiles.Items[Pos].Tag, Item) < 0)
					Pos++;

				if (Pos >= lvFiles.Items.Count || FileSorter.Compare((CShItem)lvFiles.Items[Pos].Tag, Item) != 0)
				{
					list_img.Add(Pos);
					AddItemToList(Item, Pos++);
				}
			}

			LoadListImages(list_img);
			lvFiles.ResumeLayout(true);
		}

		/// <summary>
		/// Reorders items already in the list, using the list comparer with the same type and order
		/// values.
		/// </summary>
		private void SortFiles()
		{
			lvFiles.ListViewItemSorter = new General.FileSortList(this.SortType, this.SortOrder);
			lvFiles.Sort();
		}
		#endregion

		#region Thread functions about images in lvFiles
		Thread iconThread = null;
        private CShItem LastSelectedFolder;
        /// <summary>
        /// Index of the checked item in the Arrange Items menu: 0 name, 1 extension, 2 size, 3
        /// type, 4 date. Starting at 0 matches the initially checked By Name.
        /// </summary>
        private int SortType;
        private CShItem CurFolderItem;
        private Sunisoft.IrisSkin.SkinEngine skinEngine1;
        private ToolBarButton tlbSep1;

		/// <summary>
		/// Only one icon pass runs at a time, so any running one is aborted first. The event is
		/// reset before the thread starts, so OpenFolder waits for this pass before clearing the
		/// list.
		/// </summary>
		private void LoadListImages(ArrayList items_list)
		{
			LoadImgList = items_list;

            if( iconThread != null)
			    if (iconThread.IsAlive)
				    iconThread.Abort();

			iconThread = new Thread(fnLoadImages);
			iconThread.SetApartmentState(ApartmentState.STA);
			EventFileList.Reset();
			iconThread.Start();
		}

		ArrayList LoadImgList;
		/// <summary>
		/// Re-enters itself through Invoke, so the icon lookups run on the UI thread while the
		/// worker just blocks. Any exception ends the pass, and the event is set afterwards in
		/// every case so waiters are released.
		/// </summary>
		private void fnLoadImages()
		{
			if (lvFiles.InvokeRequired == true)
			{
				lvFiles.Invoke(new MethodInvoker(fnLoadImages));
				return;
			}

			try
			{
				ArrayList iList = LoadImgList;

				for (int i = 0; i < iList.Count; i ++)
				{
					if (i >= iList.Count) break;
					ListViewItem lvItems = lvFiles.Items[(int)iList[i]];
					CShItem shitem = (CShItem) lvItems.Tag;
					lvItems.ImageIndex = SystemImageListManager.GetIconIndex(ref shitem, false);
				}
			}
			catch
			{
			}
			EventFileList.Set();
		}
		#endregion

		//File List Event
		private void lvFiles_DoubleClick(object sender, EventArgs e)
		{
            // Folders are handed to the tree. Files open in single-image mode with an empty list
            // and index -1, so next and previous then walk the file list.
            CShItem Item = (CShItem)lvFiles.SelectedItems[0].Tag;
			try
			{
                if (Item.IsFolder)
                    ShellFolders.ExpandANode(Item);
                else
                    ShowImage(new List<String>(), ((CShItem)lvFiles.SelectedItems[0].Tag).Path, -1);

			}
			catch (Exception)
			{
			}
		}

		private void lvFiles_MouseDown(object sender, MouseEventArgs e)
		{
			if (e.Button == MouseButtons.Right)
				popEdit.Show(lvFiles, new Point(e.X, e.Y));
		}

		#region Menu & toolbar buttons
		/// <summary>
		/// Each of the four view-style entries checks itself and its toolbar button and clears the
		/// other three.
		/// </summary>
		private void mnuViewType_Click(object sender, System.EventArgs e)
		{
			if (sender == mnuViewLargeIcon)
				lvFiles.View = System.Windows.Forms.View.LargeIcon;
			if (sender == mnuViewSmallIcon)
				lvFiles.View = System.Windows.Forms.View.SmallIcon;
			if (sender == mnuViewDetails)
				lvFiles.View = System.Windows.Forms.View.Details;
			if (sender == mnuViewList)
				lvFiles.View = System.Windows.Forms.View.List;

			this.tlbViewLargeIcons.Pushed = this.mnuViewLargeIcon.Checked = (sender == this.mnuViewLargeIcon);
			this.tlbViewSmallIcons.Pushed = this.mnuViewSmallIcon.Checked = (sender == this.mnuViewSmallIcon);
			this.tlbViewDetails.Pushed = this.mnuViewDetails.Checked = (sender == this.mnuViewDetails);
			this.tlbViewList.Pushed = this.mnuViewList.Checked = (sender == this.mnuViewList);
		}

		/// <summary>
		/// Clicking the current sort from the menu (non-null e) changes nothing. Clicking it from a
		/// column header (null e) reverses the order. With By Name current, a first click on the
		/// Name column therefore sorts descending. Choosing a different sort resets to ascending
		/// and moves the check mark.
		/// </summary>
		private void mnuSortTypes_Click(object sender, EventArgs e)
		{
			MenuItem m = (MenuItem)sender;
			if (m.Index == SortType)
			{
				if (e != null) return;
				SortOrder = -SortOrder;
			}
			else
			{
				SortOrder = 1;
				mnuSort.MenuItems[SortType].Checked = false;
				m.Checked = true;
				SortType = m.Index;
			}
			SortFiles();
		}

		/// <summary>
		/// Columns map to name, size, type and date. Sorting by extension is only reachable from
		/// the menu.
		/// </summary>
		private void lvFiles_ColumnClick(object sender, ColumnClickEventArgs e)
		{
			switch (e.Column)
			{
				case 0:
					mnuSortTypes_Click(mnuSortByName, null);
					break;
				case 1:
					mnuSortTypes_Click(mnuSortBySize, null);
					break;
				case 2:
					mnuSortTypes_Click(mnuSortByType, null);
					break;
				case 3:
					mnuSortTypes_Click(mnuSortByDate, null);
					break;
			}
		}

		/// <summary>
		/// All chosen files become OpenImages, and the first is shown.
		/// </summary>
		private void mnuOpen_Click(object sender, EventArgs e)
		{
			if (dlgOpen.ShowDialog(this) == DialogResult.OK)
			{
                List<string> images = new List<string>();
                for (int i = 0; i < dlgOpen.FileNames.Length; i++)
                    images.Add(dlgOpen.FileNames[i]);
                ShowImage(images, "", 0);
			}
		}

		private void mnuView_Popup(object sender, EventArgs e)
		{
			mnuImageProp.Enabled = ImageShown || areSelectedFiles();
		}

		private void mnuImageProp_Click(object sender, EventArgs e)
		{
			// Outside the viewer this reads the first selected item, which the View popup
			// guarantees by enabling the entry only when an image is selected.
			General.ShowImageInfo(this, ImageShown ? CurImage : ((CShItem)lvFiles.SelectedItems[0].Tag).Path);
		}

		/// <summary>
		/// In the viewer this reloads the image from disk. Otherwise it merges file system changes
		/// into the list.
		/// </summary>
		private void mnuRefresh_Click(object sender, EventArgs e)
		{
			if (!ImageShown)
				RefreshFileList();
			else
				ReshowImg(CurImage);
		}

		private void lvFiles_SelectedIndexChanged(object sender, EventArgs e)
		{
			EnableEffects();
		}

		/// <summary>
		/// Effects and filters need at least one image among the targets.
		/// </summary>
		private void EnableEffects()
		{
			mnuFilters.Enabled = mnuEffects.Enabled = areSelectedFiles();
		}

		/// <summary>
		/// Dispatches by the Tag strings set in the designer. Cut passes mnuCut so mnuCopy_Click
		/// sees the Cut text and marks the clipboard for a move.
		/// </summary>
		private void tlbMain_ButtonClick(object sender, ToolBarButtonClickEventArgs e)
		{
			switch (e.Button.Tag.ToString())
			{
				case "View Large Icons":
					mnuViewType_Click(mnuViewLargeIcon, null);
					break;
				case "View Small Icons":
					mnuViewType_Click(mnuViewSmallIcon, null);
					break;
				case "View Details":
					mnuViewType_Click(mnuViewDetails, null);
					break;
				case "View List":
					mnuViewType_Click(mnuViewList, null);
					break;
				case "Delete":
					mnuDelete_Click(mnuDelete, null);
					break;
				case "Paste":
					mnuPaste_Click(mnuPaste, null);
					break;
				case "Copy":
					mnuCopy_Click(mnuCopy, null);
					break;
				case "Cut":
					mnuCopy_Click(mnuCut, null);
					break;
			}
		}
        #endregion

        #region Tools options Menu

        /// <summary>
        /// Fills the options form from the current settings, then on OK copies its values back into
        /// Settings and pushes them to the converter. They are written to disk only on close.
        /// </summary>
        private void mnuOptions_Click(object sender, EventArgs e)
        {
            frmOptions frmOptions = new frmOptions();
            Converter.SAVE_PARAMS sParams = frmOptions.SaveParams;
            sParams.Quality = Settings.JPGQuality;
            sParams.Progressive = Settings.JPGProgressive;
            sParams.OptimizeHuffmanTable = Settings.JPGHuffman;
            sParams.CompressionLevel = Settings.PNGCompression;
            sParams.Compression = (Converter.TIFFCompression)Settings.TIFFCompression;
            frmOptions.SaveParams = sParams;
            if (frmOptions.ShowDialog(this) == DialogResult.OK)
            {
                sParams = frmOptions.SaveParams;
                Settings.JPGQuality = sParams.Quality;
                Settings.JPGProgressive = sParams.Progressive;
                Settings.JPGHuffman = sParams.OptimizeHuffmanTable;
                Settings.PNGCompression = sParams.CompressionLevel;
                Settings.TIFFCompression = (int)sParams.Compression;
                SetSaveParams();
            }
        }

        #endregion

        #region Help

        private void mnuAbout_Click(object sender, EventArgs e)
		{
			frmAbout frmAbout = new frmAbout();
			frmAbout.ShowDialog(this);
		}
		#endregion

		#region Main Form Events

		/// <summary>
		/// Exit the application
		/// </summary>
		private void mnuExit_Click(object sender, System.EventArgs e)
		{
			this.Close();
		}

		/// <summary>
		/// Stops any running icon pass before settings are saved.
		/// </summary>
		private void frmMain_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			try
			{
				 if(iconThread != null)
				    if (iconThread.IsAlive)
					    iconThread.Abort();
			}
			catch { }

            SaveSettings();
		}

		private void mnuHelpH_Click(object sender, EventArgs e)
		{
			System.Diagnostics.Process.Start("IC_Help.chm");
		}

		/// <summary>
		/// Unlike effects, this passes every selected path, folders included, to the print form.
		/// </summary>
		private void mnuPrint_Click(object sender, EventArgs e)
		{
			List<String> files = new List<String>();
			for (int i = 0; i < lvFiles.SelectedItems.Count; i++)
				files.Add(((CShItem)lvFiles.SelectedItems[i].Tag).Path);

			frmPrint frmPrint = new frmPrint(files);
			frmPrint.ShowDialog(this);
		}
		#endregion

		#region Effects menu
		/// <summary>
		/// The action name is the item text in lowercase with '&amp;' removed, for example "Auto
		/// Crop" becomes "auto crop", which is the same form Main accepts. After the modal effects
		/// form returns, the list or the current image is reloaded so results show.
		/// </summary>
		private void Effects_Click(object sender, System.EventArgs e)
		{
			String Action = ((MenuItem)sender).Text.ToLower();
			Action = Action.Replace("&", "");
			CurEffect = Action;

            this.frmEffects.StartForm(this, Action, getSelectedFiles());
			CurEffect = ""; GC.Collect();
			if (!ImageShown)
				RefreshFileList();
			else
				ReshowImg(CurImage);
		}
		#endregion

		#region Show/Hide Image & Image Zoom
        /// <summary>
        /// When images is non-empty, index selects the one to show and name is ignored. Otherwise
        /// name is shown. It then swaps the file list and main toolbar for the viewer and image
        /// toolbar and enables the image menus.
        /// </summary>
        private void ShowImage(List<String> images, String name, int index)
		{
			SuspendLayout();
			for (int i = 0; i < mnuImgs.Length; i++)
				mnuImgs[i].Enabled = true;
			
            OpenImages = images;
			CurImageIndex = index;

			mnuEffects.Enabled = mnuFilters.Enabled = true;
            if (OpenImages.Count > 0)
                ReshowImg(OpenImages[index]);
            else
                ReshowImg(name);
			
			pnlImage0.Visible = true;
			pnlImage0.BringToFront();
			tlbMain.Visible = false;
			tlbImage.Visible = true;
			ImageShown = true;
			ResumeLayout();
		}

		/// <summary>
		/// Every reload starts in fit-to-window mode. CurImage is updated first so refresh and
		/// image properties use this path.
		/// </summary>
		private void ReshowImg(String name)
		{
			Image img = null;
			CurImage = name;

			Converter.LoadImg(name, ref img);

			lblImageTitle.Text = name;
			ibImage.SizeMode = ImageBox.ImageBox.SizeModeEnum.Stretched;
			// The image shown before is released once the new one replaces it.
			if (ibImage.Image != null) ibImage.Image.Dispose();
			ibImage.Image = img;
		}

		/// <summary>
		/// Inverse of ShowImage. It disposes the shown image and returns to the file list,
		/// refreshing it unless OpenFolder is in progress.
		/// </summary>
		private void HideImage()
		{
			SuspendLayout();
			for (int i = 0; i < mnuImgs.Length; i++)
				mnuImgs[i].Enabled = false;

			mnuEffects.Enabled = mnuFilters.Enabled = lvFiles.SelectedIndices.Count > 0;
			if (ibImage.Image != null)
			{
				ibImage.Image.Dispose();
				ibImage.Image = null;
			}
			pnlImage0.Visible = false;
			tlbImage.Visible = false;
			tlbMain.Visible = true;
			ImageShown = false;
			RefreshFileList();
			lvFiles.Focus();
			ResumeLayout();
		}

		private void btnImageClose_Click(object sender, System.EventArgs e)
		{
			HideImage();
		}

		/// <summary>
		/// Zoom sizes for image
		/// </summary>
		private void mnuZoomPreset_Click(object sender, EventArgs e)
		{
			// The trailing '%' is cut from the menu text. "12.5%" becomes 12.5 and "200%" becomes
			// 200. Switching to Centered leaves fit mode so the zoom value applies.
			String Size = ((MenuItem)sender).Text;
			Size = Size.Substring(0, Size.Length - 1);

			ibImage.SizeMode = ImageBox.ImageBox.SizeModeEnum.Centered;
			SetImageViewMode();
			ibImage.Zoom = (Size == "12.5" ? 12.5f : Convert.ToInt32(Size));
		}

		/// <summary>
		/// Zoom in image
		/// </summary>
		private void mnuZoomIn_Click(object sender, System.EventArgs e)
		{
			ibImage.SizeMode = ImageBox.ImageBox.SizeModeEnum.Centered;
			SetImageViewMode();
			// Finds the largest preset not above the current zoom and moves one step up. At 150,
			// preset 100 is found and zoom becomes 200. At 1600 or more there is no step up, so
			// nothing changes.
			int zp = zooms.Length - 1;
			for (; zp >= 0; zp--)
				if (zooms[zp] <= ibImage.Zoom)
					break;
			if (zp < zooms.Length - 1)
				ibImage.Zoom = zooms[zp + 1];
		}

		/// <summary>
		/// Zoom out image
		/// </summary>
		private void mnuZoomOut_Click(object sender, System.EventArgs e)
		{
			ibImage.SizeMode = ImageBox.ImageBox.SizeModeEnum.Centered;
			SetImageViewMode();
			// Finds the first preset not below the current zoom and moves one step down. At 150,
			// preset 200 is found and zoom becomes 100. At 12.5 or less it stops at index 0 and
			// nothing changes.
			int zp = 0;
			for (; zp < zooms.Length; zp++)
				if (zooms[zp] >= ibImage.Zoom)
					break;
			if (zp > 0)
				ibImage.Zoom = zooms[zp - 1];
		}

		/// <summary>
		/// Zoom to fit
		/// </summary>
		private void mnuZoomToFit_Click(object sender, System.EventArgs e)
		{
			ibImage.SizeMode = ImageBox.ImageBox.SizeModeEnum.Stretched;
			SetImageViewMode();
		}
		
		/// <summary>
		/// Check mode that this image view has opened
		/// </summary>
		private void SetImageViewMode()
		{
			// The fit button shows as pressed only while the viewer is in Stretched mode.
			this.tlbZoomToFit.Pushed = (ibImage.SizeMode == ImageBox.ImageBox.SizeModeEnum.Stretched);
		}

		private void mnuViewPrevImg_Click(object sender, EventArgs e)
		{
			ViewPrevNextImg(true);
		}

		private void mnuViewNextImg_Click(object sender, EventArgs e)
		{
			ViewPrevNextImg(false);
		}

		/// <summary>
		/// Returns the index of the first list item that is not a folder, or -1 when there is none.
		/// </summary>
		private int GetListFirstFile()
		{
			for (int i = 0; i < lvFiles.Items.Count; i++)
				if (!((CShItem)lvFiles.Items[i].Tag).IsFolder)
					return i;
			return -1;
		}

		/// <summary>
		/// In list mode this steps from the first selected item and stops at either end or at a
		/// folder, moving the selection so it follows the shown image. In open-images mode it steps
		/// CurImageIndex within the list bounds.
		/// </summary>
		private void ViewPrevNextImg(bool Prev)
		{
            if (OpenImages.Count == 0)
            {
                int pos = lvFiles.SelectedIndices[0];
                if (Prev) pos--; else pos++;
                if (pos < 0 || pos >= lvFiles.Items.Count) return;
                if (((CShItem)lvFiles.Items[pos].Tag).IsFolder) return;

                for (int i = 0; i < lvFiles.SelectedIndices.Count; i++)
                    lvFiles.Items[lvFiles.SelectedIndices[i]].Selected = false;

                lvFiles.Items[pos].Selected = true;

                ReshowImg(((CShItem)lvFiles.Items[pos].Tag).Path);
            }
            else
            {
                if (Prev)
                {
                    if (CurImageIndex > 0)
                        CurImageIndex--;
                    else
                        return;
                }
                else
                {
                    if (CurImageIndex < OpenImages.Count - 1)
                        CurImageIndex++;
                    else
                        return;
                }

                ReshowImg(OpenImages[CurImageIndex]);            
            }
		}

		private void tlbImage_ButtonClick(object sender, ToolBarButtonClickEventArgs e)
		{
			// The zoom-area button and the zoom drop-down both carry the Tag "Zoom", so clicking
			// either switches the viewer to area zoom.
			switch (e.Button.Tag.ToString())
			{
				case "View Prev":
					mnuViewPrevImg_Click(null, null);
					break;
				case "View Next":
					mnuViewNextImg_Click(null, null);
					break;
				case "Pointer":
					tlbPointer.Pushed = true;
					tlbZoom.Pushed = false;
					ibImage.Mode = ImageBox.ImageBox.ImageBoxMode.Pointer;
					break;
				case "Zoom":
					tlbPointer.Pushed = false;
					tlbZoom.Pushed = true;
					ibImage.Mode = ImageBox.ImageBox.ImageBoxMode.AreaZoom;
					break;
				case "Zoom In":
					mnuZoomIn_Click(null, null);
					break;
				case "Zoom Out":
					mnuZoomOut_Click(null, null);
					break;
				case "Zoom To Fit":
					mnuZoomToFit_Click(null, null);
					break;
				case "Zoom100":
					mnuZoomPreset_Click(mnuZoom100, null);
					break;
			}
		}
        #endregion

        #region Cut - Paste - Delete

        /// <summary>
        /// The shell's silent flag, which suppresses the progress dialog during paste.
        /// </summary>
        private const int FOF_Silent = 0x0004;

        /// <summary>
        /// Builds the double-null-terminated list that SHFileOperation expects. {"a","b"} becomes
        /// "a\\0b\\0\\0", and an empty list becomes "\\0".
        /// </summary>
        private String ArrToMultiString(List<String> files)
        {
            String r = "";
            for (int i = 0; i < files.Count; i++)
                r += files[i] + '\0';
            r += '\0';
            return r;
        }

		private void mnuDelete_Click(object sender, System.EventArgs e)
		{
				// Targets come from getSelectedFiles, so in the viewer the open images are
				// deleted. fFlags stays 0. The list is refreshed only if the call succeeded and
				// nothing was cancelled.
				General.SHFILEOPSTRUCT shop = new General.SHFILEOPSTRUCT();
				shop.hwnd = this.Handle;
				shop.wFunc = General.FO_Delete;

                shop.pFrom = Marshal.StringToHGlobalUni(ArrToMultiString(getSelectedFiles()));
                shop.pTo = Marshal.StringToHGlobalUni(ArrToMultiString(new List<String>()));

				int result = General.SHFileOperation(ref shop);
				Marshal.FreeHGlobal(shop.pFrom);
				Marshal.FreeHGlobal(shop.pTo);

				if (result == 0 && shop.fAnyOperationsAborted == 0)
                {
                    RefreshFileList();
                }
		}

		private void mnuPaste_Click(object sender, System.EventArgs e)
		{
			IDataObject iData = Clipboard.GetDataObject() ?? new DataObject();
			String[] files;
			// Data without this format was not placed by mnuCopy_Click or an equivalent source, so
			// there is nothing to paste.
			MemoryStream ms = (MemoryStream)iData.GetData("Preferred DropEffect");
			if (ms == null) return;
            byte[] dropEffect = ms.ToArray();
			files = (String[])iData.GetData(DataFormats.FileDrop);

            General.SHFILEOPSTRUCT shop = new General.SHFILEOPSTRUCT();
            // Rename-on-collision is set only when pasting into the source folder, so a copy there
            // gets a new name. Multiple destinations are set when several files are pasted,
            // because pTo lists one target per source.
            shop.fFlags = (short)(FOF_Silent | (Path.GetDirectoryName(files[0]) == CurFolder ? General.FOF_RenameOnCollision : 0) | (files.Length > 1 ? General.FOF_MultiDestFiles : 0));
            // A first byte of 2 marks a cut and makes this a move. Any other value copies.
            shop.wFunc = (dropEffect[0] == 2) ? General.FO_Move : General.FO_Copy;

			shop.hwnd = this.Handle;
            List<String> from = new List<string>();
            List<String> to = new List<String>();

            for (int i = 0; i < files.Length; i++)
            {
                from.Add(files[i]);
                to.Add(CurFolder + '\\' + Path.GetFileName(files[i]));
            }

            shop.pFrom = Marshal.StringToHGlobalUni(ArrToMultiString(from));
            shop.pTo = Marshal.StringToHGlobalUni(ArrToMultiString(to));

			General.SHFileOperation(ref shop);
			Marshal.FreeHGlobal(shop.pFrom);
			Marshal.FreeHGlobal(shop.pTo);
			RefreshFileList();
		}

		/// <summary>
		/// Puts every selected path on the clipboard with a four-byte drop effect: 5 for Copy and 2
		/// for Cut. Paste reads that effect back. Passing true keeps the data after the application
		/// exits.
		/// </summary>
		private void mnuCopy_Click(object sender, System.EventArgs e)
		{
			String[] files = new String[this.lvFiles.SelectedItems.Count];
			for (int i = 0; i < this.lvFiles.SelectedItems.Count; i++)
				files[i] = ((CShItem)this.lvFiles.SelectedItems[i].Tag).Path;
			IDataObject iData = new DataObject(DataFormats.FileDrop, files);
			MemoryStream ms = new MemoryStream(4);
			byte[] bytes = new byte[4] { (byte)(((MenuItem)sender).Text == "&Copy" ? 5 : 2), 0, 0, 0 };
			ms.Write(bytes, 0, bytes.Length);
			iData.SetData("Preferred DropEffect", ms);
			Clipboard.SetDataObject(iData, true);
		}

		/// <summary>
		/// The new name is joined to CurFolder, so a name containing a folder part points into a
		/// subfolder.
		/// </summary>
		private void mnuRename_Click(object sender, EventArgs e)
		{
			frmInput frmInput = new frmInput();
			String name = ((CShItem)this.lvFiles.SelectedItems[0].Tag).Path;
			name = System.IO.Path.GetFileName(name);
			if (frmInput.Start(this, "Rename " + name, "New Name", name) == DialogResult.OK)
			{
				this.RenameFile(CurFolder + '\\' + name, CurFolder + '\\' + frmInput.txtText.Text);
			}
		}

		/// <summary>
		/// Each path is terminated twice to form a one-item list. The list is refreshed only on
		/// success.
		/// </summary>
		private void RenameFile(String name, String newname)
		{
			General.SHFILEOPSTRUCT shop = new General.SHFILEOPSTRUCT();
			shop.hwnd = this.Handle;
			shop.wFunc = General.FO_Rename;
			shop.pFrom = Marshal.StringToHGlobalUni(name + "\0\0");
			shop.pTo = Marshal.StringToHGlobalUni(newname + "\0\0");
			int result = General.SHFileOperation(ref shop);
			Marshal.FreeHGlobal(shop.pFrom);
			Marshal.FreeHGlobal(shop.pTo);
			if (result == 0 && shop.fAnyOperationsAborted == 0)
				this.RefreshFileList();
		}
		#endregion

		#region Edit & Delete menu functions
		/// <summary>
		/// Selects image files and deselects everything else, including folders.
		/// </summary>
		private void mnuSelectAll_Click(object sender, EventArgs e)
		{
			for (int i = 0; i < lvFiles.Items.Count; i++)
			{
				String path = ((CShItem)lvFiles.Items[i].Tag).Path;
				if (General.IsImage(path))
					lvFiles.Items[i].Selected = true;
				else
					lvFiles.Items[i].Selected = false;
			}
		}

		private void mnuDeselectAll_Click(object sender, EventArgs e)
		{
			// Walks backwards because deselecting an item removes it from SelectedItems.
			for (int i = lvFiles.SelectedItems.Count - 1; i >= 0; i--)
				lvFiles.SelectedItems[i].Selected = false;
		}

		/// <summary>
		/// Shared by the Edit menu and the right-click menu. Paste is enabled only when the
		/// clipboard carries a drop effect.
		/// </summary>
		private void mnuEdit_Popup(object sender, EventArgs e)
		{
			mnuDelete.Enabled = mnuCopy.Enabled = mnuCut.Enabled = mnuDeselectAll.Enabled = (lvFiles.SelectedIndices.Count > 0);
			mnuSelectAll.Enabled = (lvFiles.Items.Count > 0);
			mnuRename.Enabled = (lvFiles.SelectedItems.Count == 1);

			IDataObject iData = Clipboard.GetDataObject() ?? new DataObject();
			MemoryStream ms = (MemoryStream)iData.GetData("Preferred DropEffect");
			mnuPaste.Enabled = (ms != null);
		}
		#endregion


        #region Registration

        private NETLock.Master masterLock;

        /// <summary>
        /// Sets up the lock object with name, version and the decoded code, then queries the
        /// status. Anything other than "Registered" opens the status dialog modally before the
        /// caller continues.
        /// </summary>
        private void Trialware()
        {
            string strHx = "391.365.302.39C.3BD.2CB.386.2F7.415.2E1.365.2EC.2F7";
            strHx = Dec(strHx);
            masterLock = new NETLock.Master();
            masterLock.SoftwareName = "Image Converter";
            masterLock.SoftwareVersion = "2.82";

            masterLock.SoftwareCode = strHx;


            masterLock.GetRegistrationStatus();
            if (masterLock.strRegStatus != "Registered")
            {
          
                frmStatus f = new frmStatus(masterLock);
                f.ShowDialog();
            }

        }


        /// <summary>
        /// Splits on '.', reads each part as hexadecimal, integer-divides it by 11 and appends the
        /// character with that code.
        /// </summary>
        public String Dec(String strdata)
        {
            String strdata2 = strdata;
            String[] ss = strdata2.Split('.');

            String s = "";
            for (int i = 0; i < ss.Length; i++)
                s += (char)(Convert.ToInt32(ss[i], 16) / 11);

            return s;
        }
        #endregion

    }


}
