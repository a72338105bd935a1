/*
 * Implements a dialog that collects a map location and an output file path for saving a scale bar.
 * The location can be typed in or picked on the map: checking selectFromBtn starts or commands the
 * LocationTool.mbx application through MIConnection. The picked point comes back as a DDE execute
 * to the listener registered under "ScaleBar". SetBarLocation accepts the point only when its
 * window id matches WinID, which callers must set first. A successful pick closes the dialog with
 * OK.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.IO;

using Galrono.Windows.Forms;
using Galrono;


namespace Scalebar
{
	public class FormSaveScaleBar : Form
	{
		private MIConnection _mapInfo = MIConnection.Instance;

		private DDEListener _ddeListener;

		private int _winID;

		private IContainer components;

		private Button cancelBtn;

		private Button okBtn;

		private GroupBox groupBox1;

		private Label label1;

		private Label label2;

		private CheckBox selectFromBtn;

		private NumericUpDown numericUpDownY;

		private NumericUpDown numericUpDownX;

		private GroupBox groupBox2;

		private TextBox filePathText;

		private Button selectFileBtn;

		private Label label3;

		private SaveFileDialog saveFileDialog;


		/// <summary>
		/// The spin boxes hold values from -999999999 to 999999999 with two decimals. A value
		/// outside that range, including one from a DDE pick, throws on assignment.
		/// </summary>
		public double XLoc
		{
			get
			{
				return (double)this.numericUpDownX.Value;
			}
			set
			{
				this.numericUpDownX.Value = (decimal)value;
			}
		}


		public double YLoc
		{
			get
			{
				return (double)this.numericUpDownY.Value;
			}
			set
			{
				this.numericUpDownY.Value = (decimal)value;
			}
		}


		public int WinID
		{
			get
			{
				return this._winID;
			}
			set
			{
				this._winID = value;
			}
		}


		public string Filename
		{
			get
			{
				return this.filePathText.Text;
			}
			set
			{
				this.filePathText.Text = value;
			}
		}


		public FormSaveScaleBar()
		{
			this.InitializeComponent();
			this._ddeListener = new DDEListener();
			// This AppName must match the "ScaleBar" target sent with SETLOCATION, so that the
			// location tool's reply reaches this listener.
			this._ddeListener.AppName = "ScaleBar";
			this._ddeListener.ActionName = "System";
			this._ddeListener.OnDDEExecute += this.ddeListener_OnDDEExecute;
		}


		private void FormSaveScaleBar_Load(object sender, EventArgs e)
		{
			this.filePathText.Select(this.filePathText.Text.Length, 0);
		}


		private void ddeListener_OnDDEExecute(object sender, string[] commands)
		{
			char[] separators = new char[]
			{
				';'
			};
			bool locationSet = false;
			foreach (string command in commands)
			{
				string[] fields = command.Split(separators);
				if (fields.Length >= 4 && !(fields[0] != "WINXY"))
				{
					// Expects "WINXY;window;x;y" with US-culture numbers; other commands are
					// skipped and a bad number throws. Each WINXY overwrites locationSet, so the last
					// one decides.
					int nWinID = Convert.ToInt32(fields[1], MIConnection.US_CULTURE);
					double xLoc = Convert.ToDouble(fields[2], MIConnection.US_CULTURE);
					double yLoc = Convert.ToDouble(fields[3], MIConnection.US_CULTURE);
					locationSet = this.SetBarLocation(nWinID, xLoc, yLoc);
				}
			}
			if (locationSet)
			{
				// Returns the map tool to the normal pointer before the dialog closes with OK.
				this._mapInfo.DoMBXCommand("LocationTool.mbx", "SETPOINTER;");
				base.DialogResult = DialogResult.OK;
				base.Close();
			}
		}


		/// <summary>
		/// A point from another map window is rejected with an alert. In both branches, unchecking
		/// selectFromBtn raises its CheckedChanged handler, which sends SETPOINTER to the tool.
		/// </summary>
		private bool SetBarLocation(int nWinID, double xLoc, double yLoc)
		{
			bool result = false;
			if (this._winID != nWinID)
			{
				UtilityForm.AlertUser(this, Resource.ErrorWindowMismatch);
				this.selectFromBtn.Checked = false;
			}
			else
			{
				this.numericUpDownX.Value = (decimal)xLoc;
				this.numericUpDownY.Value = (decimal)yLoc;
				this.selectFromBtn.Checked = false;
				result = true;
			}
			return result;
		}


		private void selectFromBtn_CheckedChanged(object sender, EventArgs e)
		{
			bool toolRunning = true;
			if (!this._mapInfo.IsMBXRunning("LocationTool.mbx"))
			{
				// Starts the tool from the program directory when it is not already running. If it
				// cannot be started, the user is alerted and no command is sent.
				toolRunning = this._mapInfo.RunApplication(Path.Combine(this._mapInfo.GetDiscoverProgramDirectory(), "LocationTool.mbx"));
			}
			if (toolRunning)
			{
				if (this.selectFromBtn.Checked)
				{
					this._mapInfo.DoMBXCommand("LocationTool.mbx", "SETLOCATION;ScaleBar");
				}
				else
				{
					this._mapInfo.DoMBXCommand("LocationTool.mbx", "SETPOINTER;");
				}
			}
			else
			{
				UtilityForm.AlertUser(this, Resource.ErrorLocationHelperNotRunning);
			}
		}


		private void FormSaveScaleBar_FormClosing(object sender, FormClosingEventArgs e)
		{
			// Detaches the DDE handler so that replies arriving after closing no longer reach this
			// form.
			this._ddeListener.OnDDEExecute -= this.ddeListener_OnDDEExecute;
			this._mapInfo = null;
		}


		private void selectFileBtn_Click(object sender, EventArgs e)
		{
			// Seeds the dialog with the current text. The file is only chosen here, not written,
			// and a cancelled dialog keeps the old path.
			this.saveFileDialog.FileName = this.filePathText.Text;
			if (this.saveFileDialog.ShowDialog(this) == DialogResult.OK)
			{
				this.filePathText.Text = this.saveFileDialog.FileName;
				this.filePathText.Select(this.filePathText.Text.Length, 0);
			}
		}


		protected override void Dispose(bool disposing)
		{
			if (disposing && this.components != null)
			{
				this.components.Dispose();
			}
			base.Dispose(disposing);
		}


		private void InitializeComponent()
		{
			ComponentResourceManager componentResourceManager = new ComponentResourceManager(typeof(FormSaveScaleBar));
			this.cancelBtn = new Button();
			this.okBtn = new Button();
			this.groupBox1 = new GroupBox();
			this.numericUpDownY = new NumericUpDown();
			this.numericUpDownX = new NumericUpDown();
			this.label2 = new Label();
			this.label1 = new Label();
			this.groupBox2 = new GroupBox();
			this.filePathText = new TextBox();
			this.label3 = new Label();
			this.saveFileDialog = new SaveFileDialog();
			this.selectFileBtn = new Button();
			this.selectFromBtn = new CheckBox();
			this.groupBox1.SuspendLayout();
			((ISupportInitialize)this.numericUpDownY).BeginInit();
			((ISupportInitialize)this.numericUpDownX).BeginInit();
			this.groupBox2.SuspendLayout();
			base.SuspendLayout();
			componentResourceManager.ApplyResources(this.cancelBtn, "cancelBtn");
			this.cancelBtn.DialogResult = DialogResult.Cancel;
			this.cancelBtn.Name = "cancelBtn";
			this.cancelBtn.UseVisualStyleBackColor = true;
			componentResourceManager.ApplyResources(this.okBtn, "okBtn");
			this.okBtn.DialogResult = DialogResult.OK;
			this.okBtn.Name = "okBtn";
			this.okBtn.UseVisualStyleBackColor = true;
			componentResourceManager.ApplyResources(this.groupBox1, "groupBox1");
			this.groupBox1.Controls.Add(this.selectFromBtn);
			this.groupBox1.Controls.Add(this.numericUpDownY);
			this.groupBox1.Controls.Add(this.numericUpDownX);
			this.groupBox1.Controls.Add(this.label2);
			this.groupBox1.Controls.Add(this.label1);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.TabStop = false;
			componentResourceManager.ApplyResources(this.numericUpDownY, "numericUpDownY");
			this.numericUpDownY.DecimalPlaces = 2;
			this.numericUpDownY.Maximum = new decimal(new int[]
			{
				999999999,
				0,
				0,
				0
			});
			this.numericUpDownY.Minimum = new decimal(new int[]
			{
				999999999,
				0,
				0,
				-2147483648
			});
			this.numericUpDownY.Name = "numericUpDownY";
			componentResourceManager.ApplyResources(this.numericUpDownX, "numericUpDownX");
			this.numericUpDownX.DecimalPlaces = 2;
			this.numericUpDownX.Maximum = new decimal(new int[]
			{
				999999999,
				0,
				0,
				0
			});
			this.numericUpDownX.Minimum = new decimal(new int[]
			{
				999999999,
				0,
				0,
				-2147483648
			});
			this.numericUpDownX.Name = "numericUpDownX";
			componentResourceManager.ApplyResources(this.label2, "label2");
			this.label2.Name = "label2";
			componentResourceManager.ApplyResources(this.label1, "label1");
			this.label1.Name = "label1";
			componentResourceManager.ApplyResources(this.groupBox2, "groupBox2");
			this.groupBox2.Controls.Add(this.filePathText);
			this.groupBox2.Controls.Add(this.selectFileBtn);
			this.groupBox2.Controls.Add(this.label3);
			this.groupBox2.FlatStyle = FlatStyle.System;
			this.groupBox2.Name = "groupBox2";
			this.groupBox2.TabStop = false;
			componentResourceManager.ApplyResources(this.filePathText, "filePathText");
			this.filePathText.Name = "filePathText";
			this.label3.FlatStyle = FlatStyle.System;
			componentResourceManager.ApplyResources(this.label3, "label3");
			this.label3.Name = "label3";
			this.saveFileDialog.DefaultExt = "tab";
			componentResourceManager.ApplyResources(this.saveFileDialog, "saveFileDialog");
			componentResourceManager.ApplyResources(this.selectFileBtn, "selectFileBtn");
			this.selectFileBtn.Image = Scalebar.Properties.Resources.saveHS;
			this.selectFileBtn.Name = "selectFileBtn";
			this.selectFileBtn.Click += new EventHandler(this.selectFileBtn_Click);
			componentResourceManager.ApplyResources(this.selectFromBtn, "selectFromBtn");
			this.selectFromBtn.Image = Scalebar.Properties.Resources.SelectOnMap;
			this.selectFromBtn.Name = "selectFromBtn";
			this.selectFromBtn.UseVisualStyleBackColor = true;
			this.selectFromBtn.CheckedChanged += new EventHandler(this.selectFromBtn_CheckedChanged);
			componentResourceManager.ApplyResources(this, "$this");
			base.AutoScaleMode = AutoScaleMode.Font;
			base.Controls.Add(this.groupBox2);
			base.Controls.Add(this.groupBox1);
			base.Controls.Add(this.okBtn);
			base.Controls.Add(this.cancelBtn);
			base.FormBorderStyle = FormBorderStyle.FixedToolWindow;
			base.Name = "FormSaveScaleBar";
			base.FormClosing += new FormClosingEventHandler(this.FormSaveScaleBar_FormClosing);
			base.Load += new EventHandler(this.FormSaveScaleBar_Load);
			this.groupBox1.ResumeLayout(false);
			this.groupBox1.PerformLayout();
			((ISupportInitialize)this.numericUpDownY).EndInit();
			((ISupportInitialize)this.numericUpDownX).EndInit();
			this.groupBox2.ResumeLayout(false);
			this.groupBox2.PerformLayout();
			base.ResumeLayout(false);
		}
	}
}
