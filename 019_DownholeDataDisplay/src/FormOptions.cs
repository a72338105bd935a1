/*
 * A modal options dialog for the data-legend and histogram-scale flags and for the directory that
 * settings are kept in. The caller sets the four public properties before showing it. Load copies
 * them into the controls, and only the OK click copies the controls back, so Cancel leaves the
 * properties unchanged. The default directory is built from the configuration directory in the
 * constructor, and checking Use default overwrites the text box with it.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace DownholeDataDisplay
{
	public class FormOptions : Form
	{
		private string _defaultDir;

		private IContainer components;

		private Button okBtn;

		private Button cancelBtn;

		private GroupBox groupBox1;

		private CheckBox checkBoxHistogramScale;

		private CheckBox checkBoxDataLegend;

		private GroupBox groupBoxDir;

		private Button buttonBrowse;

		private TextBox textBoxDir;

		private CheckBox checkBoxUseDefault;

		public bool DataLegend
		{
			get;
			set;
		}

		public bool HistogramScale
		{
			get;
			set;
		}

		public string SettingsDir
		{
			get;
			set;
		}

		public bool UseDefaultSettingsDir
		{
			get;
			set;
		}

		public FormOptions()
		{
			this.InitializeComponent();
			this._defaultDir = System.IO.Path.Combine(Galrono.MIConnection.Instance.GetDiscoverConfigDirectory(), "Downhole Data Display Settings");
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && this.components != null)
			{
				this.components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void FormOptions_Load(object sender, EventArgs e)
		{
			this.checkBoxDataLegend.Checked = this.DataLegend;
			this.checkBoxHistogramScale.Checked = this.HistogramScale;
			this.textBoxDir.Text = this.SettingsDir;
			this.checkBoxUseDefault.Checked = this.UseDefaultSettingsDir;
			// Called directly so the enabled states and the default path are applied even when
			// Checked did not change and no event fired.
			this.checkBoxUseDefault_CheckedChanged(this, null);
		}

		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormOptions));
			this.okBtn = new System.Windows.Forms.Button();
			this.cancelBtn = new System.Windows.Forms.Button();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.checkBoxHistogramScale = new System.Windows.Forms.CheckBox();
			this.checkBoxDataLegend = new System.Windows.Forms.CheckBox();
			this.groupBoxDir = new System.Windows.Forms.GroupBox();
			this.buttonBrowse = new System.Windows.Forms.Button();
			this.textBoxDir = new System.Windows.Forms.TextBox();
			this.checkBoxUseDefault = new System.Windows.Forms.CheckBox();
			this.groupBox1.SuspendLayout();
			this.groupBoxDir.SuspendLayout();
			this.SuspendLayout();
			resources.ApplyResources(this.okBtn, "okBtn");
			this.okBtn.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.okBtn.Name = "okBtn";
			this.okBtn.Click += new System.EventHandler(this.okBtn_Click);
			resources.ApplyResources(this.cancelBtn, "cancelBtn");
			this.cancelBtn.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.cancelBtn.Name = "cancelBtn";
			resources.ApplyResources(this.groupBox1, "groupBox1");
			this.groupBox1.Controls.Add(this.checkBoxHistogramScale);
			this.groupBox1.Controls.Add(this.checkBoxDataLegend);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.TabStop = false;
			resources.ApplyResources(this.checkBoxHistogramScale, "checkBoxHistogramScale");
			this.checkBoxHistogramScale.Name = "checkBoxHistogramScale";
			this.checkBoxHistogramScale.UseVisualStyleBackColor = true;
			resources.ApplyResources(this.checkBoxDataLegend, "checkBoxDataLegend");
			this.checkBoxDataLegend.Name = "checkBoxDataLegend";
			this.checkBoxDataLegend.UseVisualStyleBackColor = true;
			resources.ApplyResources(this.groupBoxDir, "groupBoxDir");
			this.groupBoxDir.Controls.Add(this.buttonBrowse);
			this.groupBoxDir.Controls.Add(this.textBoxDir);
			this.groupBoxDir.Controls.Add(this.checkBoxUseDefault);
			this.groupBoxDir.Name = "groupBoxDir";
			this.groupBoxDir.TabStop = false;
			resources.ApplyResources(this.buttonBrowse, "buttonBrowse");
			this.buttonBrowse.Name = "buttonBrowse";
			this.buttonBrowse.UseVisualStyleBackColor = true;
			this.buttonBrowse.Click += new System.EventHandler(this.buttonBrowse_Click);
			resources.ApplyResources(this.textBoxDir, "textBoxDir");
			this.textBoxDir.Name = "textBoxDir";
			resources.ApplyResources(this.checkBoxUseDefault, "checkBoxUseDefault");
			this.checkBoxUseDefault.Name = "checkBoxUseDefault";
			this.checkBoxUseDefault.UseVisualStyleBackColor = true;
			this.checkBoxUseDefault.CheckedChanged += new System.EventHandler(this.checkBoxUseDefault_CheckedChanged);
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.groupBoxDir);
			this.Controls.Add(this.groupBox1);
			this.Controls.Add(this.okBtn);
			this.Controls.Add(this.cancelBtn);
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "FormOptions";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.Load += new System.EventHandler(this.FormOptions_Load);
			this.groupBox1.ResumeLayout(false);
			this.groupBox1.PerformLayout();
			this.groupBoxDir.ResumeLayout(false);
			this.groupBoxDir.PerformLayout();
			this.ResumeLayout(false);
		}

		/// <summary>
		/// Runs before the form closes, because the designer sets DialogResult.OK on this button.
		/// </summary>
		private void okBtn_Click(object sender, EventArgs e)
		{
			this.DataLegend = this.checkBoxDataLegend.Checked;
			this.HistogramScale = this.checkBoxHistogramScale.Checked;
			this.UseDefaultSettingsDir = this.checkBoxUseDefault.Checked;
			this.SettingsDir = this.textBoxDir.Text;
		}

		/// <summary>
		/// Unchecking leaves the default path in the box as a starting point for editing.
		/// </summary>
		private void checkBoxUseDefault_CheckedChanged(object sender, EventArgs e)
		{
			this.textBoxDir.Enabled = !this.checkBoxUseDefault.Checked;
			this.buttonBrowse.Enabled = !this.checkBoxUseDefault.Checked;
			if (this.checkBoxUseDefault.Checked)
			{
				this.textBoxDir.Text = this._defaultDir;
			}
		}

		/// <summary>
		/// Browsing starts at the current path, and a cancelled dialog leaves the text unchanged.
		/// </summary>
		private void buttonBrowse_Click(object sender, EventArgs e)
		{
			FolderBrowserDialog folderBrowserDialog = new FolderBrowserDialog();
			folderBrowserDialog.Description = Properties.Resources.LabelSelectDirectory;
			folderBrowserDialog.SelectedPath = this.textBoxDir.Text;
			if (folderBrowserDialog.ShowDialog(this) == DialogResult.OK)
			{
				this.textBoxDir.Text = folderBrowserDialog.SelectedPath;
			}
		}
	}
}
