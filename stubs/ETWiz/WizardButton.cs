// Stands in for ETWiz.WizardButton, the flags a page passes to WizardForm.SetWizardButtons.
using System;

namespace ETWiz
{
    [Flags]
    public enum WizardButton
    {
        Back = 1,
        Next = 2,
        Finish = 4
    }
}
