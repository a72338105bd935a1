using System;
using System.Windows.Forms;

namespace GridUtilityBatch
{
    /// <summary>
    /// Asks which utility the chosen grids are queued for. The list starts on the last choice;
    /// on OK sUtilityChosen holds the chosen name.
    /// </summary>
    public class ChooseUtilityForm : Form
    {
        public string sUtilityChosen;
        private ListBox listBoxUtilities = new ListBox();

        public ChooseUtilityForm(string[] sUtilities, string sLastUtilChosen)
        {
            Text = "Choose utility";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowIcon = false;
            ClientSize = new System.Drawing.Size(260, 330);
            listBoxUtilities.SetBounds(10, 10, 240, 270);
            listBoxUtilities.Items.AddRange(sUtilities);
            // A last choice that isn't in the list leaves nothing selected.
            listBoxUtilities.SelectedItem = sLastUtilChosen;
            // A double-click goes through the same check as OK.
            listBoxUtilities.DoubleClick += new EventHandler(buttonOK_Click);
            Button buttonOK = new Button();
            buttonOK.Text = "OK";
            // OK has no DialogResult of its own; the handler sets it only once a utility is
            // selected.
            buttonOK.SetBounds(80, 292, 80, 25);
            buttonOK.Click += new EventHandler(buttonOK_Click);
            Button buttonCancel = new Button();
            buttonCancel.Text = "Cancel";
            buttonCancel.SetBounds(170, 292, 80, 25);
            buttonCancel.DialogResult = DialogResult.Cancel;
            Controls.Add(listBoxUtilities);
            Controls.Add(buttonOK);
            Controls.Add(buttonCancel);
            AcceptButton = buttonOK;
            CancelButton = buttonCancel;
        }

        private void buttonOK_Click(object sender, EventArgs e)
        {
            // With nothing selected the dialog stays open and sUtilityChosen keeps its old value.
            if (listBoxUtilities.SelectedItem == null)
                return;
            sUtilityChosen = (string)listBoxUtilities.SelectedItem;
            DialogResult = DialogResult.OK;
            Close();
        }
    }
}
