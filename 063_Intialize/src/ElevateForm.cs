using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Reflection;
using System.Windows.Forms;

namespace Initialize
{
    /// <summary>
    /// Shown when the grid handlers must be copied into the MapInfo folder and the user is no
    /// administrator: it runs the set-up again for the product under an administrator account.
    /// </summary>
    public class ElevateForm : Form
    {
        private readonly string _product;

        public ElevateForm(string product)
        {
            _product = product;
            Text = product + " set-up";
            ClientSize = new System.Drawing.Size(380, 110);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = MinimizeBox = false;
            StartPosition = FormStartPosition.CenterScreen;
            Label message = new Label { Left = 10, Top = 10, Width = 360, Height = 50, Text = "The " + product + " grid handlers must be copied into the MapInfo folder, which needs an administrator account." };
            Button elevate = new Button { Left = 140, Top = 72, Width = 140, Height = 26, Text = "Run as administrator" };
            Button cancel = new Button { Left = 290, Top = 72, Width = 80, Height = 26, Text = "Cancel", DialogResult = DialogResult.Cancel };
            elevate.Click += Elevate_Click;
            Controls.AddRange(new Control[] { message, elevate, cancel });
            CancelButton = cancel;
        }

        private void Elevate_Click(object sender, EventArgs e)
        {
            ProcessStartInfo start = new ProcessStartInfo(Assembly.GetEntryAssembly().Location, "\"" + _product + "\"");
            start.Verb = "runas";
            start.UseShellExecute = true;
            try
            {
                Process.Start(start);
                Close();
            }
            catch (Win32Exception ex)
            {
                // The user declined the administrator prompt.
                MessageBox.Show(this, ex.Message, Text);
            }
        }
    }
}
