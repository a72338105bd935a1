/*
 * Edits a DownholeTraceShadeDisplay through a dialog. Load copies the display's settings into the
 * controls, and SaveTo copies them back. OK writes to the caller's object only after table and
 * field checks pass. The preview button runs the same SaveTo into a throwaway object, so
 * previewing never alters the caller's data. A flag set when the legend editor is launched makes
 * the pattern list reload on each drop-down, picking up patterns edited meanwhile.
 */
using Galrono;
using Galrono.Drillholes;
using Galrono.Drillholes.Downhole;
using Galrono.IO.Drillholes;
using Galrono.Windows.Forms;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace DownholeDataDisplay
{
    public partial class FormDownholeTraceShade : Form
    {
        /// <summary>
        /// Supplies the list of downhole tables and the help file path.
        /// </summary>
        private MIConnection _mapInfo = MIConnection.Instance;

        /// <summary>
        /// Indexed by table name to get that table's field names when the table choice changes.
        /// </summary>
        private MapInfoDrillholeProject _drillholeProject = (MapInfoDrillholeProject)DrillholeProject.DefaultProject;
        private DownholeTraceShadeDisplay _data;

        /// <summary>
        /// True from launching the legend editor until its exit callback runs; while true, each
        /// pattern drop-down reloads the list.
        /// </summary>
        private bool _legendEditorShowing;

        /// <summary>
        /// The object is held by reference and written only when OK succeeds, so Cancel leaves it
        /// untouched.
        /// </summary>
        public FormDownholeTraceShade(DownholeTraceShadeDisplay data)
        {

            _data = data;
            InitializeComponent();
        }

        private void FormDownholeTraceShade_Load(object sender, EventArgs e)
        {
            // Loaded first so the saved ColorPattern can be matched against the list below.
            Util.LoadPatternList(comboBoxColourPattern);

            comboBoxTable.Items.AddRange(_mapInfo.GetDrillholeDownholeTableArray());
            // Selecting the table fires SelectedIndexChanged, which fills the field list, so Field
            // must be set after Table or it finds no item to select.
            comboBoxTable.SelectedItem = _data.Table;
            comboBoxField.SelectedItem = _data.Field;

            // NumericUpDown throws if the value lies outside its Minimum/Maximum, e.g. a stored
            // Scale of 0 against a minimum of 1.
            numericScaleMM.Value = (decimal)_data.Scale;
            numericMapScale.Value = (decimal)_data.MapScale;
            checkBoxMapScale.Checked = _data.MapScaleOverride;

            // A pattern not in the list is ignored, leaving the combo's default selection.
            if (_data.ColorPattern != null && comboBoxColourPattern.Items.Contains(_data.ColorPattern))
            {
                comboBoxColourPattern.SelectedItem = _data.ColorPattern;
            }

            pickBrushButton.Brush = _data.BrushClause;
            pickBrushButton.Pen = _data.PenClause;

            numericOffset.Value = (decimal)_data.Offset;
        }

        private void buttonEditColourPattern_Click(object sender, EventArgs e)
        {
            // The editor reports its exit through LegendEditorExited.
            Util.RunLegendEditor(LegendEditorExited);
            _legendEditorShowing = true;
        }

        void LegendEditorExited(object sender, EventArgs e)
        {
            _legendEditorShowing = false;

            // The exit callback may run off the UI thread, so the reload is marshalled through
            // Invoke.
            if (InvokeRequired)
            {
                Invoke(new MethodInvoker(() => Util.LoadPatternList(comboBoxColourPattern)));
                return;
            }

            Util.LoadPatternList(comboBoxColourPattern);
        }

        private void comboBoxTable_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Cleared first so fields of the previous table never remain; with no table selected
            // the list stays empty.
            comboBoxField.Items.Clear();
            if (comboBoxTable.SelectedItem != null)
            {
                var tableName = comboBoxTable.SelectedItem.ToString();
                comboBoxField.Items.AddRange(_drillholeProject[tableName].FieldNames);
            }
        }

        void okBtn_Click(object sender, EventArgs e)
        {
            // The button's DialogResult of OK would close the form, so it is reset here and set
            // again only after every check passes.
            DialogResult = DialogResult.None;
            if (!ValidateChildren())
            { return; }

            string tableName = (string)comboBoxTable.SelectedItem;

            if (string.IsNullOrEmpty(tableName))
            {
                UtilityForm.AlertUser(this, Properties.Resources.ErrorNoTable);
                return;
            }

            string column = (string)comboBoxField.SelectedItem;

            if (string.IsNullOrEmpty(column))
            {
                UtilityForm.AlertUser(this, Properties.Resources.ErrorNoField);
                return;
            }

            // Copy results back to own.
            SaveTo(_data);
            DialogResult = DialogResult.OK;
        }

        private void SaveTo(DownholeTraceShadeDisplay data)
        {
            data.IsDirty = true;
            data.Table = (string)comboBoxTable.SelectedItem;
            data.Field = (string)comboBoxField.SelectedItem;
            data.Scale = (double)numericScaleMM.Value;
            data.MapScale = (double)numericMapScale.Value;
            data.MapScaleOverride = checkBoxMapScale.Checked;

            // Index 0 or -1 (nothing selected) stores an empty string instead of a pattern name.
            if (comboBoxColourPattern.SelectedIndex > 0)
            {
                data.ColorPattern = (string)comboBoxColourPattern.SelectedItem;
            }
            else
            {
                data.ColorPattern = string.Empty;
            }

            data.BrushClause = pickBrushButton.Brush;
            data.PenClause = pickBrushButton.Pen;
            data.Offset = (double)numericOffset.Value;
        }

        #region Offset

        /// <summary>
        /// Handles the ItemClicked event of ContextMenuStripOffset control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.Forms.ToolStripItemClickedEventArgs"/> instance containing the event data.</param>
        private void contextMenuStripOffset_ItemClicked(object sender, ToolStripItemClickedEventArgs e)
        {
            try
            {
                // Tags hold offsets as text, e.g. "-5" becomes -5.0 in the offset box; a bad parse
                // or an out-of-range value is swallowed, leaving the offset unchanged.
                double value = Statistics.ToDouble(e.ClickedItem.Tag.ToString());

                this.numericOffset.Value = (decimal)value;
            }
            catch
            {

            }
        }

        /// <summary>
        /// Handles the Click event of the splitButtonSetOffset control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void splitButtonSetOffset_Click(object sender, EventArgs e)
        {
            // The main part of the split button opens the same preset menu.
            splitButtonSetOffset.ShowContextMenuStrip();
        }
        #endregion


        private void buttonUpdatePreview_Click(object sender, EventArgs e)
        {
            // A fresh object keeps the preview from marking or changing _data.
            DownholeTraceShadeDisplay temp = new DownholeTraceShadeDisplay();
            SaveTo(temp);

            // A false result means the preview could not be drawn; the user is told to select a
            // collar and section.
            if (!Util.UpdatePreview(pictureBoxPreview, new IDownholeDisplay[] { temp }))
            {
                UtilityForm.AlertUser(this, Properties.Resources.ErrorSelectCollarAndSectionForPreview);
            }
        }

        private void checkOneToOne_CheckedChanged(object sender, EventArgs e)
        {
            pictureBoxPreview.ImageSizeMode = checkOneToOne.Checked ? SizeMode.CenterImage : SizeMode.Zoom;
        }

        private void checkBoxMapScale_CheckedChanged(object sender, EventArgs e)
        {
            numericMapScale.Enabled = checkBoxMapScale.Checked;

            if (!numericMapScale.Enabled)
            {
                // With the override off, the map scale reverts to the base scale of the main data
                // form.
                numericMapScale.Value = (decimal)FormDownholeData.Instance.BaseScale;
            }
        }

        private void buttonHelp_Click(object sender, EventArgs e)
        {
            Help.ShowHelp(Owner, _mapInfo.HelpPath(), HelpNavigator.TopicId, "601036");
        }

        private void comboBoxColourPattern_DropDown(object sender, EventArgs e)
        {
            if (_legendEditorShowing)
            {
                // Patterns may have changed in the open editor, so the list is reloaded before it
                // drops down.
                Util.LoadPatternList(comboBoxColourPattern);
            }
            Util.SetComboBoxDropDownWidth(sender);
        }
    }
}
