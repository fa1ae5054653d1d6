/*
 * Shows an Image scaled by imgZoom in a panel that fills the control, with scroll bars that appear
 * when the scaled image is larger than the control and mouse dragging in Pan mode. imgX and imgY
 * hold the image offset in unscaled image pixels, at most zero, and the scroll handlers, drag
 * handlers, UpdateImage and the paint routine all read and rewrite them. Painting draws the image
 * into an off-screen 24-bit bitmap the size of the panel, then copies that bitmap to the panel in
 * one call. SetImg and control resizes run UpdateImage, which sizes the scroll bars and then
 * redraws.
 */
namespace DallaDex
{
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Drawing.Drawing2D;
    using System.Drawing.Imaging;
    using System.Windows.Forms;

    public class ImageView : UserControl
    {
        private VScrollBar ScrollV;
        private HScrollBar ScrollH;
        private Panel pnlImage;
        private Container components = null;
        /// <summary>
        /// True only from a Pan-mode mouse-down on an image larger than the panel until the next
        /// mouse-up; the four fields below keep the mouse position and offset at the press, so each
        /// move is measured from the start rather than summed.
        /// </summary>
        private bool DragImg;
        private float DragX;
        private float DragY;
        private float DragImgX;
        private float DragImgY;
        /// <summary>
        /// On-screen size and position are image pixels times imgZoom, so an offset of -50 at zoom
        /// 2 places the image's left edge 100 screen pixels left of the panel.
        /// </summary>
        public float imgZoom = 1f;
        public int imgX;
        public int imgY;
        public Image Img;
        /// <summary>
        /// Off-screen buffer matching the panel client size, built by pnlImage_Resize and rebuilt
        /// on every panel resize.
        /// </summary>
        private Graphics grCache;
        private Bitmap bmpCache;
        private ViewMode _Mode = ViewMode.Default;
        private Cursor Pan = Cursors.SizeAll;
        /// <summary>
        /// When true, SetImg disposes the previous image, so the control takes ownership of the
        /// images it is given.
        /// </summary>
        private bool _FreeImgOnSet;

        public ImageView()
        {
            this.InitializeComponent();
        }

        public ViewMode Mode
        {
            get
            {
                return this._Mode;
            }
            set
            {
                this._Mode = value;
                // Pan also enables dragging in pnlImage_MouseDown; Default only restores the
                // normal cursor.
                switch (this._Mode)
                {
                    case ViewMode.Default:
                        this.pnlImage.Cursor = Cursors.Default;
                        return;
                    case ViewMode.Pan:
                        this.pnlImage.Cursor = this.Pan;
                        return;
                }
            }
        }

        public bool FreeImgOnSet
        {
            get
            {
                return this._FreeImgOnSet;
            }
            set
            {
                this._FreeImgOnSet = value;
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.ScrollV = new VScrollBar();
            this.ScrollH = new HScrollBar();
            this.pnlImage = new Panel();
            base.SuspendLayout();
            this.ScrollV.Dock = DockStyle.Right;
            this.ScrollV.Enabled = false;
            this.ScrollV.Location = new Point(412, 0);
            this.ScrollV.Name = "ScrollV";
            this.ScrollV.Size = new Size(12, 244);
            this.ScrollV.TabIndex = 3;
            this.ScrollV.Visible = false;
            this.ScrollV.Scroll += new ScrollEventHandler(this.ScrollV_Scroll);
            this.ScrollH.Dock = DockStyle.Bottom;
            this.ScrollH.Enabled = false;
            this.ScrollH.Location = new Point(0, 244);
            this.ScrollH.Name = "ScrollH";
            this.ScrollH.Size = new Size(424, 12);
            this.ScrollH.TabIndex = 2;
            this.ScrollH.Visible = false;
            this.ScrollH.Scroll += new ScrollEventHandler(this.ScrollH_Scroll);
            this.pnlImage.Dock = DockStyle.Fill;
            this.pnlImage.Location = new Point(0, 0);
            this.pnlImage.Name = "pnlImage";
            this.pnlImage.Size = new Size(412, 244);
            this.pnlImage.TabIndex = 4;
            this.pnlImage.Resize += new EventHandler(this.pnlImage_Resize);
            this.pnlImage.MouseUp += new MouseEventHandler(this.pnlImage_MouseUp);
            this.pnlImage.Paint += new PaintEventHandler(this.pnlImage_Paint);
            this.pnlImage.MouseMove += new MouseEventHandler(this.pnlImage_MouseMove);
            this.pnlImage.MouseDown += new MouseEventHandler(this.pnlImage_MouseDown);
            base.Controls.Add(pnlImage);
            base.Controls.Add(ScrollV);
            base.Controls.Add(ScrollH);
            this.Name = "ImageView";
            base.Size = new Size(424, 256);
            base.Resize += new EventHandler(this.ImageView_Resize);
            base.ResumeLayout(false);
        }

        private void ScrollH_Scroll(object sender, ScrollEventArgs e)
        {
            // The scroll value is in screen pixels, so it is divided by the zoom and negated: a
            // value of 200 at zoom 2 gives imgX = -100.
            this.imgX = -(int)(e.NewValue / this.imgZoom);
            this.pnlImage_Paint(null, null);
        }

        private void ScrollV_Scroll(object sender, ScrollEventArgs e)
        {
            this.imgY = -(int)(e.NewValue / this.imgZoom);
            this.pnlImage_Paint(null, null);
        }

        /// <summary>
        /// Img must be set, since it is disposed without a null check.
        /// </summary>
        public void ClearImg(bool GC_Collect)
        {
            this.Img.Dispose();
            this.Img = null;
            if (GC_Collect)
            {
                GC.Collect();
            }
        }

        public void ClearImg()
        {
            this.Img.Dispose();
            this.Img = null;
            GC.Collect();
        }

        public void SetImg(Image img)
        {
            // Without FreeImgOnSet the old image is only dropped, and disposing it stays with the
            // caller.
            if (this._FreeImgOnSet && (this.Img != null))
            {
                this.ClearImg();
            }
            this.Img = img;
            using (Graphics g = base.CreateGraphics()) g.Clear(base.BackColor);
            this.UpdateImage();
            this.pnlImage_Paint(null, null);
        }

        public void UpdateImage()
        {
            if (this.Img == null)
            {
                return;
            }
            // Scaled size in screen pixels, for example a 500-pixel-wide image at zoom 2 gives
            // 1000.
            int width = (int)(this.Img.Width * this.imgZoom);
            int height = (int)(this.Img.Height * this.imgZoom);
            // An image that fits the whole control hides its bar first, so the checks below treat
            // that bar as taking no room.
            if (width <= base.Width)
            {
                this.ScrollH.Visible = this.ScrollH.Enabled = false;
                this.ScrollH.Value = 0;
            }
            if (height <= base.Height)
            {
                this.ScrollV.Visible = this.ScrollV.Enabled = false;
                this.ScrollV.Value = 0;
            }
            // The horizontal range is the width that does not fit beside the vertical bar. For a
            // 1000-wide image in a 424-wide control with the vertical bar shown, the excess is
            // 588, LargeChange 147 and Maximum 735; Maximum grows by LargeChange because the user
            // can scroll only to Maximum - LargeChange + 1.
            if (width > (base.Width - (this.ScrollV.Enabled ? this.ScrollV.Width : 0)))
            {
                this.ScrollH.Maximum = width - (base.Width - (this.ScrollV.Enabled ? this.ScrollV.Width : 0));
                this.ScrollH.LargeChange = this.ScrollH.Maximum / 4;
                this.ScrollH.Maximum += this.ScrollH.LargeChange;
                if (!this.ScrollH.Enabled)
                {
                    this.ScrollH.Visible = this.ScrollH.Enabled = true;
                }
                else
                {
                    // A bar that was already shown is resynced to the current offset; a newly
                    // shown bar keeps its value of 0.
                    this.ScrollH.Value = Math.Min(this.ScrollH.Maximum, (int)(-this.imgX * this.imgZoom));
                }
            }
            else
            {
                this.ScrollH.Visible = this.ScrollH.Enabled = false;
                this.ScrollH.Value = 0;
            }
            // Uses the horizontal bar's state just decided above, so the two bars account for each
            // other's space.
            if (height > (base.Height - (this.ScrollH.Enabled ? this.ScrollH.Height : 0)))
            {
                this.ScrollV.Maximum = height - (base.Height - (this.ScrollH.Enabled ? this.ScrollH.Height : 0));
                this.ScrollV.LargeChange = this.ScrollV.Maximum / 4;
                this.ScrollV.Maximum += this.ScrollV.LargeChange;
                this.ScrollV.Visible = this.ScrollV.Enabled = true;
                if (!this.ScrollV.Enabled)
                {
                    this.ScrollV.Visible = this.ScrollV.Enabled = true;
                }
                else
                {
                    this.ScrollV.Value = Math.Min(this.ScrollV.Maximum, (int)(-this.imgY * this.imgZoom));
                }
            }
            else
            {
                this.ScrollV.Visible = this.ScrollV.Enabled = false;
                this.ScrollV.Value = 0;
            }
            this.RedrawImg();
        }

        /// <summary>
        /// Dragging starts only in Pan mode, and only when the scaled image is larger than the
        /// panel in at least one direction.
        /// </summary>
        private void pnlImage_MouseDown(object sender, MouseEventArgs e)
        {
            if (this._Mode == ViewMode.Pan)
            {
                int width;
                if (this.Img != null)
                {
                    width = (int)(this.Img.Width * this.imgZoom);
                    int height = (int)(this.Img.Height * this.imgZoom);
                    if ((width > this.pnlImage.ClientRectangle.Width) || (height > this.pnlImage.ClientRectangle.Height))
                    {
                        this.DragX = e.X;
                        this.DragImgX = this.imgX;
                        this.DragY = e.Y;
                        this.DragImgY = this.imgY;
                        this.DragImg = true;
                    }
                }
            }
        }

        private void pnlImage_MouseMove(object sender, MouseEventArgs e)
        {
            if (this.DragImg)
            {
                if ((this.Img.Width * this.imgZoom) > this.pnlImage.ClientRectangle.Width)
                {
                    // The new offset is the offset at the press plus the mouse movement in image
                    // pixels, then clamped so the right edge cannot pass the panel's right edge
                    // and the left edge cannot move right of 0. With a 1000-wide scaled image at
                    // zoom 2 in a 400-wide panel, imgX stays between -300 and 0.
                    this.imgX = (int)(this.DragImgX + (e.X - this.DragX) / this.imgZoom);
                    this.imgX = (int)(Math.Max(this.imgX * this.imgZoom, this.pnlImage.ClientRectangle.Width - this.Img.Width * this.imgZoom) / this.imgZoom);
                    this.imgX = Math.Min(0, this.imgX);
                    // The scroll bar mirrors the offset in screen pixels; each axis moves only if
                    // the image overflows that axis.
                    this.ScrollH.Value = -((int)(this.imgX * this.imgZoom));
                }
                if ((this.Img.Height * this.imgZoom) > this.pnlImage.ClientRectangle.Height)
                {
                    this.imgY = (int)(this.DragImgY + (e.Y - this.DragY) / this.imgZoom);
                    this.imgY = (int)(Math.Max(this.imgY * this.imgZoom, this.pnlImage.ClientRectangle.Height - this.Img.Height * this.imgZoom) / this.imgZoom);
                    this.imgY = Math.Min(0, this.imgY);
                    this.ScrollV.Value = -((int)(this.imgY * this.imgZoom));
                }
                this.RedrawImg();
            }
        }

        private void pnlImage_MouseUp(object sender, MouseEventArgs e)
        {
            // Any mouse-up ends a drag, whatever the mode.
            this.DragImg = false;
        }

        private void pnlImage_Resize(object sender, EventArgs e)
        {
            // A null sender comes from the paint routine and forces the buffer to be built even
            // while the panel is hidden; a zero-sized client area is skipped because a Bitmap
            // cannot have zero width or height.
            if (this.pnlImage.Visible || (sender == null))
            {
                Rectangle clientRectangle = this.pnlImage.ClientRectangle;
                if (clientRectangle.Width != 0 && clientRectangle.Height != 0)
                {
                    // The cache of the old size is released before the new one is made.
                    if (this.grCache != null) { this.grCache.Dispose(); this.bmpCache.Dispose(); }
                    this.bmpCache = new Bitmap(clientRectangle.Width, clientRectangle.Height, PixelFormat.Format24bppRgb);
                    this.grCache = Graphics.FromImage(this.bmpCache);
                }
            }
        }

        private void pnlImage_Paint(object sender, PaintEventArgs e)
        {
            // Scroll and redraw calls pass no event arguments, so a Graphics is created for the
            // panel here and released at the end.
            Graphics g = (e == null) ? this.pnlImage.CreateGraphics() : e.Graphics;
            // With no image nothing is drawn and the panel keeps its previous content.
            if (this.Img != null)
            {
                if (this.grCache == null)
                {
                    this.pnlImage_Resize(null, null);
                }
                this.grCache.Clear(base.BackColor);
                float width = this.Img.Width * this.imgZoom;
                float height = this.Img.Height * this.imgZoom;
                float x = this.imgX * this.imgZoom;
                float y = this.imgY * this.imgZoom;
                int paintWidth = this.pnlImage.ClientRectangle.Width;
                int paintHeight = this.pnlImage.ClientRectangle.Height;
                // An axis that fits is centered and its offset reset to 0, so a 300-wide image in
                // a 400-wide panel is drawn at x = 50. An axis scrolled so far that a gap would
                // show at the far edge is pulled back until its edge meets the panel's edge, and
                // the offset is rewritten to match.
                if (width <= paintWidth)
                {
                    x = (paintWidth - width) / 2f;
                    this.imgX = 0;
                }
                else if ((x + width) < paintWidth)
                {
                    x = paintWidth - width;
                    this.imgX = (int)(x / this.imgZoom);
                }
                if (height <= paintHeight)
                {
                    y = (paintHeight - height) / 2f;
                    this.imgY = 0;
                }
                else if ((y + height) < paintHeight)
                {
                    y = paintHeight - height;
                    this.imgY = (int)(y / this.imgZoom);
                }
                // At least one pixel is drawn even at a very small zoom.
                width = Math.Max(1f, width);
                height = Math.Max(1f, height);
                this.grCache.DrawImage(this.Img, new RectangleF(x, y, width, height));
                // Clearing and drawing happen off-screen, so the panel is updated by a single
                // copy.
                g.DrawImage(this.bmpCache, 0, 0);
            }
            if (e == null) g.Dispose();
        }

        /// <summary>
        /// Passing a PaintEventArgs makes the paint routine use this Graphics without disposing it;
        /// the using block releases it.
        /// </summary>
        public void RedrawImg()
        {
            using (Graphics g = this.pnlImage.CreateGraphics())
                this.pnlImage_Paint(null, new PaintEventArgs(g, new Rectangle(0, 0, this.pnlImage.ClientRectangle.Width, this.pnlImage.ClientRectangle.Height)));
        }

        private void ImageView_Resize(object sender, EventArgs e)
        {
            // Without an image there is no scroll range to update.
            if (this.Img != null)
            {
                this.UpdateImage();
            }
        }

        /// <summary>
        /// Selects the pointer behaviour over the image: Default does nothing on drag, Pan moves
        /// the image.
        /// </summary>
        public enum ViewMode
        {
            Default,
            Pan
        }
    }
}
