using System.Windows.Forms;

namespace DownholeDataDisplay
{
    /// <summary>
    /// Asks for a new name beside an old one (rename, new folder); OperationName is the title.
    /// </summary>
    public class FormFileOperation : Form
    {
        Label labelOld = new Label();
        TextBox textOld = new TextBox();
        Label labelNew = new Label();
        TextBox textNew = new TextBox();

        public string OperationName { get { return Text; } set { Text = value; } }
        public string OldPrompt { get { return labelOld.Text; } set { labelOld.Text = value; } }
        public string OldValue { get { return textOld.Text; } set { textOld.Text = value; } }
        public string NewPrompt { get { return labelNew.Text; } set { labelNew.Text = value; } }
        public string NewValue { get { return textNew.Text; } set { textNew.Text = value; } }

        public FormFileOperation()
        {
            ClientSize = new System.Drawing.Size(320, 120);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = MinimizeBox = false;
            StartPosition = FormStartPosition.CenterParent;
            labelOld.SetBounds(12, 15, 100, 20);
            textOld.SetBounds(118, 12, 190, 20);
            // The old name is only shown; only NewValue is meant to be edited.
            textOld.ReadOnly = true;
            labelNew.SetBounds(12, 45, 100, 20);
            textNew.SetBounds(118, 42, 190, 20);
            Button ok = new Button();
            ok.SetBounds(152, 86, 75, 23);
            ok.Text = "OK";
            // Clicking OK closes the dialog with DialogResult.OK without a handler; Cancel does
            // the same with Cancel.
            ok.DialogResult = DialogResult.OK;
            Button cancel = new Button();
            cancel.SetBounds(233, 86, 75, 23);
            cancel.Text = "Cancel";
            cancel.DialogResult = DialogResult.Cancel;
            Controls.AddRange(new Control[] { labelOld, textOld, labelNew, textNew, ok, cancel });
            // Enter acts as OK and Escape as Cancel, so the caller has to check ShowDialog's
            // result before it reads NewValue.
            AcceptButton = ok;
            CancelButton = cancel;
        }
    }
}
