using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using Galrono;

namespace ImageTools
{
    /// <summary>
    /// Picks the raster image tables to work on from those open in the host (grids and .ecw
    /// images excluded, as ImageToolsForm does). SelectedImages holds the names joined by '|'.
    /// </summary>
    public class SelectImagesForm : Form
    {
        private CheckedListBox _imageList;
        private Button _okBtn;
        private Button _cancelBtn;

        public SelectImagesForm()
        {
            _imageList = new CheckedListBox();
            _okBtn = new Button();
            _cancelBtn = new Button();
            _imageList.SetBounds(12, 12, 300, 220);
            _imageList.CheckOnClick = true;
            _okBtn.SetBounds(156, 240, 75, 23);
            _okBtn.Text = "OK";
            _okBtn.DialogResult = DialogResult.OK;
            _cancelBtn.SetBounds(237, 240, 75, 23);
            _cancelBtn.Text = "Cancel";
            _cancelBtn.DialogResult = DialogResult.Cancel;
            ClientSize = new System.Drawing.Size(324, 275);
            Controls.AddRange(new Control[] { _imageList, _okBtn, _cancelBtn });
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            AcceptButton = _okBtn;
            CancelButton = _cancelBtn;
            Text = Resource.ImageToolsTitle;
        }

        public MIConnection MapInfo { get; set; }

        public string SelectedImages { get; set; }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            // A null SelectedImages starts with nothing ticked. Names of tables that are no longer
            // open are dropped, so they are lost from SelectedImages after OK.
            List<string> selected = new List<string>((SelectedImages ?? "").Split('|'));
            // MapInfo must be set before the form is shown; it is read only here.
            foreach (string tab in MapInfo.GetTableArray())
            {
                // The extension test ignores case, so .ECW is excluded as well.
                if (MapInfo.GetTableType(tab) == TableType.Image && !MapInfo.IsGridTable(tab) &&
                    Path.GetExtension(MapInfo.GetTableImageFile(tab, true)).ToLower() != ".ecw")
                    _imageList.Items.Add(tab, selected.Contains(tab));
            }
        }

        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            // SelectedImages is rewritten only on OK, in list order (for example "a|b"). Cancel or
            // closing the window keeps the value passed in. If nothing is ticked, OK leaves it
            // empty.
            if (DialogResult == DialogResult.OK)
            {
                List<string> names = new List<string>();
                foreach (object item in _imageList.CheckedItems)
                    names.Add((string)item);
                SelectedImages = string.Join("|", names.ToArray());
            }
            base.OnFormClosing(e);
        }
    }
}
