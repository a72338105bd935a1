using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Graphing
{
    partial class UIEditorPointForm
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
                components.Dispose();

            base.Dispose(disposing);
        }

        #region Windows Forms Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(UIEditorPointForm));
            this.buttonOK = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.pictureDefault = new System.Windows.Forms.ComboBox();
            this.SuspendLayout();
            resources.ApplyResources(this.buttonOK, "buttonOK");
            this.buttonOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.UseVisualStyleBackColor = true;
            this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
            resources.ApplyResources(this.buttonCancel, "buttonCancel");
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            resources.ApplyResources(this.pictureDefault, "pictureDefault");
            this.pictureDefault.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.pictureDefault.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.pictureDefault.DropDownWidth = 80;
            this.pictureDefault.Name = "pictureDefault";
            this.pictureDefault.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.pictureDefault_DrawItem);
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.pictureDefault);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.buttonOK);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
            this.Name = "UIEditorPointForm";
            this.Load += new System.EventHandler(this.UIEditorPointForm_Load);
            this.ResumeLayout(false);
        }

        #endregion

        private ComboBox pictureDefault;
        private Button buttonCancel;
        private Button buttonOK;
    }
}
