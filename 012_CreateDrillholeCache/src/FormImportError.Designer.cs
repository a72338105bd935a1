namespace CreateDrillholeCache
{
  partial class FormImportError
  {
    private System.ComponentModel.IContainer components;
    private System.Windows.Forms.Label labelMessage;
    private System.Windows.Forms.Button buttonCancel;
    private System.Windows.Forms.Button buttonValidate;
    private System.Windows.Forms.Button buttonRetry;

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
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormImportError));
      this.labelMessage = new System.Windows.Forms.Label();
      this.buttonCancel = new System.Windows.Forms.Button();
      this.buttonValidate = new System.Windows.Forms.Button();
      this.buttonRetry = new System.Windows.Forms.Button();
      this.SuspendLayout();
      // 
      // labelMessage
      // 
      resources.ApplyResources(this.labelMessage, "labelMessage");
      this.labelMessage.Name = "labelMessage";
      // 
      // buttonCancel
      // 
      resources.ApplyResources(this.buttonCancel, "buttonCancel");
      this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
      this.buttonCancel.Name = "buttonCancel";
      this.buttonCancel.UseVisualStyleBackColor = true;
      // 
      // buttonValidate
      // 
      resources.ApplyResources(this.buttonValidate, "buttonValidate");
      this.buttonValidate.DialogResult = System.Windows.Forms.DialogResult.OK;
      this.buttonValidate.Name = "buttonValidate";
      this.buttonValidate.UseVisualStyleBackColor = true;
      // 
      // buttonRetry
      // 
      resources.ApplyResources(this.buttonRetry, "buttonRetry");
      this.buttonRetry.DialogResult = System.Windows.Forms.DialogResult.Retry;
      this.buttonRetry.Name = "buttonRetry";
      this.buttonRetry.UseVisualStyleBackColor = true;
      // 
      // FormImportError
      // 
      resources.ApplyResources(this, "$this");
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Controls.Add(this.buttonRetry);
      this.Controls.Add(this.buttonValidate);
      this.Controls.Add(this.buttonCancel);
      this.Controls.Add(this.labelMessage);
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
      this.MaximizeBox = false;
      this.MinimizeBox = false;
      this.Name = "FormImportError";
      this.ShowIcon = false;
      this.TopMost = true;
      this.ResumeLayout(false);
    }

    #endregion
  }
}
