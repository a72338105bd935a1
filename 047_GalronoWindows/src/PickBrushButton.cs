/*
 * A user control holding one button that shows a preview of a brush clause and opens a brush
 * picker dialog when clicked. A click runs PickBrush, which loads a PickBrushForm with the current
 * brush and pen clauses. On OK it writes the edited clauses back into the fields, rebuilds the
 * preview through SetupButton and raises BrushChanged. The preview bitmap is cached and is rebuilt
 * only when it is marked dirty or none exists yet.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Galrono.Windows

{
    public class PickBrushButton : UserControl
    {
        private string _brush = "Brush(2, 0, -1)";

        private string _pen = "Pen(1, 2, 0)";

        private bool _showPenPicker = true;

        private Bitmap _imageBrush;

        /// <summary>
        /// Set whenever the brush or pen changes; SetupButton rebuilds the cached preview only
        /// while this is set or no image exists, then clears it.
        /// </summary>
        private bool _dirtyBrush;

        private IContainer components;

        private Button buttonBrush;

        public string Brush
        {
            get
            {
                return this._brush;
            }
            set
            {
                this._brush = value;
                this._dirtyBrush = true;
                // Marking the image dirty first makes SetupButton replace it even when one is
                // already cached.
                this.SetupButton(this.buttonBrush, this._brush);
            }
        }

        public string Pen
        {
            get
            {
                return this._pen;
            }
            set
            {
                this._pen = value;
                // Only marks the preview stale; the new pen shows up the next time SetupButton
                // runs.
                this._dirtyBrush = true;
            }
        }

        public bool ShowPenPicker
        {
            get
            {
                return this._showPenPicker;
            }
            set
            {
                this._showPenPicker = value;
            }
        }

        public event EventHandler BrushChanged;

        public PickBrushButton()
        {
            this.InitializeComponent();
        }

        private void buttonSymbol_Click(object sender, EventArgs e)
        {
            // The fields are passed by ref, so on OK the chosen clauses land in _brush and _pen
            // before the event fires; on cancel or a null brush nothing changes and no event is
            // raised.
            if (this.PickBrush(this.buttonBrush, ref this._brush, ref this._pen) && this.BrushChanged != null)
            {
                this.BrushChanged(this, new EventArgs());
            }
        }

        public void SetupButton(Button button, string strBrush)
        {
            if (strBrush == null)
            {
                return;
            }
            if (this._dirtyBrush || this._imageBrush == null)
            {
                // The image is detached from the button before it is disposed, so the button never
                // shows a disposed bitmap.
                button.Image = null;
                if (this._imageBrush != null)
                {
                    this._imageBrush.Dispose();
                    this._imageBrush = null;
                }
                // The preview is built from the _brush and _pen fields; strBrush is only checked
                // for null.
                this.CreateRegionStyleImage(out this._imageBrush);
                this._dirtyBrush = false;
                button.Image = this._imageBrush;
            }
        }

        public bool PickBrush(Button button, ref string strBrush, ref string strPen)
        {
            if (strBrush == null)
            {
                return false;
            }
            PickBrushForm pickBrushForm = new PickBrushForm();
            bool result = false;
            pickBrushForm.BrushClause = strBrush;
            pickBrushForm.PenClause = strPen;
            pickBrushForm.ShowPenPicker = this._showPenPicker;
            if (pickBrushForm.ShowDialog(this) == DialogResult.OK)
            {
                // The flag must be set before SetupButton runs, or the cached image would be kept.
                this._dirtyBrush = true;
                strBrush = pickBrushForm.BrushClause;
                strPen = pickBrushForm.PenClause;
                this.SetupButton(button, strBrush);
                result = true;
            }
            return result;
        }

        private void CreateRegionStyleImage(out Bitmap image)
        {
            // This form is never shown; it only reads the clauses and renders the preview from its
            // brush pattern and colours.
            PickBrushForm pickBrushForm = new PickBrushForm();
            pickBrushForm.BrushClause = this._brush;
            pickBrushForm.PenClause = this._pen;
            image = pickBrushForm.GetPreviewImage(pickBrushForm.BrushPattern, pickBrushForm.BrushForegroundColor, pickBrushForm.BrushBackgroundColor);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && this.components != null)
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(PickBrushButton));
            this.buttonBrush = new Button();
            this.SuspendLayout();
            resources.ApplyResources(this.buttonBrush, "buttonBrush");
            this.buttonBrush.Name = "buttonBrush";
            this.buttonBrush.UseVisualStyleBackColor = true;
            this.buttonBrush.Click += new EventHandler(this.buttonSymbol_Click);
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.buttonBrush);
            this.Name = "PickBrushButton";
            this.ResumeLayout(false);
        }
    }
}
