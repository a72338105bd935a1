using System;
using System.Windows.Forms;
using System.Drawing;
using System.Reflection;

namespace TableValidator.General
{
    public static class ExtensionMethods
    {
        /// <summary>
        /// DoubleBuffered is protected on Control, so reflection is used to set it from outside,
        /// cutting flicker when the grid redraws.
        /// </summary>
        public static void DoubleBuffered(this DataGridView dgv, bool setting)
        {
            Type dgvType = dgv.GetType();
            PropertyInfo pi = dgvType.GetProperty("DoubleBuffered", BindingFlags.Instance | BindingFlags.NonPublic);

            pi.SetValue(dgv, setting, null);
        }

        /// <summary>
        /// Used to resize the input ComboBox control so its drop down
        /// portion is sized such that text items as well as the vertical
        /// ScrollBar sizes are considered in determining the width.
        /// The width is adjusted by the inputted padding
        /// </summary>
        /// <param name="cb"></param>
        /// <param name="padding">Integer; pixels needed for a desired padding</param>
        public static void CalculateWidth(this ComboBox cb, int padding)
        {
            int maxWidth = cb.Width;
            Graphics g = cb.CreateGraphics();
            Font font = cb.Font;
            // Room for the scroll bar is only added when there are more items than the drop-down
            // shows at once.
            int vertScrollBarWidth =
                (cb.Items.Count > cb.MaxDropDownItems)
                ? SystemInformation.VerticalScrollBarWidth : 0;

            int newWidth;
            foreach (object item in cb.Items)
            {
                newWidth = (int)g.MeasureString(cb.GetItemText(item), font).Width
                    + vertScrollBarWidth;
                if (maxWidth < newWidth)
                {
                    maxWidth = newWidth;
                }
            }

            // The drop-down is never narrower than the box itself; e.g. a 120 px box with a widest
            // item of 150 px and padding 10 gives 160.
            cb.DropDownWidth = maxWidth + padding;
        }
    }
}
