// Stands in for ETWiz.WizardForm: a Wizard97-style form that shows the WizardPages added to
// its Controls one at a time, with Back, Next, Finish and Cancel buttons below a separator
// line. In this tree it is a Galrono UtilityForm connected to the host, so the wizard and its
// pages share one host connection.
using System;
using System.Collections;
using System.Windows.Forms;

namespace ETWiz
{
    public class WizardForm : Galrono.Windows.Forms.UtilityForm
    {
        /// <summary>Returned by a page's OnWizardNext/OnWizardBack for the adjacent page.</summary>
        public const string DefaultPage = "";

        protected Button m_backButton;
        protected Button m_nextButton;
        protected Button m_finishButton;
        protected Button m_cancelButton;
        protected Label m_separator;

        private ArrayList m_pages;
        private WizardPage m_selectedPage;

        public WizardForm()
        {
            InitializeComponent();

            _mapInfo = new Galrono.MIConnection();
            ConnectMapInfo(true);
        }

        private void InitializeComponent()
        {
            m_pages = new ArrayList();
            m_backButton = new Button();
            m_nextButton = new Button();
            m_finishButton = new Button();
            m_cancelButton = new Button();
            m_separator = new Label();
            SuspendLayout();
            m_separator.SetBounds(0, 313, 497, 2);
            m_separator.BorderStyle = BorderStyle.Fixed3D;
            m_separator.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            m_separator.Name = "m_separator";
            m_backButton.SetBounds(170, 325, 75, 23);
            m_backButton.Text = "< &Back";
            m_backButton.Name = "m_backButton";
            m_backButton.Click += new EventHandler(OnClickBack);
            m_nextButton.SetBounds(245, 325, 75, 23);
            m_nextButton.Text = "&Next >";
            m_nextButton.Name = "m_nextButton";
            m_nextButton.Click += new EventHandler(OnClickNext);
            m_finishButton.SetBounds(245, 325, 75, 23);
            m_finishButton.Text = "&Finish";
            m_finishButton.Name = "m_finishButton";
            m_finishButton.Visible = false;
            m_finishButton.Click += new EventHandler(OnClickFinish);
            m_cancelButton.SetBounds(410, 325, 75, 23);
            m_cancelButton.Text = "Cancel";
            m_cancelButton.Name = "m_cancelButton";
            m_cancelButton.DialogResult = DialogResult.Cancel;
            m_cancelButton.Click += new EventHandler(OnClickCancel);
            foreach (Button button in new Button[] { m_backButton, m_nextButton, m_finishButton, m_cancelButton })
            {
                button.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            }
            ClientSize = new System.Drawing.Size(497, 360);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            CancelButton = m_cancelButton;
            Controls.AddRange(new Control[] { m_separator, m_backButton, m_nextButton, m_finishButton, m_cancelButton });
            ResumeLayout(false);
        }

        /// <summary>The pages in the order they were added.</summary>
        public ArrayList Pages
        {
            get { return m_pages; }
        }

        /// <summary>Enables Back and Next, and shows Finish in place of Next, as the flags say.</summary>
        public void SetWizardButtons(WizardButton buttons)
        {
            m_backButton.Enabled = (buttons & WizardButton.Back) != 0;
            m_nextButton.Enabled = (buttons & WizardButton.Next) != 0;
            m_finishButton.Visible = (buttons & WizardButton.Finish) != 0;
            m_nextButton.Visible = !m_finishButton.Visible;
            if (m_finishButton.Visible)
            {
                AcceptButton = m_finishButton;
            }
            else if (m_nextButton.Enabled)
            {
                AcceptButton = m_nextButton;
            }
        }

        /// <summary>A page added to the form fills the area above the separator, hidden until it is activated.</summary>
        protected override void OnControlAdded(ControlEventArgs e)
        {
            base.OnControlAdded(e);
            WizardPage page = e.Control as WizardPage;
            if (page != null)
            {
                page.Visible = false;
                page.SetBounds(0, 0, ClientSize.Width, m_separator.Top);
                page.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
                m_pages.Add(page);
            }
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            if (m_pages.Count > 0)
            {
                ActivatePage(0);
            }
        }

        private void ActivatePage(int index)
        {
            if (index < 0 || index >= m_pages.Count)
            {
                return;
            }
            WizardPage page = (WizardPage)m_pages[index];
            // The new page is shown before it is activated, so its Load has run when it sets the buttons.
            WizardPage previous = m_selectedPage;
            m_selectedPage = page;
            page.Visible = true;
            if (!page.OnSetActive())
            {
                page.Visible = false;
                m_selectedPage = previous;
                return;
            }
            if (previous != null && previous != page)
            {
                previous.Visible = false;
            }
        }

        private void MoveTo(string pageName, int step)
        {
            // null keeps the current page; DefaultPage moves by one; any other value is a page Name.
            if (pageName == null)
            {
                return;
            }
            int index = m_pages.IndexOf(m_selectedPage);
            if (pageName == DefaultPage)
            {
                ActivatePage(index + step);
                return;
            }
            for (int i = 0; i < m_pages.Count; i++)
            {
                if (((WizardPage)m_pages[i]).Name == pageName)
                {
                    ActivatePage(i);
                    return;
                }
            }
        }

        private void OnClickBack(object sender, EventArgs e)
        {
            if (m_selectedPage != null)
            {
                MoveTo(m_selectedPage.OnWizardBack(), -1);
            }
        }

        private void OnClickNext(object sender, EventArgs e)
        {
            if (m_selectedPage != null)
            {
                MoveTo(m_selectedPage.OnWizardNext(), 1);
            }
        }

        private void OnClickFinish(object sender, EventArgs e)
        {
            if (m_selectedPage != null && m_selectedPage.OnWizardFinish())
            {
                Close();
            }
        }

        private void OnClickCancel(object sender, EventArgs e)
        {
            Close();
        }
    }
}
