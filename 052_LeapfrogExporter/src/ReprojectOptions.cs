/*
 * A user control that shows the map's current projection and lets the user pick a target
 * coordinate system through a native chooser, along with an interpolation method and a Standard or
 * NTv2 method choice. The chosen coordinate system string and its display name are held in fields
 * that start as a non-earth metre system. The chooser's last category and member are remembered so
 * that the next dialog opens at that selection. Callers can seed them with setCategoryMember
 * before the button is clicked.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Galrono.CHelperUtilities;

namespace LeapfrogExporter
{
    public class ReprojectOptions : UserControl
    {
        private CUtilities.STRINGBUFFER _lastCoordSysCategory;
        private CUtilities.STRINGBUFFER _lastCoordSysMember;
        /// <summary>
        /// These are the starting selection passed to the chooser. They change only after a pick
        /// converts to a non-empty coordinate system string.
        /// </summary>
        private string _sPreviousCategory;
        private string _sPreviousMember;

        private Label lblProjectionMethod;
        private RadioButton radioNTv2GridShift;
        private RadioButton radioStandard;
        private Button btnOpenProjection;
        private TextBox txtNewProjection;
        private Label lblNewProjection;
        private ComboBox cboInterpolationMethod;
        private Label lblInterpolationMethod;
        private TextBox txtMapProjection;
        private Label lblMapProjection;
        private System.ComponentModel.IContainer components = null;

        public ReprojectOptions()
        {
            this.InitializeComponent();

            this._lastCoordSysCategory.szText = "";
            this._lastCoordSysMember.szText = "";

            // The list order sets the meaning of Interpolation: 0 is Nearest Neighbour, 1 is
            // Bilinear and 2 is Bicubic.
            this.cboInterpolationMethod.DataSource = new List<string>
            {
                "Nearest Neighbour",
                "Bilinear",
                "Bicubic"
            };
        }

        public void setCategoryMember(string sCategory, string sMember)
        {
            this._sPreviousCategory = sCategory;
            this._sPreviousMember = sMember;
        }

        public string OriginalProjectionNiceName
        {
            get => this.txtMapProjection.Text;
            set => this.txtMapProjection.Text = value;
        }

        /// <summary>
        /// Setting this does not change the displayed name, so set ProjectionNiceName as well to
        /// keep the text box in step.
        /// </summary>
        public string ProjectionCoordSys
        {
            get => this._strProjectionCoordSys;
            set => this._strProjectionCoordSys = value;
        }
        private string _strProjectionCoordSys = "NonEarth Units \"m\" Bounds (-10000000,-10000000) (10000000,10000000)";

        public string ProjectionNiceName
        {
            get => this._strProjectionNiceName;
            set
            {
                this._strProjectionNiceName = value;
                this.txtNewProjection.Text = value;
            }
        }
        private string _strProjectionNiceName = "Non-Earth (meters)";

        /// <summary>
        /// Both radio buttons share this control as their container, so they exclude each other.
        /// Standard starts checked, so this is true only after NTv2 is picked.
        /// </summary>
        public bool IsNTv2GridShift => this.radioNTv2GridShift.Checked;

        /// <summary>
        /// Setting an index outside 0 to 2, other than -1, makes the combo box throw.
        /// </summary>
        public int Interpolation
        {
            get => this.cboInterpolationMethod.SelectedIndex;
            set => this.cboInterpolationMethod.SelectedIndex = value;
        }

        public void btnOpenProjection_Click(object sender, EventArgs e)
        {
            CUtilities.STRINGBUFFER lastCoordSysCategory;
            lastCoordSysCategory = new CUtilities.STRINGBUFFER();

            CUtilities.STRINGBUFFER lastCoordSysMember;
            lastCoordSysMember = new CUtilities.STRINGBUFFER();

            CUtilities.STRINGBUFFER newProjCoordSys;
            newProjCoordSys = new CUtilities.STRINGBUFFER();

            CUtilities.STRINGBUFFER mifNeedsToSetProjection;
            mifNeedsToSetProjection = new CUtilities.STRINGBUFFER();

            lastCoordSysCategory.szText = this._sPreviousCategory;
            lastCoordSysMember.szText = this._sPreviousMember;
            newProjCoordSys.szText = string.Empty;

            try
            {
                // The chooser returns the selected system name and updates the category and member
                // buffers by reference. That name is then converted to a coordinate system string.
                IntPtr coordSysName = CUtilities.ETCS_ChooseProjection(ref lastCoordSysCategory, ref lastCoordSysMember, ref newProjCoordSys, 0, 0);
                string strCoordSys = Marshal.PtrToStringAnsi(coordSysName);
                mifNeedsToSetProjection.szText = strCoordSys;
                IntPtr cs = CUtilities.ETCS_ConvertToMIFCoordSysString(ref mifNeedsToSetProjection);
                string newProjectionCoordSys = Marshal.PtrToStringAnsi(cs);

                // A null or empty conversion returns before any field changes, so the previous
                // projection and the remembered selection stay in place.
                if (newProjectionCoordSys == null || newProjectionCoordSys.Length == 0)
                    return;

                this._sPreviousCategory = lastCoordSysCategory.szText;
                this._sPreviousMember = lastCoordSysMember.szText;

                this._strProjectionCoordSys = newProjectionCoordSys;
                // The display name is the member name that the chooser returned.
                this._strProjectionNiceName = this._sPreviousMember;

                this.txtNewProjection.Text = this._strProjectionNiceName;

            }
            catch (Exception exe)
            {
                // Any failure in the native calls or marshalling is shown in a message box instead
                // of leaving the click handler.
                MessageBox.Show(exe.ToString());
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
            this.lblProjectionMethod = new Label();
            this.radioNTv2GridShift = new RadioButton();
            this.radioStandard = new RadioButton();
            this.btnOpenProjection = new Button();
            this.txtNewProjection = new TextBox();
            this.lblNewProjection = new Label();
            this.cboInterpolationMethod = new ComboBox();
            this.lblInterpolationMethod = new Label();
            this.txtMapProjection = new TextBox();
            this.lblMapProjection = new Label();
            this.SuspendLayout();
            // 
            // lblProjectionMethod
            // 
            this.lblProjectionMethod.AutoSize = true;
            this.lblProjectionMethod.ImeMode = ImeMode.NoControl;
            this.lblProjectionMethod.Location = new System.Drawing.Point(15, 62);
            this.lblProjectionMethod.Name = "lblProjectionMethod";
            this.lblProjectionMethod.Size = new System.Drawing.Size(93, 13);
            this.lblProjectionMethod.TabIndex = 21;
            this.lblProjectionMethod.Text = "Projection Method";
            this.lblProjectionMethod.Visible = false;
            // 
            // radioNTv2GridShift
            // 
            this.radioNTv2GridShift.AutoSize = true;
            this.radioNTv2GridShift.ImeMode = ImeMode.NoControl;
            this.radioNTv2GridShift.Location = new System.Drawing.Point(225, 62);
            this.radioNTv2GridShift.Name = "radioNTv2GridShift";
            this.radioNTv2GridShift.Size = new System.Drawing.Size(98, 17);
            this.radioNTv2GridShift.TabIndex = 20;
            this.radioNTv2GridShift.Text = "NTv2 Grid Shift";
            this.radioNTv2GridShift.UseVisualStyleBackColor = true;
            // 
            // radioStandard
            // 
            this.radioStandard.AutoSize = true;
            this.radioStandard.Checked = true;
            this.radioStandard.ImeMode = ImeMode.NoControl;
            this.radioStandard.Location = new System.Drawing.Point(119, 60);
            this.radioStandard.Name = "radioStandard";
            this.radioStandard.Size = new System.Drawing.Size(68, 17);
            this.radioStandard.TabIndex = 19;
            this.radioStandard.TabStop = true;
            this.radioStandard.Text = "Standard";
            this.radioStandard.UseVisualStyleBackColor = true;
            // 
            // btnOpenProjection
            // 
            this.btnOpenProjection.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.btnOpenProjection.Image = Properties.Resources.Projection_icon;
            this.btnOpenProjection.ImeMode = ImeMode.NoControl;
            this.btnOpenProjection.Location = new System.Drawing.Point(405, 30);
            this.btnOpenProjection.Name = "btnOpenProjection";
            this.btnOpenProjection.Size = new System.Drawing.Size(25, 25);
            this.btnOpenProjection.TabIndex = 18;
            this.btnOpenProjection.UseVisualStyleBackColor = true;
            this.btnOpenProjection.Click += new EventHandler(this.btnOpenProjection_Click);
            // 
            // txtNewProjection
            // 
            this.txtNewProjection.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.txtNewProjection.Location = new System.Drawing.Point(119, 33);
            this.txtNewProjection.Name = "txtNewProjection";
            this.txtNewProjection.ReadOnly = true;
            this.txtNewProjection.Size = new System.Drawing.Size(280, 20);
            this.txtNewProjection.TabIndex = 24;
            // 
            // lblNewProjection
            // 
            this.lblNewProjection.AutoSize = true;
            this.lblNewProjection.ImeMode = ImeMode.NoControl;
            this.lblNewProjection.Location = new System.Drawing.Point(29, 36);
            this.lblNewProjection.Name = "lblNewProjection";
            this.lblNewProjection.Size = new System.Drawing.Size(79, 13);
            this.lblNewProjection.TabIndex = 23;
            this.lblNewProjection.Text = "New Projection";
            this.lblNewProjection.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // cboInterpolationMethod
            // 
            this.cboInterpolationMethod.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.cboInterpolationMethod.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cboInterpolationMethod.FormattingEnabled = true;
            this.cboInterpolationMethod.Location = new System.Drawing.Point(119, 85);
            this.cboInterpolationMethod.Name = "cboInterpolationMethod";
            this.cboInterpolationMethod.Size = new System.Drawing.Size(280, 21);
            this.cboInterpolationMethod.TabIndex = 28;
            // 
            // lblInterpolationMethod
            // 
            this.lblInterpolationMethod.AutoSize = true;
            this.lblInterpolationMethod.Location = new System.Drawing.Point(43, 88);
            this.lblInterpolationMethod.Name = "lblInterpolationMethod";
            this.lblInterpolationMethod.Size = new System.Drawing.Size(65, 13);
            this.lblInterpolationMethod.TabIndex = 27;
            this.lblInterpolationMethod.Text = "Interpolation";
            // 
            // txtMapProjection
            // 
            this.txtMapProjection.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.txtMapProjection.Location = new System.Drawing.Point(119, 7);
            this.txtMapProjection.Name = "txtMapProjection";
            this.txtMapProjection.ReadOnly = true;
            this.txtMapProjection.Size = new System.Drawing.Size(280, 20);
            this.txtMapProjection.TabIndex = 30;
            // 
            // lblMapProjection
            // 
            this.lblMapProjection.AutoSize = true;
            this.lblMapProjection.ImeMode = ImeMode.NoControl;
            this.lblMapProjection.Location = new System.Drawing.Point(15, 10);
            this.lblMapProjection.Name = "lblMapProjection";
            this.lblMapProjection.Size = new System.Drawing.Size(93, 13);
            this.lblMapProjection.TabIndex = 29;
            this.lblMapProjection.Text = "Mapper Projection";
            this.lblMapProjection.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // ReprojectOptions
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.txtMapProjection);
            this.Controls.Add(this.lblMapProjection);
            this.Controls.Add(this.cboInterpolationMethod);
            this.Controls.Add(this.lblInterpolationMethod);
            this.Controls.Add(this.txtNewProjection);
            this.Controls.Add(this.lblNewProjection);
            this.Controls.Add(this.lblProjectionMethod);
            this.Controls.Add(this.radioNTv2GridShift);
            this.Controls.Add(this.radioStandard);
            this.Controls.Add(this.btnOpenProjection);
            this.Name = "ReprojectOptions";
            this.Size = new System.Drawing.Size(451, 119);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
