/*
 * A modal dialog that lets the user pick one field name, from a list the caller supplies, for a
 * named table. The caller sets Table and Fields, and optionally Field, before showing it. The Load
 * handler copies these into a read-only text box and a drop-down list, and preselects Field when
 * it is in the list or else the first entry. OK writes the chosen item back to Field for the
 * caller to read after the dialog closes, while Cancel leaves Field as it was.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Galrono.Drillholes.Core;
using Galrono.Windows.Forms;
using DrillholeSetup.Properties;
using Galrono.IO.Drillholes;
using Galrono.Drillholes.Desurvey.Project;

namespace DrillholeSetup
{
    public class FormElevationOfContourLine : Form
    {
        private string _table;
        public string Table
        {
            set { _table = value; }
        }

        private string[] _fields;
        public string[] Fields
        {
            set { _fields = value; }
        }

        private string _field;
        public string Field
        {
            get { return _field; }
            set { _field = value; }
        }

        private IContainer components;
        private GroupBox groupBox3;
        private TextBox textBoxContourTable;
        private Label label49;
        private Label label4;
        private ComboBox comboBoxDrillholeTopoElevation;
        private Label label23;
        private Button cancelBtn;
        private Button okButton;

        public FormElevationOfContourLine()
        {
            InitializeComponent();
        }

        private void FormElevationOfContourLine_Load(object sender, EventArgs e)
        {
            if (!string.IsNullOrEmpty(_table))
            {
                textBoxContourTable.Text = _table;
            }
            if (_fields != null && _fields.Length > 0)
            {
                comboBoxDrillholeTopoElevation.Items.AddRange(_fields);
            }
            // Field is kept only if it is one of the supplied Fields; for example, Field "Z" with
            // Fields {"Elev","RL"} falls through and selects "Elev".
            if (!string.IsNullOrEmpty(_field) && comboBoxDrillholeTopoElevation.Items.Contains(_field))
            {
                comboBoxDrillholeTopoElevation.SelectedItem = _field;
            }
            else
            {
                if (comboBoxDrillholeTopoElevation.Items.Count > 0)
                {
                    comboBoxDrillholeTopoElevation.SelectedIndex = 0;
                }
            }
        }

        private void okButton_Click(object sender, EventArgs e)
        {
            if (comboBoxDrillholeTopoElevation.SelectedIndex < 0)
            {
                UtilityForm.AlertUser(this, Resources.PleaseSelectField);
                // The OK button carries DialogResult.OK, which would close the form; resetting to
                // None keeps the dialog open until a field is chosen.
                DialogResult = DialogResult.None;
                return;
            }
            // The list is a DropDownList holding only the strings from Fields, so the cast yields
            // the chosen name.
            _field = comboBoxDrillholeTopoElevation.SelectedItem as string;
            DialogResult = DialogResult.OK;
            Close();
        }

        private void cancelBtn_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            Close();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(FormElevationOfContourLine));
            groupBox3 = new GroupBox();
            textBoxContourTable = new TextBox();
            label49 = new Label();
            label4 = new Label();
            comboBoxDrillholeTopoElevation = new ComboBox();
            label23 = new Label();
            cancelBtn = new Button();
            okButton = new Button();
            groupBox3.SuspendLayout();
            SuspendLayout();
            // 
            // groupBox3
            // 
            resources.ApplyResources(groupBox3, "groupBox3");
            groupBox3.Controls.Add(textBoxContourTable);
            groupBox3.Controls.Add(label49);
            groupBox3.Controls.Add(label4);
            groupBox3.Controls.Add(comboBoxDrillholeTopoElevation);
            groupBox3.Controls.Add(label23);
            groupBox3.Name = "groupBox3";
            groupBox3.TabStop = false;
            // 
            // textBoxContourTable
            // 
            resources.ApplyResources(textBoxContourTable, "textBoxContourTable");
            textBoxContourTable.Name = "textBoxContourTable";
            textBoxContourTable.ReadOnly = true;
            // 
            // label49
            // 
            label49.ForeColor = SystemColors.Highlight;
            resources.ApplyResources(label49, "label49");
            label49.Name = "label49";
            // 
            // label4
            // 
            resources.ApplyResources(label4, "label4");
            label4.Name = "label4";
            // 
            // comboBoxDrillholeTopoElevation
            // 
            comboBoxDrillholeTopoElevation.DropDownStyle = ComboBoxStyle.DropDownList;
            comboBoxDrillholeTopoElevation.DropDownWidth = 150;
            comboBoxDrillholeTopoElevation.FormattingEnabled = true;
            resources.ApplyResources(comboBoxDrillholeTopoElevation, "comboBoxDrillholeTopoElevation");
            comboBoxDrillholeTopoElevation.Name = "comboBoxDrillholeTopoElevation";
            // 
            // label23
            // 
            resources.ApplyResources(label23, "label23");
            label23.Name = "label23";
            // 
            // cancelBtn
            // 
            resources.ApplyResources(cancelBtn, "cancelBtn");
            cancelBtn.DialogResult = DialogResult.Cancel;
            cancelBtn.Name = "cancelBtn";
            cancelBtn.Click += new EventHandler(cancelBtn_Click);
            // 
            // okButton
            // 
            resources.ApplyResources(okButton, "okButton");
            okButton.DialogResult = DialogResult.OK;
            okButton.Name = "okButton";
            okButton.UseVisualStyleBackColor = true;
            okButton.Click += new EventHandler(okButton_Click);
            // 
            // FormElevationOfContourLine
            // 
            resources.ApplyResources(this, "$this");
            AutoScaleMode = AutoScaleMode.Font;
            Controls.Add(cancelBtn);
            Controls.Add(okButton);
            Controls.Add(groupBox3);
            Name = "FormElevationOfContourLine";
            ShowIcon = false;
            ShowInTaskbar = false;
            Load += new EventHandler(FormElevationOfContourLine_Load);
            groupBox3.ResumeLayout(false);
            groupBox3.PerformLayout();
            ResumeLayout(false);
        }
    }
}
