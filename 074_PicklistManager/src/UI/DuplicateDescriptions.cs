using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace PicklistManager.UI
{
    /// <summary>
    /// Lists the style descriptions that appear more than once, with the groups they appear in.
    /// </summary>
    public class DuplicateDescriptions : Form
    {
        /// <summary>
        /// Each key is a description and its value is the groups text, giving one row per entry; a
        /// description can appear only once because it is a dictionary key.
        /// </summary>
        public DuplicateDescriptions(Dictionary<string, string> duplicates)
        {
            DataGridView grid = new DataGridView();
            Button okBtn = new Button();
            grid.SetBounds(12, 12, 416, 220);
            grid.ReadOnly = true;
            // Without this the grid would show an empty new-row line below the duplicates.
            grid.AllowUserToAddRows = false;
            grid.RowHeadersVisible = false;
            grid.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            grid.Columns.Add("Description", Properties.Resources.Code);
            grid.Columns.Add("Groups", Properties.Resources.GroupNameHeader);
            foreach (KeyValuePair<string, string> duplicate in duplicates)
                grid.Rows.Add(duplicate.Key, duplicate.Value);
            okBtn.Text = "OK"; okBtn.DialogResult = DialogResult.OK; okBtn.SetBounds(353, 240, 75, 24);
            Controls.AddRange(new Control[] { grid, okBtn });
            AcceptButton = okBtn;
            ClientSize = new Size(440, 276);
            StartPosition = FormStartPosition.CenterParent;
            Text = "Duplicate Descriptions";
        }
    }
}
