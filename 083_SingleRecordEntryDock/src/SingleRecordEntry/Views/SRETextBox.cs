/*
 * A TextBox that also carries a dirty flag and a previous value as plain fields. The class itself
 * never reads or sets either one.
 */
using System.Windows.Controls;

namespace SingleRecordEntry.Views
{
    public class SRETextBox : TextBox
    {
        public SRETextBox() : base()
        {

        }

        public bool _isDirty = false;

        public bool IsDirty
        {
            get { return this._isDirty; }
            set { this._isDirty = value; }
        }

        private string _oldValue;

        public string OldValue
        {
            get { return _oldValue; }
            set { _oldValue = value; }
        }
    }
}
