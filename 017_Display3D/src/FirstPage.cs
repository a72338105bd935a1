/*
 * Opening page of the wizard: it shows two labels filled from resources and, each time it becomes
 * active, leaves only the Next button available.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using ETWiz;


namespace Display3D
{
	public class FirstPage : ETWiz.ExteriorWizardPage
	{
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;

        private System.ComponentModel.Container components = null;

		public FirstPage()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FirstPage));
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.m_watermarkPicture)).BeginInit();
            this.SuspendLayout();
            // 
            // m_titleLabel
            // 
            this.m_titleLabel.AccessibleDescription = null;
            this.m_titleLabel.AccessibleName = null;
            resources.ApplyResources(this.m_titleLabel, "m_titleLabel");
            this.m_titleLabel.BackColor = System.Drawing.SystemColors.Window;
            // 
            // m_watermarkPicture
            // 
            this.m_watermarkPicture.AccessibleDescription = null;
            this.m_watermarkPicture.AccessibleName = null;
            resources.ApplyResources(this.m_watermarkPicture, "m_watermarkPicture");
            this.m_watermarkPicture.BackgroundImage = null;
            this.m_watermarkPicture.Font = null;
            this.m_watermarkPicture.ImageLocation = null;
            // 
            // label1
            // 
            this.label1.AccessibleDescription = null;
            this.label1.AccessibleName = null;
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // label2
            // 
            this.label2.AccessibleDescription = null;
            this.label2.AccessibleName = null;
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // FirstPage
            // 
            this.AccessibleDescription = null;
            this.AccessibleName = null;
            resources.ApplyResources(this, "$this");
            this.BackColor = System.Drawing.SystemColors.Window;
            this.BackgroundImage = null;
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.Font = null;
            this.Name = "FirstPage";
            this.Load += new System.EventHandler(this.FirstPage_Load);
            this.Controls.SetChildIndex(this.label1, 0);
            this.Controls.SetChildIndex(this.m_titleLabel, 0);
            this.Controls.SetChildIndex(this.m_watermarkPicture, 0);
            this.Controls.SetChildIndex(this.label2, 0);
            ((System.ComponentModel.ISupportInitialize)(this.m_watermarkPicture)).EndInit();
            this.ResumeLayout(false);

		}
		#endregion
        private void FirstPage_Load(object sender, System.EventArgs e)
        {


        }

        /// <summary>
        /// Base activation runs first; if it refuses, the page returns false without changing the
        /// buttons.
        /// </summary>
        protected override bool OnSetActive()
        {
            // Wire “Next” button here so that when our page is active the 
            // Enabled states of the buttons are correct. 
            bool _return = base.OnSetActive();
            if (_return == false)
            {
                return (_return);
            }

            //set the buttons to show
            Wizard.SetWizardButtons(WizardButton.Next);

            return (_return);
        }
	}
}
