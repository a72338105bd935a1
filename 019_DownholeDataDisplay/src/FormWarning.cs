using System.Windows.Forms;

namespace DownholeDataDisplay
{
    /// <summary>
    /// Warns that applying redraws the downhole data of the selected sections: Yes goes on, No
    /// stops; ShowWarning tells whether to warn again next time.
    /// </summary>
    public class FormWarning : Form
    {
        CheckBox checkShowWarning = new CheckBox();

        public bool ShowWarning
        {
            get { return checkShowWarning.Checked; }
        }

        public FormWarning()
        {
            Text = "Display Downhole Data";
            ClientSize = new System.Drawing.Size(360, 120);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = MinimizeBox = false;
            StartPosition = FormStartPosition.CenterParent;
            Label label = new Label();
            label.SetBounds(12, 12, 336, 40);
            label.Text = "Existing downhole data displays in the selected sections will be overwritten. Continue?";
            checkShowWarning.SetBounds(12, 56, 336, 20);
            checkShowWarning.Text = "Show this warning again";
            // Checked by default, so the warning keeps appearing unless the user clears the box.
            checkShowWarning.Checked = true;
            Button yes = new Button();
            yes.SetBounds(192, 86, 75, 23);
            yes.Text = "Yes";
            // Yes and No close the dialog by themselves; the caller reads ShowWarning after
            // ShowDialog returns.
            yes.DialogResult = DialogResult.Yes;
            Button no = new Button();
            no.SetBounds(273, 86, 75, 23);
            no.Text = "No";
            no.DialogResult = DialogResult.No;
            Controls.AddRange(new Control[] { label, checkShowWarning, yes, no });
            // Enter answers Yes, so a quick Enter overwrites the existing displays.
            AcceptButton = yes;
            CancelButton = no;
        }
    }
}
