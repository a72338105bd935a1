using System;
using System.Drawing;
using System.Windows.Forms;

namespace Galrono.Windows.Forms
{
    /// <summary>
    /// A DataGrid column for colours held as ARGB integers: cells paint a swatch, and editing
    /// shows a drop-down of named colours (plus "Automatic" and "Transparent" when allowed).
    /// </summary>
    public class ColorComboColumn : DataGridColumnStyle
    {
        private readonly ComboBox _combo = new ComboBox();
        private bool _editing;

        public bool AllowAutomaticColor { get; set; }
        public bool AllowAlphaColor { get; set; }

        public ColorComboColumn()
        {
            _combo.DropDownStyle = ComboBoxStyle.DropDownList;
            _combo.DrawMode = DrawMode.OwnerDrawFixed;
            _combo.Visible = false;
            _combo.DrawItem += (s, e) =>
            {
                e.DrawBackground();
                if (e.Index >= 0)
                {
                    Color c = (Color)_combo.Items[e.Index];
                    using (Brush b = new SolidBrush(c))
                        e.Graphics.FillRectangle(b, e.Bounds.X + 2, e.Bounds.Y + 2, 20, e.Bounds.Height - 4);
                    e.Graphics.DrawString(c.Name, e.Font, Brushes.Black, e.Bounds.X + 24, e.Bounds.Y);
                }
            };
            _combo.SelectionChangeCommitted += (s, e) => ColumnStartedEditing(_combo);
        }

        protected override void SetDataGridInColumn(DataGrid value)
        {
            base.SetDataGridInColumn(value);
            if (value != null && _combo.Parent != value)
                value.Controls.Add(_combo);
        }

        protected override void Edit(CurrencyManager source, int rowNum, Rectangle bounds, bool readOnly, string displayText, bool cellIsVisible)
        {
            if (readOnly || ReadOnly || !cellIsVisible)
                return;
            _combo.Items.Clear();
            if (AllowAutomaticColor)
                _combo.Items.Add(Color.Empty);
            if (AllowAlphaColor)
                _combo.Items.Add(Color.Transparent);
            foreach (KnownColor k in Enum.GetValues(typeof(KnownColor)))
            {
                Color c = Color.FromKnownColor(k);
                if (!c.IsSystemColor && c.A == 255)
                    _combo.Items.Add(c);
            }
            Color current = ToColor(GetColumnValueAtRow(source, rowNum));
            int index = -1;
            for (int i = 0; i < _combo.Items.Count && index < 0; i++)
                if (((Color)_combo.Items[i]).ToArgb() == current.ToArgb())
                    index = i;
            if (index < 0)
                index = _combo.Items.Add(current);
            _combo.SelectedIndex = index;
            _combo.Bounds = bounds;
            _combo.Visible = true;
            _combo.Focus();
            _editing = true;
        }

        protected override bool Commit(CurrencyManager dataSource, int rowNum)
        {
            if (_editing && _combo.SelectedItem != null)
                SetColumnValueAtRow(dataSource, rowNum, ((Color)_combo.SelectedItem).ToArgb());
            Hide();
            return true;
        }

        protected override void Abort(int rowNum)
        {
            Hide();
        }

        private void Hide()
        {
            _editing = false;
            _combo.Visible = false;
            Invalidate();
        }

        private static Color ToColor(object value)
        {
            return (value is int) ? Color.FromArgb((int)value) : Color.Empty;
        }

        protected override int GetMinimumHeight()
        {
            return _combo.PreferredHeight;
        }

        protected override int GetPreferredHeight(Graphics g, object value)
        {
            return _combo.PreferredHeight;
        }

        protected override Size GetPreferredSize(Graphics g, object value)
        {
            return new Size(40, _combo.PreferredHeight);
        }

        protected override void Paint(Graphics g, Rectangle bounds, CurrencyManager source, int rowNum)
        {
            Paint(g, bounds, source, rowNum, false);
        }

        protected override void Paint(Graphics g, Rectangle bounds, CurrencyManager source, int rowNum, bool alignToRight)
        {
            g.FillRectangle(Brushes.White, bounds);
            using (Brush b = new SolidBrush(ToColor(GetColumnValueAtRow(source, rowNum))))
                g.FillRectangle(b, bounds.X + 2, bounds.Y + 2, bounds.Width - 4, bounds.Height - 4);
        }
    }
}
