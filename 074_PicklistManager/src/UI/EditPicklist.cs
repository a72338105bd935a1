/*
 * Lets the user name and describe a picklist, keeping both values in the embedded ImportSettings
 * control; the two properties read and write them there. OK closes with DialogResult.OK only when
 * that control reports valid input; otherwise an error box is shown and the dialog stays open.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using PicklistManager.Properties;

namespace PicklistManager.UI
{
    public partial class EditPicklist : Form
    {
        public EditPicklist()
        {
            InitializeComponent();
        }

        public EditPicklist(IList<string> existingItems)
        {
            InitializeComponent();
            // Set after InitializeComponent, which would otherwise overwrite it with the list the
            // designer loads from resources.
            isSettings.existingList = existingItems;
        }
        public string pickListName
        {
            get { return isSettings.PickListName; }
            set { isSettings.PickListName = value; }
        }
        public string pickDescription
        {
            get { return isSettings.Description; }
            set { isSettings.Description = value; }
        }

        private void bntOK_Click(object sender, EventArgs e)
        {
            if (isSettings.isValid())
            {
                DialogResult = DialogResult.OK;
                this.Close();
                return;
            }
            MessageBox.Show(Resources.createError, Resources.createErrorCaption, MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        private void bntCancel_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            this.Close();
        }
    }
}
