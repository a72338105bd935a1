/*
 * Fills a two-list section-line picker with the names of line or polyline features from the
 * project's section line table, read through a temporary MapInfo query table. If the map's current
 * selection comes from that table, those lines are loaded and marked as selected. Selecting or
 * unselecting a name rebuilds the `_selectedLines` array and passes it to `LoadTableSelectedLine`,
 * which makes the first line the engine's section polyline and refreshes the interface, output
 * names and preview. The rest of the file covers two mutually exclusive trace options, central
 * elevation validation, drillhole event broker lifetime and disposal.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;

using Galrono.Core.Geometry;
using Galrono.Drillholes.Core;
using Galrono.Drillholes.SectionCreator;
using Galrono.IO.Drillholes;
using Galrono.Windows.Forms;

using SectionCreator.Properties;

namespace SectionCreator
{
	public partial class SectionCreatorForm : UtilityForm
	{
		private void buttonTablePopulateFromSelectedLines_Click(object sender, EventArgs e)
		{
			// The picker selection and stored lines are cleared first, so lines from an earlier
			// population do not carry into the new list.
			this.itemSelectSectionLines.SelectedItems = null;
			this._selectedLines = null;

			string sectionLineTable = _drillholeProject.GetSectionLineTable();
			if (!string.IsNullOrEmpty(sectionLineTable))
			{
				// Only rows with a non-empty SectionName whose object is a Line or Polyline with
				// positive length in metres are listed.
				string sql = @"Select SectionName From " + sectionLineTable +
					@" Where SectionName <> """" AND (str$(obj) = ""Line"" OR str$(obj) = ""Polyline"") AND ObjectLen(obj, ""m"") > 0";

				_mapInfo.CreateTableQuery(sql, "_Galrono_Named_Sections");

				string[] sectionnames = _mapInfo.GetTableFieldValueArray("_Galrono_Named_Sections", "SectionName");
				_mapInfo.CloseTable("_Galrono_Named_Sections");

				this.itemSelectSectionLines.UnSelectedItems = sectionnames;
				this.itemSelectSectionLines.SelectedItems = null;

				// Both lists share the widest measured name plus 16 pixels as their horizontal
				// extent, so long names can scroll. For example, a widest width of 120.4 gives
				// (int)136.4 = 136.
				float currentMax = 0F;
				using (var g = this.itemSelectSectionLines.UnSelectedListBox.CreateGraphics())
				{
					for (int i = 0; i < sectionnames.Length; i++)
					{
						float width = g.MeasureString(sectionnames[i], this.itemSelectSectionLines.Font).Width;
						if (currentMax < width)
						{
							currentMax = width;
						}
					}
					currentMax += 16F;
					this.itemSelectSectionLines.UnSelectedListBox.HorizontalExtent = (int)currentMax;
					this.itemSelectSectionLines.SelectedListBox.HorizontalExtent = (int)currentMax;
				}
			}

			string currentBaseTable = _mapInfo.GetSelectionBaseTable();
			if (currentBaseTable == sectionLineTable)
			{
				// This call sets `_selectedLines`, which the loop below reads to mark each loaded
				// line's name as selected.
				this.LoadTableSelectedLine(true);

				if (_selectedLines != null)
				{
					int count = _selectedLines.Length;
					for (int i = 0; i < count; i++)
					{
						this.itemSelectSectionLines.SelectItem(_selectedLines[i].Attributes["SectionName"]);
					}
				}
			}
		}

		private void LoadTableSelectedLine(bool showErrors)
		{
			SectionLine[] sectionlines = Utils.GetTableSelectedLines(_mapInfo, showErrors);
			LoadTableSelectedLine(sectionlines, showErrors);
		}

		/// <summary>
		/// When `lines` is null, only an error status is shown (if `showErrors` is true), and the
		/// engine and `_selectedLines` are left unchanged. Only `lines[0]` becomes the section
		/// polyline, and an empty array clears it.
		/// </summary>
		private void LoadTableSelectedLine(SectionLine[] lines, bool showErrors)
		{
			if (lines != null)
			{
				this._selectedLines = lines;
				if (lines.Length > 0)
					_sectionEngine.SectionPolyline = lines[0].Line;
				else
					_sectionEngine.SectionPolyline = null;

				this.UpdateTableInterface(_sectionEngine, null);
				_sectionEngine.Name = comboBoxNameSection.Text;

				if (comboBoxEnvelopeWidth.SelectedIndex > -1)
				{
					// The selected index is passed negated, so index 2 gives -2. With no
					// selection, the engine's width is left as it is.
					_sectionEngine.SectionEnvelopeWidth = -comboBoxEnvelopeWidth.SelectedIndex;
				}

				bool sectionNameErrors;
				this.ValidateOutputNames(false, false, out sectionNameErrors);

				this.UpdatePreview();

				// Manual selection stays enabled only while the summed length is at most 2 per
				// line. For example, 3 lines totalling 5 gives 5 ≤ 6, so it is enabled; a total of
				// 7 disables and unchecks it.
				double totalLines = lines.Sum(section => section.Line.Length);
				if (totalLines <= lines.Length * 2)
				{
					radioButtonSelectManual.Enabled = true;
				}
				else
				{
					radioButtonSelectManual.Enabled = false;
					radioButtonSelectManual.Checked = false;
				}

				this.groupBoxGenerateMultipleSections.Enabled = false;
				this.checkBoxGenerateMultipleSections.Checked = false;

				this.SetStatus(string.Format(Resources.StatusLineLoaded_0, lines.Length));
			}
			else if (showErrors)
			{
				this.SetStatus(Resources.StatusErrorLoandingLine);
			}
		}

		private void UpdateTableInterface(SectionCreatorEngine sectionEngine, string name)
		{
			UpdateInterface_EnvelopeOptions(sectionEngine);
			UpdateInterface_Annotation(sectionEngine);
			UpdateInterface_Plan(sectionEngine);
			UpdateInterface_Surface(sectionEngine);
			UpdateInterface_Downhole(sectionEngine);
			UpdateInterface_NameOptions(sectionEngine, name);

			int count = this.comboBoxNameSection.Items.Count;
			for (int i = 0; i < count; i++)
			{
				string feature = this.comboBoxNameSection.Items[i] as string;
				// `> 0` requires "SectionName" to appear after the first character. The first
				// matching item is selected.
				if (feature.IndexOf("SectionName") > 0)
				{
					this.comboBoxNameSection.SelectedIndex = i;
					break;
				}
			}
		}

		private void itemSelectSectionLines_ItemSelected(object sender, CancelEventArgs e)
		{
			string name = sender as string;
			if (!string.IsNullOrEmpty(name))
			{
				string sectionLineTable = _drillholeProject.GetSectionLineTable();
				// Double quotes in the name are doubled so the SQL string literal stays intact.
				// For example, A"B becomes "A""B".
				string sql = "Select * From " + sectionLineTable + " Where SectionName = \"" + name.Replace("\"", "\"\"") + "\"";
				string table = "_Selected_Section_Line";
				_mapInfo.CreateTableQuery(sql, table);

				int rows = _mapInfo.GetTableRowCount(table);
				List<SectionLine> selectedLines = Utils.GetTableSelectedLines(_mapInfo, table, rows);
				if (_selectedLines != null)
				{
					// The earlier selection is put in front of the new rows, so the first-loaded
					// line stays at index 0 and remains the engine polyline.
					selectedLines.InsertRange(0, _selectedLines);
				}

				this.LoadTableSelectedLine(selectedLines.ToArray(), true);
				_mapInfo.CloseTable(table);
			}
		}

		private void itemSelectSectionLines_ItemUnSelected(object sender, CancelEventArgs e)
		{
			string selected = sender as string;
			if (!string.IsNullOrEmpty(selected))
			{
				List<SectionLine> lines = new List<SectionLine>(_selectedLines);
				// Only the first line's attributes are checked for the SectionName key.
				if (lines[0].Attributes.Keys.Contains("SectionName"))
				{
					foreach (SectionLine line in lines)
					{
						if (line.Attributes["SectionName"] == selected)
						{
							// The loop must `break` after `Remove`, because changing the list ends
							// the `foreach` enumeration. Only the first line with a matching name
							// is removed.
							lines.Remove(line);
							this.LoadTableSelectedLine(lines.ToArray(), true);
							break;
						}
					}
				}
			}
		}

		private void checkBoxCompleteHoleTraces_CheckedChanged(object sender, EventArgs e)
		{
			// This handler and the next keep the two options exclusive. Clearing the other box
			// fires its handler, which then finds only one box checked and does nothing.
			if (checkBoxCompleteHoleTraces.Checked && checkBoxIncludeIntersectionsAtDepth.Checked)
			{
				checkBoxIncludeIntersectionsAtDepth.Checked = false;
			}
		}

		private void checkBoxIncludeIntersectionsAtDepth_CheckedChanged(object sender, EventArgs e)
		{
			if (checkBoxCompleteHoleTraces.Checked && checkBoxIncludeIntersectionsAtDepth.Checked)
			{
				checkBoxCompleteHoleTraces.Checked = false;
			}
		}

		private void textBoxCentralElevation_Validating(object sender, CancelEventArgs e)
		{
			// `|=` keeps a cancel set earlier. The callback writes the parsed value to the engine,
			// and the error mark is cleared only when validation passed.
			e.Cancel |= !this.ValidateDouble(textBoxCentralElevation,
				v => _sectionEngine.PlanCentralElevation = v);
			if (!e.Cancel)
				_errorProvider.SetError(textBoxCentralElevation, string.Empty);
		}

		private void RaiseDrillholeSectionChanged(DrillholeSectionOperation operation, string sectionName)
		{
			// When no broker is connected, the change is not raised.
			if (_drillholeEventBroker != null)
				_drillholeEventBroker.RaiseDrillholeSectionChanged(operation, sectionName);
		}

		private void ConnectToEventBroker()
		{
			_drillholeEventBroker = new DrillholeEventBroker(this.Name);
		}

		private void DisconnectFromEventBroker()
		{
			if (_drillholeEventBroker != null)
			{
				// The broker is set to null after `Close`, so later raise or disconnect calls do
				// nothing.
				_drillholeEventBroker.Close();
				_drillholeEventBroker = null;
			}
		}

		protected override void Dispose(bool disposing)
		{
			// Designer components are disposed only when `disposing` is true.
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}
	}
}
