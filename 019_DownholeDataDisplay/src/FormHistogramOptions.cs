/*
 * A modal dialog that edits the display settings of a DownholeHistogramDisplay the caller passes
 * in: minimum and maximum display values, log transform and decimation. Load copies the object's
 * current values into the controls. OK validates the text boxes and writes the parsed values back
 * into that same object, so the caller sees the changes in place. The reset split buttons open
 * menus whose items refill the min or max box from the whole table or from the selected sections.
 * Cancel has no handler and skips validation, so nothing is written back.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DownholeDataDisplay.Properties;
using Galrono.Drillholes.Downhole;
using Galrono.Windows.Forms;

namespace DownholeDataDisplay
{
    public class FormHistogramOptions : Form
    {
        #region Fields

        /// <summary>
        /// Shared with the caller by reference and changed in place by okBtn_Click.
        /// </summary>
        private DownholeHistogramDisplay _data;
        /// <summary>
        /// Table and field names, used only to tell Util.SetTableSectionMinMax where to take reset
        /// values from.
        /// </summary>
        private string _table;
        private string _field;

        private IContainer components;
        private Button buttonHelp;
        private Button okBtn;
        private Button cancelBtn;
        private GroupBox groupBoxSource;
        private TextBox textBoxDecimation;
        private SplitButton splitButtonResetMax;
        private SplitButton splitButtonResetMin;
        private TextBox textBoxMax;
        private TextBox textBoxMin;
        private CheckBox checkBoxLog;
        private Label label1;
        private Label label2;
        private ContextMenuStrip contextMenuStripResetMax;
        private ToolStripMenuItem toTableMaxToolStripMenuItem;
        private ToolStripMenuItem toSectionMaxToolStripMenuItem;
        private ContextMenuStrip contextMenuStripResetMin;
        private ToolStripMenuItem toTableMinToolStripMenuItem;
        private ToolStripMenuItem toSelectedSectionMinToolStripMenuItem;
        private CheckBox checkBoxDecimation;

        #endregion Fields

        #region Methods

        public FormHistogramOptions(string table, string field, DownholeHistogramDisplay data)
        {
            _table = table;
            _field = field;
            _data = data;

            InitializeComponent();
        }

        private void okBtn_Click(object sender, System.EventArgs e)
        {
            // ValidateChildren runs the Validating handlers below. If any box fails to parse,
            // return before any value is written.
            if (!ValidateChildren())
                return;

            double dout;

            if (double.TryParse(textBoxMin.Text, out dout))
                _data.MinDisplayValue = dout;

            if (double.TryParse(textBoxMax.Text, out dout))
                _data.MaxDisplayValue = dout;

            _data.LogTransform = checkBoxLog.Checked;
            _data.UseDecimation = checkBoxDecimation.Checked;

            // Reset to 1 first, so an unparsable box gives 1 rather than the old value. This
            // matters when decimation is unchecked: the box is disabled, so ValidateChildren skips
            // it, and text such as "abc" ends up as 1.
            _data.Decimation = 1;

            int iOut;
            if (int.TryParse(textBoxDecimation.Text, out iOut))
                _data.Decimation = iOut;
        }

        private void FormHistogramOptions_Load(object sender, System.EventArgs e)
        {
            textBoxMin.Text = _data.MinDisplayValue.ToString();
            textBoxMax.Text = _data.MaxDisplayValue.ToString();
            checkBoxLog.Checked = _data.LogTransform;
            checkBoxDecimation.Checked = _data.UseDecimation;
            textBoxDecimation.Text = _data.Decimation.ToString();

            // Setting Checked raises CheckedChanged only when the value changes. Calling the
            // handler directly syncs the box's Enabled state even when the loaded value equals the
            // designer default.
            checkBoxDecimation_CheckedChanged(null, null);
        }

        private void splitButtonResetMin_Click(object sender, System.EventArgs e)
        {
            splitButtonResetMin.ShowContextMenuStrip();
        }

        private void splitButtonResetMax_Click(object sender, System.EventArgs e)
        {
            splitButtonResetMax.ShowContextMenuStrip();
        }

        private void toTableMinToolStripMenuItem_Click(object sender, System.EventArgs e)
        {
            // Null sections mean the whole table. The section items pass the current selection
            // instead, and the max items swap the two bool flags.
            Util.SetTableSectionMinMax(null, _table, _field, textBoxMin, textBoxMax, true, false, false, (short)-999);
        }

        private void toSelectedSectionMinToolStripMenuItem_Click(object sender, System.EventArgs e)
        {
            Util.SetTableSectionMinMax(FormDownholeData.Instance.SelectedSections, _table, _field, textBoxMin, textBoxMax, true, false, false, (short)-999);
        }

        private void toTableMaxToolStripMenuItem_Click(object sender, System.EventArgs e)
        {
            Util.SetTableSectionMinMax(null, _table, _field, textBoxMin, textBoxMax, false, true, false, (short)-999);
        }

        private void toSectionMaxToolStripMenuItem_Click(object sender, System.EventArgs e)
        {
            Util.SetTableSectionMinMax(FormDownholeData.Instance.SelectedSections, _table, _field, textBoxMin, textBoxMax, false, true, false, (short)-999);
        }

        private void checkBoxDecimation_CheckedChanged(object sender, System.EventArgs e)
        {
            bool enabled = checkBoxDecimation.Checked;

            // The decimation box is editable only while decimation is turned on.
            textBoxDecimation.Enabled = enabled;
        }

        private void buttonHelp_Click(object sender, System.EventArgs e)
        {
        }

        /// <summary>
        /// Cancelling keeps focus in the box and makes ValidateChildren return false. An empty box
        /// or "abc" fails, while "1e3" parses.
        /// </summary>
        private void textBoxMin_Validating(object sender, CancelEventArgs e)
        {
            double dout;
            if (!double.TryParse(textBoxMin.Text, out dout))
                e.Cancel = true;
        }

        private void textBoxMax_Validating(object sender, CancelEventArgs e)
        {
            double dout;
            if (!double.TryParse(textBoxMax.Text, out dout))
                e.Cancel = true;
        }

        private void textBoxDecimation_Validating(object sender, CancelEventArgs e)
        {
            int iout;
            // Only whole numbers pass, so "2.5" or an empty box is rejected.
            if (!int.TryParse(textBoxDecimation.Text, out iout))
                e.Cancel = true;
        }

        protected override void Dispose(bool disposing)
        {
            // The components container owns both context menus, so they are disposed here along
            // with the form.
            if (disposing && components != null)
                components.Dispose();

            base.Dispose(disposing);
        }

        #endregion Methods

        #region Windows Form Designer generated code

        /// <summary>
        /// cancelBtn has CausesValidation set to false, so the dialog can be cancelled while a box
        /// holds invalid text.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new Container();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(FormHistogramOptions));
            this.buttonHelp = new Button();
            this.okBtn = new Button();
            this.cancelBtn = new Button();
            this.groupBoxSource = new GroupBox();
            this.textBoxDecimation = new TextBox();
            this.splitButtonResetMax = new SplitButton();
            this.contextMenuStripResetMax = new ContextMenuStrip(this.components);
            this.toTableMaxToolStripMenuItem = new ToolStripMenuItem();
            this.toSectionMaxToolStripMenuItem = new ToolStripMenuItem();
            this.splitButtonResetMin = new SplitButton();
            this.contextMenuStripResetMin = new ContextMenuStrip(this.components);
            this.toTableMinToolStripMenuItem = new ToolStripMenuItem();
            this.toSelectedSectionMinToolStripMenuItem = new ToolStripMenuItem();
            this.textBoxMax = new TextBox();
            this.textBoxMin = new TextBox();
            this.checkBoxLog = new CheckBox();
            this.label1 = new Label();
            this.label2 = new Label();
            this.checkBoxDecimation = new CheckBox();
            this.groupBoxSource.SuspendLayout();
            this.contextMenuStripResetMax.SuspendLayout();
            this.contextMenuStripResetMin.SuspendLayout();
            this.SuspendLayout();
            // 
            // buttonHelp
            // 
            resources.ApplyResources(this.buttonHelp, "buttonHelp");
            this.buttonHelp.FlatAppearance.BorderSize = 0;
            this.buttonHelp.Image = Resources.Help;
            this.buttonHelp.Name = "buttonHelp";
            this.buttonHelp.UseVisualStyleBackColor = true;
            this.buttonHelp.Click += new System.EventHandler(this.buttonHelp_Click);
            // 
            // okBtn
            // 
            resources.ApplyResources(this.okBtn, "okBtn");
            this.okBtn.DialogResult = DialogResult.OK;
            this.okBtn.Name = "okBtn";
            this.okBtn.Click += new System.EventHandler(this.okBtn_Click);
            // 
            // cancelBtn
            // 
            resources.ApplyResources(this.cancelBtn, "cancelBtn");
            this.cancelBtn.CausesValidation = false;
            this.cancelBtn.DialogResult = DialogResult.Cancel;
            this.cancelBtn.Name = "cancelBtn";
            // 
            // groupBoxSource
            // 
            resources.ApplyResources(this.groupBoxSource, "groupBoxSource");
            this.groupBoxSource.Controls.Add(this.checkBoxDecimation);
            this.groupBoxSource.Controls.Add(this.textBoxDecimation);
            this.groupBoxSource.Controls.Add(this.splitButtonResetMax);
            this.groupBoxSource.Controls.Add(this.splitButtonResetMin);
            this.groupBoxSource.Controls.Add(this.textBoxMax);
            this.groupBoxSource.Controls.Add(this.textBoxMin);
            this.groupBoxSource.Controls.Add(this.checkBoxLog);
            this.groupBoxSource.Controls.Add(this.label1);
            this.groupBoxSource.Controls.Add(this.label2);
            this.groupBoxSource.Name = "groupBoxSource";
            this.groupBoxSource.TabStop = false;
            // 
            // textBoxDecimation
            // 
            resources.ApplyResources(this.textBoxDecimation, "textBoxDecimation");
            this.textBoxDecimation.Name = "textBoxDecimation";
            this.textBoxDecimation.Validating += new CancelEventHandler(this.textBoxDecimation_Validating);
            // 
            // splitButtonResetMax
            // 
            this.splitButtonResetMax.ContextMenuStrip = this.contextMenuStripResetMax;
            this.splitButtonResetMax.Image = Resources.refresh;
            resources.ApplyResources(this.splitButtonResetMax, "splitButtonResetMax");
            this.splitButtonResetMax.Name = "splitButtonResetMax";
            this.splitButtonResetMax.UseVisualStyleBackColor = true;
            this.splitButtonResetMax.Click += new System.EventHandler(this.splitButtonResetMax_Click);
            // 
            // contextMenuStripResetMax
            // 
            this.contextMenuStripResetMax.Items.AddRange(new ToolStripItem[] {
            this.toTableMaxToolStripMenuItem,
            this.toSectionMaxToolStripMenuItem});
            this.contextMenuStripResetMax.Name = "contextMenuStripResetMin";
            resources.ApplyResources(this.contextMenuStripResetMax, "contextMenuStripResetMax");
            // 
            // toTableMaxToolStripMenuItem
            // 
            this.toTableMaxToolStripMenuItem.Name = "toTableMaxToolStripMenuItem";
            resources.ApplyResources(this.toTableMaxToolStripMenuItem, "toTableMaxToolStripMenuItem");
            this.toTableMaxToolStripMenuItem.Click += new System.EventHandler(this.toTableMaxToolStripMenuItem_Click);
            // 
            // toSectionMaxToolStripMenuItem
            // 
            this.toSectionMaxToolStripMenuItem.Name = "toSectionMaxToolStripMenuItem";
            resources.ApplyResources(this.toSectionMaxToolStripMenuItem, "toSectionMaxToolStripMenuItem");
            this.toSectionMaxToolStripMenuItem.Click += new System.EventHandler(this.toSectionMaxToolStripMenuItem_Click);
            // 
            // splitButtonResetMin
            // 
            this.splitButtonResetMin.ContextMenuStrip = this.contextMenuStripResetMin;
            this.splitButtonResetMin.Image = Resources.refresh;
            resources.ApplyResources(this.splitButtonResetMin, "splitButtonResetMin");
            this.splitButtonResetMin.Name = "splitButtonResetMin";
            this.splitButtonResetMin.UseVisualStyleBackColor = true;
            this.splitButtonResetMin.Click += new System.EventHandler(this.splitButtonResetMin_Click);
            // 
            // contextMenuStripResetMin
            // 
            this.contextMenuStripResetMin.Items.AddRange(new ToolStripItem[] {
            this.toTableMinToolStripMenuItem,
            this.toSelectedSectionMinToolStripMenuItem});
            this.contextMenuStripResetMin.Name = "contextMenuStripResetMin";
            resources.ApplyResources(this.contextMenuStripResetMin, "contextMenuStripResetMin");
            // 
            // toTableMinToolStripMenuItem
            // 
            this.toTableMinToolStripMenuItem.Name = "toTableMinToolStripMenuItem";
            resources.ApplyResources(this.toTableMinToolStripMenuItem, "toTableMinToolStripMenuItem");
            this.toTableMinToolStripMenuItem.Click += new System.EventHandler(this.toTableMinToolStripMenuItem_Click);
            // 
            // toSelectedSectionMinToolStripMenuItem
            // 
            this.toSelectedSectionMinToolStripMenuItem.Name = "toSelectedSectionMinToolStripMenuItem";
            resources.ApplyResources(this.toSelectedSectionMinToolStripMenuItem, "toSelectedSectionMinToolStripMenuItem");
            this.toSelectedSectionMinToolStripMenuItem.Click += new System.EventHandler(this.toSelectedSectionMinToolStripMenuItem_Click);
            // 
            // textBoxMax
            // 
            resources.ApplyResources(this.textBoxMax, "textBoxMax");
            this.textBoxMax.Name = "textBoxMax";
            this.textBoxMax.Validating += new CancelEventHandler(this.textBoxMax_Validating);
            // 
            // textBoxMin
            // 
            resources.ApplyResources(this.textBoxMin, "textBoxMin");
            this.textBoxMin.Name = "textBoxMin";
            this.textBoxMin.Validating += new CancelEventHandler(this.textBoxMin_Validating);
            // 
            // checkBoxLog
            // 
            resources.ApplyResources(this.checkBoxLog, "checkBoxLog");
            this.checkBoxLog.Name = "checkBoxLog";
            this.checkBoxLog.UseVisualStyleBackColor = true;
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // checkBoxDecimation
            // 
            resources.ApplyResources(this.checkBoxDecimation, "checkBoxDecimation");
            this.checkBoxDecimation.Name = "checkBoxDecimation";
            this.checkBoxDecimation.UseVisualStyleBackColor = true;
            this.checkBoxDecimation.CheckedChanged += new System.EventHandler(this.checkBoxDecimation_CheckedChanged);
            // 
            // FormHistogramOptions
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.buttonHelp);
            this.Controls.Add(this.okBtn);
            this.Controls.Add(this.cancelBtn);
            this.Controls.Add(this.groupBoxSource);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormHistogramOptions";
            this.Load += new System.EventHandler(this.FormHistogramOptions_Load);
            this.groupBoxSource.ResumeLayout(false);
            this.groupBoxSource.PerformLayout();
            this.contextMenuStripResetMax.ResumeLayout(false);
            this.contextMenuStripResetMin.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
