/*
 * Shows message boxes owned by the application's first open form, moving to that form's UI thread
 * when needed.
 */
using System.Windows.Forms;

namespace Galrono.Windows.Drillhole
{
    class Util
    {
        /// <summary>
        /// When called off the owning form's UI thread, this invokes itself through that form, so
        /// the box is shown on the thread that owns the window.
        /// </summary>
        public static void AlertUser(string message)
        {
            Form window = null;

            if (Application.OpenForms.Count > 0)
            {
                window = Application.OpenForms[0];
            }

            if (window != null && window.InvokeRequired)
            {
                window.Invoke(new BoolStringInvoker(AlertUser), message);
                return;
            }

            if (window == null)
            {
                MessageBox.Show(message);
            }
            else
            {
                MessageBox.Show(window, message, Application.ProductName);
            }

        }

        /// <summary>
        /// Does not move between threads. With no open form the owner is null, giving an unowned
        /// box. Returns the button the user pressed.
        /// </summary>
        public static DialogResult AlertUser(string message, MessageBoxButtons buttons)
        {
            IWin32Window window = null;

            if (Application.OpenForms.Count > 0)
            {
                window = Application.OpenForms[0];
            }

            return MessageBox.Show(window, message, Application.ProductName, buttons);
        }

        /// <summary>
        /// Matches the single-string AlertUser overload so Invoke can call it.
        /// </summary>
        private delegate void BoolStringInvoker(string value);
    }
}
