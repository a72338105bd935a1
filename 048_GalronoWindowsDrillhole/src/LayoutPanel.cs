/*
 * A panel that hands the arrangement of its child controls to a ScaledLayoutEngine, so children
 * keep their positions and sizes as fixed fractions of the panel when it is resized. The engine is
 * created on the first request for LayoutEngine and reused after that. In design mode the panel
 * also draws a dotted border so its extent is visible on the design surface.
 */
using System.Windows.Forms;
using System.Windows.Forms.Layout;
using System.Drawing;

namespace Galrono.Windows.Drillhole
{
    [System.ComponentModel.Designer(typeof(Galrono.Windows.Drillhole.DrillholePanelDesigner))]
    [ToolboxBitmap(typeof(LayoutPanel), "images.layoutPanel.bmp")]
    public class LayoutPanel : Panel, IOptionDisplay
    {
        private ScaledLayoutEngine _layoutEngine;
        private bool _printViewOnly = true;

        public bool PrintViewOnly
        {
            get { return _printViewOnly; }
            set { _printViewOnly = value; }
        }

        public LayoutPanel()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The same ScaledLayoutEngine instance is returned on every call, so its cached child
        /// proportions persist between layout passes.
        /// </summary>
        public override LayoutEngine LayoutEngine
        {
            get
            {
                if (_layoutEngine == null)
                    _layoutEngine = new ScaledLayoutEngine();
                return _layoutEngine;
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);

            // The border is drawn only on the design surface, not at run time.
            if (this.DesignMode)
            {
                using (Pen borderPen = new Pen(Color.FromKnownColor(KnownColor.ControlDark)))
                {
                    borderPen.DashStyle = System.Drawing.Drawing2D.DashStyle.Dot;
                    e.Graphics.DrawRectangle(borderPen, this.Margin.Left - 1, this.Margin.Top - 1, this.Width - this.Margin.Right - 1, this.Height - this.Margin.Bottom - 1);
                }
            }
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LayoutPanel));
            this.SuspendLayout();
            resources.ApplyResources(this, "$this");
            this.ResumeLayout(false);
        }
    }
}
