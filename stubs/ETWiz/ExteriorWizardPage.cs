// Stands in for ETWiz.ExteriorWizardPage: the welcome/completion page of a wizard, with a
// watermark picture down its left side and a large title.
using System.Drawing;
using System.Windows.Forms;

namespace ETWiz
{
    public class ExteriorWizardPage : WizardPage
    {
        protected PictureBox m_watermarkPicture;
        protected Label m_titleLabel;

        public ExteriorWizardPage()
        {
            m_watermarkPicture = new PictureBox();
            m_titleLabel = new Label();
            SuspendLayout();
            m_watermarkPicture.SetBounds(0, 0, 164, 313);
            m_watermarkPicture.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left;
            m_watermarkPicture.SizeMode = PictureBoxSizeMode.StretchImage;
            m_watermarkPicture.Name = "m_watermarkPicture";
            m_titleLabel.SetBounds(176, 16, 308, 48);
            m_titleLabel.Font = new Font("Verdana", 12F, FontStyle.Bold);
            m_titleLabel.Name = "m_titleLabel";
            Controls.AddRange(new Control[] { m_titleLabel, m_watermarkPicture });
            Size = new Size(497, 313);
            ResumeLayout(false);
        }
    }
}
