using System;
using System.Windows.Forms;
using Galrono;

namespace Graphing
{
    // The form's IProgressCallback: the status bar's progress bar and label (called from worker threads too).
    public partial class GraphingForm
    {
        /// <summary>
        /// From a worker thread the action is queued with BeginInvoke, so the caller returns before
        /// the control changes. Queued actions still run in call order.
        /// </summary>
        private void OnUI(MethodInvoker action)
        {
            if (InvokeRequired)
                BeginInvoke(action);
            else
                action();
        }

        public void Begin(int minimum, int maximum)
        {
            // This is cleared on the calling thread before returning rather than queued through
            // OnUI, so a worker polling IsAborting sees the reset at once.
            _isAborting = false;
            OnUI(delegate
            {
                _cursorBeforeWait = Cursor.Current;
                Cursor.Current = Cursors.WaitCursor;
                progressBarItem.Minimum = minimum;
                progressBarItem.Maximum = maximum;
                progressBarItem.Value = minimum;
                progressBarItem.Visible = true;
            });
        }

        public void SetText(string text)
        {
            OnUI(delegate { labelStatus.Text = text; });
        }

        public void StepTo(int value)
        {
            OnUI(delegate
            {
                // small steps are skipped, so the bar is redrawn at most once per _progressMinInc
                if (Math.Abs(value - progressBarItem.Value) >= _progressMinInc)
                    progressBarItem.Value = Math.Max(progressBarItem.Minimum, Math.Min(progressBarItem.Maximum, value));
            });
        }

        public void Increment(int value)
        {
            OnUI(delegate { progressBarItem.Value = Math.Min(progressBarItem.Maximum, progressBarItem.Value + value); });
        }

        /// <summary>Set by Escape while a long operation runs.</summary>
        public bool IsAborting { get { return _isAborting; } }

        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            // Escape counts only after the bar has moved off its minimum. End puts it back there,
            // so Escape between operations is ignored.
            if (keyData == Keys.Escape && progressBarItem.Value != progressBarItem.Minimum)
                _isAborting = true;
            return base.ProcessCmdKey(ref msg, keyData);
        }

        public IProgressCallback CreateProgressGroup()
        {
            // Every group shares this form's single bar, label and abort flag.
            return this;
        }

        public void End()
        {
            OnUI(delegate
            {
                progressBarItem.Value = progressBarItem.Minimum;
                labelStatus.Text = string.Empty;
                Cursor.Current = _cursorBeforeWait;
            });
        }
    }
}
