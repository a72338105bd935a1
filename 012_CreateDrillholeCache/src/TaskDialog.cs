// Stands in for the Vista task-dialog wrapper (Galrono.TaskDialog) that ErrorHost uses: a plain
// WinForms dialog with the content, one button per TaskDialogButton, the verification checkbox,
// and the ButtonClicked/VerificationClicked notifications sent to the callback.
using System;
using System.Drawing;
using System.Windows.Forms;
using Galrono.Windows.Forms;

namespace Galrono.TaskDialog
{
    public enum TaskDialogIcon { None, Warning, Error, Information }

    public enum TaskDialogNotification { ButtonClicked, VerificationClicked }

    /// <summary>Returning true keeps the dialog open after a button click.</summary>
    public delegate bool TaskDialogCallback(ActiveTaskDialog taskDialog, TaskDialogNotificationArgs args, object callbackData);

    public class TaskDialogButton
    {
        public TaskDialogButton(int buttonId, string buttonText)
        {
            ButtonId = buttonId;
            ButtonText = buttonText;
        }

        public int ButtonId { get; set; }
        public string ButtonText { get; set; }
    }

    public class TaskDialogNotificationArgs
    {
        public TaskDialogNotification Notification { get; set; }
        public int ButtonId { get; set; }
        public bool VerificationFlagChecked { get; set; }
    }

    public class ActiveTaskDialog : WindowWrapper
    {
        public ActiveTaskDialog(IntPtr handle) : base(handle) { }
    }

    public class TaskDialog
    {
        public string WindowTitle { get; set; }
        public string Content { get; set; }
        public bool UseCommandLinks { get; set; }
        public TaskDialogButton[] Buttons { get; set; }
        public TaskDialogIcon MainIcon { get; set; }
        public TaskDialogCallback Callback { get; set; }
        public string VerificationText { get; set; }
        public bool VerificationFlagChecked { get; set; }

        /// <summary>Shows the dialog modally and returns the id of the button clicked (0 if closed).</summary>
        public int Show(IntPtr hwndOwner)
        {
            // Stays 0 unless a button is clicked, for example when the dialog is closed from its
            // title bar.
            int result = 0;
            using (Form form = new Form())
            {
                form.Text = WindowTitle;
                form.FormBorderStyle = FormBorderStyle.FixedDialog;
                form.MinimizeBox = form.MaximizeBox = form.ShowInTaskbar = false;
                form.StartPosition = FormStartPosition.CenterScreen;
                // The form grows and shrinks to fit the panel, whose items stack top to bottom.
                form.AutoSize = true;
                form.AutoSizeMode = AutoSizeMode.GrowAndShrink;
                FlowLayoutPanel panel = new FlowLayoutPanel { FlowDirection = FlowDirection.TopDown, AutoSize = true, Padding = new Padding(10) };
                form.Controls.Add(panel);

                // TaskDialogIcon.None shows no picture.
                Icon icon = MainIcon == TaskDialogIcon.Error ? SystemIcons.Error : MainIcon == TaskDialogIcon.Warning ? SystemIcons.Warning : MainIcon == TaskDialogIcon.Information ? SystemIcons.Information : null;
                if (icon != null)
                    panel.Controls.Add(new PictureBox { Image = icon.ToBitmap(), SizeMode = PictureBoxSizeMode.AutoSize });
                // The content wraps at 400 pixels wide, with no height limit.
                panel.Controls.Add(new Label { Text = Content, AutoSize = true, MaximumSize = new Size(400, 0) });

                // A null Buttons shows no buttons. The dialog then closes only from its title bar,
                // and Show returns 0.
                foreach (TaskDialogButton b in Buttons ?? new TaskDialogButton[0])
                {
                    // Each handler reports its own button's id.
                    int id = b.ButtonId;
                    // Command links only widen the buttons to at least 300 pixels.
                    Button button = new Button { Text = b.ButtonText, AutoSize = true, MinimumSize = new Size(UseCommandLinks ? 300 : 75, 0) };
                    button.Click += (s, e) =>
                    {
                        result = id;
                        // The result is set before the callback runs. The dialog closes when there
                        // is no callback or the callback returns false.
                        if (!Notify(form, TaskDialogNotification.ButtonClicked, id))
                            form.Close();
                    };
                    panel.Controls.Add(button);
                }

                if (!string.IsNullOrEmpty(VerificationText))
                {
                    CheckBox check = new CheckBox { Text = VerificationText, Checked = VerificationFlagChecked, AutoSize = true };
                    check.CheckedChanged += (s, e) =>
                    {
                        // The property follows the box as it changes, so the caller reads the
                        // final state after Show returns. The callback's return value is ignored
                        // for this notification.
                        VerificationFlagChecked = check.Checked;
                        Notify(form, TaskDialogNotification.VerificationClicked, 0);
                    };
                    panel.Controls.Add(check);
                }

                // A zero owner handle shows the dialog with no owner.
                form.ShowDialog(hwndOwner == IntPtr.Zero ? null : new WindowWrapper(hwndOwner));
            }
            return result;
        }

        private bool Notify(Form form, TaskDialogNotification notification, int buttonId)
        {
            if (Callback == null)
                return false;
            TaskDialogNotificationArgs args = new TaskDialogNotificationArgs { Notification = notification, ButtonId = buttonId, VerificationFlagChecked = VerificationFlagChecked };
            // callbackData is always null. The ActiveTaskDialog wraps this form's handle.
            return Callback(new ActiveTaskDialog(form.Handle), args, null);
        }
    }
}
