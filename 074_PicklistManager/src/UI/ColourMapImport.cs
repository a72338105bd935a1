using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Galrono;
using Galrono.StylesLibrary.BaseLibrary;
using Galrono.StylesLibrary.Factory;
using Galrono.StylesLibrary.Picklists;
using PicklistManager.Properties;

namespace PicklistManager.UI
{
    /// <summary>
    /// Makes a point, line or polygon picklist from a colour map table (MapCode, Desc1..Desc3
    /// and the colour columns), naming each style from the chosen description column.
    /// </summary>
    public class ColourMapImport : Form
    {
        private TextBox fileEdit;
        private ComboBox fieldList;
        private RadioButton pointOption, lineOption, regionOption;
        private ImportSettings imSettings;
        private string configdir;

        public ColourMapImport(List<string> existingList)
        {
            Label fileLabel = new Label(), fieldLabel = new Label();
            Button browseBtn = new Button(), okBtn = new Button(), cancelBtn = new Button();
            fileEdit = new TextBox(); fieldList = new ComboBox();
            pointOption = new RadioButton(); lineOption = new RadioButton(); regionOption = new RadioButton();
            imSettings = new ImportSettings();
            imSettings.existingList = existingList;
            fileLabel.Text = Resources.ChooseFile; fileLabel.SetBounds(12, 15, 80, 18);
            fileEdit.SetBounds(96, 12, 248, 20);
            browseBtn.Text = "..."; browseBtn.SetBounds(350, 10, 30, 24);
            browseBtn.Click += new EventHandler(browseBtn_Click);
            fieldLabel.Text = Resources.Description; fieldLabel.SetBounds(12, 44, 80, 18);
            fieldList.SetBounds(96, 41, 120, 21);
            fieldList.DropDownStyle = ComboBoxStyle.DropDownList;
            fieldList.Items.AddRange(new object[] { "MapCode", "Desc1", "Desc2", "Desc3" });
            // Selecting the first entry means SelectedItem is never null when OK casts it; by
            // default styles are named from MapCode.
            fieldList.SelectedIndex = 0;
            pointOption.Text = "Point"; pointOption.SetBounds(96, 70, 80, 20);
            lineOption.Text = "Line"; lineOption.SetBounds(180, 70, 80, 20);
            regionOption.Text = "Region"; regionOption.SetBounds(264, 70, 80, 20);
            // One option is always checked, so the final else in okBtn_Click builds a polygon
            // picklist whenever Point and Line are both clear.
            regionOption.Checked = true;
            imSettings.Location = new Point(12, 96);
            // The OK row sits 8 px below the settings panel, so the panel's Height must be final
            // here; a height of 100 puts OK at 96 + 100 + 8 = 204.
            okBtn.Text = "OK"; okBtn.SetBounds(224, 96 + imSettings.Height + 8, 75, 24);
            okBtn.Click += new EventHandler(okBtn_Click);
            cancelBtn.Text = Resources.CancelButton; cancelBtn.DialogResult = DialogResult.Cancel; cancelBtn.SetBounds(305, okBtn.Top, 75, 24);
            Controls.AddRange(new Control[] { fileLabel, fileEdit, browseBtn, fieldLabel, fieldList, pointOption, lineOption, regionOption, imSettings, okBtn, cancelBtn });
            AcceptButton = okBtn; CancelButton = cancelBtn;
            // The width is at least 392, or wider when the settings panel reaches past x = 380.
            ClientSize = new Size(Math.Max(392, imSettings.Right + 12), okBtn.Bottom + 12);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false; MinimizeBox = false;
            StartPosition = FormStartPosition.CenterParent;
            Text = Resources.PicklistMenuImport;
            // Picklists are created in this directory; trailing backslashes are trimmed so the
            // path is stored without a final separator.
            configdir = new MIConnection(true, true).GetDiscoverPickListDirectory().TrimEnd(new char[] { '\\' });
        }

        private void browseBtn_Click(object sender, EventArgs e)
        {
            using (OpenFileDialog dialog = new OpenFileDialog())
            {
                dialog.Filter = Resources.ofdColourMapFilter;
                if (dialog.ShowDialog(this) == DialogResult.OK)
                {
                    fileEdit.Text = dialog.FileName;
                    // The picklist name defaults to the file name without its extension, so
                    // "geo.xls" gives "geo".
                    imSettings.PickListName = System.IO.Path.GetFileNameWithoutExtension(dialog.FileName);
                }
            }
        }

        private void okBtn_Click(object sender, EventArgs e)
        {
            // An invalid setting and a missing file both give the same message, and the dialog
            // stays open.
            if (!imSettings.isValid() || !System.IO.File.Exists(fileEdit.Text))
            {
                MessageBox.Show(this, Resources.colourMapError, Resources.colourMapErrorCaption, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return;
            }
            try
            {
                // The chosen column supplies each style's description.
                ColourMap map = new ColourMap(fileEdit.Text, (string)fieldList.SelectedItem);
                PicklistBaseStyle picklist;
                if (pointOption.Checked)
                {
                    PointPicklist points = new PointPicklist(configdir, imSettings.PickListName, imSettings.Description, true);
                    points.Styles.AddRange(map.ReadPointStylesFromColourMap());
                    picklist = points;
                }
                else if (lineOption.Checked)
                {
                    LinePicklist lines = new LinePicklist(configdir, imSettings.PickListName, imSettings.Description, true);
                    lines.Styles.AddRange(map.ReadLineStylesFromColourMap());
                    picklist = lines;
                }
                else
                {
                    PolygonPicklist regions = new PolygonPicklist(configdir, imSettings.PickListName, imSettings.Description, true);
                    regions.Styles.AddRange(map.ReadPolygonStylesFromColourMap());
                    picklist = regions;
                }
                // The picklist is saved only after all styles are added; any failure while reading
                // or saving shows one message and keeps the dialog open.
                picklist.Save();
            }
            catch (Exception)
            {
                MessageBox.Show(this, Resources.colourMapImportError, Resources.colourMapErrorCaption, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            // OK is returned only after a successful save.
            DialogResult = DialogResult.OK;
            Close();
        }
    }
}
