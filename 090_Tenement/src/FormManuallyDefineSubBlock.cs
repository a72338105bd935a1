using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using Galrono;
using Galrono.Windows.Forms;
using Tenement.Properties;

namespace Tenement
{
    /// <summary>
    /// Types in the application's sub-blocks, one row per map sheet and block with its sub-block
    /// letters. The list travels in the fixed-width form GetExistingSubBlocksFromAppTable builds:
    /// map padded to 17, block to 5, sub-blocks to 25, then ";". OK hands it to the helper.
    /// </summary>
    public class FormManuallyDefineSubBlock : Form
    {
        private readonly DataGridView grid = new DataGridView();

        public MIConnection MapInfo { get; set; }
        public string SelectedState { get; set; }
        public string SelectedSubBlockList { get; set; }

        public FormManuallyDefineSubBlock()
        {
            Text = "Define Sub-blocks";
            ClientSize = new System.Drawing.Size(420, 300);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = MinimizeBox = false;
            StartPosition = FormStartPosition.CenterParent;
            grid.SetBounds(10, 10, 400, 244);
            grid.Columns.Add("Map", "Map sheet");
            grid.Columns.Add("Block", "Block");
            grid.Columns.Add("SubBlocks", "Sub-blocks");
            grid.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            Button buttonOK = new Button { Text = "OK" };
            buttonOK.SetBounds(250, 264, 75, 26);
            buttonOK.Click += buttonOK_Click;
            Button buttonCancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel };
            buttonCancel.SetBounds(335, 264, 75, 26);
            Controls.AddRange(new Control[] { grid, buttonOK, buttonCancel });
            CancelButton = buttonCancel;
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            foreach (string[] entry in ParseSubBlockList(SelectedSubBlockList))
                grid.Rows.Add(entry);
        }

        /// <summary>
        /// Splits the fixed-width list into map, block and sub-block letters.
        /// </summary>
        internal static List<string[]> ParseSubBlockList(string list)
        {
            List<string[]> entries = new List<string[]>();
            // A null list gives no rows. Empty groups, such as the one after the final ";", are
            // dropped.
            foreach (string group in (list ?? "").Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries))
            {
                // A group needs at least the map and block widths (17 + 5 = 22) to be read.
                // Shorter ones are skipped.
                if (group.Length < 22)
                    continue;
                // For example, "M".PadRight(17) + "7".PadRight(5) + "ABC".PadRight(25) parses back
                // to { "M", "7", "ABC" }.
                entries.Add(new[] { group.Substring(0, 17).Trim(), group.Substring(17, 5).Trim(), group.Substring(22).Trim() });
            }
            return entries;
        }

        internal static string BuildSubBlockList(IEnumerable<string[]> entries)
        {
            StringBuilder list = new StringBuilder();
            // PadRight only widens. The round trip through ParseSubBlockList holds only while a
            // map fits in 17 characters and a block in 5.
            foreach (string[] entry in entries)
                list.Append(entry[0].PadRight(17)).Append(entry[1].PadRight(5)).Append(entry[2].PadRight(25)).Append(";");
            return list.ToString();
        }

        private void buttonOK_Click(object sender, EventArgs e)
        {
            // This commits the cell still being edited, so its text is included in the rows read
            // below.
            grid.EndEdit();
            List<string[]> entries = new List<string[]>();
            HashSet<string> seen = new HashSet<string>();
            foreach (DataGridViewRow row in grid.Rows)
            {
                // The blank row the grid keeps for adding entries is not part of the list.
                if (row.IsNewRow)
                    continue;
                string map = Convert.ToString(row.Cells[0].Value).Trim();
                string block = Convert.ToString(row.Cells[1].Value).Trim();
                // Sub-block letters are kept as one run, so "A, B, C" becomes "ABC".
                string subBlocks = Convert.ToString(row.Cells[2].Value).Replace(" ", "").Replace(",", "");
                int blockNo;
                if (map.Length == 0)
                { UtilityForm.AlertUser(this, Resources.SelectMapsheet); return; }
                if (block.Length == 0)
                { UtilityForm.AlertUser(this, Resources.InputBlockNumber); return; }
                // The block is stored in its parsed form, so "007" is written as "7".
                if (!int.TryParse(block, out blockNo))
                { UtilityForm.AlertUser(this, Resources.BlockNoMustBeNumber); return; }
                if (subBlocks.Length == 0)
                { UtilityForm.AlertUser(this, Resources.SelectSomeSubBlock); return; }
                // A map and block pair may appear only once. The map is compared without case and
                // the block by number, so "ab/007" repeats "AB/7".
                if (!seen.Add(map.ToUpperInvariant() + "/" + blockNo))
                { UtilityForm.AlertUser(this, string.Format(Resources.DuplicatedMapSheet, map)); return; }
                entries.Add(new[] { map, blockNo.ToString(), subBlocks });
            }
            // This is reached when every row was the blank new row.
            if (entries.Count == 0)
            {
                UtilityForm.AlertUser(this, Resources.SelectSomeSubBlocks);
                return;
            }
            SelectedSubBlockList = BuildSubBlockList(entries);
            // The helper draws the typed-in sub-blocks into the application table, as the
            // point-select tool does for picked ones.
            MapInfo.DoMBXCommand("TenementWorker.mbx", "DEFINESUBBLOCKS;" + SelectedSubBlockList);
            DialogResult = DialogResult.OK;
        }
    }
}
