/*
 * Paints an assigned bitmap as a nine-slice frame that fills the control. The four corners are
 * copied at a fixed size of cornerR pixels, the edges stretch along one axis and the center
 * stretches along both. Setting CornerR or CurrentImage invalidates the control, so the next paint
 * runs OnPaint, then DrawButtons, then DrawButton.
 */
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;

namespace TORVETRO.Controls
{
    class ImageContainer : ContainerControl
    {
        /// <summary>
        /// Side length in pixels of each square corner slice, and the thickness of the edge strips,
        /// in both the bitmap and the control.
        /// </summary>
        private int cornerR = 18;

        public ImageContainer()
        {
            // ResizeRedraw repaints on every resize so the stretched slices follow the new size,
            // and SupportsTransparentBackColor allows the Transparent back color set next.
            this.SetStyle(ControlStyles.UserPaint | ControlStyles.ResizeRedraw | ControlStyles.SupportsTransparentBackColor | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);
            this.BackColor = Color.Transparent;
        }

        [DefaultValue(18)]
        public int CornerR
        {
            get { return cornerR; }
            set { cornerR = value; this.Invalidate(); }
        }

        Bitmap currentImage;
        public Bitmap CurrentImage
        {
            get { return currentImage; }
            set { currentImage = value; this.Invalidate(); }
        }
        /// <summary>
        /// Hides BackColor from the designer and IntelliSense while still passing it through to the
        /// base control, so the Transparent value set in the constructor stays in place.
        /// </summary>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public new Color BackColor
        {
            get { return base.BackColor; }
            set { base.BackColor = value; }
        }


        private void DrawButton(Graphics g, Bitmap bitmap)
        {
            //左上
            {
                // Corner source and destination rectangles are the same size, so the corners are
                // never scaled; right and bottom corners are offset from the bitmap's far edge and
                // from the control's far edge respectively.
                Rectangle srcRect = new Rectangle(0, 0, cornerR, cornerR);
                Rectangle dstRect = new Rectangle(0, 0, cornerR, cornerR);
                g.DrawImage(bitmap, dstRect, srcRect, GraphicsUnit.Pixel);
            }
            //左下
            {
                Rectangle srcRect = new Rectangle(0, bitmap.Height - cornerR, cornerR, cornerR);
                Rectangle dstRect = new Rectangle(0, this.Height - cornerR, cornerR, cornerR);
                g.DrawImage(bitmap, dstRect, srcRect, GraphicsUnit.Pixel);

            }
            //右上
            {
                Rectangle srcRect = new Rectangle(bitmap.Width - cornerR, 0, cornerR, cornerR);
                Rectangle dstRect = new Rectangle(this.Width - cornerR, 0, cornerR, cornerR);
                g.DrawImage(bitmap, dstRect, srcRect, GraphicsUnit.Pixel);
            }
            //右下
            {
                Rectangle srcRect = new Rectangle(bitmap.Width - cornerR, bitmap.Height - cornerR, cornerR, cornerR);
                Rectangle dstRect = new Rectangle(this.Width - cornerR, this.Height - cornerR, cornerR, cornerR);
                g.DrawImage(bitmap, dstRect, srcRect, GraphicsUnit.Pixel);

            }

            // Example: a 100x60 bitmap with cornerR 18 on a 200x100 control gives a 64x24 source
            // middle, which is stretched to 164x64.
            int bitmapCenterH = bitmap.Height - cornerR * 2;
            int bitmapCenterW = bitmap.Width - cornerR * 2;
            int centerH = this.Height - cornerR * 2;

            // 左縦
            {
                // Side strips keep cornerR width and only stretch vertically from bitmapCenterH to
                // centerH.
                Rectangle srcRect = new Rectangle(0, cornerR, cornerR, bitmapCenterH);
                Rectangle dstRect = new Rectangle(0, cornerR, cornerR, centerH);
                g.DrawImage(bitmap, dstRect, srcRect, GraphicsUnit.Pixel);
            }
            // 右 縦
            {
                Rectangle srcRect = new Rectangle(bitmap.Width - cornerR, cornerR, cornerR, bitmapCenterH);
                Rectangle dstRect = new Rectangle(this.Width - cornerR, cornerR, cornerR, centerH);
                g.DrawImage(bitmap, dstRect, srcRect, GraphicsUnit.Pixel);
            }

            int centerW = this.Width - cornerR * 2;
            // 上横
            {
                // Top and bottom strips keep cornerR height and only stretch horizontally from
                // bitmapCenterW to centerW.
                Rectangle srcRect = new Rectangle(cornerR, 0, bitmapCenterW, cornerR);
                Rectangle dstRect = new Rectangle(cornerR, 0, centerW, cornerR);
                g.DrawImage(bitmap, dstRect, srcRect, GraphicsUnit.Pixel);
            }
            // 下 横
            {
                Rectangle srcRect = new Rectangle(cornerR, bitmap.Height - cornerR, bitmapCenterW, cornerR);
                Rectangle dstRect = new Rectangle(cornerR, this.Height - cornerR, centerW, cornerR);
                g.DrawImage(bitmap, dstRect, srcRect, GraphicsUnit.Pixel);
            }

            {
                Rectangle srcRect = new Rectangle(cornerR, cornerR, bitmapCenterW, bitmapCenterH);
                Rectangle dstRect = new Rectangle(cornerR, cornerR, centerW, centerH);
                g.DrawImage(bitmap, dstRect, srcRect, GraphicsUnit.Pixel);
            }
        }


        private void DrawButtons(Graphics g)
        {
            // With no image set nothing is painted, so only the transparent background shows.
            if (currentImage != null)
            {
                DrawButton(g, currentImage);
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            Graphics g = e.Graphics;
            DrawButtons(g);
        }
    }
}
