// Stands in for ETWiz.InteriorWizardPage: a wizard page with a header band (title, subtitle,
// picture and a separator line) above the page's own controls.
using System.Drawing;
using System.Windows.Forms;

namespace ETWiz
{
    public class InteriorWizardPage : WizardPage
    {
        protected Panel m_headerPanel;
        protected Label m_titleLabel;
        protected Label m_subtitleLabel;
        protected PictureBox m_headerPicture;
        protected Label m_headerSeparator;

        public InteriorWizardPage()
        {
            m_headerPanel = new Panel();
            m_titleLabel = new Label();
            m_subtitleLabel = new Label();
            m_headerPicture = new PictureBox();
            m_headerSeparator = new Label();
            SuspendLayout();
            m_headerPanel.SetBounds(0, 0, 497, 58);
            m_headerPanel.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            m_headerPanel.Name = "m_headerPanel";
            m_titleLabel.SetBounds(20, 10, 400, 16);
            m_titleLabel.Font = new Font(Font, FontStyle.Bold);
            m_titleLabel.Name = "m_titleLabel";
            m_subtitleLabel.SetBounds(40, 28, 380, 28);
            m_subtitleLabel.Name = "m_subtitleLabel";
            m_headerPicture.SetBounds(440, 4, 49, 49);
            m_headerPicture.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            m_headerPicture.SizeMode = PictureBoxSizeMode.Zoom;
            m_headerPicture.Name = "m_headerPicture";
            m_headerSeparator.SetBounds(0, 58, 497, 2);
            m_headerSeparator.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            m_headerSeparator.BorderStyle = BorderStyle.Fixed3D;
            m_headerSeparator.Name = "m_headerSeparator";
            Controls.AddRange(new Control[] { m_headerPicture, m_subtitleLabel, m_titleLabel, m_headerSeparator, m_headerPanel });
            Size = new Size(497, 313);
            ResumeLayout(false);
        }
    }
}
