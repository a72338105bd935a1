using System;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;

namespace Graphing
{
    /// <summary>The start-up picture: shown before the main form is built, hidden once it is ready (after MinimumDuration).</summary>
    public class SplashWindow
    {
        private static SplashWindow _current;
        private Form _form;
        private readonly Stopwatch _shown = new Stopwatch();

        public static SplashWindow Current
        {
            get
            {
                if (_current == null)
                    _current = new SplashWindow();
                return _current;
            }
        }

        public Image Image { get; set; }
        /// <summary>Draws a shadow round the window.</summary>
        public bool ShowShadow { get; set; }
        /// <summary>The least time (ms) the picture stays up.</summary>
        public int MinimumDuration { get; set; }

        public void Show()
        {
            _form = new Form();
            _form.FormBorderStyle = FormBorderStyle.None;
            _form.StartPosition = FormStartPosition.CenterScreen;
            _form.ShowInTaskbar = false;
            _form.TopMost = true;
            _form.BackgroundImage = Image;
            _form.BackgroundImageLayout = ImageLayout.Stretch;
            if (Image != null)
                _form.ClientSize = new Size(Math.Max(Image.Width, 200), Math.Max(Image.Height, 100));
            if (ShowShadow)
                _form.Paint += (s, e) => ControlPaint.DrawBorder3D(e.Graphics, _form.ClientRectangle, Border3DStyle.Raised);
            _form.Show();
            _form.Refresh();
            _shown.Restart();
        }

        /// <summary>Closes the picture (waiting out MinimumDuration) and brings the owner forward.</summary>
        public void Hide(Form owner)
        {
            if (_form == null)
                return;
            while (_shown.ElapsedMilliseconds < MinimumDuration)
            {
                Application.DoEvents();
                System.Threading.Thread.Sleep(20);
            }
            _form.Close();
            _form.Dispose();
            _form = null;
            if (owner != null && !owner.IsDisposed)
                owner.Activate();
        }
    }
}

namespace Graphing.Splash
{
    /// <summary>What a splash customizer draws on.</summary>
    public class SplashScreenSurface
    {
        public SplashScreenSurface(Graphics graphics, Rectangle bounds)
        {
            Graphics = graphics;
            Bounds = bounds;
        }

        public Graphics Graphics { get; private set; }
        public Rectangle Bounds { get; private set; }
    }
}
