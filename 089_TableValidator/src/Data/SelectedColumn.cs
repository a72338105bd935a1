using System;

namespace TableValidator.Data
{
    /// <summary>
    /// Name, visibility and rule flag for a column picked in the view.
    /// </summary>
    public class SelectedColumn
    {

        #region "Local Variables"

        private String _name;
        // Configurable Flag that specify that the selected field has its column visible in the view.
        private Boolean _isVisible;

        // Configurable Flag that specify that the selected field has at least one rule defined for it.
        private Boolean _hasRules;

       #endregion

        #region "Public Properties" 

        public String Name
        {
            get { return _name; }
            private set { _name = value; }
        }

        public Boolean IsVisible
        {
            get { return _isVisible; }
            set { _isVisible = value; }
        }

        public Boolean HasRules
        {
            get { return _hasRules; }
                set { _hasRules = value; }
        }

        #endregion

        #region "Constructor"

        /// <summary>
        /// Constructs a new instance of the <see cref="SelectedColumn" /> class.
        /// </summary>
        /// <param name="name">This is the name given to the data column.</param>
        /// <param name="visibile">Indicates whether a field visible in the view.</param>
        /// <param name="hasRules">Flag indicating whether field exists in Metadata Rules field.</param>
        public SelectedColumn(String name, Boolean visibile, Boolean hasRules)
        {
            _name = name;
            _isVisible = visibile;
            _hasRules = hasRules;
        }

        #endregion 

    }
}
