// Stand-in for the ImageBox control (ImageBox.ImageBox), which cannot be had here. Only the
// members the program calls: it draws its Image stretched to fit (keeping the aspect) or at Zoom
// percent, centred, with scroll bars; in AreaZoom mode it zooms to the rectangle the user drags.
// Register keeps the key and checks nothing.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace ImageBox
{
	public class ImageBox : ScrollableControl, ISupportInitialize
	{
		public enum SizeModeEnum { Centered, Stretched }
		public enum ImageBoxMode { Pointer, AreaZoom }
		public enum ImagePositionEnum { Center, TopLeft }
		public enum SelectionModeEnum { None, Single }
		public enum SelectionShapeEnum { Rectangle, Ellipse }

		Image image;
		float zoom = 100;
		SizeModeEnum sizeMode = SizeModeEnum.Centered;
		Point dragStart;
		Rectangle dragRect;
		string key;

		public ImageBox()
		{
			SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw | ControlStyles.UserPaint, true);
		}

		public ImageBoxMode Mode { get; set; }
		public ImagePositionEnum ImagePosition { get; set; }
		public SelectionModeEnum SelectionMode { get; set; }
		public SelectionShapeEnum SelectionShape { get; set; }
		public RectangleF CurrentSelection { get; set; }
		public PointF ImageOffset { get; set; }

		public Image Image
		{
			get { return image; }
			set { image = value; Relayout(); }
		}

		public SizeModeEnum SizeMode
		{
			get { return sizeMode; }
			set
			{
				// Leaving the fitted view keeps its zoom as the starting point.
				if (sizeMode == SizeModeEnum.Stretched && value == SizeModeEnum.Centered && image != null) zoom = FitZoom();
				sizeMode = value;
				Relayout();
			}
		}

		/// <summary>Percent; while stretched, the zoom that fits the image.</summary>
		public float Zoom
		{
			get { return sizeMode == SizeModeEnum.Stretched && image != null ? FitZoom() : zoom; }
			set { zoom = value; Relayout(); }
		}

		public void Register(string licenseKey) { key = licenseKey; }
		public void BeginInit() { }
		public void EndInit() { }

		float FitZoom()
		{
			Size area = ClientSize;
			if (image.Width == 0 || image.Height == 0 || area.Width <= 0 || area.Height <= 0) return 100;
			return 100f * Math.Min((float)area.Width / image.Width, (float)area.Height / image.Height);
		}

		Size Shown { get { float z = Zoom / 100f; return new Size((int)(image.Width * z), (int)(image.Height * z)); } }

		void Relayout()
		{
			AutoScroll = image != null && sizeMode == SizeModeEnum.Centered;
			AutoScrollMinSize = AutoScroll ? Shown : Size.Empty;
			Invalidate();
		}

		protected override void OnResize(EventArgs e) { base.OnResize(e); Relayout(); }

		/// <summary>Where the image is drawn, in client coordinates.</summary>
		Rectangle ImageRect()
		{
			Size s = Shown;
			int x = Math.Max(0, (ClientSize.Width - s.Width) / 2), y = Math.Max(0, (ClientSize.Height - s.Height) / 2);
			return new Rectangle(x + AutoScrollPosition.X, y + AutoScrollPosition.Y, s.Width, s.Height);
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			e.Graphics.Clear(BackColor);
			if (image == null) return;
			e.Graphics.InterpolationMode = Zoom < 100 ? System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic : System.Drawing.Drawing2D.InterpolationMode.NearestNeighbor;
			e.Graphics.DrawImage(image, ImageRect());
			if (dragRect.Width > 0) using (Pen p = new Pen(Color.Black) { DashStyle = System.Drawing.Drawing2D.DashStyle.Dash }) e.Graphics.DrawRectangle(p, dragRect);
		}

		protected override void OnMouseDown(MouseEventArgs e)
		{
			base.OnMouseDown(e);
			if (Mode == ImageBoxMode.AreaZoom && e.Button == MouseButtons.Left) dragStart = e.Location;
		}

		protected override void OnMouseMove(MouseEventArgs e)
		{
			base.OnMouseMove(e);
			if (Mode != ImageBoxMode.AreaZoom || e.Button != MouseButtons.Left) return;
			dragRect = Rectangle.FromLTRB(Math.Min(dragStart.X, e.X), Math.Min(dragStart.Y, e.Y), Math.Max(dragStart.X, e.X), Math.Max(dragStart.Y, e.Y));
			Invalidate();
		}

		protected override void OnMouseUp(MouseEventArgs e)
		{
			base.OnMouseUp(e);
			if (Mode != ImageBoxMode.AreaZoom || image == null || dragRect.Width < 4 || dragRect.Height < 4) { dragRect = Rectangle.Empty; Invalidate(); return; }
			Rectangle shown = ImageRect();
			float old = Zoom / 100f;
			// The dragged area in image pixels, then the zoom that makes it fill the control.
			RectangleF area = new RectangleF((dragRect.X - shown.X) / old, (dragRect.Y - shown.Y) / old, dragRect.Width / old, dragRect.Height / old);
			float z = Math.Min(ClientSize.Width / area.Width, ClientSize.Height / area.Height);
			dragRect = Rectangle.Empty;
			CurrentSelection = area;
			sizeMode = SizeModeEnum.Centered;
			Zoom = Math.Min(1600, z * 100);
			AutoScrollPosition = new Point((int)(area.X * Zoom / 100), (int)(area.Y * Zoom / 100));
			Invalidate();
		}
	}
}
