using System.Collections.Generic;
using Galrono;
using Galrono.StylesLibrary.BaseLibrary;
using Galrono.Windows.Forms;
using PicklistManager.Properties;

namespace PicklistManager.UI
{
    partial class CreatePicklist
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CreatePicklist));
            this.imgListPicklistTypes = new System.Windows.Forms.ImageList(this.components);
            this.gboxPickListTypes = new System.Windows.Forms.GroupBox();
            this.lblTypeStructure = new System.Windows.Forms.Label();
            this.picStructure = new System.Windows.Forms.PictureBox();
            this.optStructure = new System.Windows.Forms.RadioButton();
            this.picRegion = new System.Windows.Forms.PictureBox();
            this.picText = new System.Windows.Forms.PictureBox();
            this.picLine = new System.Windows.Forms.PictureBox();
            this.picPoint = new System.Windows.Forms.PictureBox();
            this.lblTypeText = new System.Windows.Forms.Label();
            this.lblTypeRegion = new System.Windows.Forms.Label();
            this.lblTypeLine = new System.Windows.Forms.Label();
            this.lblTypePoint = new System.Windows.Forms.Label();
            this.optText = new System.Windows.Forms.RadioButton();
            this.optRegion = new System.Windows.Forms.RadioButton();
            this.optLine = new System.Windows.Forms.RadioButton();
            this.optPoint = new System.Windows.Forms.RadioButton();
            this.panel1 = new System.Windows.Forms.Panel();
            this.cboExistingPicklist = new Galrono.Windows.Forms.PicklistCombo();
            this.chkCreateFromExisting = new System.Windows.Forms.CheckBox();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.brandedTitleBar1 = new Galrono.Windows.Forms.BrandedTitleBar();
            this.isSettings = new ImportSettings();
            this.gboxPickListTypes.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picStructure)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picRegion)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picText)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picLine)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picPoint)).BeginInit();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // imgListPicklistTypes
            // 
            this.imgListPicklistTypes.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imgListPicklistTypes.ImageStream")));
            this.imgListPicklistTypes.TransparentColor = System.Drawing.Color.Transparent;
            this.imgListPicklistTypes.Images.SetKeyName(0, "Annotate_Help.ico");
            // 
            // gboxPickListTypes
            // 
            resources.ApplyResources(this.gboxPickListTypes, "gboxPickListTypes");
            this.gboxPickListTypes.Controls.Add(this.lblTypeStructure);
            this.gboxPickListTypes.Controls.Add(this.picStructure);
            this.gboxPickListTypes.Controls.Add(this.optStructure);
            this.gboxPickListTypes.Controls.Add(this.picRegion);
            this.gboxPickListTypes.Controls.Add(this.picText);
            this.gboxPickListTypes.Controls.Add(this.picLine);
            this.gboxPickListTypes.Controls.Add(this.picPoint);
            this.gboxPickListTypes.Controls.Add(this.lblTypeText);
            this.gboxPickListTypes.Controls.Add(this.lblTypeRegion);
            this.gboxPickListTypes.Controls.Add(this.lblTypeLine);
            this.gboxPickListTypes.Controls.Add(this.lblTypePoint);
            this.gboxPickListTypes.Controls.Add(this.optText);
            this.gboxPickListTypes.Controls.Add(this.optRegion);
            this.gboxPickListTypes.Controls.Add(this.optLine);
            this.gboxPickListTypes.Controls.Add(this.optPoint);
            this.gboxPickListTypes.Name = "gboxPickListTypes";
            this.gboxPickListTypes.TabStop = false;
            // 
            // lblTypeStructure
            // 
            resources.ApplyResources(this.lblTypeStructure, "lblTypeStructure");
            this.lblTypeStructure.Name = "lblTypeStructure";
            // 
            // picStructure
            // 
            this.picStructure.Image = Resources.Structure_Symbol_Point;
            resources.ApplyResources(this.picStructure, "picStructure");
            this.picStructure.Name = "picStructure";
            this.picStructure.TabStop = false;
            // 
            // optStructure
            // 
            resources.ApplyResources(this.optStructure, "optStructure");
            this.optStructure.Name = "optStructure";
            this.optStructure.UseVisualStyleBackColor = true;
            // 
            // picRegion
            // 
            resources.ApplyResources(this.picRegion, "picRegion");
            this.picRegion.Name = "picRegion";
            this.picRegion.TabStop = false;
            // 
            // picText
            // 
            resources.ApplyResources(this.picText, "picText");
            this.picText.Name = "picText";
            this.picText.TabStop = false;
            // 
            // picLine
            // 
            resources.ApplyResources(this.picLine, "picLine");
            this.picLine.Name = "picLine";
            this.picLine.TabStop = false;
            // 
            // picPoint
            // 
            resources.ApplyResources(this.picPoint, "picPoint");
            this.picPoint.Name = "picPoint";
            this.picPoint.TabStop = false;
            // 
            // lblTypeText
            // 
            resources.ApplyResources(this.lblTypeText, "lblTypeText");
            this.lblTypeText.Name = "lblTypeText";
            // 
            // lblTypeRegion
            // 
            resources.ApplyResources(this.lblTypeRegion, "lblTypeRegion");
            this.lblTypeRegion.Name = "lblTypeRegion";
            // 
            // lblTypeLine
            // 
            resources.ApplyResources(this.lblTypeLine, "lblTypeLine");
            this.lblTypeLine.Name = "lblTypeLine";
            // 
            // lblTypePoint
            // 
            resources.ApplyResources(this.lblTypePoint, "lblTypePoint");
            this.lblTypePoint.Name = "lblTypePoint";
            // 
            // optText
            // 
            resources.ApplyResources(this.optText, "optText");
            this.optText.Name = "optText";
            this.optText.UseVisualStyleBackColor = true;
            // 
            // optRegion
            // 
            resources.ApplyResources(this.optRegion, "optRegion");
            this.optRegion.Name = "optRegion";
            this.optRegion.UseVisualStyleBackColor = true;
            // 
            // optLine
            // 
            resources.ApplyResources(this.optLine, "optLine");
            this.optLine.Name = "optLine";
            this.optLine.UseVisualStyleBackColor = true;
            // 
            // optPoint
            // 
            resources.ApplyResources(this.optPoint, "optPoint");
            this.optPoint.Checked = true;
            this.optPoint.Name = "optPoint";
            this.optPoint.TabStop = true;
            this.optPoint.UseVisualStyleBackColor = true;
            this.optPoint.CheckedChanged += new System.EventHandler(this.optPoint_CheckedChanged);
            // 
            // panel1
            // 
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Controls.Add(this.cboExistingPicklist);
            this.panel1.Controls.Add(this.chkCreateFromExisting);
            this.panel1.Name = "panel1";
            // 
            // cboExistingPicklist
            // 
            this.cboExistingPicklist.DataSource = null;
            this.cboExistingPicklist.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.cboExistingPicklist.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.cboExistingPicklist, "cboExistingPicklist");
            this.cboExistingPicklist.Filter = ObjectType.Unknown;
            this.cboExistingPicklist.FormattingEnabled = true;
            this.cboExistingPicklist.Name = "cboExistingPicklist";
            this.cboExistingPicklist.SelectedIndexChanged += new System.EventHandler(this.cboExistingPicklist_SelectedIndexChanged);
            // 
            // chkCreateFromExisting
            // 
            resources.ApplyResources(this.chkCreateFromExisting, "chkCreateFromExisting");
            this.chkCreateFromExisting.Name = "chkCreateFromExisting";
            this.chkCreateFromExisting.UseVisualStyleBackColor = true;
            this.chkCreateFromExisting.CheckedChanged += new System.EventHandler(this.chkCreateFromExisting_CheckedChanged);
            // 
            // btnOK
            // 
            resources.ApplyResources(this.btnOK, "btnOK");
            this.btnOK.Name = "btnOK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // brandedTitleBar1
            // 
            this.brandedTitleBar1.Branding = Galrono.Windows.Forms.BrandedTitleBar.Brand.Discover;
            resources.ApplyResources(this.brandedTitleBar1, "brandedTitleBar1");
            this.brandedTitleBar1.Image = ((System.Drawing.Image)(resources.GetObject("brandedTitleBar1.Image")));
            this.brandedTitleBar1.ImageWidth = 31;
            this.brandedTitleBar1.Name = "brandedTitleBar1";
            this.brandedTitleBar1.ShowHelp = true;
            this.brandedTitleBar1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
            this.brandedTitleBar1.TextColor = System.Drawing.Color.Black;
            this.brandedTitleBar1.TextHaloColor = System.Drawing.Color.Transparent;
            this.brandedTitleBar1.HelpClick += new System.EventHandler(this.brandedTitleBar1_HelpClick);
            // 
            // isSettings
            // 
            resources.ApplyResources(this.isSettings, "isSettings");
            this.isSettings.Caption = "";
            this.isSettings.Description = "";
            this.isSettings.existingList = ((IList<string>)(resources.GetObject("isSettings.existingList")));
            this.isSettings.importMode = ImportSettings.Mode.SingleImport;
            this.isSettings.Name = "isSettings";
            this.isSettings.PickListName = "";
            // 
            // CreatePicklist
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.isSettings);
            this.Controls.Add(this.brandedTitleBar1);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.gboxPickListTypes);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "CreatePicklist";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.gboxPickListTypes.ResumeLayout(false);
            this.gboxPickListTypes.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picStructure)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picRegion)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picText)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picLine)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picPoint)).EndInit();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.ImageList imgListPicklistTypes;
        private System.Windows.Forms.GroupBox gboxPickListTypes;
        private System.Windows.Forms.RadioButton optText;
        private System.Windows.Forms.RadioButton optRegion;
        private System.Windows.Forms.RadioButton optLine;
        private System.Windows.Forms.RadioButton optPoint;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.CheckBox chkCreateFromExisting;
        private System.Windows.Forms.Label lblTypeText;
        private System.Windows.Forms.Label lblTypeRegion;
        private System.Windows.Forms.Label lblTypeLine;
        private System.Windows.Forms.Label lblTypePoint;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.PictureBox picRegion;
        private System.Windows.Forms.PictureBox picText;
        private System.Windows.Forms.PictureBox picLine;
        private System.Windows.Forms.PictureBox picPoint;
        private Galrono.Windows.Forms.PicklistCombo cboExistingPicklist;
        private Galrono.Windows.Forms.BrandedTitleBar brandedTitleBar1;
        private ImportSettings isSettings;
        private System.Windows.Forms.Label lblTypeStructure;
        private System.Windows.Forms.PictureBox picStructure;
        private System.Windows.Forms.RadioButton optStructure;
    }
}
