// Stands in for ETWiz.WizardPage: one page of a WizardForm, told when it becomes active and
// asked where Next/Back lead and whether Finish may close the wizard.
using System.Windows.Forms;

namespace ETWiz
{
    public class WizardPage : UserControl
    {
        /// <summary>The wizard that holds this page.</summary>
        protected WizardForm Wizard
        {
            get { return Parent as WizardForm; }
        }

        /// <summary>Called when the page is about to be shown; false keeps the current page.</summary>
        protected internal virtual bool OnSetActive()
        {
            return true;
        }

        /// <summary>
        /// The Name of the page Next leads to: WizardForm.DefaultPage for the following page,
        /// null to stay on this page.
        /// </summary>
        protected internal virtual string OnWizardNext()
        {
            return WizardForm.DefaultPage;
        }

        /// <summary>
        /// The Name of the page Back leads to: WizardForm.DefaultPage for the page before, null to
        /// stay on this page.
        /// </summary>
        protected internal virtual string OnWizardBack()
        {
            return WizardForm.DefaultPage;
        }

        /// <summary>Called on Finish; true lets the wizard close.</summary>
        protected internal virtual bool OnWizardFinish()
        {
            return true;
        }
    }
}
