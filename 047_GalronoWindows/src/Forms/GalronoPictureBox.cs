using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Galrono.Windows.Forms
{
    /// <summary>
    /// How GalronoPictureBox lays out its image.
    /// </summary>
    public enum SizeMode
    {
        /// <summary>Full size at the top-left corner; scroll bars when it is larger than the box.</summary>
        Normal,
        /// <summary>Full size, as Normal.</summary>
        Unscaled = Normal,
        /// <summary>Full size in the middle of the box; scroll bars when it is larger than the box.</summary>
        CenterImage = 2,
        /// <summary>Stretched to fill the box.</summary>
        Stretch,
        /// <summary>As large as fits in the box, keeping its aspect ratio, in the middle.</summary>
        Zoom
    }

    /// <summary>
    /// A picture box for previews that scrolls when its image is shown at full size.
    /// </summary>
    public class GalronoPictureBox : Panel
    {
        private System.Drawing.Image _image;
        private SizeMode _imageSizeMode = SizeMode.Normal;

        public GalronoPictureBox()
        {
            SetStyle(ControlStyles.OptimizedDoubleBuffer | ControlStyles.AllPaintingInWmPaint | ControlStyles.ResizeRedraw, true);
        }

        [DefaultValue(null)]
        public System.Drawing.Image Image
        {
            get { return _image; }
            set { _image = value; UpdateScrollSize(); Invalidate(); }
        }

        [DefaultValue(SizeMode.Normal)]
        public SizeMode ImageSizeMode
        {
            get { return _imageSizeMode; }
            set { _imageSizeMode = value; UpdateScrollSize(); Invalidate(); }
        }

        private bool FullSize
        {
            get { return _imageSizeMode == SizeMode.Normal || _imageSizeMode == SizeMode.CenterImage; }
        }

        private void UpdateScrollSize()
        {
            AutoScroll = FullSize;
            AutoScrollMinSize = (FullSize && _image != null) ? _image.Size : Size.Empty;
        }

        /// <summary>
        /// The image's rectangle in client coordinates for the current size mode.
        /// </summary>
        private Rectangle ImageBounds()
        {
            Rectangle client = ClientRectangle;
            Size size = _image.Size;
            switch (_imageSizeMode)
            {
                case SizeMode.Stretch:
                    return client;
                case SizeMode.Zoom:
                    double scale = Math.Min((double)client.Width / size.Width, (double)client.Height / size.Height);
                    int w = (int)(size.Width * scale);
                    int h = (int)(size.Height * scale);
                    return new Rectangle((client.Width - w) / 2, (client.Height - h) / 2, w, h);
                case SizeMode.CenterImage:
                    int x = Math.Max(0, (client.Width - size.Width) / 2);
                    int y = Math.Max(0, (client.Height - size.Height) / 2);
                    return new Rectangle(new Point(x + AutoScrollPosition.X, y + AutoScrollPosition.Y), size);
                default:
                    return new Rectangle(AutoScrollPosition, size);
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            if (_image != null && _image.Width > 0 && _image.Height > 0)
            {
                e.Graphics.DrawImage(_image, ImageBounds());
            }
        }

        protected override void OnScroll(ScrollEventArgs se)
        {
            base.OnScroll(se);
            Invalidate();
        }
    }
}
