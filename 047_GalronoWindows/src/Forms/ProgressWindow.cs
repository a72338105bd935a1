using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Galrono.Windows.Forms
{
    /// <summary>
    /// A small window that shows a job's progress: a message, a bar and a Cancel button. It is the
    /// job's IProgressCallback; calls may come from a worker thread and are handed to the window's
    /// thread. Text is the caption. With CloseOnEnd (the default) End closes the window, also when
    /// End comes before the window has been shown.
    /// </summary>
    public class ProgressWindow : Form, IProgressCallback
    {
        private Label _label;
        private ProgressBar _bar;
        private Button _cancel;
        private volatile bool _ended;
        private bool _shown;

        public ProgressWindow()
        {
            _label = new Label();
            _bar = new ProgressBar();
            _cancel = new Button();
            _label.SetBounds(12, 9, 360, 20);
            _bar.SetBounds(12, 32, 360, 20);
            _cancel.SetBounds(297, 60, 75, 23);
            _cancel.Text = "Cancel";
            _cancel.Click += delegate { _bar.IsAborting = true; _cancel.Enabled = false; };
            ClientSize = new Size(384, 92);
            Controls.AddRange(new Control[] { _label, _bar, _cancel });
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            CancelButton = _cancel;
            // Cancel only asks the job to stop: the window closes when the job ends.
            _cancel.DialogResult = DialogResult.None;
            CloseOnEnd = true;
            // The window and its bar get their handles on the thread that builds them, so that a
            // worker's calls are always handed to that thread.
            IntPtr handle = Handle;
            handle = _bar.Handle;
        }

        [DefaultValue(true)]
        public bool CloseOnEnd { get; set; }

        public bool IsAborting
        {
            get { return _bar.IsAborting; }
        }

        public void Begin(int minimum, int maximum)
        {
            _ended = false;
            OnOwnThread(delegate { _cancel.Enabled = true; });
            _bar.Begin(minimum, maximum);
        }

        public void SetText(string text)
        {
            OnOwnThread(delegate { _label.Text = text; });
        }

        public void StepTo(int value)
        {
            _bar.StepTo(value);
        }

        public void Increment(int value)
        {
            _bar.Increment(value);
        }

        public IProgressCallback CreateProgressGroup()
        {
            return _bar.CreateProgressGroup();
        }

        public void End()
        {
            _bar.End();
            _ended = true;
            if (CloseOnEnd)
                OnOwnThread(delegate { if (_shown) Close(); });
        }

        protected override void OnShown(EventArgs e)
        {
            _shown = true;
            base.OnShown(e);
            if (_ended && CloseOnEnd)
                Close();
        }

        /// <summary>
        /// Runs an action on the window's thread.
        /// </summary>
        private void OnOwnThread(MethodInvoker action)
        {
            if (InvokeRequired)
                BeginInvoke(action);
            else
                action();
        }
    }
}
