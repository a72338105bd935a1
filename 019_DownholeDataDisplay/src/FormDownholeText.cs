/*
 * Edits a DownholeTextDisplay in a modal dialog. The constructor keeps the passed object and works
 * on the object returned by its Clone; Load copies the working copy's values into the controls,
 * the small handlers keep dependent controls enabled or disabled, and SaveTo copies the controls
 * back into the working copy. OK checks that a table and field are chosen, runs SaveTo, then calls
 * DeepCopy on the working copy with the original as argument. The preview and the data handling
 * options dialog both act on the working copy, so they do not touch the passed object.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Forms;
using System.Drawing.Text;
using Galrono;
using System.IO;
using Galrono.Windows;
using Galrono.Windows.Forms;
using Galrono.Drillholes.Downhole;
using Galrono.IO.Drillholes;

namespace DownholeDataDisplay
{
   public partial class FormDownholeText : Form
   {
      private MIConnection _mapInfo = MIConnection.Instance;
      /// <summary>
      /// Looked up by table name when the table selection changes, to list that table's field
      /// names.
      /// </summary>
      private MapInfoDrillholeProject _drillholeProject = DrillholeProject.DefaultProject as MapInfoDrillholeProject;

      /// <summary>
      /// Working copy that every control edit, preview and options dialog writes to.
      /// </summary>
      private DownholeTextDisplay _data;
      /// <summary>
      /// Object handed in by the caller; this form only uses it in the DeepCopy call on OK.
      /// </summary>
      private DownholeTextDisplay _dataOriginal;
      /// <summary>
      /// Set after the legend editor is launched and cleared when it exits; while set, each
      /// drop-down of the colour pattern list reloads it.
      /// </summary>
      private bool _legendEditorShowing = false;

      /// <summary>
      /// Stays true until Load finishes, so selecting the stored field during Load does not
      /// recompute and overwrite the stored MinDisplayValue and MaxDisplayValue.
      /// </summary>
      bool _loading = true;

      public FormDownholeText(DownholeTextDisplay data)
      {
         _dataOriginal = data;
         _data = data.Clone() as DownholeTextDisplay;

         InitializeComponent();

         // Gives the font button an initial font before Load replaces it with the stored
         // FontClause.
         this.pickFontButton.FontClause = MIConnection.Instance.CreateFont("Arial", 1, 10, 0, -1);
      }

      /// <summary>
      /// Handles the Load event of the FormDownholeText control.
      /// </summary>
      /// <param name="sender">The source of the event.</param>
      /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
      [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification="complexity accepted")]
      private void FormDownholeText_Load(object sender, EventArgs e)
      {
         // The pattern list must be filled before the stored pattern is selected, because that
         // selection is guarded by Items.Contains.
         Util.LoadPatternList(this.comboBoxColourPattern);

         this.comboBoxTable.Items.AddRange(_mapInfo.GetDrillholeDownholeTableArray());
         // Selecting the table raises comboBoxTable_SelectedIndexChanged, which fills the field
         // list, so the field can only be found if it is selected afterwards.
         this.comboBoxTable.SelectedItem = _data.Table;
         this.comboBoxField.SelectedItem = _data.Field;
         this.pickFontButton.FontClause = _data.FontClause;
         this.checkBoxAutoScaleLabels.Checked = _data.AutoScaleLabels;
         this.numericScaleMM.Value = (decimal)_data.FontScaleMM;
         this.numericMapScale.Value = (decimal)_data.MapScale;
         this.checkBoxMapScale.Checked = _data.MapScaleOverride;
         if (_data.ColorPattern != null && this.comboBoxColourPattern.Items.Contains(_data.ColorPattern))
         {
            this.comboBoxColourPattern.SelectedItem = _data.ColorPattern;
         }
         this.checkBoxReplaceWithAbbrevations.Checked = _data.UseAbbreviation;
         // The orientation list order is assumed to match the Angles enum order; setting the index
         // also runs the handler that enables or disables numericAngle.
         this.comboBoxOrientation.SelectedIndex = (int)_data.AngleType;
         // Only a Specified angle is copied, because the other types store values such as -1001 or
         // -1002, which fall outside numericAngle's 0 to 360 range and would be rejected by the
         // control.
         if (_data.AngleType == DownholeTextDisplay.Angles.Specified)
         {
            this.numericAngle.Value = (decimal)_data.Angle;
         }
         this.numericOffset.Value = (decimal)_data.Offset;


         // If Position matches none of these cases, no radio button is checked, and SaveTo will
         // then store Bottom.
         switch (_data.Position)
         {
            case DownholeTextDisplay.Positions.Top:
               this.radioButtonTop.Checked = true;
               break;
            case DownholeTextDisplay.Positions.Center:
               this.radioButtonCenter.Checked = true;
               break;
            case DownholeTextDisplay.Positions.Bottom:
               this.radioButtonBottom.Checked = true;
               break;
         }


         // A negative NumDecimals means decimals are not forced; the spinner still shows 2 as a
         // default, e.g. NumDecimals -1 gives an unchecked box with a disabled 2.
         if (_data.NumDecimals < 0)
         {
            this.checkBoxForceDecimals.Checked = false;
            this.numericDecimalPlaces.Value = 2;
         }
         else
         {
            this.checkBoxForceDecimals.Checked = true;
            this.numericDecimalPlaces.Value = _data.NumDecimals;
         }
         // Called directly because CheckedChanged does not fire when Checked is assigned the value
         // it already has, e.g. false onto an unchecked box.
         checkBoxForceDecimals_CheckedChanged(this, null);


         _loading = false;
      }

      /// <summary>
      /// Handles the Click event of the buttonEditColourPattern control.
      /// </summary>
      /// <param name="sender">The source of the event.</param>
      /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
      private void buttonEditColourPattern_Click(object sender, EventArgs e)
      {
         Util.RunLegendEditor(LegendEditorExited);
         _legendEditorShowing = true;
      }

      /// <summary>
      /// Handles the Exited event of the legend editor.
      /// </summary>
      /// <param name="sender">The source of the event.</param>
      /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
      private void LegendEditorExited(object sender, EventArgs e)
      {
         // The exit notification may arrive off the UI thread, so the pattern reload is marshalled
         // through Invoke when needed.
         _legendEditorShowing = false;
         if (this.InvokeRequired)
         {
            this.Invoke(new MethodInvoker(delegate() { Util.LoadPatternList(this.comboBoxColourPattern); }));
         }
         else
         {
            Util.LoadPatternList(this.comboBoxColourPattern);
         }
      }

      /// <summary>
      /// Handles the SelectedIndexChanged event of the comboBoxTable control.
      /// </summary>
      /// <param name="sender">The source of the event.</param>
      /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
      private void comboBoxTable_SelectedIndexChanged(object sender, EventArgs e)
      {
         // Cleared first, so with no table selected the field list is left empty.
         this.comboBoxField.Items.Clear();
         if (this.comboBoxTable.SelectedItem != null)
         {
            string table = this.comboBoxTable.SelectedItem.ToString();
            this.comboBoxField.Items.AddRange(_drillholeProject[table].FieldNames);
         }
      }

      /// <summary>
      /// Handles the SelectedIndexChanged event of the comboBoxField control.
      /// </summary>
      /// <param name="sender">The source of the event.</param>
      /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
      private void comboBoxField_SelectedIndexChanged(object sender, EventArgs e)
      {
         if (!_loading)
         {
            double min, max;
            // Recomputes the display range for the newly chosen table and field and stores it in
            // the working copy only.
            Util.SetTableSectionMinMax(null, this.comboBoxTable, this.comboBoxField, out min, out max, false, -999);
            _data.MinDisplayValue = min;
            _data.MaxDisplayValue = max;
         }
      }

      /// <summary>
      /// Handles the Click event of the okBtn control.
      /// </summary>
      /// <param name="sender">The source of the event.</param>
      /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
      private void okBtn_Click(object sender, EventArgs e)
      {
         // Cancels the button's own OK result so the dialog stays open on any early return; it is
         // set back to OK at the end to close it.
         this.DialogResult = DialogResult.None;
         if (!this.ValidateChildren())
         {
            return;
         }

         string table = (string)this.comboBoxTable.SelectedItem;
         // The cast yields null when nothing is selected, which IsNullOrEmpty also catches.
         if (string.IsNullOrEmpty(table))
         {
            UtilityForm.AlertUser(this, Properties.Resources.ErrorNoTable);
            return;
         }
         string field = (string)this.comboBoxField.SelectedItem;
         if (string.IsNullOrEmpty(field))
         {
            UtilityForm.AlertUser(this, Properties.Resources.ErrorNoField);
            return;
         }

         this.SaveTo();
         // The edited values reach the caller's object only through this call.
         _data.DeepCopy(_dataOriginal);
         this.DialogResult = DialogResult.OK;
      }


      /// <summary>
      /// Copies every control into the working copy and marks it dirty; used by both OK and the
      /// preview, so a preview also stores the current edits.
      /// </summary>
      private void SaveTo()
      {
         _data.IsDirty = true;
         _data.Table = (string)this.comboBoxTable.SelectedItem;
         _data.Field = (string)this.comboBoxField.SelectedItem;
         _data.FontClause = this.pickFontButton.FontClause;
         _data.AutoScaleLabels = this.checkBoxAutoScaleLabels.Checked;
         _data.FontScaleMM = (double)this.numericScaleMM.Value;
         _data.MapScale = (double)this.numericMapScale.Value;
         _data.MapScaleOverride = this.checkBoxMapScale.Checked;
         // Both index 0 and no selection (-1) store an empty pattern.
         if (this.comboBoxColourPattern.SelectedIndex > 0)
         {
            _data.ColorPattern = (string)this.comboBoxColourPattern.SelectedItem;
         }
         else
         {
            _data.ColorPattern = string.Empty;
         }
         _data.UseAbbreviation = this.checkBoxReplaceWithAbbrevations.Checked;
         _data.AngleType = (DownholeTextDisplay.Angles)this.comboBoxOrientation.SelectedIndex;
         // Non-specified types store fixed values: 0 for Horizontal, -1001 for AlongHole, -1002
         // for CrossHole. An index of -1 casts to a value matching no case and leaves Angle
         // unchanged.
         switch (_data.AngleType)
         {
            case DownholeTextDisplay.Angles.Horizontal:
               _data.Angle = 0;
               break;
            case DownholeTextDisplay.Angles.AlongHole:
               _data.Angle = -1001;
               break;
            case DownholeTextDisplay.Angles.CrossHole:
               _data.Angle = -1002;
               break;
            case DownholeTextDisplay.Angles.Specified:
               _data.Angle = (double)this.numericAngle.Value;
               break;
         }
         // Falls back to Bottom whenever neither Top nor Center is checked.
         if (this.radioButtonTop.Checked)
         {
            _data.Position = DownholeTextDisplay.Positions.Top;
         }
         else if (this.radioButtonCenter.Checked)
         {
            _data.Position = DownholeTextDisplay.Positions.Center;
         }
         else
         {
            _data.Position = DownholeTextDisplay.Positions.Bottom;
         }
         _data.Offset = (double)this.numericOffset.Value;
         if (this.checkBoxForceDecimals.Checked)
         {
            _data.NumDecimals = (int)this.numericDecimalPlaces.Value;
         }
         else
         {
            // -1 is the value Load reads back as "not forced" through its negative check.
            _data.NumDecimals = -1;
         }
      }

      /// <summary>
      /// Handles the ItemClicked event of the contextMenuStripOffset control.
      /// </summary>
      /// <param name="sender">The source of the event.</param>
      /// <param name="e">The <see cref="System.Windows.Forms.ToolStripItemClickedEventArgs"/> instance containing the event data.</param>
      private void contextMenuStripOffset_ItemClicked(object sender, ToolStripItemClickedEventArgs e)
      {
         try
         {
            // Menu item Tags hold offsets as strings set in the designer, e.g. the far-left item's
            // "-8" sets the offset to -8.0. A Tag that fails to parse or lies outside the
            // spinner's -100 to 100 range is swallowed by the empty catch, leaving the offset
            // unchanged.
            double val = Statistics.ToDouble(e.ClickedItem.Tag.ToString());
            this.numericOffset.Value = (decimal)val;
         }
         catch{}
      }

      private void splitButtonSetOffset_Click(object sender, EventArgs e)
      {
         // Clicking the main part of the split button opens the same offset menu as its arrow.
         this.splitButtonSetOffset.ShowContextMenuStrip();
      }

      private void buttonUpdatePreview_Click(object sender, EventArgs e)
      {
         // Saves first so the preview draws the current control values.
         this.SaveTo();
         if (!Util.UpdatePreview(this.pictureBoxPreview, new IDownholeDisplay[] { _data }))
         {
            UtilityForm.AlertUser(this, Properties.Resources.ErrorSelectCollarAndSectionForPreview);
         }
      }

      private void checkOneToOne_CheckedChanged(object sender, EventArgs e)
      {
         // One-to-one shows the image unscaled and centred; otherwise it is zoomed to fit.
         if (this.checkOneToOne.Checked)
         {
            this.pictureBoxPreview.ImageSizeMode = Galrono.Windows.Forms.SizeMode.CenterImage;
         }
         else
         {
            this.pictureBoxPreview.ImageSizeMode = Galrono.Windows.Forms.SizeMode.Zoom;
         }
      }

      private void comboBoxOrientation_SelectedIndexChanged(object sender, EventArgs e)
      {
         // The angle can only be typed for the Specified orientation.
         this.numericAngle.Enabled = this.comboBoxOrientation.SelectedIndex == (int)DownholeTextDisplay.Angles.Specified;
      }

      private void checkBoxAutoScaleLabels_CheckedChanged(object sender, EventArgs e)
      {
         // The manual scale settings apply only when labels are not auto-scaled.
         this.panelscale.Enabled = !this.checkBoxAutoScaleLabels.Checked;
      }
      private void buttonOpenAbbrev_Click(object sender, EventArgs e)
      {
         // OpenTable returns the opened table's name, and an empty name is treated as failure.
         string pathToTable = System.IO.Path.Combine(_mapInfo.GetDiscoverConfigDirectory(), "D_abbrev.tab");
         string tableName = _mapInfo.OpenTable(pathToTable);
         if (tableName.Length > 0)
         {
            _mapInfo.NewBrowser(tableName);
         }
         else
         {
            UtilityForm.AlertUser(this, string.Format(Properties.Resources.ErrorOpeningFile_0, pathToTable));
         }
      }

      private void checkBoxMapScale_CheckedChanged(object sender, EventArgs e)
      {
         // When the override is turned off, the map scale is disabled and reset to the main form's
         // BaseScale.
         this.numericMapScale.Enabled = this.checkBoxMapScale.Checked;
         if (!this.numericMapScale.Enabled)
         {
            this.numericMapScale.Value = (decimal)FormDownholeData.Instance.BaseScale;
         }
      }

      private void buttonHelp_Click(object sender, EventArgs e)
      {
         Help.ShowHelp(this.Owner, _mapInfo.HelpPath(), HelpNavigator.TopicId, "601033");
      }

      private void checkBoxForceDecimals_CheckedChanged(object sender, EventArgs e)
      {
         this.numericDecimalPlaces.Enabled = this.checkBoxForceDecimals.Checked;
      }

      private void comboBoxColourPattern_DropDown(object sender, EventArgs e)
      {
         // The legend editor may have changed the patterns since the list was loaded, so it is
         // refreshed before it opens.
         if (_legendEditorShowing)
         {
            Util.LoadPatternList(this.comboBoxColourPattern);
         }
         Util.SetComboBoxDropDownWidth(sender);
      }

      private void buttonDataHandlingOptions_Click(object sender, EventArgs e)
      {
         // Both a table and a field must be selected; the options dialog receives the working
         // copy, so its edits reach the caller only through OK.
         if(this.comboBoxTable.SelectedItem != null && this.comboBoxField.SelectedItem != null)
         {
            string table = this.comboBoxTable.SelectedItem.ToString();
            string field = this.comboBoxField.SelectedItem.ToString();
            using (FormTextOptions fto = new FormTextOptions(table, field, _data))
            {
               fto.ShowDialog(this);
            }
         }
         else
         {
            UtilityForm.AlertUser(this, Properties.Resources.ErrorNoTableAndFieldForOption);
         }
      }
   }
}
