using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace Galrono.Windows.Forms
{
    /// <summary>
    /// A drop-down of style picklists (Galrono.StylesLibrary picklist objects) that shows only
    /// those of the object type in Filter; Unknown shows them all.
    /// </summary>
    public class PicklistCombo : ComboBox
    {
        private IList _all;
        private ObjectType _filter = ObjectType.Unknown;

        /// <summary>
        /// The picklists to choose from; the combo itself is bound to those passing Filter.
        /// </summary>
        public new object DataSource
        {
            get { return _all; }
            set
            {
                _all = value as IList;
                ApplyFilter();
            }
        }

        public ObjectType Filter
        {
            get { return _filter; }
            set
            {
                _filter = value;
                ApplyFilter();
            }
        }

        private void ApplyFilter()
        {
            if (_all == null)
            {
                base.DataSource = null;
                return;
            }
            // The picklist classes are named after their type: PointPicklist, LinePicklist,
            // PolygonPicklist, TextPicklist, StructurePicklist.
            string prefix = _filter == ObjectType.Point ? "Point" : _filter == ObjectType.Line ? "Line" :
                _filter == ObjectType.Region ? "Polygon" : _filter == ObjectType.Text ? "Text" :
                _filter == ObjectType.MultiPoint ? "Structure" : null;
            List<object> shown = new List<object>();
            foreach (object item in _all)
            {
                if (prefix == null || item.GetType().Name == prefix + "Picklist")
                    shown.Add(item);
            }
            base.DataSource = shown;
        }

        protected override void OnDrawItem(DrawItemEventArgs e)
        {
            e.DrawBackground();
            if (e.Index >= 0)
                TextRenderer.DrawText(e.Graphics, GetItemText(Items[e.Index]), e.Font, e.Bounds, e.ForeColor, TextFormatFlags.Left | TextFormatFlags.VerticalCenter);
            e.DrawFocusRectangle();
            base.OnDrawItem(e);
        }
    }
}
