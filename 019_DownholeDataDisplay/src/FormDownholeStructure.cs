/*
 * Edits a DownholeStructureDisplay in a modal dialog. On load, the form copies the object's table,
 * field, tick position, dip settings, scale, pen and colouring into the controls, then fills the
 * field lists from the MapInfo connection and drillhole project. The OK button and the preview
 * button both go through SaveTo. OK writes back into the object passed to the constructor, while
 * the preview writes into a new throwaway object. The pen and the legend-editor state live in
 * fields that the event handlers share.
 */
using System;
using Galrono.Windows.Forms;
using System.Windows.Forms;
using Galrono.Drillholes.Downhole;
using Galrono;
using System.Globalization;
using Galrono.IO.Drillholes;

namespace DownholeDataDisplay
{
    public partial class FormDownholeStructure : System.Windows.Forms.Form
    {
        /// <summary>
        /// Shared MapInfo session, used for table and field lists, column types, raw commands and
        /// the help path.
        /// </summary>
        private MIConnection _mapInfo = MIConnection.Instance;
        /// <summary>
        /// Supplies the colour-field names for the selected table. The cast assumes the default
        /// project is a MapInfo project.
        /// </summary>
        private MapInfoDrillholeProject _drillholeProject = (MapInfoDrillholeProject)Galrono.IO.Drillholes.DrillholeProject.DefaultProject;

        /// <summary>
        /// Object being edited. SaveTo changes it in place when OK succeeds, so Cancel leaves it
        /// untouched.
        /// </summary>
        DownholeStructureDisplay _data;
        /// <summary>
        /// True while the legend editor runs, so that opening the pattern list reloads patterns
        /// that may have been edited in the meantime.
        /// </summary>
        bool _legendEditorShowing;
        /// <summary>
        /// Starts with a default pen, but the load handler replaces its clause with the one stored
        /// in _data.
        /// </summary>
        private MIPen _pen = new MIPen(1, 3, System.Drawing.Color.Red);

        public FormDownholeStructure(DownholeStructureDisplay data)
        {
            // The object is stored before the controls exist, and it is first read in the Load
            // handler.
            this._data = data;
            InitializeComponent();
        }

        private void FormDownholeStructure_Load(object sender, EventArgs e)
        {
            // Fills the pattern list first, so the stored pattern can be matched against it
            // further down.
            Util.LoadPatternList(comboBoxColourPattern);

            comboBoxColorField.Items.Add(Properties.Resources.LabelNoColourField);
            comboBoxColorField.SelectedIndex = 0;

            // Setting the table selection raises comboBoxTable_SelectedIndexChanged, which fills
            // the field, dip-field and colour-field lists. It must therefore run before the field,
            // dip-field and colour-field selections below, or the Contains checks would find empty
            // lists.
            comboBoxTable.Items.AddRange(_mapInfo.GetDrillholeDownholeTableArray());
            comboBoxTable.SelectedItem = _data.Table;
            comboBoxField.SelectedItem = _data.Field;

            switch (_data.Position)
            {
                case DownholeStructureDisplay.Positions.TOP:
                    radioButtonTop.Checked = true;
                    break;
                case DownholeStructureDisplay.Positions.CENTER:
                    radioButtonCenter.Checked = true;
                    break;
                case DownholeStructureDisplay.Positions.BOTTOM:
                    radioButtonBottom.Checked = true;
                    break;
            }

            // A stored dip field that is absent from the selected table is ignored, so the list
            // keeps whatever the table handler selected.
            if (_data.DipDirectionField != null && comboBoxDipField.Items.Contains(_data.DipDirectionField))
            {
                comboBoxDipField.SelectedItem = _data.DipDirectionField;
            }

            // Choosing an apparent type checks both the outer radio button and the matching one
            // inside the panel. The outer button's handler then enables the panel.
            switch (_data.DipType)
            {
                case DownholeStructureDisplay.DipTypes.DipTrueOrAbsolute:
                    radioButtonDipTrue.Checked = true;
                    break;
                case DownholeStructureDisplay.DipTypes.ApparentDipParallelToCore:
                    radioButtonApparentDip.Checked = true;
                    radioButtonDipParallelToCore.Checked = true;
                    break;
                case DownholeStructureDisplay.DipTypes.ApparentDipPerpToCore:
                    radioButtonApparentDip.Checked = true;
                    radioButtonDipPerpToCore.Checked = true;
                    break;
            }

            numericTickLengthMM.Value = (decimal)_data.TickLength
;
            // NumericUpDown rejects values outside its Minimum to Maximum range, which is 1 to
            // 99999999 for the map scale.
            numericMapScale.Value = (decimal)_data.MapScale;
            checkBoxMapScale.Checked = _data.MapScaleOverride;

            _pen.PenClause = this._data.PenClause;

            if (_data.ColorField != null && comboBoxColorField.Items.Contains(_data.ColorField))
            {
                comboBoxColorField.SelectedItem = _data.ColorField;
            }
            else
            {
                comboBoxColorField.SelectedItem = Properties.Resources.LabelNoColourPattern;
            }

            // If the stored pattern is not in the loaded list, the designer's initial selection is
            // kept.
            if (_data.ColorPattern != null && comboBoxColourPattern.Items.Contains(_data.ColorPattern))
            {
                comboBoxColourPattern.SelectedItem = _data.ColorPattern;
            }
        }

        private void buttonEditColourPattern_Click(object sender, EventArgs e)
        {
            // The exit callback is passed before the flag is set. From then on, each drop-down of
            // the pattern list reloads the patterns.
            Util.RunLegendEditor(new EventHandler(LegendEditorExited));
            _legendEditorShowing = true;
        }

        void LegendEditorExited(object sender, EventArgs e)
        {
            _legendEditorShowing = false;
            // The editor's exit event may arrive on another thread, so the list reload is
            // marshalled onto the UI thread when needed.
            if (this.InvokeRequired)
            {
                this.Invoke(new MethodInvoker(delegate()
                {
                    Util.LoadPatternList(comboBoxColourPattern);
                }));
            }
            else
            {
                Util.LoadPatternList(comboBoxColourPattern);
            }
        }

        /// <summary>
        /// Rebuilds the three field lists for the newly chosen table and then restores the earlier
        /// selections where possible. For example, if "Dip" was selected and the new table also has
        /// a "Dip" field, it stays selected. If the new table has no such field, the selection is
        /// cleared.
        /// </summary>
        private void comboBoxTable_SelectedIndexChanged(object sender, EventArgs e)
        {
            string prevField = null;
            string prevDipField = null;
            string prevColorField = null;
            if (comboBoxField.SelectedItem != null)
            {
                prevField = (string)comboBoxField.SelectedItem;
            }
            if (comboBoxDipField.SelectedItem != null)
            {
                prevDipField = (string)comboBoxDipField.SelectedItem;
            }
            if (comboBoxColorField.SelectedItem != null)
            {
                prevColorField = (string)comboBoxColorField.SelectedItem;
            }

            comboBoxField.Items.Clear();
            comboBoxDipField.Items.Clear();
            comboBoxColorField.Items.Clear();

            // The "no colour field" entry is always index 0. SaveTo and
            // comboBoxColorField_SelectedIndexChanged treat index 0 as no colouring.
            comboBoxColorField.Items.Add(Properties.Resources.LabelNoColourField);
            if (comboBoxTable.SelectedItem != null)
            {
                string table = comboBoxTable.SelectedItem.ToString();
                string[] fields = _mapInfo.GetTableFieldArray(table);

                foreach (string field in fields)
                {
                    // Null names returned by the MapInfo call are skipped, so neither list holds a
                    // null item.
                    if (field != null)
                    {
                        comboBoxField.Items.Add(field);
                        comboBoxDipField.Items.Add(field);
                    }
                }

                // Colour fields come from the drillhole project, while the value and dip fields
                // come from the MapInfo table.
                comboBoxColorField.Items.AddRange(_drillholeProject[table].FieldNames);
            }

            if (prevField != null)
            {
                comboBoxField.SelectedItem = prevField;
            }
            if (prevDipField != null)
            {
                comboBoxDipField.SelectedItem = prevDipField;
            }
            if (prevColorField != null)
            {
                comboBoxColorField.SelectedItem = prevColorField;
            }
            else
            {
                // With no earlier colour field, the selection falls back to the "no colour field"
                // entry.
                if (comboBoxColorField.Items.Count > 0)
                {
                    comboBoxColorField.SelectedIndex = 0;
                }
            }
        }

        private void radioButtonDipTrue_CheckedChanged(object sender, EventArgs e)
        {
            // The dip-direction field is editable only for true dip.
            labelDipDir.Enabled = radioButtonDipTrue.Checked;
            comboBoxDipField.Enabled = radioButtonDipTrue.Checked;
        }

        private void okBtn_Click(object sender, EventArgs e)
        {
            // okBtn has DialogResult OK in the designer, which would close the form after this
            // handler. Resetting it to None keeps the dialog open when a check below fails.
            this.DialogResult = DialogResult.None;
            if (!this.ValidateChildren())
            {
                return;
            }
            string table = (string)comboBoxTable.SelectedItem;
            if (string.IsNullOrEmpty(table))
            {
                UtilityForm.AlertUser(this, Properties.Resources.ErrorNoTable);
                return;
            }

            string field = (string)comboBoxField.SelectedItem;
            if (string.IsNullOrEmpty(field))
            {
                UtilityForm.AlertUser(this, Properties.Resources.ErrorNoField);
                return;
            }

            // The result is set to OK only after a table and a field are chosen and saved, so only
            // then does the dialog close.
            SaveTo(_data);
            this.DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// Copies every control value into data and marks it dirty. The OK button and the preview
        /// both use this method.
        /// </summary>
        private void SaveTo(DownholeStructureDisplay data)
        {
            data.IsDirty = true;
            data.Table = (string)comboBoxTable.SelectedItem;
            data.Field = (string)comboBoxField.SelectedItem;
            // If neither Top nor Center is checked, the position is saved as Bottom.
            if (radioButtonTop.Checked)
            {
                data.Position = DownholeStructureDisplay.Positions.TOP;
            }
            else if (radioButtonCenter.Checked)
            {
                data.Position = DownholeStructureDisplay.Positions.CENTER;
            }
            else
            {
                data.Position = DownholeStructureDisplay.Positions.BOTTOM;
            }

            // The dip-direction field is saved whatever dip type is chosen. It is null when
            // nothing is selected.
            if (comboBoxDipField.SelectedIndex >= 0)
            {
                data.DipDirectionField = (string)comboBoxDipField.SelectedItem;
            }
            else
            {
                data.DipDirectionField = null;
            }

            if (radioButtonDipTrue.Checked)
            {
                data.DipType = DownholeStructureDisplay.DipTypes.DipTrueOrAbsolute;
            }
            else
            {
                // If no dip radio button is checked, DipType is left as it was on data.
                if (radioButtonApparentDip.Checked)
                {
                    if (radioButtonDipParallelToCore.Checked)
                    {
                        data.DipType = DownholeStructureDisplay.DipTypes.ApparentDipParallelToCore;
                    }
                    else if (radioButtonDipPerpToCore.Checked)
                    {
                        data.DipType = DownholeStructureDisplay.DipTypes.ApparentDipPerpToCore;
                    }
                }
            }
            data.TickLength = (double)numericTickLengthMM.Value;
            data.MapScale = (double)numericMapScale.Value;
            data.MapScaleOverride = checkBoxMapScale.Checked;

            data.PenClause = this._pen.PenClause;

            // Index 0 is the "no colour field" entry and -1 means nothing is selected. Both cases
            // store null.
            if (comboBoxColorField.SelectedIndex > 0)
            {
                data.ColorField = (string)comboBoxColorField.SelectedItem;
            }
            else
            {
                data.ColorField = null;
            }
            // Index 0 or no selection stores an empty pattern name rather than null.
            if (comboBoxColourPattern.SelectedIndex > 0)
            {
                data.ColorPattern = (string)comboBoxColourPattern.SelectedItem;
            }
            else
            {
                data.ColorPattern = string.Empty;
            }
        }

        private void buttonUpdatePreview_Click(object sender, EventArgs e)
        {
            // The preview works on a new object so that the edited display is not changed before
            // OK.
            DownholeStructureDisplay preview = new DownholeStructureDisplay();
            SaveTo(preview);
            // A false return means the preview could not be drawn, and the user is then asked to
            // select a collar and a section.
            if (!Util.UpdatePreview(pictureBoxPreview, new IDownholeDisplay[] { preview }))
            {
                UtilityForm.AlertUser(this, Properties.Resources.ErrorSelectCollarAndSectionForPreview);
            }
        }

        private void checkOneToOne_CheckedChanged(object sender, EventArgs e)
        {
            if(checkOneToOne.Checked)
            {
                pictureBoxPreview.ImageSizeMode = Galrono.Windows.Forms.SizeMode.Normal;
            }
            else
            {
                pictureBoxPreview.ImageSizeMode = Galrono.Windows.Forms.SizeMode.Normal;
            }
        }

        private void radioButtonApparentDip_CheckedChanged(object sender, EventArgs e)
        {
            panelApparnetDip.Enabled = radioButtonApparentDip.Checked;
        }

        private void comboBoxColorField_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Colouring by field turns on the pattern list and turns off the single-pen button,
            // and a choice of "none" reverses both.
            bool colorByField = comboBoxColorField.SelectedIndex > 0;
            comboBoxColourPattern.Enabled = colorByField;
            buttonPen.Enabled = !colorByField;
        }

        private void checkBoxMapScale_CheckedChanged(object sender, EventArgs e)
        {
            numericMapScale.Enabled = checkBoxMapScale.Checked;
            // Unchecking the override puts back the base scale from the main data form, so the
            // saved scale matches the default.
            if (!numericMapScale.Enabled)
            {
                numericMapScale.Value = (decimal)FormDownholeData.Instance.BaseScale;
            }
        }

        private void buttonHelp_Click(object sender, EventArgs e)
        {
            Help.ShowHelp(this.Owner, _mapInfo.HelpPath(), HelpNavigator.TopicId, "601037");
        }

        private void buttonPen_Click(object sender, EventArgs e)
        {
            // Points the MapInfo application window at this form's handle while the pen dialog is
            // shown, and sets it back to 0 afterwards.
            string app_win = string.Format(CultureInfo.InvariantCulture, "Set Application Window {0}", this.FindForm().Handle);

            _mapInfo.DoRaw(app_win);
            // The chosen clause goes only into _pen. It reaches the display through SaveTo.
            _pen.PenClause = Util.PopupPenDialog(_pen.PenClause);
            _mapInfo.DoRaw("Set Application Window 0");
        }

        private void comboBoxColourPattern_DropDown(object sender, EventArgs e)
        {
            if (_legendEditorShowing)
            {
                Util.LoadPatternList(comboBoxColourPattern);
            }
            // Widens the drop-down to fit the entries.
            Util.SetComboBoxDropDownWidth(sender);
        }

        /// <summary>
        /// Rejects non-numeric columns for the value field. Setting the index to -1 raises this
        /// handler again, but with SelectedItem null it does nothing, so it does not loop.
        /// </summary>
        private void comboBoxField_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (comboBoxTable.SelectedItem != null && comboBoxField.SelectedItem != null)
            {
                string table = comboBoxTable.SelectedItem.ToString();
                string column = comboBoxField.SelectedItem.ToString();
                ColumnType type = _mapInfo.GetTableFieldType(table, column);

                if (!MIConnection.IsNumericColumn(type))
                {
                    UtilityForm.AlertUser(this, Properties.Resources.SelectedNoNumericField, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    comboBoxField.SelectedIndex = -1;
                    return;
                }
            }
        }

        /// <summary>
        /// Applies the same numeric-column check to the dip-direction field, and on failure clears
        /// the selection so SaveTo stores a null dip field.
        /// </summary>
        private void comboBoxDipField_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (comboBoxTable.SelectedItem != null && comboBoxDipField.SelectedItem != null)
            {
                string table = comboBoxTable.SelectedItem.ToString();
                string column = comboBoxDipField.SelectedItem.ToString();
                ColumnType type = _mapInfo.GetTableFieldType(table, column);

                if (!MIConnection.IsNumericColumn(type))
                {
                    UtilityForm.AlertUser(this, Properties.Resources.SelectedNoNumericField, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    comboBoxDipField.SelectedIndex = -1;
                    return;
                }
            }
        }
    }
}
