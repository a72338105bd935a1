/*
 * Creates, lays out and wires every control of the clipping dialog in InitializeComponent. It
 * hooks the handlers defined in the form's logic: button clicks, field validation, list
 * double-clicks, the background worker and Load. It also configures the image list, error provider
 * and warning provider, which the class uses without declaring them here and so inherits from
 * UtilityForm. Dispose releases the designer component container together with the base form.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;

using Galrono.Windows.Forms;
namespace DownholeSolidClip
{
    public partial class FormDownholeSolidClip
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // components is only created when the designer registers a non-visual component, so it
            // may still be null here; releasing it only when disposing keeps finalizer-time
            // cleanup away from managed objects.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            // The base form must always be disposed so that its controls and the inherited
            // providers are released even when components is null.
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormDownholeSolidClip));
            this.buttonClose = new System.Windows.Forms.Button();
            this.buttonOK = new System.Windows.Forms.Button();
            this.brandedTitleBar = new Galrono.Windows.Forms.BrandedTitleBar();
            this.progressBar = new Galrono.Windows.Forms.ProgressBar();
            this.itemSelectDownholeTables = new Galrono.Windows.Forms.ItemSelect();
            this.outputGroupBox = new System.Windows.Forms.GroupBox();
            this.inputFileEdit = new System.Windows.Forms.TextBox();
            this.inputFileBtn = new System.Windows.Forms.Button();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.addTableCheck = new System.Windows.Forms.CheckBox();
            this.labelTableSuffix = new System.Windows.Forms.Label();
            this.suffixText = new System.Windows.Forms.TextBox();
            this.openFileDialog = new System.Windows.Forms.OpenFileDialog();
            this.backgroundWorker = new System.ComponentModel.BackgroundWorker();
            this.crtRefresh = new CreateDrillholeCache.CacheRefreshToggleButton();
            ((System.ComponentModel.ISupportInitialize)(this._errorProvider)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._warningProvider)).BeginInit();
            this.outputGroupBox.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.SuspendLayout();
            // 
            // _imageList
            // 
            this._imageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("_imageList.ImageStream")));
            this._imageList.Images.SetKeyName(0, "");
            this._imageList.Images.SetKeyName(1, "");
            this._imageList.Images.SetKeyName(2, "openHS.png");
            // 
            // buttonClose
            // 
            resources.ApplyResources(this.buttonClose, "buttonClose");
            this.buttonClose.Name = "buttonClose";
            this.buttonClose.Click += new System.EventHandler(this.buttonClose_Click);
            // 
            // buttonOK
            // 
            resources.ApplyResources(this.buttonOK, "buttonOK");
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
            // 
            // brandedTitleBar
            // 
            this.brandedTitleBar.Branding = Galrono.Windows.Forms.BrandedTitleBar.Brand.Galrono;
            resources.ApplyResources(this.brandedTitleBar, "brandedTitleBar");
            this.brandedTitleBar.Image = global::DownholeSolidClip.Properties.Resources.Drillholes;
            this.brandedTitleBar.ImageWidth = 90;
            this.brandedTitleBar.Name = "brandedTitleBar";
            this.brandedTitleBar.ShowHelp = true;
            this.brandedTitleBar.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
            this.brandedTitleBar.TextColor = System.Drawing.Color.Black;
            this.brandedTitleBar.TextHaloColor = System.Drawing.Color.Transparent;
            this.brandedTitleBar.HelpClick += new System.EventHandler(this.brandedTitleBar_HelpClick);
            // 
            // progressBar
            // 
            resources.ApplyResources(this.progressBar, "progressBar");
            this.progressBar.IsAborting = false;
            this.progressBar.Name = "progressBar";
            // 
            // itemSelectDownholeTables
            // 
            resources.ApplyResources(this.itemSelectDownholeTables, "itemSelectDownholeTables");
            this.itemSelectDownholeTables.ItemDisplayMember = "";
            this.itemSelectDownholeTables.Name = "itemSelectDownholeTables";
            this.itemSelectDownholeTables.Selected_SelectedItem = null;
            this.itemSelectDownholeTables.SelectedItems = new object[0];
            this.itemSelectDownholeTables.UnSelected_SelectedItem = null;
            this.itemSelectDownholeTables.UnSelectedItems = new object[0];
            this.itemSelectDownholeTables.ItemSelected_DoubleClick += new System.ComponentModel.AddingNewEventHandler(this.itemSelectDrillholes_ItemSelected_DoubleClick);
            this.itemSelectDownholeTables.ItemUnSelected_DoubleClick += new System.ComponentModel.AddingNewEventHandler(this.itemSelectDrillholes_ItemUnSelected_DoubleClick);
            // 
            // outputGroupBox
            // 
            resources.ApplyResources(this.outputGroupBox, "outputGroupBox");
            this.outputGroupBox.Controls.Add(this.inputFileEdit);
            this.outputGroupBox.Controls.Add(this.inputFileBtn);
            this.outputGroupBox.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.outputGroupBox.Name = "outputGroupBox";
            this.outputGroupBox.TabStop = false;
            // 
            // inputFileEdit
            // 
            resources.ApplyResources(this.inputFileEdit, "inputFileEdit");
            this.inputFileEdit.Name = "inputFileEdit";
            this.inputFileEdit.Validating += new System.ComponentModel.CancelEventHandler(this.inputFileEdit_Validating);
            // 
            // inputFileBtn
            // 
            resources.ApplyResources(this.inputFileBtn, "inputFileBtn");
            this.inputFileBtn.Image = global::DownholeSolidClip.Properties.Resources.openHS;
            this.inputFileBtn.Name = "inputFileBtn";
            this.inputFileBtn.Click += new System.EventHandler(this.outputFileBtn_Click);
            // 
            // groupBox1
            // 
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.Controls.Add(this.itemSelectDownholeTables);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;
            // 
            // groupBox2
            // 
            resources.ApplyResources(this.groupBox2, "groupBox2");
            this.groupBox2.Controls.Add(this.addTableCheck);
            this.groupBox2.Controls.Add(this.labelTableSuffix);
            this.groupBox2.Controls.Add(this.suffixText);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.TabStop = false;
            // 
            // addTableCheck
            // 
            resources.ApplyResources(this.addTableCheck, "addTableCheck");
            this.addTableCheck.Name = "addTableCheck";
            // 
            // labelTableSuffix
            // 
            resources.ApplyResources(this.labelTableSuffix, "labelTableSuffix");
            this.labelTableSuffix.Name = "labelTableSuffix";
            // 
            // suffixText
            // 
            resources.ApplyResources(this.suffixText, "suffixText");
            this.suffixText.Name = "suffixText";
            this.suffixText.Validating += new System.ComponentModel.CancelEventHandler(this.suffixText_Validating);
            // 
            // openFileDialog
            // 
            resources.ApplyResources(this.openFileDialog, "openFileDialog");
            // 
            // backgroundWorker
            // 
            this.backgroundWorker.DoWork += new System.ComponentModel.DoWorkEventHandler(this.backgroundWorker_DoWork);
            this.backgroundWorker.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.backgroundWorker_RunWorkerCompleted);
            // 
            // crtRefresh
            // 
            resources.ApplyResources(this.crtRefresh, "crtRefresh");
            this.crtRefresh.DrillHoleProject = null;
            this.crtRefresh.Name = "crtRefresh";
            // 
            // FormDownholeSolidClip
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoValidate = System.Windows.Forms.AutoValidate.EnableAllowFocusChange;
            this.Controls.Add(this.crtRefresh);
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.outputGroupBox);
            this.Controls.Add(this.buttonClose);
            this.Controls.Add(this.buttonOK);
            this.Controls.Add(this.brandedTitleBar);
            this.Controls.Add(this.progressBar);
            this.Name = "FormDownholeSolidClip";
            this.ShowInTaskbar = false;
            this.Load += new System.EventHandler(this.FormExportDrillholes_Load);
            ((System.ComponentModel.ISupportInitialize)(this._errorProvider)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._warningProvider)).EndInit();
            this.outputGroupBox.ResumeLayout(false);
            this.outputGroupBox.PerformLayout();
            this.groupBox1.ResumeLayout(false);
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        /// <summary>
        /// These fields are assigned only in InitializeComponent, which the constructor calls
        /// before anything else, so the event handlers can rely on them being non-null.
        /// </summary>
        private Button buttonClose;
        private Button buttonOK;
        private BrandedTitleBar brandedTitleBar;
        private Galrono.Windows.Forms.ProgressBar progressBar;
        private ItemSelect itemSelectDownholeTables;
        private GroupBox outputGroupBox;
        private TextBox inputFileEdit;
        private Button inputFileBtn;
        private GroupBox groupBox1;
        private GroupBox groupBox2;
        private CheckBox addTableCheck;
        private Label labelTableSuffix;
        private TextBox suffixText;
        private OpenFileDialog openFileDialog;
        private BackgroundWorker backgroundWorker;
        private CreateDrillholeCache.CacheRefreshToggleButton crtRefresh;
    }
}
