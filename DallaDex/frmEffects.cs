/*
 * Previews and applies one image effect, chosen by a lowercase name, to a list of files through
 * the converter held in imgConverter. StartForm stores the name, fills the file list, shows the
 * settings panel registered for that name and opens the form as a modal dialog. Picking a file
 * loads it as imgOriginal and runs ApplyEffect in memory to build the preview shown beside it.
 * Settings changes redraw the preview only when Instant Update is checked. The Apply buttons call
 * the same ApplyEffect in file mode for one or all files, passing each file path as both input and
 * output, with conversion changing only the extension.
 */
namespace DallaDex
{
	using System;
	using System.Drawing;
	using System.Collections;
	using System.ComponentModel;
	using System.Windows.Forms;

	/// <summary>
	/// Summary description for frmEffects.
	/// </summary>
	public class frmEffects : System.Windows.Forms.Form
	{
		private System.Windows.Forms.GroupBox grpOriginal;
		private System.Windows.Forms.Button btnApply;
		private System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.Panel pnlFlip;
		private System.Windows.Forms.Label lblFlip;
		private System.Windows.Forms.ComboBox cboFlip;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.ComboBox cboImage;
		private System.Windows.Forms.Button btnApplyAll;
		private System.Windows.Forms.Button btnUpdate;
		private System.Windows.Forms.CheckBox chkInstantUpdate;
		private System.Windows.Forms.GroupBox grpNew;
		private System.Windows.Forms.Panel pnlRotate;
		private System.Windows.Forms.NumericUpDown nudRotateDegrees;
		private System.Windows.Forms.RadioButton rbRotateCW;
		private System.Windows.Forms.RadioButton rbRotateCCW;
		private System.Windows.Forms.Label lblRotateDegree;
		private System.Windows.Forms.Label lblRotateBackColor;
		private System.Windows.Forms.Label lblRotateBColor;
		private System.Windows.Forms.ColorDialog dlgColor;
		private System.Windows.Forms.Panel pnlResize;
		private System.Windows.Forms.RadioButton rbResizeExact;
		private System.Windows.Forms.RadioButton rbResizePercent;
		private System.Windows.Forms.Label lblResizeW;
		private System.Windows.Forms.Label lblRotateHeight;
		private System.Windows.Forms.Panel pnlResizeExact;
		private System.Windows.Forms.Label lblResizePW;
		private System.Windows.Forms.Label lblResizePH;
		private System.Windows.Forms.TextBox txtResizeEW;
		private System.Windows.Forms.TextBox txtResizeEH;
		private System.Windows.Forms.CheckBox chkResizePRatio;
		private System.Windows.Forms.Panel pnlResizePercent;
		private System.Windows.Forms.NumericUpDown nudResizePW;
		private System.Windows.Forms.NumericUpDown nudResizePH;
		private System.Windows.Forms.Button btnResizeEDef;
		private System.Windows.Forms.Label lblResizeMode;
		private System.Windows.Forms.ComboBox cboResizeMode;
		private System.Windows.Forms.Panel pnlConvert;
		private System.Windows.Forms.ComboBox cboConvertType;
		private System.Windows.Forms.Label lblConvertType;
		private System.Windows.Forms.Panel pnlConvertJPG;
		private System.Windows.Forms.Panel pnlConvertTIFF;
		private System.Windows.Forms.Label lblJPGQuality;
		private System.Windows.Forms.NumericUpDown nudJPGQuality;
		private System.Windows.Forms.CheckBox chkJPGProgressive;
		private System.Windows.Forms.CheckBox chkJPGHuffman;
		private System.Windows.Forms.Panel pnlConvertDef;
		private System.Windows.Forms.Label lblTIFFCompression;
		private System.Windows.Forms.ComboBox cboTIFFCompression;
		private System.Windows.Forms.Panel pnlBrightness;
		private System.Windows.Forms.Label lblBrightness;
		private System.Windows.Forms.NumericUpDown nudBrightness;
		private System.Windows.Forms.Panel pnlDefault;
		private System.Windows.Forms.Panel pnlContrast;
		private System.Windows.Forms.Label lblContrast;
		private System.Windows.Forms.NumericUpDown nudContrast;
		private System.Windows.Forms.Panel pnlGamma;
		private System.Windows.Forms.Label lblGamma;
		private System.Windows.Forms.NumericUpDown nudGamma;
		private System.Windows.Forms.Panel pnlCommands;
		private System.Windows.Forms.Panel pnlConvertPNG;
		private System.Windows.Forms.Label lblPNGCompression;
		private System.Windows.Forms.NumericUpDown nudPNGCompression;
		private System.Windows.Forms.Panel pnlAdjust;
		private System.Windows.Forms.Label lblAdjustBrightness;
		private System.Windows.Forms.Label lblAdjustContrast;
		private System.Windows.Forms.Label lblAdjustGamma;
		private System.Windows.Forms.NumericUpDown nudAdjustBrightness;
		private System.Windows.Forms.NumericUpDown nudAdjustContrast;
		private System.Windows.Forms.NumericUpDown nudAdjustGamma;
		private System.Windows.Forms.Panel pnlSepia;
		private System.Windows.Forms.Label lblSepia;
		private System.Windows.Forms.NumericUpDown nudSepiaPercent;
		private System.Windows.Forms.Label lblSepiaC;
		private System.Windows.Forms.Label lblSepiaColor;
		private System.Windows.Forms.Panel pnlAdjustHLS;
		private System.Windows.Forms.Label lblAdjustHLSH;
		private System.Windows.Forms.Label lblAdjustHLSL;
		private System.Windows.Forms.Label lblAdjustHLSS;
		private System.Windows.Forms.NumericUpDown nudAdjustHLSH;
		private System.Windows.Forms.NumericUpDown nudAdjustHLSL;
		private System.Windows.Forms.NumericUpDown nudAdjustHLSS;
		private System.Windows.Forms.Panel pnlBalance;
		private System.Windows.Forms.Label lblBalanceCol;
		private System.Windows.Forms.Label lblBalanceColor;
		private System.Windows.Forms.Panel pnlAutoCrop;
		private System.Windows.Forms.Label lblAutoCropTolerance;
		private System.Windows.Forms.NumericUpDown nudAutoCropTolerance;
		private System.Windows.Forms.Label lblAutoCropCol;
		private System.Windows.Forms.Label lblAutoCropColor;
		private System.Windows.Forms.Panel pnlCrop;
		private System.Windows.Forms.RadioButton rbCropPercent;
		private System.Windows.Forms.RadioButton rbCropExact;
		private System.Windows.Forms.Panel pnlCropPercent;
		private System.Windows.Forms.Panel pnlCropExact;
		private System.Windows.Forms.Label lblCropLE;
		private System.Windows.Forms.Label lblCropTE;
		private System.Windows.Forms.Label lblCropBE;
		private System.Windows.Forms.Label lblCropRE;
		private System.Windows.Forms.TextBox txtCropTE;
		private System.Windows.Forms.TextBox txtCropLE;
		private System.Windows.Forms.TextBox txtCropRE;
		private System.Windows.Forms.TextBox txtCropBE;
		private System.Windows.Forms.Label lblCropBP;
		private System.Windows.Forms.Label lblCropRP;
		private System.Windows.Forms.Label lblCropLP;
		private System.Windows.Forms.Label lblCropTP;
		private System.Windows.Forms.NumericUpDown nudCropLP;
		private System.Windows.Forms.NumericUpDown nudCropTP;
		private System.Windows.Forms.NumericUpDown nudCropRP;
		private System.Windows.Forms.NumericUpDown nudCropBP;
		private System.Windows.Forms.Label lblFilterSize;
		private System.Windows.Forms.NumericUpDown nudFilterSize;
		private System.Windows.Forms.Panel pnlFilterSize;
		private System.Windows.Forms.Panel pnlPercentage;
		private System.Windows.Forms.Label lblPercentage;
		private System.Windows.Forms.NumericUpDown nudPercentage;
		private System.Windows.Forms.Panel pnlEdgeDetect;
		private System.Windows.Forms.Label lblEdgeDetect;
		private System.Windows.Forms.ComboBox cboEdgeDetect;
		private System.Windows.Forms.ImageList imglTlbImage;
		private DallaDex.ImageView picOriginal;
		private DallaDex.ImageView picNew;
		private System.Windows.Forms.ToolBar tlbImage;
		private System.Windows.Forms.ToolBarButton tlbViewPrev;
		private System.Windows.Forms.ToolBarButton tlbViewNext;
		private System.Windows.Forms.ToolBarButton tlbSep1;
		private System.Windows.Forms.ToolBarButton tlbZoomOut;
		private System.Windows.Forms.ToolBarButton tlbZoomIn;
		private System.Windows.Forms.ToolBarButton tlbZoomToFit;
		private System.Windows.Forms.ToolBarButton tlbZoom100;
		private System.Windows.Forms.CheckBox chkICOResize;
		private System.Windows.Forms.ComboBox cboICOSize;
		private System.Windows.Forms.Panel pnlConvertICO;
		private System.Windows.Forms.Label lblZoom;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Button btnInfo;
		private System.ComponentModel.IContainer components;

		/// <summary>
		/// Assigned by the caller: StartForm and every ApplyEffect branch dereference it, so it
		/// must be set before StartForm runs.
		/// </summary>
		public ConverterDLL.Converter imgConverter;
		/// <summary>
		/// Lowercase effect name set by StartForm; it must match the EffectPanels keys and the case
		/// labels in ApplyEffect exactly, because both lookups are case-sensitive.
		/// </summary>
		private string effect;

		/// <summary>
		/// While true, preview calls to ApplyEffect return a plain clone of the source, so the
		/// selection and default-setting events StartForm raises during setup never run the effect
		/// with half-initialised settings.
		/// </summary>
		private bool lockUpdate;
		/// <summary>
		/// Panel shown for the current effect; StartForm hides it on the next call, so one form
		/// instance can be reused for a different effect.
		/// </summary>
		private Panel pnlLastEffect;
		/// <summary>
		/// Maps effect names to their settings panels; several filters share one panel, and any
		/// name without an entry falls back to pnlDefault.
		/// </summary>
		private Hashtable EffectPanels = new Hashtable();

		private System.Windows.Forms.Control[] DontSkin;

		/// <summary>
		/// Zoom steps walked by ZoomIn and ZoomOut; both searches rely on the values staying in
		/// ascending order.
		/// </summary>
		private static float[] zooms = new float[] { 0.125F, 0.25F, 0.50F, 1.00F, 2.00F, 4.00F, 8.00F, 16.00F };

		private Image imgNew;
		/// <summary>
		/// Image loaded for the selected file; it is the source of every preview and supplies the
		/// default sizes for the exact-resize boxes.
		/// </summary>
		private Image imgOriginal;

		public frmEffects()
		{
			InitializeComponent();

			DontSkin = new System.Windows.Forms.Control[] {
				lblAutoCropColor, 
				lblRotateBColor, 
				lblBalanceColor, 
				lblSepiaColor
			};
			
			int i;
			// The extensions are added in upper case; ApplyEffect and
			// cboConvertType_SelectedIndexChanged lower-case the selected text again before using
			// it as an extension or lookup key.
			for(i=0; i<General.imgExtOut.Length; i++) {
				cboConvertType.Items.Add(General.imgExtOut[i].ToUpper());
			}

			// pnlConvertTypes is declared further down, but its field initializer runs before this
			// constructor body, so the table already exists here.
			pnlConvertTypes.Add("jpg", pnlConvertJPG);
			pnlConvertTypes.Add("tiff", pnlConvertTIFF);
			pnlConvertTypes.Add("png", pnlConvertPNG);
			pnlConvertTypes.Add("ico", pnlConvertICO);

			// Hashtable.Add throws on a duplicate key, so each effect name may be registered only
			// once, even when several names share a panel.
			EffectPanels.Add("convert", pnlConvert);
			EffectPanels.Add("auto crop", pnlAutoCrop);
			EffectPanels.Add("crop", pnlCrop);
			EffectPanels.Add("rotate", pnlRotate);
			EffectPanels.Add("resize", pnlResize);
			EffectPanels.Add("flip", pnlFlip);
			EffectPanels.Add("adjust", pnlAdjust);
			EffectPanels.Add("adjusthls", pnlAdjustHLS);
			EffectPanels.Add("balance", pnlBalance);
			EffectPanels.Add("brightness", pnlBrightness);
			EffectPanels.Add("contrast", pnlContrast);
			EffectPanels.Add("gamma", pnlGamma);
			EffectPanels.Add("sepia", pnlSepia);
			EffectPanels.Add("average", pnlFilterSize);
			EffectPanels.Add("maximum", pnlFilterSize);
			EffectPanels.Add("minimum", pnlFilterSize);
			EffectPanels.Add("gaussian blur", pnlFilterSize);
			EffectPanels.Add("median box", pnlFilterSize);
			EffectPanels.Add("median cross", pnlFilterSize);
			EffectPanels.Add("edge detect", pnlEdgeDetect);
			EffectPanels.Add("blur", pnlPercentage);
			EffectPanels.Add("soften", pnlPercentage);
			EffectPanels.Add("sharpen", pnlPercentage);
		}

		#region Dispose

		protected override void Dispose( bool disposing)
		{
			if (disposing)
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
		#endregion

		#region Windows Form Designer generated code
		/// <summary>
		/// All effect panels sit at the same location and start hidden; StartForm shows one and
		/// brings it to the front. Most setting controls are wired to Settings_Event, so they
		/// redraw the preview only when Instant Update is checked.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmEffects));
			this.grpOriginal = new System.Windows.Forms.GroupBox();
			this.picOriginal = new DallaDex.ImageView();
			this.grpNew = new System.Windows.Forms.GroupBox();
			this.picNew = new DallaDex.ImageView();
			this.btnApply = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.pnlFlip = new System.Windows.Forms.Panel();
			this.cboFlip = new System.Windows.Forms.ComboBox();
			this.lblFlip = new System.Windows.Forms.Label();
			this.label1 = new System.Windows.Forms.Label();
			this.cboImage = new System.Windows.Forms.ComboBox();
			this.btnApplyAll = new System.Windows.Forms.Button();
			this.btnUpdate = new System.Windows.Forms.Button();
			this.pnlCommands = new System.Windows.Forms.Panel();
			this.chkInstantUpdate = new System.Windows.Forms.CheckBox();
			this.pnlRotate = new System.Windows.Forms.Panel();
			this.lblRotateBColor = new System.Windows.Forms.Label();
			this.lblRotateBackColor = new System.Windows.Forms.Label();
			this.rbRotateCCW = new System.Windows.Forms.RadioButton();
			this.rbRotateCW = new System.Windows.Forms.RadioButton();
			this.nudRotateDegrees = new System.Windows.Forms.NumericUpDown();
			this.lblRotateDegree = new System.Windows.Forms.Label();
			this.dlgColor = new System.Windows.Forms.ColorDialog();
			this.pnlResize = new System.Windows.Forms.Panel();
			this.cboResizeMode = new System.Windows.Forms.ComboBox();
			this.lblResizeMode = new System.Windows.Forms.Label();
			this.pnlResizePercent = new System.Windows.Forms.Panel();
			this.nudResizePH = new System.Windows.Forms.NumericUpDown();
			this.nudResizePW = new System.Windows.Forms.NumericUpDown();
			this.chkResizePRatio = new System.Windows.Forms.CheckBox();
			this.lblResizePH = new System.Windows.Forms.Label();
			this.lblResizePW = new System.Windows.Forms.Label();
			this.pnlResizeExact = new System.Windows.Forms.Panel();
			this.btnResizeEDef = new System.Windows.Forms.Button();
			this.txtResizeEH = new System.Windows.Forms.TextBox();
			this.txtResizeEW = new System.Windows.Forms.TextBox();
			this.lblResizeW = new System.Windows.Forms.Label();
			this.lblRotateHeight = new System.Windows.Forms.Label();
			this.rbResizePercent = new System.Windows.Forms.RadioButton();
			this.rbResizeExact = new System.Windows.Forms.RadioButton();
			this.pnlConvert = new System.Windows.Forms.Panel();
			this.pnlConvertICO = new System.Windows.Forms.Panel();
			this.cboICOSize = new System.Windows.Forms.ComboBox();
			this.chkICOResize = new System.Windows.Forms.CheckBox();
			this.lblConvertType = new System.Windows.Forms.Label();
			this.cboConvertType = new System.Windows.Forms.ComboBox();
			this.pnlConvertPNG = new System.Windows.Forms.Panel();
			this.nudPNGCompression = new System.Windows.Forms.NumericUpDown();
			this.lblPNGCompression = new System.Windows.Forms.Label();
			this.pnlConvertTIFF = new System.Windows.Forms.Panel();
			this.cboTIFFCompression = new System.Windows.Forms.ComboBox();
			this.lblTIFFCompression = new System.Windows.Forms.Label();
			this.pnlConvertDef = new System.Windows.Forms.Panel();
			this.pnlConvertJPG = new System.Windows.Forms.Panel();
			this.chkJPGHuffman = new System.Windows.Forms.CheckBox();
			this.chkJPGProgressive = new System.Windows.Forms.CheckBox();
			this.nudJPGQuality = new System.Windows.Forms.NumericUpDown();
			this.lblJPGQuality = new System.Windows.Forms.Label();
			this.pnlBrightness = new System.Windows.Forms.Panel();
			this.nudBrightness = new System.Windows.Forms.NumericUpDown();
			this.lblBrightness = new System.Windows.Forms.Label();
			this.pnlDefault = new System.Windows.Forms.Panel();
			this.pnlContrast = new System.Windows.Forms.Panel();
			this.nudContrast = new System.Windows.Forms.NumericUpDown();
			this.lblContrast = new System.Windows.Forms.Label();
			this.pnlGamma = new System.Windows.Forms.Panel();
			this.nudGamma = new System.Windows.Forms.NumericUpDown();
			this.lblGamma = new System.Windows.Forms.Label();
			this.pnlAdjust = new System.Windows.Forms.Panel();
			this.nudAdjustGamma = new System.Windows.Forms.NumericUpDown();
			this.nudAdjustContrast = new System.Windows.Forms.NumericUpDown();
			this.nudAdjustBrightness = new System.Windows.Forms.NumericUpDown();
			this.lblAdjustGamma = new System.Windows.Forms.Label();
			this.lblAdjustContrast = new System.Windows.Forms.Label();
			this.lblAdjustBrightness = new System.Windows.Forms.Label();
			this.pnlSepia = new System.Windows.Forms.Panel();
			this.lblSepiaColor = new System.Windows.Forms.Label();
			this.lblSepiaC = new System.Windows.Forms.Label();
			this.nudSepiaPercent = new System.Windows.Forms.NumericUpDown();
			this.lblSepia = new System.Windows.Forms.Label();
			this.pnlAdjustHLS = new System.Windows.Forms.Panel();
			this.nudAdjustHLSS = new System.Windows.Forms.NumericUpDown();
			this.nudAdjustHLSL = new System.Windows.Forms.NumericUpDown();
			this.nudAdjustHLSH = new System.Windows.Forms.NumericUpDown();
			this.lblAdjustHLSS = new System.Windows.Forms.Label();
			this.lblAdjustHLSL = new System.Windows.Forms.Label();
			this.lblAdjustHLSH = new System.Windows.Forms.Label();
			this.pnlBalance = new System.Windows.Forms.Panel();
			this.lblBalanceColor = new System.Windows.Forms.Label();
			this.lblBalanceCol = new System.Windows.Forms.Label();
			this.pnlAutoCrop = new System.Windows.Forms.Panel();
			this.lblAutoCropColor = new System.Windows.Forms.Label();
			this.lblAutoCropCol = new System.Windows.Forms.Label();
			this.nudAutoCropTolerance = new System.Windows.Forms.NumericUpDown();
			this.lblAutoCropTolerance = new System.Windows.Forms.Label();
			this.pnlCrop = new System.Windows.Forms.Panel();
			this.pnlCropPercent = new System.Windows.Forms.Panel();
			this.nudCropBP = new System.Windows.Forms.NumericUpDown();
			this.nudCropRP = new System.Windows.Forms.NumericUpDown();
			this.nudCropTP = new System.Windows.Forms.NumericUpDown();
			this.nudCropLP = new System.Windows.Forms.NumericUpDown();
			this.lblCropBP = new System.Windows.Forms.Label();
			this.lblCropRP = new System.Windows.Forms.Label();
			this.lblCropLP = new System.Windows.Forms.Label();
			this.lblCropTP = new System.Windows.Forms.Label();
			this.pnlCropExact = new System.Windows.Forms.Panel();
			this.txtCropBE = new System.Windows.Forms.TextBox();
			this.txtCropRE = new System.Windows.Forms.TextBox();
			this.lblCropBE = new System.Windows.Forms.Label();
			this.lblCropRE = new System.Windows.Forms.Label();
			this.txtCropTE = new System.Windows.Forms.TextBox();
			this.txtCropLE = new System.Windows.Forms.TextBox();
			this.lblCropLE = new System.Windows.Forms.Label();
			this.lblCropTE = new System.Windows.Forms.Label();
			this.rbCropPercent = new System.Windows.Forms.RadioButton();
			this.rbCropExact = new System.Windows.Forms.RadioButton();
			this.pnlFilterSize = new System.Windows.Forms.Panel();
			this.nudFilterSize = new System.Windows.Forms.NumericUpDown();
			this.lblFilterSize = new System.Windows.Forms.Label();
			this.pnlPercentage = new System.Windows.Forms.Panel();
			this.nudPercentage = new System.Windows.Forms.NumericUpDown();
			this.lblPercentage = new System.Windows.Forms.Label();
			this.pnlEdgeDetect = new System.Windows.Forms.Panel();
			this.cboEdgeDetect = new System.Windows.Forms.ComboBox();
			this.lblEdgeDetect = new System.Windows.Forms.Label();
			this.imglTlbImage = new System.Windows.Forms.ImageList(this.components);
			this.tlbImage = new System.Windows.Forms.ToolBar();
			this.tlbViewPrev = new System.Windows.Forms.ToolBarButton();
			this.tlbViewNext = new System.Windows.Forms.ToolBarButton();
			this.tlbSep1 = new System.Windows.Forms.ToolBarButton();
			this.tlbZoomOut = new System.Windows.Forms.ToolBarButton();
			this.tlbZoomIn = new System.Windows.Forms.ToolBarButton();
			this.tlbZoomToFit = new System.Windows.Forms.ToolBarButton();
			this.tlbZoom100 = new System.Windows.Forms.ToolBarButton();
			this.lblZoom = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.btnInfo = new System.Windows.Forms.Button();
			this.grpOriginal.SuspendLayout();
			this.grpNew.SuspendLayout();
			this.pnlFlip.SuspendLayout();
			this.pnlCommands.SuspendLayout();
			this.pnlRotate.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.nudRotateDegrees)).BeginInit();
			this.pnlResize.SuspendLayout();
			this.pnlResizePercent.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.nudResizePH)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.nudResizePW)).BeginInit();
			this.pnlResizeExact.SuspendLayout();
			this.pnlConvert.SuspendLayout();
			this.pnlConvertICO.SuspendLayout();
			this.pnlConvertPNG.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.nudPNGCompression)).BeginInit();
			this.pnlConvertTIFF.SuspendLayout();
			this.pnlConvertJPG.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.nudJPGQuality)).BeginInit();
			this.pnlBrightness.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.nudBrightness)).BeginInit();
			this.pnlContrast.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.nudContrast)).BeginInit();
			this.pnlGamma.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.nudGamma)).BeginInit();
			this.pnlAdjust.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.nudAdjustGamma)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.nudAdjustContrast)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.nudAdjustBrightness)).BeginInit();
			this.pnlSepia.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.nudSepiaPercent)).BeginInit();
			this.pnlAdjustHLS.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.nudAdjustHLSS)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.nudAdjustHLSL)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.nudAdjustHLSH)).BeginInit();
			this.pnlBalance.SuspendLayout();
			this.pnlAutoCrop.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.nudAutoCropTolerance)).BeginInit();
			this.pnlCrop.SuspendLayout();
			this.pnlCropPercent.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.nudCropBP)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.nudCropRP)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.nudCropTP)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.nudCropLP)).BeginInit();
			this.pnlCropExact.SuspendLayout();
			this.pnlFilterSize.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.nudFilterSize)).BeginInit();
			this.pnlPercentage.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.nudPercentage)).BeginInit();
			this.pnlEdgeDetect.SuspendLayout();
			this.SuspendLayout();
			// 
			// grpOriginal
			// 
			this.grpOriginal.Controls.Add(this.picOriginal);
			this.grpOriginal.Location = new System.Drawing.Point(8, 0);
			this.grpOriginal.Name = "grpOriginal";
			this.grpOriginal.Size = new System.Drawing.Size(240, 200);
			this.grpOriginal.TabIndex = 0;
			this.grpOriginal.TabStop = false;
			this.grpOriginal.Text = "Original Image";
			// 
			// picOriginal
			// 
			this.picOriginal.Dock = System.Windows.Forms.DockStyle.Fill;
			this.picOriginal.FreeImgOnSet = true;
			this.picOriginal.Location = new System.Drawing.Point(3, 16);
			this.picOriginal.Mode = DallaDex.ImageView.ViewMode.Pan;
			this.picOriginal.Name = "picOriginal";
			this.picOriginal.Size = new System.Drawing.Size(234, 181);
			this.picOriginal.TabIndex = 2;
			// 
			// grpNew
			// 
			this.grpNew.Controls.Add(this.picNew);
			this.grpNew.Location = new System.Drawing.Point(274, 0);
			this.grpNew.Name = "grpNew";
			this.grpNew.Size = new System.Drawing.Size(240, 200);
			this.grpNew.TabIndex = 1;
			this.grpNew.TabStop = false;
			this.grpNew.Text = "New Image";
			// 
			// picNew
			// 
			this.picNew.Dock = System.Windows.Forms.DockStyle.Fill;
			this.picNew.FreeImgOnSet = true;
			this.picNew.Location = new System.Drawing.Point(3, 16);
			this.picNew.Mode = DallaDex.ImageView.ViewMode.Pan;
			this.picNew.Name = "picNew";
			this.picNew.Size = new System.Drawing.Size(234, 181);
			this.picNew.TabIndex = 2;
			// 
			// btnApply
			// 
			this.btnApply.Location = new System.Drawing.Point(8, 48);
			this.btnApply.Name = "btnApply";
			this.btnApply.Size = new System.Drawing.Size(96, 24);
			this.btnApply.TabIndex = 3;
			this.btnApply.Text = "Apply to Current";
			this.btnApply.Click += new System.EventHandler(this.btnApply_Click);
			// 
			// btnCancel
			// 
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Location = new System.Drawing.Point(8, 88);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(96, 24);
			this.btnCancel.TabIndex = 4;
			this.btnCancel.Text = "Close";
			// 
			// pnlFlip
			// 
			this.pnlFlip.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.pnlFlip.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.pnlFlip.Controls.Add(this.cboFlip);
			this.pnlFlip.Controls.Add(this.lblFlip);
			this.pnlFlip.Location = new System.Drawing.Point(8, 248);
			this.pnlFlip.Name = "pnlFlip";
			this.pnlFlip.Size = new System.Drawing.Size(368, 126);
			this.pnlFlip.TabIndex = 5;
			this.pnlFlip.Visible = false;
			// 
			// cboFlip
			// 
			this.cboFlip.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.cboFlip.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cboFlip.Items.AddRange(new object[] {
				"Horizontal",
				"Vertical",
				"Both"});
			this.cboFlip.Location = new System.Drawing.Point(80, 19);
			this.cboFlip.Name = "cboFlip";
			this.cboFlip.Size = new System.Drawing.Size(96, 21);
			this.cboFlip.TabIndex = 1;
			this.cboFlip.SelectedIndexChanged += new System.EventHandler(this.Settings_Event);
			// 
			// lblFlip
			// 
			this.lblFlip.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.lblFlip.AutoSize = true;
			this.lblFlip.Location = new System.Drawing.Point(16, 22);
			this.lblFlip.Name = "lblFlip";
			this.lblFlip.Size = new System.Drawing.Size(58, 13);
			this.lblFlip.TabIndex = 0;
			this.lblFlip.Text = "Orientation";
			// 
			// label1
			// 
			this.label1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(8, 229);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(62, 13);
			this.label1.TabIndex = 6;
			this.label1.Text = "View Image";
			// 
			// cboImage
			// 
			this.cboImage.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.cboImage.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cboImage.Location = new System.Drawing.Point(72, 225);
			this.cboImage.Name = "cboImage";
			this.cboImage.Size = new System.Drawing.Size(224, 21);
			this.cboImage.TabIndex = 7;
			this.cboImage.SelectedIndexChanged += new System.EventHandler(this.cboImage_SelectedIndexChanged);
			// 
			// btnApplyAll
			// 
			this.btnApplyAll.Location = new System.Drawing.Point(8, 8);
			this.btnApplyAll.Name = "btnApplyAll";
			this.btnApplyAll.Size = new System.Drawing.Size(96, 24);
			this.btnApplyAll.TabIndex = 8;
			this.btnApplyAll.Text = "Apply to All";
			this.btnApplyAll.Click += new System.EventHandler(this.btnApplyAll_Click);
			// 
			// btnUpdate
			// 
			this.btnUpdate.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.btnUpdate.Location = new System.Drawing.Point(442, 222);
			this.btnUpdate.Name = "btnUpdate";
			this.btnUpdate.Size = new System.Drawing.Size(72, 24);
			this.btnUpdate.TabIndex = 9;
			this.btnUpdate.Text = "Update";
			this.btnUpdate.Click += new System.EventHandler(this.btnUpdate_Click);
			// 
			// pnlCommands
			// 
			this.pnlCommands.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.pnlCommands.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.pnlCommands.Controls.Add(this.btnApplyAll);
			this.pnlCommands.Controls.Add(this.btnApply);
			this.pnlCommands.Controls.Add(this.btnCancel);
			this.pnlCommands.Location = new System.Drawing.Point(402, 254);
			this.pnlCommands.Name = "pnlCommands";
			this.pnlCommands.Size = new System.Drawing.Size(112, 120);
			this.pnlCommands.TabIndex = 10;
			// 
			// chkInstantUpdate
			// 
			this.chkInstantUpdate.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.chkInstantUpdate.Location = new System.Drawing.Point(336, 226);
			this.chkInstantUpdate.Name = "chkInstantUpdate";
			this.chkInstantUpdate.Size = new System.Drawing.Size(104, 12);
			this.chkInstantUpdate.TabIndex = 11;
			this.chkInstantUpdate.Text = "Instant Update";
			// 
			// pnlRotate
			// 
			this.pnlRotate.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.pnlRotate.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.pnlRotate.Controls.Add(this.lblRotateBColor);
			this.pnlRotate.Controls.Add(this.lblRotateBackColor);
			this.pnlRotate.Controls.Add(this.rbRotateCCW);
			this.pnlRotate.Controls.Add(this.rbRotateCW);
			this.pnlRotate.Controls.Add(this.nudRotateDegrees);
			this.pnlRotate.Controls.Add(this.lblRotateDegree);
			this.pnlRotate.Location = new System.Drawing.Point(8, 248);
			this.pnlRotate.Name = "pnlRotate";
			this.pnlRotate.Size = new System.Drawing.Size(368, 126);
			this.pnlRotate.TabIndex = 12;
			this.pnlRotate.Visible = false;
			// 
			// lblRotateBColor
			// 
			this.lblRotateBColor.BackColor = System.Drawing.Color.White;
			this.lblRotateBColor.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.lblRotateBColor.Location = new System.Drawing.Point(240, 16);
			this.lblRotateBColor.Name = "lblRotateBColor";
			this.lblRotateBColor.Size = new System.Drawing.Size(20, 20);
			this.lblRotateBColor.TabIndex = 5;
			this.lblRotateBColor.Click += new System.EventHandler(this.lblPickColor_Click);
			// 
			// lblRotateBackColor
			// 
			this.lblRotateBackColor.Location = new System.Drawing.Point(176, 19);
			this.lblRotateBackColor.Name = "lblRotateBackColor";
			this.lblRotateBackColor.Size = new System.Drawing.Size(64, 16);
			this.lblRotateBackColor.TabIndex = 4;
			this.lblRotateBackColor.Text = "Back Color";
			// 
			// rbRotateCCW
			// 
			this.rbRotateCCW.Location = new System.Drawing.Point(152, 48);
			this.rbRotateCCW.Name = "rbRotateCCW";
			this.rbRotateCCW.Size = new System.Drawing.Size(168, 16);
			this.rbRotateCCW.TabIndex = 3;
			this.rbRotateCCW.Text = "Rotate Counter-Clockwise";
			this.rbRotateCCW.CheckedChanged += new System.EventHandler(this.Settings_Event);
			// 
			// rbRotateCW
			// 
			this.rbRotateCW.Checked = true;
			this.rbRotateCW.Location = new System.Drawing.Point(8, 48);
			this.rbRotateCW.Name = "rbRotateCW";
			this.rbRotateCW.Size = new System.Drawing.Size(128, 16);
			this.rbRotateCW.TabIndex = 2;
			this.rbRotateCW.TabStop = true;
			this.rbRotateCW.Text = "Rotate Clockwise";
			this.rbRotateCW.CheckedChanged += new System.EventHandler(this.Settings_Event);
			// 
			// nudRotateDegrees
			// 
			this.nudRotateDegrees.Location = new System.Drawing.Point(64, 16);
			this.nudRotateDegrees.Maximum = new decimal(new int[] {
				360,
				0,
				0,
				0});
			this.nudRotateDegrees.Name = "nudRotateDegrees";
			this.nudRotateDegrees.Size = new System.Drawing.Size(56, 20);
			this.nudRotateDegrees.TabIndex = 1;
			this.nudRotateDegrees.ValueChanged += new System.EventHandler(this.Settings_Event);
			// 
			// lblRotateDegree
			// 
			this.lblRotateDegree.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.lblRotateDegree.AutoSize = true;
			this.lblRotateDegree.Location = new System.Drawing.Point(8, 17);
			this.lblRotateDegree.Name = "lblRotateDegree";
			this.lblRotateDegree.Size = new System.Drawing.Size(47, 13);
			this.lblRotateDegree.TabIndex = 0;
			this.lblRotateDegree.Text = "Degrees";
			// 
			// pnlResize
			// 
			this.pnlResize.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.pnlResize.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.pnlResize.Controls.Add(this.cboResizeMode);
			this.pnlResize.Controls.Add(this.lblResizeMode);
			this.pnlResize.Controls.Add(this.pnlResizePercent);
			this.pnlResize.Controls.Add(this.pnlResizeExact);
			this.pnlResize.Controls.Add(this.rbResizePercent);
			this.pnlResize.Controls.Add(this.rbResizeExact);
			this.pnlResize.Location = new System.Drawing.Point(8, 248);
			this.pnlResize.Name = "pnlResize";
			this.pnlResize.Size = new System.Drawing.Size(368, 126);
			this.pnlResize.TabIndex = 13;
			this.pnlResize.Visible = false;
			// 
			// cboResizeMode
			// 
			this.cboResizeMode.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cboResizeMode.Items.AddRange(new object[] {
				"Quick",
				"Bilinear",
				"Hermite",
				"Gaussian",
				"Bell",
				"BSpline",
				"Mitchell",
				"Lanczos"});
			this.cboResizeMode.Location = new System.Drawing.Point(56, 101);
			this.cboResizeMode.Name = "cboResizeMode";
			this.cboResizeMode.Size = new System.Drawing.Size(112, 21);
			this.cboResizeMode.TabIndex = 7;
			this.cboResizeMode.SelectedIndexChanged += new System.EventHandler(this.Settings_Event);
			// 
			// lblResizeMode
			// 
			this.lblResizeMode.AutoSize = true;
			this.lblResizeMode.Location = new System.Drawing.Point(16, 104);
			this.lblResizeMode.Name = "lblResizeMode";
			this.lblResizeMode.Size = new System.Drawing.Size(34, 13);
			this.lblResizeMode.TabIndex = 6;
			this.lblResizeMode.Text = "Mode";
			// 
			// pnlResizePercent
			// 
			this.pnlResizePercent.Controls.Add(this.nudResizePH);
			this.pnlResizePercent.Controls.Add(this.nudResizePW);
			this.pnlResizePercent.Controls.Add(this.chkResizePRatio);
			this.pnlResizePercent.Controls.Add(this.lblResizePH);
			this.pnlResizePercent.Controls.Add(this.lblResizePW);
			this.pnlResizePercent.Enabled = false;
			this.pnlResizePercent.Location = new System.Drawing.Point(184, 24);
			this.pnlResizePercent.Name = "pnlResizePercent";
			this.pnlResizePercent.Size = new System.Drawing.Size(152, 72);
			this.pnlResizePercent.TabIndex = 5;
			// 
			// nudResizePH
			// 
			this.nudResizePH.DecimalPlaces = 1;
			this.nudResizePH.Location = new System.Drawing.Point(48, 29);
			this.nudResizePH.Maximum = new decimal(new int[] {
				10000,
				0,
				0,
				0});
			this.nudResizePH.Minimum = new decimal(new int[] {
				1,
				0,
				0,
				65536});
			this.nudResizePH.Name = "nudResizePH";
			this.nudResizePH.Size = new System.Drawing.Size(64, 20);
			this.nudResizePH.TabIndex = 6;
			this.nudResizePH.Value = new decimal(new int[] {
				100,
				0,
				0,
				0});
			this.nudResizePH.ValueChanged += new System.EventHandler(this.nudResizePH_ValueChanged);
			// 
			// nudResizePW
			// 
			this.nudResizePW.DecimalPlaces = 1;
			this.nudResizePW.Location = new System.Drawing.Point(48, 5);
			this.nudResizePW.Maximum = new decimal(new int[] {
				10000,
				0,
				0,
				0});
			this.nudResizePW.Minimum = new decimal(new int[] {
				1,
				0,
				0,
				65536});
			this.nudResizePW.Name = "nudResizePW";
			this.nudResizePW.Size = new System.Drawing.Size(64, 20);
			this.nudResizePW.TabIndex = 5;
			this.nudResizePW.Value = new decimal(new int[] {
				100,
				0,
				0,
				0});
			this.nudResizePW.ValueChanged += new System.EventHandler(this.nudResizePW_ValueChanged);
			// 
			// chkResizePRatio
			// 
			this.chkResizePRatio.Checked = true;
			this.chkResizePRatio.CheckState = System.Windows.Forms.CheckState.Checked;
			this.chkResizePRatio.Location = new System.Drawing.Point(8, 56);
			this.chkResizePRatio.Name = "chkResizePRatio";
			this.chkResizePRatio.Size = new System.Drawing.Size(136, 16);
			this.chkResizePRatio.TabIndex = 4;
			this.chkResizePRatio.Text = "Constrain Proportions";
			this.chkResizePRatio.CheckedChanged += new System.EventHandler(this.chkResizePRatio_CheckedChanged);
			// 
			// lblResizePH
			// 
			this.lblResizePH.AutoSize = true;
			this.lblResizePH.Location = new System.Drawing.Point(8, 32);
			this.lblResizePH.Name = "lblResizePH";
			this.lblResizePH.Size = new System.Drawing.Size(38, 13);
			this.lblResizePH.TabIndex = 1;
			this.lblResizePH.Text = "Height";
			// 
			// lblResizePW
			// 
			this.lblResizePW.AutoSize = true;
			this.lblResizePW.Location = new System.Drawing.Point(8, 8);
			this.lblResizePW.Name = "lblResizePW";
			this.lblResizePW.Size = new System.Drawing.Size(35, 13);
			this.lblResizePW.TabIndex = 0;
			this.lblResizePW.Text = "Width";
			// 
			// pnlResizeExact
			// 
			this.pnlResizeExact.Controls.Add(this.btnResizeEDef);
			this.pnlResizeExact.Controls.Add(this.txtResizeEH);
			this.pnlResizeExact.Controls.Add(this.txtResizeEW);
			this.pnlResizeExact.Controls.Add(this.lblResizeW);
			this.pnlResizeExact.Controls.Add(this.lblRotateHeight);
			this.pnlResizeExact.Location = new System.Drawing.Point(8, 24);
			this.pnlResizeExact.Name = "pnlResizeExact";
			this.pnlResizeExact.Size = new System.Drawing.Size(160, 72);
			this.pnlResizeExact.TabIndex = 4;
			// 
			// btnResizeEDef
			// 
			this.btnResizeEDef.Location = new System.Drawing.Point(8, 52);
			this.btnResizeEDef.Name = "btnResizeEDef";
			this.btnResizeEDef.Size = new System.Drawing.Size(104, 20);
			this.btnResizeEDef.TabIndex = 6;
			this.btnResizeEDef.Text = "Set to Default";
			this.btnResizeEDef.Click += new System.EventHandler(this.btnResizeEDef_Click);
			// 
			// txtResizeEH
			// 
			this.txtResizeEH.Location = new System.Drawing.Point(48, 29);
			this.txtResizeEH.MaxLength = 5;
			this.txtResizeEH.Name = "txtResizeEH";
			this.txtResizeEH.Size = new System.Drawing.Size(64, 20);
			this.txtResizeEH.TabIndex = 5;
			this.txtResizeEH.Validated += new System.EventHandler(this.txtResizeE_Validated);
			// 
			// txtResizeEW
			// 
			this.txtResizeEW.Location = new System.Drawing.Point(48, 5);
			this.txtResizeEW.MaxLength = 5;
			this.txtResizeEW.Name = "txtResizeEW";
			this.txtResizeEW.Size = new System.Drawing.Size(64, 20);
			this.txtResizeEW.TabIndex = 4;
			this.txtResizeEW.Validated += new System.EventHandler(this.txtResizeE_Validated);
			// 
			// lblResizeW
			// 
			this.lblResizeW.AutoSize = true;
			this.lblResizeW.Location = new System.Drawing.Point(8, 8);
			this.lblResizeW.Name = "lblResizeW";
			this.lblResizeW.Size = new System.Drawing.Size(35, 13);
			this.lblResizeW.TabIndex = 2;
			this.lblResizeW.Text = "Width";
			// 
			// lblRotateHeight
			// 
			this.lblRotateHeight.AutoSize = true;
			this.lblRotateHeight.Location = new System.Drawing.Point(8, 32);
			this.lblRotateHeight.Name = "lblRotateHeight";
			this.lblRotateHeight.Size = new System.Drawing.Size(38, 13);
			this.lblRotateHeight.TabIndex = 3;
			this.lblRotateHeight.Text = "Height";
			// 
			// rbResizePercent
			// 
			this.rbResizePercent.Location = new System.Drawing.Point(192, 8);
			this.rbResizePercent.Name = "rbResizePercent";
			this.rbResizePercent.Size = new System.Drawing.Size(120, 16);
			this.rbResizePercent.TabIndex = 1;
			this.rbResizePercent.Text = "Percent";
			this.rbResizePercent.CheckedChanged += new System.EventHandler(this.rbResizeExact_CheckedChanged);
			// 
			// rbResizeExact
			// 
			this.rbResizeExact.Checked = true;
			this.rbResizeExact.Location = new System.Drawing.Point(16, 8);
			this.rbResizeExact.Name = "rbResizeExact";
			this.rbResizeExact.Size = new System.Drawing.Size(96, 16);
			this.rbResizeExact.TabIndex = 0;
			this.rbResizeExact.TabStop = true;
			this.rbResizeExact.Text = "Exact";
			this.rbResizeExact.CheckedChanged += new System.EventHandler(this.rbResizeExact_CheckedChanged);
			// 
			// pnlConvert
			// 
			this.pnlConvert.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.pnlConvert.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.pnlConvert.Controls.Add(this.pnlConvertICO);
			this.pnlConvert.Controls.Add(this.lblConvertType);
			this.pnlConvert.Controls.Add(this.cboConvertType);
			this.pnlConvert.Controls.Add(this.pnlConvertPNG);
			this.pnlConvert.Controls.Add(this.pnlConvertTIFF);
			this.pnlConvert.Controls.Add(this.pnlConvertDef);
			this.pnlConvert.Controls.Add(this.pnlConvertJPG);
			this.pnlConvert.Location = new System.Drawing.Point(8, 248);
			this.pnlConvert.Name = "pnlConvert";
			this.pnlConvert.Size = new System.Drawing.Size(384, 126);
			this.pnlConvert.TabIndex = 14;
			this.pnlConvert.Visible = false;
			// 
			// pnlConvertICO
			// 
			this.pnlConvertICO.Controls.Add(this.cboICOSize);
			this.pnlConvertICO.Controls.Add(this.chkICOResize);
			this.pnlConvertICO.Location = new System.Drawing.Point(8, 40);
			this.pnlConvertICO.Name = "pnlConvertICO";
			this.pnlConvertICO.Size = new System.Drawing.Size(336, 80);
			this.pnlConvertICO.TabIndex = 6;
			this.pnlConvertICO.Visible = false;
			// 
			// cboICOSize
			// 
			this.cboICOSize.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cboICOSize.Items.AddRange(new object[] {
				"16 x 16",
				"24 x 24",
				"32 x 32",
				"48 x 48",
				"64 x 64"});
			this.cboICOSize.Location = new System.Drawing.Point(32, 32);
			this.cboICOSize.Name = "cboICOSize";
			this.cboICOSize.Size = new System.Drawing.Size(72, 21);
			this.cboICOSize.TabIndex = 1;
			this.cboICOSize.SelectedIndexChanged += new System.EventHandler(this.Settings_Event);
			// 
			// chkICOResize
			// 
			this.chkICOResize.Checked = true;
			this.chkICOResize.CheckState = System.Windows.Forms.CheckState.Checked;
			this.chkICOResize.Location = new System.Drawing.Point(16, 8);
			this.chkICOResize.Name = "chkICOResize";
			this.chkICOResize.Size = new System.Drawing.Size(208, 16);
			this.chkICOResize.TabIndex = 0;
			this.chkICOResize.Text = "Resize to standard Icons sizes";
			this.chkICOResize.CheckedChanged += new System.EventHandler(this.chkICOResize_CheckedChanged);
			// 
			// lblConvertType
			// 
			this.lblConvertType.AutoSize = true;
			this.lblConvertType.Location = new System.Drawing.Point(16, 16);
			this.lblConvertType.Name = "lblConvertType";
			this.lblConvertType.Size = new System.Drawing.Size(63, 13);
			this.lblConvertType.TabIndex = 1;
			this.lblConvertType.Text = "Image Type";
			// 
			// cboConvertType
			// 
			this.cboConvertType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cboConvertType.Location = new System.Drawing.Point(80, 13);
			this.cboConvertType.Name = "cboConvertType";
			this.cboConvertType.Size = new System.Drawing.Size(104, 21);
			this.cboConvertType.TabIndex = 0;
			this.cboConvertType.SelectedIndexChanged += new System.EventHandler(this.cboConvertType_SelectedIndexChanged);
			// 
			// pnlConvertPNG
			// 
			this.pnlConvertPNG.Controls.Add(this.nudPNGCompression);
			this.pnlConvertPNG.Controls.Add(this.lblPNGCompression);
			this.pnlConvertPNG.Location = new System.Drawing.Point(8, 40);
			this.pnlConvertPNG.Name = "pnlConvertPNG";
			this.pnlConvertPNG.Size = new System.Drawing.Size(336, 80);
			this.pnlConvertPNG.TabIndex = 5;
			this.pnlConvertPNG.Visible = false;
			// 
			// nudPNGCompression
			// 
			this.nudPNGCompression.Location = new System.Drawing.Point(136, 13);
			this.nudPNGCompression.Maximum = new decimal(new int[] {
				7,
				0,
				0,
				0});
			this.nudPNGCompression.Minimum = new decimal(new int[] {
				1,
				0,
				0,
				0});
			this.nudPNGCompression.Name = "nudPNGCompression";
			this.nudPNGCompression.Size = new System.Drawing.Size(48, 20);
			this.nudPNGCompression.TabIndex = 1;
			this.nudPNGCompression.Value = new decimal(new int[] {
				7,
				0,
				0,
				0});
			this.nudPNGCompression.ValueChanged += new System.EventHandler(this.Settings_Event);
			// 
			// lblPNGCompression
			// 
			this.lblPNGCompression.AutoSize = true;
			this.lblPNGCompression.Location = new System.Drawing.Point(16, 16);
			this.lblPNGCompression.Name = "lblPNGCompression";
			this.lblPNGCompression.Size = new System.Drawing.Size(108, 13);
			this.lblPNGCompression.TabIndex = 0;
			this.lblPNGCompression.Text = "Level of Compression";
			// 
			// pnlConvertTIFF
			// 
			this.pnlConvertTIFF.Controls.Add(this.cboTIFFCompression);
			this.pnlConvertTIFF.Controls.Add(this.lblTIFFCompression);
			this.pnlConvertTIFF.Location = new System.Drawing.Point(8, 40);
			this.pnlConvertTIFF.Name = "pnlConvertTIFF";
			this.pnlConvertTIFF.Size = new System.Drawing.Size(336, 80);
			this.pnlConvertTIFF.TabIndex = 3;
			this.pnlConvertTIFF.Visible = false;
			// 
			// cboTIFFCompression
			// 
			this.cboTIFFCompression.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cboTIFFCompression.Items.AddRange(new object[] {
				"No compression",
				"RLE",
				"LZW",
				"Fax3",
				"Fax3_2D",
				"Fax4"});
			this.cboTIFFCompression.Location = new System.Drawing.Point(88, 13);
			this.cboTIFFCompression.Name = "cboTIFFCompression";
			this.cboTIFFCompression.Size = new System.Drawing.Size(104, 21);
			this.cboTIFFCompression.TabIndex = 1;
			// 
			// lblTIFFCompression
			// 
			this.lblTIFFCompression.AutoSize = true;
			this.lblTIFFCompression.Location = new System.Drawing.Point(16, 16);
			this.lblTIFFCompression.Name = "lblTIFFCompression";
			this.lblTIFFCompression.Size = new System.Drawing.Size(67, 13);
			this.lblTIFFCompression.TabIndex = 0;
			this.lblTIFFCompression.Text = "Compression";
			// 
			// pnlConvertDef
			// 
			this.pnlConvertDef.Location = new System.Drawing.Point(8, 40);
			this.pnlConvertDef.Name = "pnlConvertDef";
			this.pnlConvertDef.Size = new System.Drawing.Size(336, 80);
			this.pnlConvertDef.TabIndex = 4;
			this.pnlConvertDef.Visible = false;
			// 
			// pnlConvertJPG
			// 
			this.pnlConvertJPG.Controls.Add(this.chkJPGHuffman);
			this.pnlConvertJPG.Controls.Add(this.chkJPGProgressive);
			this.pnlConvertJPG.Controls.Add(this.nudJPGQuality);
			this.pnlConvertJPG.Controls.Add(this.lblJPGQuality);
			this.pnlConvertJPG.Location = new System.Drawing.Point(8, 40);
			this.pnlConvertJPG.Name = "pnlConvertJPG";
			this.pnlConvertJPG.Size = new System.Drawing.Size(336, 80);
			this.pnlConvertJPG.TabIndex = 2;
			this.pnlConvertJPG.Visible = false;
			// 
			// chkJPGHuffman
			// 
			this.chkJPGHuffman.Location = new System.Drawing.Point(152, 40);
			this.chkJPGHuffman.Name = "chkJPGHuffman";
			this.chkJPGHuffman.Size = new System.Drawing.Size(160, 16);
			this.chkJPGHuffman.TabIndex = 3;
			this.chkJPGHuffman.Text = "Optimize Huffman Table";
			// 
			// chkJPGProgressive
			// 
			this.chkJPGProgressive.Location = new System.Drawing.Point(152, 16);
			this.chkJPGProgressive.Name = "chkJPGProgressive";
			this.chkJPGProgressive.Size = new System.Drawing.Size(112, 16);
			this.chkJPGProgressive.TabIndex = 2;
			this.chkJPGProgressive.Text = "Progressive";
			// 
			// nudJPGQuality
			// 
			this.nudJPGQuality.Location = new System.Drawing.Point(64, 13);
			this.nudJPGQuality.Name = "nudJPGQuality";
			this.nudJPGQuality.Size = new System.Drawing.Size(48, 20);
			this.nudJPGQuality.TabIndex = 1;
			this.nudJPGQuality.Value = new decimal(new int[] {
				65,
				0,
				0,
				0});
			this.nudJPGQuality.ValueChanged += new System.EventHandler(this.Settings_Event);
			// 
			// lblJPGQuality
			// 
			this.lblJPGQuality.AutoSize = true;
			this.lblJPGQuality.Location = new System.Drawing.Point(16, 16);
			this.lblJPGQuality.Name = "lblJPGQuality";
			this.lblJPGQuality.Size = new System.Drawing.Size(39, 13);
			this.lblJPGQuality.TabIndex = 0;
			this.lblJPGQuality.Text = "Quality";
			// 
			// pnlBrightness
			// 
			this.pnlBrightness.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.pnlBrightness.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.pnlBrightness.Controls.Add(this.nudBrightness);
			this.pnlBrightness.Controls.Add(this.lblBrightness);
			this.pnlBrightness.Location = new System.Drawing.Point(8, 248);
			this.pnlBrightness.Name = "pnlBrightness";
			this.pnlBrightness.Size = new System.Drawing.Size(368, 126);
			this.pnlBrightness.TabIndex = 15;
			this.pnlBrightness.Visible = false;
			// 
			// nudBrightness
			// 
			this.nudBrightness.Location = new System.Drawing.Point(72, 21);
			this.nudBrightness.Maximum = new decimal(new int[] {
				255,
				0,
				0,
				0});
			this.nudBrightness.Minimum = new decimal(new int[] {
				255,
				0,
				0,
				-2147483648});
			this.nudBrightness.Name = "nudBrightness";
			this.nudBrightness.Size = new System.Drawing.Size(56, 20);
			this.nudBrightness.TabIndex = 1;
			this.nudBrightness.ValueChanged += new System.EventHandler(this.Settings_Event);
			// 
			// lblBrightness
			// 
			this.lblBrightness.AutoSize = true;
			this.lblBrightness.Location = new System.Drawing.Point(16, 24);
			this.lblBrightness.Name = "lblBrightness";
			this.lblBrightness.Size = new System.Drawing.Size(56, 13);
			this.lblBrightness.TabIndex = 0;
			this.lblBrightness.Text = "Brightness";
			// 
			// pnlDefault
			// 
			this.pnlDefault.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.pnlDefault.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.pnlDefault.Location = new System.Drawing.Point(8, 248);
			this.pnlDefault.Name = "pnlDefault";
			this.pnlDefault.Size = new System.Drawing.Size(368, 126);
			this.pnlDefault.TabIndex = 16;
			this.pnlDefault.Visible = false;
			// 
			// pnlContrast
			// 
			this.pnlContrast.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.pnlContrast.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.pnlContrast.Controls.Add(this.nudContrast);
			this.pnlContrast.Controls.Add(this.lblContrast);
			this.pnlContrast.Location = new System.Drawing.Point(8, 248);
			this.pnlContrast.Name = "pnlContrast";
			this.pnlContrast.Size = new System.Drawing.Size(368, 126);
			this.pnlContrast.TabIndex = 17;
			this.pnlContrast.Visible = false;
			// 
			// nudContrast
			// 
			this.nudContrast.Location = new System.Drawing.Point(64, 21);
			this.nudContrast.Maximum = new decimal(new int[] {
				127,
				0,
				0,
				0});
			this.nudContrast.Minimum = new decimal(new int[] {
				127,
				0,
				0,
				-2147483648});
			this.nudContrast.Name = "nudContrast";
			this.nudContrast.Size = new System.Drawing.Size(56, 20);
			this.nudContrast.TabIndex = 1;
			this.nudContrast.ValueChanged += new System.EventHandler(this.Settings_Event);
			// 
			// lblContrast
			// 
			this.lblContrast.AutoSize = true;
			this.lblContrast.Location = new System.Drawing.Point(16, 24);
			this.lblContrast.Name = "lblContrast";
			this.lblContrast.Size = new System.Drawing.Size(46, 13);
			this.lblContrast.TabIndex = 0;
			this.lblContrast.Text = "Contrast";
			// 
			// pnlGamma
			// 
			this.pnlGamma.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.pnlGamma.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.pnlGamma.Controls.Add(this.nudGamma);
			this.pnlGamma.Controls.Add(this.lblGamma);
			this.pnlGamma.Location = new System.Drawing.Point(8, 248);
			this.pnlGamma.Name = "pnlGamma";
			this.pnlGamma.Size = new System.Drawing.Size(368, 126);
			this.pnlGamma.TabIndex = 18;
			this.pnlGamma.Visible = false;
			// 
			// nudGamma
			// 
			this.nudGamma.DecimalPlaces = 2;
			this.nudGamma.Increment = new decimal(new int[] {
				1,
				0,
				0,
				65536});
			this.nudGamma.Location = new System.Drawing.Point(64, 21);
			this.nudGamma.Maximum = new decimal(new int[] {
				5,
				0,
				0,
				0});
			this.nudGamma.Minimum = new decimal(new int[] {
				1,
				0,
				0,
				131072});
			this.nudGamma.Name = "nudGamma";
			this.nudGamma.Size = new System.Drawing.Size(56, 20);
			this.nudGamma.TabIndex = 1;
			this.nudGamma.Value = new decimal(new int[] {
				1,
				0,
				0,
				0});
			this.nudGamma.ValueChanged += new System.EventHandler(this.Settings_Event);
			// 
			// lblGamma
			// 
			this.lblGamma.AutoSize = true;
			this.lblGamma.Location = new System.Drawing.Point(16, 24);
			this.lblGamma.Name = "lblGamma";
			this.lblGamma.Size = new System.Drawing.Size(43, 13);
			this.lblGamma.TabIndex = 0;
			this.lblGamma.Text = "Gamma";
			// 
			// pnlAdjust
			// 
			this.pnlAdjust.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.pnlAdjust.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.pnlAdjust.Controls.Add(this.nudAdjustGamma);
			this.pnlAdjust.Controls.Add(this.nudAdjustContrast);
			this.pnlAdjust.Controls.Add(this.nudAdjustBrightness);
			this.pnlAdjust.Controls.Add(this.lblAdjustGamma);
			this.pnlAdjust.Controls.Add(this.lblAdjustContrast);
			this.pnlAdjust.Controls.Add(this.lblAdjustBrightness);
			this.pnlAdjust.Location = new System.Drawing.Point(8, 248);
			this.pnlAdjust.Name = "pnlAdjust";
			this.pnlAdjust.Size = new System.Drawing.Size(368, 126);
			this.pnlAdjust.TabIndex = 19;
			this.pnlAdjust.Visible = false;
			// 
			// nudAdjustGamma
			// 
			this.nudAdjustGamma.DecimalPlaces = 2;
			this.nudAdjustGamma.Increment = new decimal(new int[] {
				1,
				0,
				0,
				65536});
			this.nudAdjustGamma.Location = new System.Drawing.Point(80, 77);
			this.nudAdjustGamma.Maximum = new decimal(new int[] {
				5,
				0,
				0,
				0});
			this.nudAdjustGamma.Minimum = new decimal(new int[] {
				1,
				0,
				0,
				131072});
			this.nudAdjustGamma.Name = "nudAdjustGamma";
			this.nudAdjustGamma.Size = new System.Drawing.Size(56, 20);
			this.nudAdjustGamma.TabIndex = 5;
			this.nudAdjustGamma.Value = new decimal(new int[] {
				1,
				0,
				0,
				0});
			this.nudAdjustGamma.ValueChanged += new System.EventHandler(this.Settings_Event);
			// 
			// nudAdjustContrast
			// 
			this.nudAdjustContrast.Location = new System.Drawing.Point(80, 45);
			this.nudAdjustContrast.Maximum = new decimal(new int[] {
				127,
				0,
				0,
				0});
			this.nudAdjustContrast.Minimum = new decimal(new int[] {
				127,
				0,
				0,
				-2147483648});
			this.nudAdjustContrast.Name = "nudAdjustContrast";
			this.nudAdjustContrast.Size = new System.Drawing.Size(56, 20);
			this.nudAdjustContrast.TabIndex = 4;
			this.nudAdjustContrast.ValueChanged += new System.EventHandler(this.Settings_Event);
			// 
			// nudAdjustBrightness
			// 
			this.nudAdjustBrightness.Location = new System.Drawing.Point(80, 13);
			this.nudAdjustBrightness.Maximum = new decimal(new int[] {
				255,
				0,
				0,
				0});
			this.nudAdjustBrightness.Minimum = new decimal(new int[] {
				255,
				0,
				0,
				-2147483648});
			this.nudAdjustBrightness.Name = "nudAdjustBrightness";
			this.nudAdjustBrightness.Size = new System.Drawing.Size(56, 20);
			this.nudAdjustBrightness.TabIndex = 3;
			this.nudAdjustBrightness.ValueChanged += new System.EventHandler(this.Settings_Event);
			// 
			// lblAdjustGamma
			// 
			this.lblAdjustGamma.AutoSize = true;
			this.lblAdjustGamma.Location = new System.Drawing.Point(16, 80);
			this.lblAdjustGamma.Name = "lblAdjustGamma";
			this.lblAdjustGamma.Size = new System.Drawing.Size(43, 13);
			this.lblAdjustGamma.TabIndex = 2;
			this.lblAdjustGamma.Text = "Gamma";
			// 
			// lblAdjustContrast
			// 
			this.lblAdjustContrast.AutoSize = true;
			this.lblAdjustContrast.Location = new System.Drawing.Point(16, 48);
			this.lblAdjustContrast.Name = "lblAdjustContrast";
			this.lblAdjustContrast.Size = new System.Drawing.Size(46, 13);
			this.lblAdjustContrast.TabIndex = 1;
			this.lblAdjustContrast.Text = "Contrast";
			// 
			// lblAdjustBrightness
			// 
			this.lblAdjustBrightness.AutoSize = true;
			this.lblAdjustBrightness.Location = new System.Drawing.Point(16, 16);
			this.lblAdjustBrightness.Name = "lblAdjustBrightness";
			this.lblAdjustBrightness.Size = new System.Drawing.Size(56, 13);
			this.lblAdjustBrightness.TabIndex = 0;
			this.lblAdjustBrightness.Text = "Brightness";
			// 
			// pnlSepia
			// 
			this.pnlSepia.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.pnlSepia.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.pnlSepia.Controls.Add(this.lblSepiaColor);
			this.pnlSepia.Controls.Add(this.lblSepiaC);
			this.pnlSepia.Controls.Add(this.nudSepiaPercent);
			this.pnlSepia.Controls.Add(this.lblSepia);
			this.pnlSepia.Location = new System.Drawing.Point(8, 248);
			this.pnlSepia.Name = "pnlSepia";
			this.pnlSepia.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.pnlSepia.Size = new System.Drawing.Size(368, 126);
			this.pnlSepia.TabIndex = 20;
			this.pnlSepia.Visible = false;
			// 
			// lblSepiaColor
			// 
			this.lblSepiaColor.BackColor = System.Drawing.Color.Lime;
			this.lblSepiaColor.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.lblSepiaColor.Location = new System.Drawing.Point(240, 21);
			this.lblSepiaColor.Name = "lblSepiaColor";
			this.lblSepiaColor.Size = new System.Drawing.Size(20, 20);
			this.lblSepiaColor.TabIndex = 3;
			this.lblSepiaColor.Click += new System.EventHandler(this.lblPickColor_Click);
			// 
			// lblSepiaC
			// 
			this.lblSepiaC.AutoSize = true;
			this.lblSepiaC.Location = new System.Drawing.Point(200, 24);
			this.lblSepiaC.Name = "lblSepiaC";
			this.lblSepiaC.Size = new System.Drawing.Size(31, 13);
			this.lblSepiaC.TabIndex = 2;
			this.lblSepiaC.Text = "Color";
			// 
			// nudSepiaPercent
			// 
			this.nudSepiaPercent.Location = new System.Drawing.Point(72, 21);
			this.nudSepiaPercent.Name = "nudSepiaPercent";
			this.nudSepiaPercent.Size = new System.Drawing.Size(48, 20);
			this.nudSepiaPercent.TabIndex = 1;
			this.nudSepiaPercent.Value = new decimal(new int[] {
				50,
				0,
				0,
				0});
			this.nudSepiaPercent.ValueChanged += new System.EventHandler(this.Settings_Event);
			// 
			// lblSepia
			// 
			this.lblSepia.AutoSize = true;
			this.lblSepia.Location = new System.Drawing.Point(24, 24);
			this.lblSepia.Name = "lblSepia";
			this.lblSepia.Size = new System.Drawing.Size(44, 13);
			this.lblSepia.TabIndex = 0;
			this.lblSepia.Text = "Percent";
			// 
			// pnlAdjustHLS
			// 
			this.pnlAdjustHLS.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.pnlAdjustHLS.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.pnlAdjustHLS.Controls.Add(this.nudAdjustHLSS);
			this.pnlAdjustHLS.Controls.Add(this.nudAdjustHLSL);
			this.pnlAdjustHLS.Controls.Add(this.nudAdjustHLSH);
			this.pnlAdjustHLS.Controls.Add(this.lblAdjustHLSS);
			this.pnlAdjustHLS.Controls.Add(this.lblAdjustHLSL);
			this.pnlAdjustHLS.Controls.Add(this.lblAdjustHLSH);
			this.pnlAdjustHLS.Location = new System.Drawing.Point(8, 248);
			this.pnlAdjustHLS.Name = "pnlAdjustHLS";
			this.pnlAdjustHLS.Size = new System.Drawing.Size(368, 126);
			this.pnlAdjustHLS.TabIndex = 21;
			this.pnlAdjustHLS.Visible = false;
			// 
			// nudAdjustHLSS
			// 
			this.nudAdjustHLSS.Location = new System.Drawing.Point(80, 77);
			this.nudAdjustHLSS.Minimum = new decimal(new int[] {
				100,
				0,
				0,
				-2147483648});
			this.nudAdjustHLSS.Name = "nudAdjustHLSS";
			this.nudAdjustHLSS.Size = new System.Drawing.Size(56, 20);
			this.nudAdjustHLSS.TabIndex = 5;
			this.nudAdjustHLSS.ValueChanged += new System.EventHandler(this.Settings_Event);
			// 
			// nudAdjustHLSL
			// 
			this.nudAdjustHLSL.Location = new System.Drawing.Point(80, 45);
			this.nudAdjustHLSL.Minimum = new decimal(new int[] {
				100,
				0,
				0,
				-2147483648});
			this.nudAdjustHLSL.Name = "nudAdjustHLSL";
			this.nudAdjustHLSL.Size = new System.Drawing.Size(56, 20);
			this.nudAdjustHLSL.TabIndex = 4;
			this.nudAdjustHLSL.ValueChanged += new System.EventHandler(this.Settings_Event);
			// 
			// nudAdjustHLSH
			// 
			this.nudAdjustHLSH.Location = new System.Drawing.Point(80, 13);
			this.nudAdjustHLSH.Minimum = new decimal(new int[] {
				100,
				0,
				0,
				-2147483648});
			this.nudAdjustHLSH.Name = "nudAdjustHLSH";
			this.nudAdjustHLSH.Size = new System.Drawing.Size(56, 20);
			this.nudAdjustHLSH.TabIndex = 3;
			this.nudAdjustHLSH.ValueChanged += new System.EventHandler(this.Settings_Event);
			// 
			// lblAdjustHLSS
			// 
			this.lblAdjustHLSS.AutoSize = true;
			this.lblAdjustHLSS.Location = new System.Drawing.Point(16, 80);
			this.lblAdjustHLSS.Name = "lblAdjustHLSS";
			this.lblAdjustHLSS.Size = new System.Drawing.Size(55, 13);
			this.lblAdjustHLSS.TabIndex = 2;
			this.lblAdjustHLSS.Text = "Saturation";
			// 
			// lblAdjustHLSL
			// 
			this.lblAdjustHLSL.AutoSize = true;
			this.lblAdjustHLSL.Location = new System.Drawing.Point(16, 48);
			this.lblAdjustHLSL.Name = "lblAdjustHLSL";
			this.lblAdjustHLSL.Size = new System.Drawing.Size(30, 13);
			this.lblAdjustHLSL.TabIndex = 1;
			this.lblAdjustHLSL.Text = "Light";
			// 
			// lblAdjustHLSH
			// 
			this.lblAdjustHLSH.AutoSize = true;
			this.lblAdjustHLSH.Location = new System.Drawing.Point(16, 16);
			this.lblAdjustHLSH.Name = "lblAdjustHLSH";
			this.lblAdjustHLSH.Size = new System.Drawing.Size(27, 13);
			this.lblAdjustHLSH.TabIndex = 0;
			this.lblAdjustHLSH.Text = "Hue";
			// 
			// pnlBalance
			// 
			this.pnlBalance.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.pnlBalance.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.pnlBalance.Controls.Add(this.lblBalanceColor);
			this.pnlBalance.Controls.Add(this.lblBalanceCol);
			this.pnlBalance.Location = new System.Drawing.Point(8, 248);
			this.pnlBalance.Name = "pnlBalance";
			this.pnlBalance.Size = new System.Drawing.Size(368, 126);
			this.pnlBalance.TabIndex = 22;
			this.pnlBalance.Visible = false;
			// 
			// lblBalanceColor
			// 
			this.lblBalanceColor.BackColor = System.Drawing.Color.Lime;
			this.lblBalanceColor.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.lblBalanceColor.Location = new System.Drawing.Point(64, 21);
			this.lblBalanceColor.Name = "lblBalanceColor";
			this.lblBalanceColor.Size = new System.Drawing.Size(20, 20);
			this.lblBalanceColor.TabIndex = 1;
			this.lblBalanceColor.Click += new System.EventHandler(this.lblPickColor_Click);
			// 
			// lblBalanceCol
			// 
			this.lblBalanceCol.AutoSize = true;
			this.lblBalanceCol.Location = new System.Drawing.Point(24, 24);
			this.lblBalanceCol.Name = "lblBalanceCol";
			this.lblBalanceCol.Size = new System.Drawing.Size(31, 13);
			this.lblBalanceCol.TabIndex = 0;
			this.lblBalanceCol.Text = "Color";
			// 
			// pnlAutoCrop
			// 
			this.pnlAutoCrop.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.pnlAutoCrop.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.pnlAutoCrop.Controls.Add(this.lblAutoCropColor);
			this.pnlAutoCrop.Controls.Add(this.lblAutoCropCol);
			this.pnlAutoCrop.Controls.Add(this.nudAutoCropTolerance);
			this.pnlAutoCrop.Controls.Add(this.lblAutoCropTolerance);
			this.pnlAutoCrop.Location = new System.Drawing.Point(8, 248);
			this.pnlAutoCrop.Name = "pnlAutoCrop";
			this.pnlAutoCrop.Size = new System.Drawing.Size(368, 126);
			this.pnlAutoCrop.TabIndex = 23;
			this.pnlAutoCrop.Visible = false;
			// 
			// lblAutoCropColor
			// 
			this.lblAutoCropColor.BackColor = System.Drawing.Color.White;
			this.lblAutoCropColor.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.lblAutoCropColor.Location = new System.Drawing.Point(264, 21);
			this.lblAutoCropColor.Name = "lblAutoCropColor";
			this.lblAutoCropColor.Size = new System.Drawing.Size(20, 20);
			this.lblAutoCropColor.TabIndex = 3;
			this.lblAutoCropColor.Click += new System.EventHandler(this.lblPickColor_Click);
			// 
			// lblAutoCropCol
			// 
			this.lblAutoCropCol.AutoSize = true;
			this.lblAutoCropCol.Location = new System.Drawing.Point(224, 24);
			this.lblAutoCropCol.Name = "lblAutoCropCol";
			this.lblAutoCropCol.Size = new System.Drawing.Size(31, 13);
			this.lblAutoCropCol.TabIndex = 2;
			this.lblAutoCropCol.Text = "Color";
			// 
			// nudAutoCropTolerance
			// 
			this.nudAutoCropTolerance.Location = new System.Drawing.Point(72, 21);
			this.nudAutoCropTolerance.Maximum = new decimal(new int[] {
				254,
				0,
				0,
				0});
			this.nudAutoCropTolerance.Name = "nudAutoCropTolerance";
			this.nudAutoCropTolerance.Size = new System.Drawing.Size(48, 20);
			this.nudAutoCropTolerance.TabIndex = 1;
			this.nudAutoCropTolerance.ValueChanged += new System.EventHandler(this.Settings_Event);
			// 
			// lblAutoCropTolerance
			// 
			this.lblAutoCropTolerance.AutoSize = true;
			this.lblAutoCropTolerance.Location = new System.Drawing.Point(16, 24);
			this.lblAutoCropTolerance.Name = "lblAutoCropTolerance";
			this.lblAutoCropTolerance.Size = new System.Drawing.Size(55, 13);
			this.lblAutoCropTolerance.TabIndex = 0;
			this.lblAutoCropTolerance.Text = "Tolerance";
			// 
			// pnlCrop
			// 
			this.pnlCrop.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.pnlCrop.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.pnlCrop.Controls.Add(this.pnlCropPercent);
			this.pnlCrop.Controls.Add(this.pnlCropExact);
			this.pnlCrop.Controls.Add(this.rbCropPercent);
			this.pnlCrop.Controls.Add(this.rbCropExact);
			this.pnlCrop.Location = new System.Drawing.Point(8, 248);
			this.pnlCrop.Name = "pnlCrop";
			this.pnlCrop.Size = new System.Drawing.Size(368, 126);
			this.pnlCrop.TabIndex = 24;
			this.pnlCrop.Visible = false;
			// 
			// pnlCropPercent
			// 
			this.pnlCropPercent.Controls.Add(this.nudCropBP);
			this.pnlCropPercent.Controls.Add(this.nudCropRP);
			this.pnlCropPercent.Controls.Add(this.nudCropTP);
			this.pnlCropPercent.Controls.Add(this.nudCropLP);
			this.pnlCropPercent.Controls.Add(this.lblCropBP);
			this.pnlCropPercent.Controls.Add(this.lblCropRP);
			this.pnlCropPercent.Controls.Add(this.lblCropLP);
			this.pnlCropPercent.Controls.Add(this.lblCropTP);
			this.pnlCropPercent.Enabled = false;
			this.pnlCropPercent.Location = new System.Drawing.Point(184, 24);
			this.pnlCropPercent.Name = "pnlCropPercent";
			this.pnlCropPercent.Size = new System.Drawing.Size(157, 104);
			this.pnlCropPercent.TabIndex = 9;
			// 
			// nudCropBP
			// 
			this.nudCropBP.DecimalPlaces = 1;
			this.nudCropBP.Location = new System.Drawing.Point(88, 77);
			this.nudCropBP.Maximum = new decimal(new int[] {
				999,
				0,
				0,
				65536});
			this.nudCropBP.Name = "nudCropBP";
			this.nudCropBP.Size = new System.Drawing.Size(56, 20);
			this.nudCropBP.TabIndex = 19;
			this.nudCropBP.ValueChanged += new System.EventHandler(this.Settings_Event);
			// 
			// nudCropRP
			// 
			this.nudCropRP.DecimalPlaces = 1;
			this.nudCropRP.Location = new System.Drawing.Point(88, 53);
			this.nudCropRP.Maximum = new decimal(new int[] {
				999,
				0,
				0,
				65536});
			this.nudCropRP.Name = "nudCropRP";
			this.nudCropRP.Size = new System.Drawing.Size(56, 20);
			this.nudCropRP.TabIndex = 18;
			this.nudCropRP.ValueChanged += new System.EventHandler(this.Settings_Event);
			// 
			// nudCropTP
			// 
			this.nudCropTP.DecimalPlaces = 1;
			this.nudCropTP.Location = new System.Drawing.Point(88, 29);
			this.nudCropTP.Maximum = new decimal(new int[] {
				999,
				0,
				0,
				65536});
			this.nudCropTP.Name = "nudCropTP";
			this.nudCropTP.Size = new System.Drawing.Size(56, 20);
			this.nudCropTP.TabIndex = 17;
			this.nudCropTP.ValueChanged += new System.EventHandler(this.Settings_Event);
			// 
			// nudCropLP
			// 
			this.nudCropLP.DecimalPlaces = 1;
			this.nudCropLP.Location = new System.Drawing.Point(88, 5);
			this.nudCropLP.Maximum = new decimal(new int[] {
				999,
				0,
				0,
				65536});
			this.nudCropLP.Name = "nudCropLP";
			this.nudCropLP.Size = new System.Drawing.Size(56, 20);
			this.nudCropLP.TabIndex = 16;
			this.nudCropLP.ValueChanged += new System.EventHandler(this.Settings_Event);
			// 
			// lblCropBP
			// 
			this.lblCropBP.Location = new System.Drawing.Point(8, 80);
			this.lblCropBP.Name = "lblCropBP";
			this.lblCropBP.Size = new System.Drawing.Size(80, 16);
			this.lblCropBP.TabIndex = 15;
			this.lblCropBP.Text = "Bottom Margin";
			// 
			// lblCropRP
			// 
			this.lblCropRP.Location = new System.Drawing.Point(8, 56);
			this.lblCropRP.Name = "lblCropRP";
			this.lblCropRP.Size = new System.Drawing.Size(72, 16);
			this.lblCropRP.TabIndex = 14;
			this.lblCropRP.Text = "Right Margin";
			// 
			// lblCropLP
			// 
			this.lblCropLP.AutoSize = true;
			this.lblCropLP.Location = new System.Drawing.Point(8, 8);
			this.lblCropLP.Name = "lblCropLP";
			this.lblCropLP.Size = new System.Drawing.Size(60, 13);
			this.lblCropLP.TabIndex = 10;
			this.lblCropLP.Text = "Left Margin";
			// 
			// lblCropTP
			// 
			this.lblCropTP.AutoSize = true;
			this.lblCropTP.Location = new System.Drawing.Point(8, 32);
			this.lblCropTP.Name = "lblCropTP";
			this.lblCropTP.Size = new System.Drawing.Size(61, 13);
			this.lblCropTP.TabIndex = 11;
			this.lblCropTP.Text = "Top Margin";
			// 
			// pnlCropExact
			// 
			this.pnlCropExact.Controls.Add(this.txtCropBE);
			this.pnlCropExact.Controls.Add(this.txtCropRE);
			this.pnlCropExact.Controls.Add(this.lblCropBE);
			this.pnlCropExact.Controls.Add(this.lblCropRE);
			this.pnlCropExact.Controls.Add(this.txtCropTE);
			this.pnlCropExact.Controls.Add(this.txtCropLE);
			this.pnlCropExact.Controls.Add(this.lblCropLE);
			this.pnlCropExact.Controls.Add(this.lblCropTE);
			this.pnlCropExact.Location = new System.Drawing.Point(8, 24);
			this.pnlCropExact.Name = "pnlCropExact";
			this.pnlCropExact.Size = new System.Drawing.Size(160, 104);
			this.pnlCropExact.TabIndex = 8;
			// 
			// txtCropBE
			// 
			this.txtCropBE.Location = new System.Drawing.Point(88, 77);
			this.txtCropBE.MaxLength = 5;
			this.txtCropBE.Name = "txtCropBE";
			this.txtCropBE.Size = new System.Drawing.Size(56, 20);
			this.txtCropBE.TabIndex = 9;
			this.txtCropBE.Text = "0";
			this.txtCropBE.Validated += new System.EventHandler(this.txtCropE_Validated);
			// 
			// txtCropRE
			// 
			this.txtCropRE.Location = new System.Drawing.Point(88, 53);
			this.txtCropRE.MaxLength = 5;
			this.txtCropRE.Name = "txtCropRE";
			this.txtCropRE.Size = new System.Drawing.Size(56, 20);
			this.txtCropRE.TabIndex = 8;
			this.txtCropRE.Text = "0";
			this.txtCropRE.Validated += new System.EventHandler(this.txtCropE_Validated);
			// 
			// lblCropBE
			// 
			this.lblCropBE.Location = new System.Drawing.Point(8, 80);
			this.lblCropBE.Name = "lblCropBE";
			this.lblCropBE.Size = new System.Drawing.Size(80, 16);
			this.lblCropBE.TabIndex = 7;
			this.lblCropBE.Text = "Bottom Margin";
			// 
			// lblCropRE
			// 
			this.lblCropRE.Location = new System.Drawing.Point(8, 56);
			this.lblCropRE.Name = "lblCropRE";
			this.lblCropRE.Size = new System.Drawing.Size(72, 16);
			this.lblCropRE.TabIndex = 6;
			this.lblCropRE.Text = "Right Margin";
			// 
			// txtCropTE
			// 
			this.txtCropTE.Location = new System.Drawing.Point(88, 29);
			this.txtCropTE.MaxLength = 5;
			this.txtCropTE.Name = "txtCropTE";
			this.txtCropTE.Size = new System.Drawing.Size(56, 20);
			this.txtCropTE.TabIndex = 5;
			this.txtCropTE.Text = "0";
			this.txtCropTE.Validated += new System.EventHandler(this.txtCropE_Validated);
			// 
			// txtCropLE
			// 
			this.txtCropLE.Location = new System.Drawing.Point(88, 5);
			this.txtCropLE.MaxLength = 5;
			this.txtCropLE.Name = "txtCropLE";
			this.txtCropLE.Size = new System.Drawing.Size(56, 20);
			this.txtCropLE.TabIndex = 4;
			this.txtCropLE.Text = "0";
			this.txtCropLE.Validated += new System.EventHandler(this.txtCropE_Validated);
			// 
			// lblCropLE
			// 
			this.lblCropLE.AutoSize = true;
			this.lblCropLE.Location = new System.Drawing.Point(8, 8);
			this.lblCropLE.Name = "lblCropLE";
			this.lblCropLE.Size = new System.Drawing.Size(60, 13);
			this.lblCropLE.TabIndex = 2;
			this.lblCropLE.Text = "Left Margin";
			// 
			// lblCropTE
			// 
			this.lblCropTE.AutoSize = true;
			this.lblCropTE.Location = new System.Drawing.Point(8, 32);
			this.lblCropTE.Name = "lblCropTE";
			this.lblCropTE.Size = new System.Drawing.Size(61, 13);
			this.lblCropTE.TabIndex = 3;
			this.lblCropTE.Text = "Top Margin";
			// 
			// rbCropPercent
			// 
			this.rbCropPercent.Location = new System.Drawing.Point(192, 8);
			this.rbCropPercent.Name = "rbCropPercent";
			this.rbCropPercent.Size = new System.Drawing.Size(120, 16);
			this.rbCropPercent.TabIndex = 7;
			this.rbCropPercent.Text = "Percent";
			this.rbCropPercent.CheckedChanged += new System.EventHandler(this.rbCrop_CheckedChanged);
			// 
			// rbCropExact
			// 
			this.rbCropExact.Checked = true;
			this.rbCropExact.Location = new System.Drawing.Point(16, 8);
			this.rbCropExact.Name = "rbCropExact";
			this.rbCropExact.Size = new System.Drawing.Size(96, 16);
			this.rbCropExact.TabIndex = 6;
			this.rbCropExact.TabStop = true;
			this.rbCropExact.Text = "Exact";
			this.rbCropExact.CheckedChanged += new System.EventHandler(this.rbCrop_CheckedChanged);
			// 
			// pnlFilterSize
			// 
			this.pnlFilterSize.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.pnlFilterSize.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.pnlFilterSize.Controls.Add(this.nudFilterSize);
			this.pnlFilterSize.Controls.Add(this.lblFilterSize);
			this.pnlFilterSize.Location = new System.Drawing.Point(8, 248);
			this.pnlFilterSize.Name = "pnlFilterSize";
			this.pnlFilterSize.Size = new System.Drawing.Size(368, 126);
			this.pnlFilterSize.TabIndex = 25;
			this.pnlFilterSize.Visible = false;
			// 
			// nudFilterSize
			// 
			this.nudFilterSize.Location = new System.Drawing.Point(80, 21);
			this.nudFilterSize.Maximum = new decimal(new int[] {
				15,
				0,
				0,
				0});
			this.nudFilterSize.Minimum = new decimal(new int[] {
				2,
				0,
				0,
				0});
			this.nudFilterSize.Name = "nudFilterSize";
			this.nudFilterSize.Size = new System.Drawing.Size(48, 20);
			this.nudFilterSize.TabIndex = 1;
			this.nudFilterSize.Value = new decimal(new int[] {
				2,
				0,
				0,
				0});
			this.nudFilterSize.ValueChanged += new System.EventHandler(this.Settings_Event);
			// 
			// lblFilterSize
			// 
			this.lblFilterSize.AutoSize = true;
			this.lblFilterSize.Location = new System.Drawing.Point(16, 24);
			this.lblFilterSize.Name = "lblFilterSize";
			this.lblFilterSize.Size = new System.Drawing.Size(52, 13);
			this.lblFilterSize.TabIndex = 0;
			this.lblFilterSize.Text = "Filter Size";
			// 
			// pnlPercentage
			// 
			this.pnlPercentage.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.pnlPercentage.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.pnlPercentage.Controls.Add(this.nudPercentage);
			this.pnlPercentage.Controls.Add(this.lblPercentage);
			this.pnlPercentage.Location = new System.Drawing.Point(8, 248);
			this.pnlPercentage.Name = "pnlPercentage";
			this.pnlPercentage.Size = new System.Drawing.Size(368, 126);
			this.pnlPercentage.TabIndex = 26;
			this.pnlPercentage.Visible = false;
			// 
			// nudPercentage
			// 
			this.nudPercentage.Location = new System.Drawing.Point(88, 21);
			this.nudPercentage.Minimum = new decimal(new int[] {
				1,
				0,
				0,
				0});
			this.nudPercentage.Name = "nudPercentage";
			this.nudPercentage.Size = new System.Drawing.Size(48, 20);
			this.nudPercentage.TabIndex = 1;
			this.nudPercentage.Value = new decimal(new int[] {
				50,
				0,
				0,
				0});
			this.nudPercentage.ValueChanged += new System.EventHandler(this.Settings_Event);
			// 
			// lblPercentage
			// 
			this.lblPercentage.AutoSize = true;
			this.lblPercentage.Location = new System.Drawing.Point(16, 24);
			this.lblPercentage.Name = "lblPercentage";
			this.lblPercentage.Size = new System.Drawing.Size(62, 13);
			this.lblPercentage.TabIndex = 0;
			this.lblPercentage.Text = "Percentage";
			// 
			// pnlEdgeDetect
			// 
			this.pnlEdgeDetect.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.pnlEdgeDetect.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.pnlEdgeDetect.Controls.Add(this.cboEdgeDetect);
			this.pnlEdgeDetect.Controls.Add(this.lblEdgeDetect);
			this.pnlEdgeDetect.Location = new System.Drawing.Point(8, 248);
			this.pnlEdgeDetect.Name = "pnlEdgeDetect";
			this.pnlEdgeDetect.Size = new System.Drawing.Size(368, 126);
			this.pnlEdgeDetect.TabIndex = 27;
			this.pnlEdgeDetect.Visible = false;
			// 
			// cboEdgeDetect
			// 
			this.cboEdgeDetect.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cboEdgeDetect.Items.AddRange(new object[] {
				"Light",
				"Medium",
				"Heavy"});
			this.cboEdgeDetect.Location = new System.Drawing.Point(56, 21);
			this.cboEdgeDetect.Name = "cboEdgeDetect";
			this.cboEdgeDetect.Size = new System.Drawing.Size(88, 21);
			this.cboEdgeDetect.TabIndex = 1;
			this.cboEdgeDetect.SelectedIndexChanged += new System.EventHandler(this.Settings_Event);
			// 
			// lblEdgeDetect
			// 
			this.lblEdgeDetect.AutoSize = true;
			this.lblEdgeDetect.Location = new System.Drawing.Point(16, 24);
			this.lblEdgeDetect.Name = "lblEdgeDetect";
			this.lblEdgeDetect.Size = new System.Drawing.Size(31, 13);
			this.lblEdgeDetect.TabIndex = 0;
			this.lblEdgeDetect.Text = "Type";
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
			// 
			// tlbImage
			// 
			this.tlbImage.Appearance = System.Windows.Forms.ToolBarAppearance.Flat;
			this.tlbImage.AutoSize = false;
			this.tlbImage.Buttons.AddRange(new System.Windows.Forms.ToolBarButton[] {
				this.tlbViewPrev,
				this.tlbViewNext,
				this.tlbSep1,
				this.tlbZoomOut,
				this.tlbZoomIn,
				this.tlbZoomToFit,
				this.tlbZoom100});
			this.tlbImage.Divider = false;
			this.tlbImage.Dock = System.Windows.Forms.DockStyle.None;
			this.tlbImage.DropDownArrows = true;
			this.tlbImage.ImageList = this.imglTlbImage;
			this.tlbImage.Location = new System.Drawing.Point(248, 24);
			this.tlbImage.Name = "tlbImage";
			this.tlbImage.ShowToolTips = true;
			this.tlbImage.Size = new System.Drawing.Size(24, 144);
			this.tlbImage.TabIndex = 30;
			this.tlbImage.TextAlign = System.Windows.Forms.ToolBarTextAlign.Right;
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
			// tlbZoomToFit
			// 
			this.tlbZoomToFit.ImageIndex = 3;
			this.tlbZoomToFit.Name = "tlbZoomToFit";
			this.tlbZoomToFit.Tag = "Zoom To Fit";
			this.tlbZoomToFit.ToolTipText = "Zoom To Fit";
			// 
			// tlbZoom100
			// 
			this.tlbZoom100.ImageIndex = 6;
			this.tlbZoom100.Name = "tlbZoom100";
			this.tlbZoom100.Tag = "Zoom100";
			this.tlbZoom100.ToolTipText = "Zoom 100%";
			// 
			// lblZoom
			// 
			this.lblZoom.BackColor = System.Drawing.Color.Transparent;
			this.lblZoom.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			this.lblZoom.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(192)))));
			this.lblZoom.Location = new System.Drawing.Point(262, 205);
			this.lblZoom.Name = "lblZoom";
			this.lblZoom.Size = new System.Drawing.Size(33, 12);
			this.lblZoom.TabIndex = 31;
			this.lblZoom.Text = "100%";
			// 
			// label2
			// 
			this.label2.Location = new System.Drawing.Point(224, 205);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(37, 11);
			this.label2.TabIndex = 32;
			this.label2.Text = "Zoom:";
			// 
			// btnInfo
			// 
			this.btnInfo.Font = new System.Drawing.Font("Microsoft Sans Serif", 6.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.btnInfo.Location = new System.Drawing.Point(8, 200);
			this.btnInfo.Name = "btnInfo";
			this.btnInfo.Size = new System.Drawing.Size(56, 21);
			this.btnInfo.TabIndex = 33;
			this.btnInfo.Text = "Image Info";
			this.btnInfo.Click += new System.EventHandler(this.btnInfo_Click);
			// 
			// frmEffects
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.btnCancel;
			this.ClientSize = new System.Drawing.Size(522, 381);
			this.Controls.Add(this.pnlResize);
			this.Controls.Add(this.btnInfo);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.lblZoom);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.pnlConvert);
			this.Controls.Add(this.tlbImage);
			this.Controls.Add(this.pnlEdgeDetect);
			this.Controls.Add(this.pnlFilterSize);
			this.Controls.Add(this.pnlAutoCrop);
			this.Controls.Add(this.pnlCrop);
			this.Controls.Add(this.btnUpdate);
			this.Controls.Add(this.cboImage);
			this.Controls.Add(this.grpNew);
			this.Controls.Add(this.grpOriginal);
			this.Controls.Add(this.pnlCommands);
			this.Controls.Add(this.pnlBalance);
			this.Controls.Add(this.pnlSepia);
			this.Controls.Add(this.pnlAdjustHLS);
			this.Controls.Add(this.pnlRotate);
			this.Controls.Add(this.pnlGamma);
			this.Controls.Add(this.pnlContrast);
			this.Controls.Add(this.pnlBrightness);
			this.Controls.Add(this.pnlAdjust);
			this.Controls.Add(this.pnlDefault);
			this.Controls.Add(this.pnlFlip);
			this.Controls.Add(this.pnlPercentage);
			this.Controls.Add(this.chkInstantUpdate);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.Name = "frmEffects";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Effects & Filters";
			this.Load += new System.EventHandler(this.frmEffects_Load);
			this.grpOriginal.ResumeLayout(false);
			this.grpNew.ResumeLayout(false);
			this.pnlFlip.ResumeLayout(false);
			this.pnlFlip.PerformLayout();
			this.pnlCommands.ResumeLayout(false);
			this.pnlRotate.ResumeLayout(false);
			this.pnlRotate.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.nudRotateDegrees)).EndInit();
			this.pnlResize.ResumeLayout(false);
			this.pnlResize.PerformLayout();
			this.pnlResizePercent.ResumeLayout(false);
			this.pnlResizePercent.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.nudResizePH)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.nudResizePW)).EndInit();
			this.pnlResizeExact.ResumeLayout(false);
			this.pnlResizeExact.PerformLayout();
			this.pnlConvert.ResumeLayout(false);
			this.pnlConvert.PerformLayout();
			this.pnlConvertICO.ResumeLayout(false);
			this.pnlConvertPNG.ResumeLayout(false);
			this.pnlConvertPNG.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.nudPNGCompression)).EndInit();
			this.pnlConvertTIFF.ResumeLayout(false);
			this.pnlConvertTIFF.PerformLayout();
			this.pnlConvertJPG.ResumeLayout(false);
			this.pnlConvertJPG.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.nudJPGQuality)).EndInit();
			this.pnlBrightness.ResumeLayout(false);
			this.pnlBrightness.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.nudBrightness)).EndInit();
			this.pnlContrast.ResumeLayout(false);
			this.pnlContrast.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.nudContrast)).EndInit();
			this.pnlGamma.ResumeLayout(false);
			this.pnlGamma.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.nudGamma)).EndInit();
			this.pnlAdjust.ResumeLayout(false);
			this.pnlAdjust.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.nudAdjustGamma)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.nudAdjustContrast)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.nudAdjustBrightness)).EndInit();
			this.pnlSepia.ResumeLayout(false);
			this.pnlSepia.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.nudSepiaPercent)).EndInit();
			this.pnlAdjustHLS.ResumeLayout(false);
			this.pnlAdjustHLS.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.nudAdjustHLSS)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.nudAdjustHLSL)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.nudAdjustHLSH)).EndInit();
			this.pnlBalance.ResumeLayout(false);
			this.pnlBalance.PerformLayout();
			this.pnlAutoCrop.ResumeLayout(false);
			this.pnlAutoCrop.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.nudAutoCropTolerance)).EndInit();
			this.pnlCrop.ResumeLayout(false);
			this.pnlCropPercent.ResumeLayout(false);
			this.pnlCropPercent.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.nudCropBP)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.nudCropRP)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.nudCropTP)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.nudCropLP)).EndInit();
			this.pnlCropExact.ResumeLayout(false);
			this.pnlCropExact.PerformLayout();
			this.pnlFilterSize.ResumeLayout(false);
			this.pnlFilterSize.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.nudFilterSize)).EndInit();
			this.pnlPercentage.ResumeLayout(false);
			this.pnlPercentage.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.nudPercentage)).EndInit();
			this.pnlEdgeDetect.ResumeLayout(false);
			this.pnlEdgeDetect.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		#endregion

		#region Events
		private void frmEffects_Load(object sender, System.EventArgs e)
		{
			// Only the first show scales the form for its font (wider under Mono than the
			// designer's); StartForm gives every later show the size that first show reached.
			if (loadedSize.IsEmpty) loadedSize = this.Size;
		}

		/// <summary>
		/// Stays Size.Empty until the first Load. StartForm sets Size before ShowDialog raises
		/// Load, so the first call uses the 528 x 408 fallback and later calls use the recorded
		/// size.
		/// </summary>
		private Size loadedSize;

		// Update Image
		private void cboImage_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// The combo text is used as the file path. The two-argument ZoomToFit only sets the
			// zoom and its label without redrawing, so it runs before SetImg hands the image to
			// the view.
			imgOriginal = General.LoadImage(cboImage.SelectedItem.ToString());
			ZoomToFit(picOriginal, imgOriginal);
			picOriginal.SetImg(imgOriginal);

			// Returns a clone while lockUpdate is set, and null if the resize or crop fields fail
			// validation; ZoomToFit then returns early and the view is given null.
			imgNew = ApplyEffect(imgOriginal);
			ZoomToFit(picNew, imgNew);
			picNew.SetImg(imgNew);

			GC.Collect();
		}

		private void btnUpdate_Click(object sender, System.EventArgs e)
		{
			imgUpdate();
		}

		private void btnApply_Click(object sender, System.EventArgs e)
		{
			// The current file is checked before anything is written; Apply to All instead checks
			// each file inside the loop. Conversion skips the check, as it does there.
			if(string.Compare(effect, "convert", true) != 0 && !General.IsImageOut(cboImage.SelectedItem.ToString())) {
				MessageBox.Show(this, "The program doesn't support saving this type of picture file", this.effect, 
					MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
				return;
			}

			// A non-negative index makes ApplyEffectToFiles process just that one entry.
			ApplyEffectToFiles(cboImage.SelectedIndex);
		}

		private void btnApplyAll_Click(object sender, System.EventArgs e)
		{
			// -1 selects every entry in the file list.
			ApplyEffectToFiles(-1);
		}

		#endregion

		#region Effect inits
		/// <summary>
		/// The order of steps matters: lockUpdate is raised before the first selection and before
		/// the defaults are set, because both fire handlers that would otherwise preview the effect
		/// with unset controls. It is lowered only after the panel is shown, and one real preview
		/// follows.
		/// </summary>
		public void StartForm(Form parent, string _effect, System.Collections.Generic.List<string> filesIn)
		{
			imgConverter.NumberOfFormats();

			this.effect = _effect;

			// Upper-cases the first letter and each letter after a space, for example "auto crop"
			// becomes "Auto Crop"; "adjusthls" would become "Adjusthls", so it is special-cased on
			// the next line.
			string str = effect;
			// Capitalize effect title
			for(int i = 0; i < str.Length; i++)
				if (i == 0 || (i > 0 && str[i-1] == ' ')) str = str.Substring(0, i) + Char.ToUpper(str[i]) + str.Substring(i+1);
			if (str == "Adjusthls") str = "AdjustHLS";
			this.Text = str;

			// Both views start at 100%, although selecting the first file below fits them to their
			// images again.
			this.picNew.imgZoom = this.picOriginal.imgZoom = 1;

			cboImage.Items.Clear();
			for(int i = 0; i < filesIn.Count; i++) cboImage.Items.Add(filesIn[i]);

			lockUpdate = true;

			// Selecting index 0 raises cboImage_SelectedIndexChanged, which loads imgOriginal; the
			// resize defaults below read its size.
			if (cboImage.Items.Count > 0) cboImage.SelectedIndex = 0;

			if (pnlLastEffect != null) pnlLastEffect.Visible = false;
			switch(effect) {
				// The exact boxes start at the original's pixel size, both percentages at 100, and
				// the mode at its first entry, "Quick".
				case "resize": txtResizeEW.Text = imgOriginal.Width.ToString(); txtResizeEH.Text = imgOriginal.Height.ToString(); nudResizePW.Value = nudResizePH.Value = 100; cboResizeMode.SelectedIndex = 0; break;
				case "flip": cboFlip.SelectedIndex = 0; break;
				// Selecting a type raises cboConvertType_SelectedIndexChanged, which shows that
				// type's options panel; TIFF index 1 is "RLE" and ICO index 2 is "32 x 32".
				case "convert": cboConvertType.SelectedIndex = 0; cboTIFFCompression.SelectedIndex = 1; cboICOSize.SelectedIndex = 2; break;
				case "edge detect": cboEdgeDetect.SelectedIndex = 0; break;
				default: break;}

			Control pnl;
			// The Hashtable indexer returns null for a missing key, so effects such as "negative"
			// or "emboss", which have no settings, get the empty pnlDefault.
			pnl = (Control)EffectPanels[effect];
			if (pnl != null) pnlLastEffect = (Panel)pnl;
			else pnlLastEffect = pnlDefault;

			pnlLastEffect.Visible = true;
			// Every effect panel occupies the same rectangle, so the chosen one must be brought to
			// the front to be seen.
			pnlLastEffect.BringToFront();

			lockUpdate = false;
			imgUpdate();
			cboImage.Focus();
			
			this.Size = loadedSize.IsEmpty ? new Size(528, 408) : loadedSize;
			// ShowDialog blocks until the form closes, so StartForm returns only after the user is
			// done.
			if(parent != null) this.ShowDialog(parent);
			else this.ShowDialog();
		}
		#endregion

		private void btnInfo_Click(object sender, System.EventArgs e)
		{
			General.ShowImageInfo(this, cboImage.SelectedItem.ToString());
		}

		#region Apply Effect function

		private Image ApplyEffect(Image src)
		{
			// Preview mode: no paths are used and the result is returned as a new image.
			return ApplyEffect(src, "", "", false);
		}

		/// <summary>
		/// File mode: for conversion the output path is the input path with the text after its last
		/// '.' replaced by the chosen type, for example "pic.png" with JPG becomes "pic.jpg"; a
		/// path with no dot just gets the extension appended.
		/// </summary>
		private void ApplyEffect(string fin, string fout)
		{
			if (effect == "convert") {
				int k = fin.LastIndexOf('.');
				if (k >= 0) fout = fin.Substring(0, k);
				else fout = fin;
				fout = fout + "." + cboConvertType.SelectedItem.ToString().ToLower();
			}

			// The returned image is discarded; in file mode the result is the written file, and
			// failures appear only as ApplyEffect's message boxes.
			ApplyEffect(null, fin, fout, true);
		}

		/// <summary>
		/// Dispatches on effect. With ToFile false it calls the in-memory method, which fills dst
		/// by reference from src; with ToFile true it calls the matching F method with fin and
		/// fout, and dst stays null except briefly for ICO. A name with no case leaves error at 0
		/// and returns null.
		/// </summary>
		private Image ApplyEffect(Image src, string fin, string fout, bool ToFile)
		{
			// The lock applies only to previews; file writes always run. Cloning gives the caller
			// an image of its own to hand to the view.
			if (!ToFile && lockUpdate) return (Image) src.Clone();

			// Library convention as used below: 0 is success, a negative code gets a generic
			// message, and any other code is looked up through GetError.
			int error = 0;
			Image dst = null;

			switch(effect) {
				#region Flip
				case "flip": 
					// Horizontal is kept if the combo has no selection (index -1).
					ConverterDLL.Converter.Effects.FLIP_MODE mode = ConverterDLL.Converter.Effects.FLIP_MODE.FLIP_HORIZONTAL;
					switch(cboFlip.SelectedIndex) {
						case 0: mode = ConverterDLL.Converter.Effects.FLIP_MODE.FLIP_HORIZONTAL; break;
						case 1: mode = ConverterDLL.Converter.Effects.FLIP_MODE.FLIP_VERTICAL; break;
						case 2: mode = ConverterDLL.Converter.Effects.FLIP_MODE.FLIP_BOTH; break;}

					if (!ToFile) {error = imgConverter._effects.Flip(src, ref dst, mode);
					} else {       error = imgConverter._effects.FlipF(fin, fout, mode); }
					
					break;
				#endregion
				#region Resize
				case "resize":
					if (rbResizeExact.Checked) {
						// A value must be a whole number of at least 1, and the boxes hold at most
						// five digits, so 99999. A failed check returns null before any library
						// call.
						if (!General.IsInteger(this, "Resize", txtResizeEW, 1, int.MaxValue) || 
							!General.IsInteger(this, "Resize", txtResizeEH, 1, int.MaxValue)) return null;
						int W = Convert.ToInt32(txtResizeEW.Text);
						int H = Convert.ToInt32(txtResizeEH.Text);

						// The combo index is cast straight to RESIZE_MODE, so the combo items must
						// stay in the enum's order.
						if (!ToFile) {error = imgConverter._effects.Resize(src, ref dst, W, H, (ConverterDLL.Converter.Effects.RESIZE_MODE) cboResizeMode.SelectedIndex);
						} else {       error = imgConverter._effects.ResizeF(fin, fout, W, H, (ConverterDLL.Converter.Effects.RESIZE_MODE) cboResizeMode.SelectedIndex); }
					} else {
						// Percent mode passes the two spin values, from 0.1 to 10000 with one
						// decimal place; with Constrain Proportions checked they are kept equal.
						float W = (float) nudResizePW.Value;
						float H = (float) nudResizePH.Value;
						
						if (!ToFile) {error = imgConverter._effects.ResizeRatio(src, ref dst, W, H, (ConverterDLL.Converter.Effects.RESIZE_MODE) cboResizeMode.SelectedIndex);
						} else {       error = imgConverter._effects.ResizeRatioF(fin, fout, W, H, (ConverterDLL.Converter.Effects.RESIZE_MODE) cboResizeMode.SelectedIndex);}
					}
					break;
				#endregion
				#region Rotate
				case "rotate": 
					// Clockwise becomes a negative angle and counter-clockwise a positive one: 90
					// degrees clockwise is passed as -90, counter-clockwise as 90.
					int deg = -1;
					
					if (rbRotateCW.Checked) deg *= (int) nudRotateDegrees.Value;
					else deg = (int) nudRotateDegrees.Value;

					if (!ToFile) {error = imgConverter._effects.Rotate(src, ref dst, deg, lblRotateBColor.BackColor);
					} else {       error = imgConverter._effects.RotateF(fin, fout, deg, lblRotateBColor.BackColor); }
					break;
				#endregion
				#region Adjust
				case "brightness": 
					if (!ToFile) {error = imgConverter._effects.Brightness(src, ref dst, (int) nudBrightness.Value);
					} else {       error = imgConverter._effects.BrightnessF(fin, fout, (int) nudBrightness.Value); }
					break;
				case "contrast": 
					if (!ToFile) {error = imgConverter._effects.Contrast(src, ref dst, (int) nudContrast.Value);
					} else {       error = imgConverter._effects.ContrastF(fin, fout, (int) nudContrast.Value); }
					break;
				case "gamma": 
					if (!ToFile) {error = imgConverter._effects.Gamma(src, ref dst, (double) nudGamma.Value);
					} else {       error = imgConverter._effects.GammaF(fin, fout, (double) nudGamma.Value); }
					break;
				case "negative": 
					if (!ToFile) {error = imgConverter._effects.Negative(src, ref dst);
					} else {       error = imgConverter._effects.NegativeF(fin, fout); }
					break;
				case "sepia": 
					if (!ToFile) {error = imgConverter._effects.Sepia(src, ref dst, (int) nudSepiaPercent.Value, lblSepiaColor.BackColor);
					} else {       error = imgConverter._effects.SepiaF(fin, fout, (int) nudSepiaPercent.Value, lblSepiaColor.BackColor); }
					break;
				case "convert": 
					ConverterDLL.Converter.SAVE_PARAMS convertParams = new ConverterDLL.Converter.SAVE_PARAMS();
					// Fills the defaults by reference first, so only the fields set for the chosen
					// format below differ from them.
					ConverterDLL.Converter.InitConvertParams(ref convertParams);
					
					string str = cboConvertType.SelectedItem.ToString().ToLower();
					convertParams.FormatName = General.GetImgExtID(str);

					switch (str) {
						case "jpg": 
							convertParams.Progressive = chkJPGProgressive.Checked;
							convertParams.Quality = (int) nudJPGQuality.Value;
							convertParams.OptimizeHuffmanTable = chkJPGHuffman.Checked;
							break;
						case "tiff": 
							// The combo index is cast to TIFFCompression, so its items must stay
							// in that enum's order.
							convertParams.Compression = (ConverterDLL.Converter.TIFFCompression) cboTIFFCompression.SelectedIndex;
							break;
						case "png": 
							convertParams.CompressionLevel = (int) nudPNGCompression.Value;
							break;
					}
					
					if (str == "ico") {
						// In file mode src arrives null, so the image is loaded from fin before
						// it is resized or copied.
						if (ToFile) ConverterDLL.Converter.LoadImg(fin, ref src);
						if (chkICOResize.Checked) {
							// The source size is kept if no size is selected; otherwise, for
							// example, index 3 gives a 48 x 48 bilinear resize.
							int W = src.Width; int H = src.Height;
							
							switch (cboICOSize.SelectedIndex) {
								case 0: W = H = 16; break;
								case 1: W = H = 24; break;
								case 2: W = H = 32; break;
								case 3: W = H = 48; break;
								case 4: W = H = 64; break;
							}

							error = imgConverter._effects.Resize(src, ref dst, W, H, 
								ConverterDLL.Converter.Effects.RESIZE_MODE.RESIZE_BILINEAR);
						} else {
							dst = (Image) src.Clone();
						}

						// ICO goes through SaveImg with the resized bitmap instead of ConvertF, so
						// the resize takes effect in the file. Both images are then released.
						if (ToFile) { error = ConverterDLL.Converter.SaveImg(fout, dst, convertParams); src.Dispose(); dst.Dispose(); dst = null; }
					} else {
						if (!ToFile) {error = imgConverter._effects.Convert(src, ref dst, convertParams);
						} else {       error = imgConverter._effects.ConvertF(fin, fout, convertParams); }
					}

					break;

				#region Repair
				case "adjust": 
					if (!ToFile) {error = imgConverter._effects.Adjust(src, ref dst, (int) nudAdjustBrightness.Value, (int) nudAdjustContrast.Value, (double) nudAdjustGamma.Value);
					} else {       error = imgConverter._effects.AdjustF(fin, fout, (int) nudAdjustBrightness.Value, (int) nudAdjustContrast.Value, (double) nudAdjustGamma.Value); }
					break;
				case "auto contrast": 
					// AutoContrast, AutoLevels and ImageDenoising return the image instead of a
					// status code, so error stays 0 for them in preview mode.
					if (!ToFile) {dst = imgConverter._effects.AutoContrast(src);
					} else {       error = imgConverter._effects.AutoContrastF(fin, fout); }
					break;
				case "auto levels": 
					if (!ToFile) {dst = imgConverter._effects.AutoLevels(src);
					} else {       error = imgConverter._effects.AutoLevelsF(fin, fout); }
					break;
				case "equalize": 
					if (!ToFile) {error = imgConverter._effects.Equalize(src, ref dst);
					} else {       error = imgConverter._effects.EqualizeF(fin, fout); }
					break;
				case "normalize": 
					if (!ToFile) {error = imgConverter._effects.Normalize(src, ref dst);
					} else {       error = imgConverter._effects.NormalizeF(fin, fout); }
					break;

				#region Adjust
				case "balance": 
					if (!ToFile) {error = imgConverter._effects.Balance(src, ref dst, lblBalanceColor.BackColor);
					} else {       error = imgConverter._effects.BalanceF(fin, fout, lblBalanceColor.BackColor); }
					break;
				case "adjusthls": 
					if (!ToFile) {error = imgConverter._effects.AdjustHLS(src, ref dst, (int) nudAdjustHLSH.Value, (int) nudAdjustHLSL.Value, (int) nudAdjustHLSS.Value);
					} else {       error = imgConverter._effects.AdjustHLSF(fin, fout, (int) nudAdjustHLSH.Value, (int) nudAdjustHLSL.Value, (int) nudAdjustHLSS.Value); }
					break;
				case "log correction": 
					if (!ToFile) {error = imgConverter._effects.LogCorrection(src, ref dst);
					} else {       error = imgConverter._effects.LogCorrectionF(fin, fout); }
					break;
				#endregion Adjust
				#endregion Repair
				
				#region Crop
				case "auto crop": 
					if (!ToFile) {error = imgConverter._effects.AutoCrop(src, ref dst, lblAutoCropColor.BackColor, (int) nudAutoCropTolerance.Value);
					} else {       error = imgConverter._effects.AutoCropF(fin, fout, lblAutoCropColor.BackColor, (int) nudAutoCropTolerance.Value); }
					break;

				case "crop":
					if (rbCropExact.Checked) {
						// Margins must be whole numbers of 0 or more; any failure returns null
						// before cropping.
						if (!General.IsInteger(this, "Crop", txtCropLE, 0, int.MaxValue) || 
							!General.IsInteger(this, "Crop", txtCropTE, 0, int.MaxValue) || 
							!General.IsInteger(this, "Crop", txtCropRE, 0, int.MaxValue) || 
							!General.IsInteger(this, "Crop", txtCropBE, 0, int.MaxValue)) return null;
						int L = Convert.ToInt32(txtCropLE.Text);
						int R = Convert.ToInt32(txtCropRE.Text);
						int T = Convert.ToInt32(txtCropTE.Text);
						int B = Convert.ToInt32(txtCropBE.Text);
						
						// Note the argument order left, top, right, bottom, which differs from the
						// order the fields are read above.
						if (!ToFile) {error = imgConverter._effects.Crop(src, ref dst, L, T, R, B);
						} else {       error = imgConverter._effects.CropF(fin, fout, L, T, R, B); }
					} else {
						// Percent margins range from 0 to 99.9 in steps of 0.1.
						float L = (float) nudCropLP.Value;
						float T = (float)	nudCropTP.Value;
						float R = (float)	nudCropRP.Value;
						float B = (float)	nudCropBP.Value;
						
						if (!ToFile) {error = imgConverter._effects.CropRatio(src, ref dst, L, T, R, B);
						} else {       error = imgConverter._effects.CropRatioF(fin, fout, L, T, R, B); }
					}
					break;
				#endregion
				#region Noise

				case "average": 
					if (!ToFile) {error = imgConverter._effects.Average(src, ref dst, (int) nudFilterSize.Value);
					} else {       error = imgConverter._effects.AverageF(fin, fout, (int) nudFilterSize.Value); }
					break;
				case "maximum": 
					if (!ToFile) {error = imgConverter._effects.Maximum(src, ref dst, (int) nudFilterSize.Value);
					} else {       error = imgConverter._effects.MaximumF(fin, fout, (int) nudFilterSize.Value); }
					break;
				case "minimum": 
					if (!ToFile) {error = imgConverter._effects.Minimum(src, ref dst, (int) nudFilterSize.Value);
					} else {       error = imgConverter._effects.MinimumF(fin, fout, (int) nudFilterSize.Value); }
					break;
				case "gaussian blur": 
					if (!ToFile) {error = imgConverter._effects.GaussianBlur(src, ref dst, (int) nudFilterSize.Value);
					} else {       error = imgConverter._effects.GaussianBlurF(fin, fout, (int) nudFilterSize.Value); }
					break;
				case "median box": 
					if (!ToFile) {error = imgConverter._effects.MedianBox(src, ref dst, (int) nudFilterSize.Value);
					} else {       error = imgConverter._effects.MedianBoxF(fin, fout, (int) nudFilterSize.Value); }
					break;
				case "median cross": 
					if (!ToFile) {error = imgConverter._effects.MedianCross(src, ref dst, (int) nudFilterSize.Value);
					} else {       error = imgConverter._effects.MedianCrossF(fin, fout, (int) nudFilterSize.Value); }
					break;
				case "soften": 
					if (!ToFile) {error = imgConverter._effects.Soften(src, ref dst, (int) nudPercentage.Value);
					} else {       error = imgConverter._effects.SoftenF(fin, fout, (int) nudPercentage.Value); }
					break;
				case "blur": 
					if (!ToFile) {error = imgConverter._effects.Blur(src, ref dst, (int) nudPercentage.Value);
					} else {       error = imgConverter._effects.BlurF(fin, fout, (int) nudPercentage.Value); }
					break;
				case "sharpen": 
					if (!ToFile) {error = imgConverter._effects.Sharpen(src, ref dst, (int) nudPercentage.Value);
					} else {       error = imgConverter._effects.SharpenF(fin, fout, (int) nudPercentage.Value); }
					break;
				case "enhance detail": 
					if (!ToFile) {error = imgConverter._effects.EnhanceDetail(src, ref dst);
					} else {       error = imgConverter._effects.EnhanceDetailF(fin, fout); }
					break;
				case "enhance focus": 
					if (!ToFile) {error = imgConverter._effects.EnhanceFocus(src, ref dst);
					} else {       error = imgConverter._effects.EnhanceFocusF(fin, fout); }
					break;
				case "focus restoration": 
					if (!ToFile) {error = imgConverter._effects.FocusRestoration(src, ref dst);
					} else {       error = imgConverter._effects.FocusRestorationF(fin, fout); }
					break;
				case "emboss": 
					if (!ToFile) {error = imgConverter._effects.Emboss(src, ref dst);
					} else {       error = imgConverter._effects.EmbossF(fin, fout); }
					break;
				case "emboss more": 
					if (!ToFile) {error = imgConverter._effects.EmbossMore(src, ref dst);
					} else {       error = imgConverter._effects.EmbossMoreF(fin, fout); }
					break;
				case "reduce noise": 
					if (!ToFile) {dst = imgConverter._effects.ImageDenoising(src, 0, -1, -1, -1, -1, 0, 0, 0, true);
					} else {       error = imgConverter._effects.ImageDenoisingF(fin, fout); }
					break;
				case "edge detect": 
					// The combo index is cast to EDGE_DETECT, so "Light", "Medium" and "Heavy"
					// must stay in the enum's order.
					if (!ToFile) {error = imgConverter._effects.EdgeDetect(src, ref dst, (ConverterDLL.Converter.Effects.EDGE_DETECT) cboEdgeDetect.SelectedIndex);
					} else {       error = imgConverter._effects.EdgeDetectF(fin, fout, (ConverterDLL.Converter.Effects.EDGE_DETECT) cboEdgeDetect.SelectedIndex); }
					break;
				case "auto white balance": 
					if (!ToFile) {error = imgConverter._effects.AutoWhiteBalance(src, ref dst);
					} else {       error = imgConverter._effects.AutoWhiteBalanceF(fin, fout); }
					break;

				case "auto color correction": 
					if (!ToFile) {error = imgConverter._effects.AutoColors(src, ref dst);
					} else {       error = imgConverter._effects.AutoColorsF(fin, fout); }
					break;

				#endregion
				#endregion Effect
			}
			// A failure shows a box but still returns whatever dst holds.
			if (error < 0) MessageBox.Show(this, "An unexpected error has occured");
			else if (error != 0) MessageBox.Show(this, imgConverter.GetError(error));

			return dst;
		}
		#endregion
		
		private void imgUpdate()
		{
			// A null result, from failed validation or an unknown effect, leaves the previous
			// preview in place; the zoom is not refitted.
			Image Img = ApplyEffect(this.imgOriginal);
			if(Img != null) picNew.SetImg(Img);
		}

		private void imgUpdateIfInstant()
		{
			// Every settings handler goes through here, so with Instant Update off the preview
			// changes only when Update is clicked.
			if(chkInstantUpdate.Checked) imgUpdate();
		}
		
		#region Zoom Fitting

		private void ZoomToFit(ImageView pic)
		{
			// Fits the view's current image: if the image is relatively wider than the client area
			// it fits the width, otherwise the height. An 800 x 400 image (ratio 2.0) in a 234 x
			// 181 area (ratio 1.29) is width-bound, giving a zoom of 234/800 = 0.2925, shown as
			// "29.2%".
			int Width = pic.Img.Width;
			int Height = pic.Img.Height;

			if ((double) Width / Height >=
				(double) pic.ClientRectangle.Width / pic.ClientRectangle.Height) {
				pic.imgZoom = (float) pic.ClientRectangle.Width / Width;
			} else {
				pic.imgZoom = (float) pic.ClientRectangle.Height / Height;
			}
			SetZoomText(pic);
			// Redraws immediately, unlike the overload below.
			pic.UpdateImage();
		}

		private void ZoomToFit(ImageView pic, Image Img)
		{
			// A null image leaves the zoom and the label unchanged; this overload neither redraws
			// nor reads pic.Img, so it can run before the view has the image.
			if (Img == null) return;
			
			int Width = Img.Width;
			int Height = Img.Height;

			if ((double) Width / Height >=
				(double) pic.ClientRectangle.Width / pic.ClientRectangle.Height) {
				pic.imgZoom = (float) pic.ClientRectangle.Width / Width;
			} else {
				pic.imgZoom = (float) pic.ClientRectangle.Height / Height;
			}
			SetZoomText(pic);
		}
		
		#endregion

		#region Zoom Commands

		private void ZoomIn(ImageView pic)
		{
			int index;
			
			// Finds the largest step not above the current zoom and moves one step up. From 0.2925
			// it stops at 0.25 and sets 0.5; below 0.125 the index ends at -1 and the zoom becomes
			// 0.125; at 16 nothing changes.
			for(index = zooms.Length - 1; index >= 0; index--) {
				if (zooms[index] <= pic.imgZoom) break;
			}
			
			if (index < zooms.Length - 1) {
				pic.imgZoom = zooms[index+1];
				SetZoomText(pic);
				pic.UpdateImage();
			}
		}

		private void ZoomOut(ImageView pic)
		{
			int index;

			// Finds the first step not below the current zoom and moves one step down. From 0.2925
			// it stops at 0.5 and sets 0.25; above 16 the index reaches 8 and the zoom becomes 16;
			// at or below 0.125 nothing changes.
			for(index = 0; index < zooms.Length; index++) {
				if (zooms[index] >= pic.imgZoom ) break;
			}
			if (index > 0) {
				pic.imgZoom = zooms[index-1];
				SetZoomText(pic);
				pic.UpdateImage();
			}
		}

		private void SetZoomText(ImageView pic)
		{
			// Shows the percentage with one truncated decimal, only when it has a fraction: 0.125
			// gives "12.5%", 1 gives "100%". Both views share the label, so the view passed last
			// decides the text.
			float zm = pic.imgZoom * 100;
			lblZoom.Text = ((int) zm).ToString() +
				(zm != (int) zm ? "."+ (((int)(zm*10)) % 10) : "") +
				"%";
		}
		#endregion

		private void tlbImage_ButtonClick(object sender, System.Windows.Forms.ToolBarButtonClickEventArgs e)
		{
			// Buttons are told apart by their Tag strings set in the designer, so the two must
			// match. Moving through files changes SelectedIndex, which reloads and re-previews
			// through cboImage_SelectedIndexChanged.
			switch(e.Button.Tag.ToString()) {
				case "View Prev": 
					if (cboImage.SelectedIndex > 0) cboImage.SelectedIndex -= 1;
					break;
				case "View Next":
					if (cboImage.SelectedIndex+1 < cboImage.Items.Count) cboImage.SelectedIndex += 1;
					break;
				case "Zoom In":
					ZoomIn(picOriginal);
					ZoomIn(picNew);
					break;
				case "Zoom Out":
					ZoomOut(picOriginal);
					ZoomOut(picNew);
					break;
				case "Zoom To Fit":
					ZoomToFit(picNew);
					ZoomToFit(picOriginal);
					break;
				case "Zoom100": 
					picNew.imgZoom = picOriginal.imgZoom = 1;
					SetZoomText(picNew);
					picNew.UpdateImage();
					picOriginal.UpdateImage();
					break;
				default: break;}
		}

		private int[] ApplyEffectToFiles(int index)
		{
			// A negative index processes every entry (ind 0, count = item total); otherwise only
			// that entry, for example index 3 gives ind 3 and count 4, one file.
			int i, ind = (index < 0 ? 0 : index),
				count = (index < 0 ? cboImage.Items.Count : index+1), err = 0, noWrites = 0;
			string str;

			frmProgress frm = new frmProgress();
			frm.StartForm(Text, count-ind);
			frm.TopMost = true;
			frm.Show();

			// err counts only exceptions; nonzero codes from the library are reported by
			// ApplyEffect's own message boxes and do not stop the loop.
			for(i = ind; i < count; i++) {
				str = cboImage.Items[i].ToString();
				try {
					frm.lblFile.Text = str;
					// Input and output are the same path; for conversion ApplyEffect replaces the
					// extension. Other effects write only formats General.IsImageOut accepts, and
					// the rest are counted as skipped.
					if (string.Compare(effect, "convert", true) == 0 || General.IsImageOut(str)) ApplyEffect(str, str);
					else noWrites++;
				} catch { err++; }
				frm.Progress(1);
				// Lets the progress form handle its events during the loop; a Cancel there sets
				// its DialogResult and ends the loop after the current file.
				Application.DoEvents();
				if (frm.DialogResult == DialogResult.Cancel) break;
			}
			
			frm.Done = true;
			frm.Close();
			
			if (noWrites != 0) MessageBox.Show(this, "One or more files haven't been processed, because saving their picture formats aren't supported", 
				this.effect, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
			if (err != 0) MessageBox.Show(this, "One or more errors have occurred while applying the effect or filter to selected images", 
				this.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);

			// Reloads the selected file from disk so both views reflect what was written; the
			// handler ignores its arguments.
			cboImage_SelectedIndexChanged(null, null);
			// Errors first, then skipped files; the shown callers ignore the result.
			return new int[] { err, noWrites };
		}

		#region Settings change events
		private void Settings_Event(object sender, System.EventArgs e)
		{
			imgUpdateIfInstant();
		}

		private void lblPickColor_Click(object sender, System.EventArgs e)
		{
			// Each color swatch label stores its color in BackColor, which ApplyEffect reads
			// directly; the dialog opens on the current color, and Cancel leaves it unchanged.
			Label lbl = (Label) sender;
			dlgColor.Color = lbl.BackColor;
			if(dlgColor.ShowDialog(this) == DialogResult.OK) {
				lbl.BackColor = dlgColor.Color;
				imgUpdateIfInstant();
			}
		}

		private void rbResizeExact_CheckedChanged(object sender, System.EventArgs e)
		{
			// Shared by both radio buttons; only the group matching the checked mode is enabled.
			pnlResizeExact.Enabled = rbResizeExact.Checked;
			pnlResizePercent.Enabled = rbResizePercent.Checked;
			imgUpdateIfInstant();
		}

		private void btnResizeEDef_Click(object sender, System.EventArgs e)
		{
			// Reads imgOriginal, so a file must already be loaded.
			txtResizeEW.Text = imgOriginal.Width.ToString();
			txtResizeEH.Text = imgOriginal.Height.ToString();
			imgUpdateIfInstant();
		}

		private void nudResizePW_ValueChanged(object sender, System.EventArgs e)
		{
			// Copying raises the other box's ValueChanged, which copies the same value back;
			// NumericUpDown raises ValueChanged only when the value changes, so the exchange stops
			// there.
			if (chkResizePRatio.Checked) nudResizePH.Value = nudResizePW.Value;
			imgUpdateIfInstant();
		}

		private void nudResizePH_ValueChanged(object sender, System.EventArgs e)
		{
			if (chkResizePRatio.Checked) nudResizePW.Value = nudResizePH.Value;
			imgUpdateIfInstant();
		}

		private void txtResizeE_Validated(object sender, System.EventArgs e)
		{
			TextBox txt = (TextBox) sender;
			// The preview is redrawn only when the text is a whole number of at least 1.
			if (General.IsInteger(this, "Resize", txt, 1, int.MaxValue)) {
				txt.Tag = txt.Text;
				imgUpdateIfInstant();
			}
		}

		private void chkResizePRatio_CheckedChanged(object sender, System.EventArgs e)
		{
			// Runs on both checking and unchecking; if the height changes,
			// nudResizePH_ValueChanged handles the preview.
			nudResizePH.Value = nudResizePW.Value;
		}

		private void rbCrop_CheckedChanged(object sender, System.EventArgs e)
		{
			pnlCropExact.Enabled = rbCropExact.Checked;
			pnlCropPercent.Enabled = rbCropPercent.Checked;
			imgUpdateIfInstant();
		}

		private void txtCropE_Validated(object sender, System.EventArgs e)
		{
			TextBox txt = (TextBox) sender;
			// Crop margins accept 0, unlike resize sizes, which need at least 1.
			if (General.IsInteger(this, "Crop", txt, 0, int.MaxValue)) {
				txt.Tag = txt.Text;
				imgUpdateIfInstant();
			}
		}

		/// <summary>
		/// Keys are lowercase extensions; any type not listed uses the empty pnlConvertDef.
		/// </summary>
		private Hashtable pnlConvertTypes = new Hashtable();

		#endregion

		private Panel pnlConvertPrev;
		private void cboConvertType_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// The lookup uses the lower-cased combo text; a missing key returns null and falls
			// back to pnlConvertDef.
			Panel newpnl = (Panel) pnlConvertTypes[cboConvertType.SelectedItem.ToString().ToLower()];
			if (newpnl == null) newpnl = pnlConvertDef;

			newpnl.Visible = true;
			newpnl.BringToFront();

			if (pnlConvertPrev != null) pnlConvertPrev.Visible = false;
			pnlConvertPrev = newpnl;
		}

		private void chkICOResize_CheckedChanged(object sender, System.EventArgs e)
		{
			// The size list only matters while resizing is on, so it is disabled with the
			// checkbox.
			cboICOSize.Enabled = chkICOResize.Checked;
			imgUpdateIfInstant();
		}
	}
}
