using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Galrono.Windows.Forms
{
    /// <summary>
    /// A combo box listing the installed font families; with samples on, each item shows its name
    /// followed by SampleText drawn in that font at SamplePointSize.
    /// </summary>
    public class FontComboBox : ComboBox
    {
        private int _samplePointSize = 10;
        private string _sampleText = " - Sample";
        private bool _drawSamples;

        public int SamplePointSize
        {
            get { return _samplePointSize; }
            set { _samplePointSize = value; }
        }

        public string SampleText
        {
            get { return _sampleText; }
            set { _sampleText = value; }
        }

        public void Populate(bool drawSamples)
        {
            _drawSamples = drawSamples;
            Items.Clear();
            foreach (FontFamily family in FontFamily.Families)
            {
                Items.Add(family.Name);
            }
        }

        protected override void OnMeasureItem(MeasureItemEventArgs e)
        {
            base.OnMeasureItem(e);
            e.ItemHeight = Math.Max(Font.Height, (int)(_samplePointSize * 96 / 72f) + 4);
        }

        protected override void OnDrawItem(DrawItemEventArgs e)
        {
            e.DrawBackground();
            if (e.Index >= 0)
            {
                string name = Items[e.Index].ToString();
                Color foreColor = (e.State & DrawItemState.Selected) != 0 ? SystemColors.HighlightText : ForeColor;
                using (Brush brush = new SolidBrush(foreColor))
                {
                    e.Graphics.DrawString(name, Font, brush, e.Bounds.X, e.Bounds.Y + 1);
                    if (_drawSamples)
                    {
                        float x = e.Bounds.X + e.Graphics.MeasureString(name, Font).Width;
                        try
                        {
                            using (Font sample = new Font(name, _samplePointSize))
                            {
                                e.Graphics.DrawString(_sampleText, sample, brush, x, e.Bounds.Y + 1);
                            }
                        }
                        catch (ArgumentException)
                        {
                            // The family has no regular style, so no sample is drawn.
                        }
                    }
                }
            }
            e.DrawFocusRectangle();
            base.OnDrawItem(e);
        }
    }
}
