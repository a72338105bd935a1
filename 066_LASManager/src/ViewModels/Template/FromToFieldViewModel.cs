/*
 * Holds one bindable mapping from a source field name to a target field name, raising a change
 * notification whenever either side is set.
 */
using System.ComponentModel.Composition;
using Caliburn.Micro;

namespace LASManager.ViewModels.Template
{
    [Export, PartCreationPolicy(CreationPolicy.NonShared)]
    public class FromToFieldViewModel : Screen
    {
        #region global variables
        private string _fromField;
        private string _toField;
        #endregion

        #region constructors
        public FromToFieldViewModel(string fromField, string toField)
        {
            FromField = fromField;
            ToField = toField;
        }

        /// <summary>
        /// Builds a separate row with the same two names; a null source leaves both names null.
        /// </summary>
        public FromToFieldViewModel(FromToFieldViewModel copy)
        {
            Copy(copy);
        }
        #endregion

        #region Screen functions
        /// <summary>
        /// Assigns through the setters, so each copied name raises its own change notification; a
        /// null argument changes nothing.
        /// </summary>
        public void Copy(FromToFieldViewModel copy)
        {
            if (copy == null)
                return;

            FromField = copy.FromField;
            ToField = copy.ToField;
        }
        #endregion

        #region properties
        public string FromField
        {
            get { return _fromField; }
            set
            {
                _fromField = value;
                NotifyOfPropertyChange(() => FromField);
            }
        }

        public string ToField
        {
            get { return _toField; }
            set
            {
                _toField = value;
                NotifyOfPropertyChange(() => ToField);
            }
        }
        #endregion
    }
}
