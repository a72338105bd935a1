/*
 * A WinForms panel that stacks every child control over one shared area and renders them itself
 * onto its own surface. OnPaint walks the child tree, translating and clipping a single Graphics
 * to each child in turn, then invokes each child's protected OnPaint by reflection. Downhole logs
 * are hooked as they are added, so a change in their geographic location repaints the whole panel.
 * Preview mode paints a cached bitmap of the panel instead; UpdatePreview, or setting PreviewMode
 * to true, refreshes that bitmap after size or content changes.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.ComponentModel.Design;
using Galrono.Windows.Forms;
using Galrono.Windows.Design;
using Galrono.Windows;
using Galrono.IO.Drillholes;
using System.Windows.Forms.Layout;


namespace Galrono.Windows.Drillhole 
{
    /// <summary>
    /// Panel that overlays its child controls in one shared area.
    /// </summary>
    [ToolboxBitmap(typeof(MultiLog), "images.multiLogPanel.bmp")]
    [Designer(typeof(MultiLogPanelDesigner))]
    public class MultiLog : System.Windows.Forms.Panel, IOptionDisplay, IPreviewMode
    {
        #region Public ----------------------------------------

        public bool PrintViewOnly
        {
          get
          {
              return this._printViewOnly;
          }
          set
          {
              this._printViewOnly = value;
          }
        }
    
        /// <summary>
        /// Setting true captures a fresh bitmap at once; setting false keeps the cached one, which
        /// a later refresh reuses if the size still matches.
        /// </summary>
        public bool PreviewMode
        {
            get
            {
                return this._previewMode;
            }
            set
            {
                this._previewMode = value;
                if (this._previewMode)
                {
                    this.UpdatePreview();
                }
            }
        }

        public MultiLog()
        {
            //
            // Required designer support.
            //
            InitializeComponent();
            //
            // Custom initialization.
            //
            this.SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);

            this.PrintViewOnly = false;
            this.Text = "{PlotField}";

            this.BackColor = Color.Transparent;
        }

        #endregion

        #region Preview ---------------------------------------

        public void UpdatePreview()
        {
            if (this._preview != null)
            {
                // A cached bitmap is reused only at the panel's exact size; after a resize from
                // 200x400 to 250x400 it is disposed and a new 250x400 bitmap is created.
                if(this._preview.Width != this.Width || this._preview.Height != this.Height)
                {
                  this._preview.Dispose();
                  this._preview = null;
                }
            }

            if (this._preview == null)
            {
                this._preview = new Bitmap(this.Width, this.Height);
            }

            bool saved = this._previewMode;
            // DrawToBitmap paints through OnPaint, which in preview mode would only copy the old
            // bitmap, so the flag is cleared for the capture and restored afterwards.
            this._previewMode = false;

            DrawToBitmap(this._preview, new Rectangle(Point.Empty, this.Size));

            this._previewMode = saved;
        }

        /// <summary>
        /// Returns true after drawing the cached bitmap, telling OnPaint to skip live rendering;
        /// returns false when preview mode is off or nothing has been captured yet.
        /// </summary>
        protected bool OnPaintPreview(Graphics g)
        {
            if (this._previewMode)
            {
                if (this._preview != null)
                {
                    g.DrawImage(this._preview, new Rectangle(Point.Empty, this.Size));
                    return true;
                }
            }
            return false;

        }
        #endregion

      protected override void OnPaint(System.Windows.Forms.PaintEventArgs e)
      {
         if (OnPaintPreview(e.Graphics))
            return;

         // The flag stops a nested paint of this panel while child OnPaint calls are running; the
         // finally block clears it even when painting throws.
         if (this._painting)
            return;

         try
         {
             this._painting = true;

             if (this.DesignMode)
             {
                 using (Pen p = new Pen(System.Drawing.Color.FromKnownColor(KnownColor.ControlDark)))
                 {
                     p.DashStyle = System.Drawing.Drawing2D.DashStyle.Dot;
                     // Only in the designer, a dotted outline inset by the margins shows the
                     // panel's extent.
                     e.Graphics.DrawRectangle(p, this.Margin.Left - 1, this.Margin.Top - 1, this.Width - this.Margin.Right - 1, this.Height - this.Margin.Bottom - 1);
                 }
             }
         
             // The rectangle passed for the panel itself is never used, because only children
             // receive a PaintEventArgs.
             PaintControl(e.Graphics, this, this.Bounds);
         }
         catch
         {
             // ignore paint errors
         }
         finally
         {
             this._painting = false;
         }
      }

      protected void PaintControl(Graphics graphic, Control control, Rectangle clipRect)
      {
         // Each child's subtree is drawn before the control itself, so a control's own paint lands
         // over its children.
         foreach (Control child in control.Controls)
         {
             // Saving and restoring the state keeps one child's translation and clip from leaking
             // into its siblings; offsets add up down the tree, so a grandchild at (5,5) inside a
             // child at (10,20) draws at (15,25).
             GraphicsState state = graphic.Save();
             Rectangle childClipRect = child.ClientRectangle;
             graphic.TranslateTransform(child.Location.X, child.Location.Y);
             graphic.SetClip(childClipRect);
             PaintControl(graphic, child, childClipRect);
             graphic.Restore(state);
         }

         if (control != this)
         {
            Type lateBinding = control.GetType();
            PaintEventArgs arguments = new PaintEventArgs(graphic, clipRect);
            // Children still on the default system control colour become transparent, so the
            // stacked logs show through each other.
            if (control.BackColor == Color.FromKnownColor(KnownColor.Control))
                control.BackColor = Color.Transparent;
            {
                try
                {
                    // OnPaint is protected, so it is reached by reflection on the runtime type; a
                    // failure is retried once, and a second failure reaches OnPaint's catch, which
                    // abandons the rest of the paint.
                    ReflectionRunner.RunInstanceMethod(lateBinding, "OnPaint", control, new object[] {arguments});
                }
                catch
                {
                    ReflectionRunner.RunInstanceMethod(lateBinding, "OnPaint", control, new object[] {arguments});
                }
            }
         }
      }

      private MultiLoglLayout _layoutEngine;

      /// <summary>
      /// The default layout is replaced by one built on first access and reused afterwards.
      /// </summary>
      public override System.Windows.Forms.Layout.LayoutEngine LayoutEngine
      {
          get
          {
              if (this._layoutEngine == null)
              {
                  this._layoutEngine = new MultiLoglLayout();
              }

              return this._layoutEngine;
          }
      }

      private void MultiLog_ControlAdded(object sender, System.Windows.Forms.ControlEventArgs e)
      {
          if (e.Control is DownholeLogBase)
          {
              ((DownholeLogBase)e.Control).GeoLocationChanged += new EventHandler(MultiLog_GeoLocationChanged);
              // PaintControl ignores Visible, so hidden logs are still rendered into the panel's
              // composite image.
              if (this.DesignMode)
              {
                  e.Control.Visible = false;
              }
              else
              {
                  e.Control.Visible = true;
              }
          }
      }

      private void MultiLog_ControlRemoved(object sender, System.Windows.Forms.ControlEventArgs e)
      {
          // Unsubscribing stops a detached log from invalidating this panel.
          if (e.Control is DownholeLogBase)
          {
              ((DownholeLogBase)e.Control).GeoLocationChanged -= new EventHandler(MultiLog_GeoLocationChanged);
          }
      }

      void MultiLog_GeoLocationChanged(object sender, EventArgs e)
      {
          // The whole panel is repainted, since every log shares the same area.
          this.Invalidate();
      }

      protected override void Dispose(bool disposing)
      {
          if (disposing)
          {
              if (this.components != null)
              {
                  this.components.Dispose();
              }
          }
          base.Dispose(disposing);
      }

      private void InitializeComponent()
      {
          ComponentResourceManager appResources = new ComponentResourceManager(typeof(MultiLog));
          this.SuspendLayout();

          appResources.ApplyResources(this, "$this");

          this.ControlAdded += new ControlEventHandler(this.MultiLog_ControlAdded);
          this.ControlRemoved += new ControlEventHandler(this.MultiLog_ControlRemoved);
          this.ResumeLayout(false);
      }

      private Bitmap _preview;
      private bool _painting;
      private System.ComponentModel.IContainer components;
      private bool _printViewOnly;
      private bool _previewMode;

    }

}
