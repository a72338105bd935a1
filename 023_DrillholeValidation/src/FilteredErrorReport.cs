/*
 * Wraps an ErrorReport grid with an error-type drop-down, a table drop-down and an auto-fix
 * button, and shows only the errors that match both drop-downs. Assigning Errors stores the full
 * array and rebuilds both drop-downs. The selection changes made during that rebuild run
 * UpdateFilter, which turns the current selections into a call to UpdateErrorFilter. That method
 * hands a filtered array to the grid, sets the count tooltips, and then enables the auto-fix
 * button when any shown error can be fixed. The three Show flags reach the child controls only in
 * the Load handler, so they must be set before the control loads.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Galrono.Drillholes.Desurvey.Validation;

namespace DrillholeValidation
{
    public partial class FilteredErrorReport : UserControl
    {
        public FilteredErrorReport()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Raised with this control as sender when the auto-fix button is clicked; the control does
        /// no fixing itself.
        /// </summary>
        public event EventHandler OnAutoFixClicked;

        /// <summary>
        /// The full, unfiltered error list, while the grid holds the filtered subset. Setting it
        /// rebuilds the drop-downs by enumerating the new array, so it should not be null.
        /// </summary>
        public IValidationError[] Errors
        {
            get
            {
                return _errors;
            }

            set
            {
                _errors = value;
                SetupFilter();
            }
        }

        /// <summary>
        /// Rows highlighted in the grid, which are drawn from the filtered subset only.
        /// </summary>
        public IEnumerable<IValidationError> SelectedErrors
        {
            get
            {
                return errorReport.SelectedErrors;
            }
        }

        /// <summary>
        /// The subset currently shown, which is whatever the last UpdateErrorFilter call assigned
        /// to the grid.
        /// </summary>
        public IEnumerable<IValidationError> FilteredErrors
        {
            get
            {
                return errorReport.Errors;
            }
        }

        /// <summary>
        /// Copied to the grid in the Load handler; later changes do not reach the grid.
        /// </summary>
        public bool ShowFixColumn
        {
            get { return _showFixColumn; }
            set { _showFixColumn = value; }
        }

        public bool ShowTableFilter
        {
            get { return _showTableFilter; }
            set { _showTableFilter = value; }
        }

        public bool ShowAutoFixButton
        {
            get { return _showAutoFixButton; }
            set { _showAutoFixButton = value; }
        }

        private IValidationError[] _errors = new IValidationError[0];
        private bool _showFixColumn = true;
        private bool _showTableFilter = true;
        private bool _showAutoFixButton = true;

        /// <summary>
        /// True when this control or any of its ancestors is sited in design mode.
        /// </summary>
        private bool IsDesignerHosted
        {
            get
            {
                return IsControlDesignerHosted(this);
            }
        }

        /// <summary>
        /// Walks up the Parent chain recursively. It returns true at the first control whose Site
        /// reports DesignMode, and false once the chain ends at a null parent.
        /// </summary>
        private bool IsControlDesignerHosted(Control ctrl)
        {
            if (ctrl != null)
            {
                if (ctrl.Site != null)
                {
                    if (ctrl.Site.DesignMode)
                        return true;
                    else if (IsControlDesignerHosted(ctrl.Parent))
                        return true;
                    else
                        return false;
                }
                else
                {
                    if (IsControlDesignerHosted(ctrl.Parent))
                        return true;
                    else
                        return false;
                }
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Pushes the Show flags onto the child controls; the table label is hidden together with
        /// its drop-down.
        /// </summary>
        private void FilteredErrorReport_Load(Object sender, EventArgs e)
        {
            errorReport.ShowFixColumn = _showFixColumn;                

            comboBoxTables.Visible = _showTableFilter;
            labelTables.Visible = _showTableFilter;
            buttonAutoFix.Visible = _showAutoFixButton;
        }

        private void SetupFilter()
        {
            // Error type filter
            var selected = comboBoxErrorTypes.SelectedItem;
            // Grouping by Name yields each distinct error name once, in order of first appearance.
            // The cast to object lets the result go into Items.AddRange.
            var types = from error in _errors
                        group error by error.Name into g
                        select (object)g.Key;

            comboBoxErrorTypes.Items.Clear();
            // Index 0 is always the resource "All" entry, which UpdateFilter and UpdateErrorFilter
            // treat as no filter.
            comboBoxErrorTypes.Items.Add(Properties.Resources.ItemAll);
            comboBoxErrorTypes.Items.AddRange(types.ToArray());

            // Keeps the previous choice if the new list still contains it, compared with Equals.
            // For example, if "Overlap" was chosen and no Overlap errors remain, the drop-down
            // falls back to All. Choosing an entry here raises SelectedIndexChanged and so
            // reapplies the filter. While the table drop-down is still empty, as on the first
            // assignment, UpdateFilter returns at its null check.
            if (selected != null && comboBoxErrorTypes.Items.Contains(selected))
                comboBoxErrorTypes.SelectedItem = selected;
            else
                comboBoxErrorTypes.SelectedIndex = 0;

            // Table filter
            selected = comboBoxTables.SelectedItem;
            var tables = from error in _errors
                         group error by error.Table into g
                         select (object)g.Key;

            comboBoxTables.Items.Clear();
            comboBoxTables.Items.Add(Properties.Resources.ItemAll);
            comboBoxTables.Items.AddRange(tables.ToArray());

            // Table keys are restored the same way, and UpdateFilter then runs again with both new
            // selections in place.
            if (selected != null && comboBoxTables.Items.Contains(selected))
                comboBoxTables.SelectedItem = selected;
            else
                comboBoxTables.SelectedIndex = 0;
        }

        /// <summary>
        /// Enables the button when at least one shown error can be fixed at 1.0, the coarsest
        /// tolerance FormAutoFix offers. When the button is hidden, its Enabled state is left
        /// unchanged.
        /// </summary>
        private void SetupAutoFix()
        {
            if (ShowAutoFixButton)
            {
                // Check if any errors can be fixed
                var errors = from error in errorReport.Errors
                             where error.CanFix(1.0)
                             select error;

                if (errors.Count() > 0)
                {
                    buttonAutoFix.Enabled = true;
                }
                else
                {
                    buttonAutoFix.Enabled = false;
                }
            }
        }

        /// <summary>
        /// Filters the full list by error name and table and shows the result. An empty type list
        /// means every name, and a table equal to the All resource means every table. For example,
        /// UpdateErrorFilter("Assay", "Overlap") over 10 errors, 3 of them Overlap errors in Assay,
        /// shows those 3. It can be called directly and does not change the drop-down selections.
        /// </summary>
        public void UpdateErrorFilter(string table, params string[] validationErrorTypes)
        {
            IEnumerable<IValidationError> errorList;

            // When neither filter is active, the grid is given the full array itself rather than a
            // copy.
            if (validationErrorTypes.Length > 0 || table != Properties.Resources.ItemAll)
            {
                // If a validation type is selected then filter list.  Otherwise show all errors
                if (validationErrorTypes.Length > 0)
                {
                    errorList = from error in _errors
                                where validationErrorTypes.Contains(error.Name)
                                select error;
                }
                else
                {
                    errorList = from error in _errors
                                select error;
                }

                // If table is selected then filer list, otherwise show all tables.
                if (table != Properties.Resources.ItemAll)
                {
                    errorList = from error in errorList
                                where error.Table == table
                                select error;
                }

                // ToArray runs the deferred queries once, so the grid gets a fixed snapshot.
                errorReport.Errors = errorList.ToArray();

                // The format arguments are the shown count and then the total, 3 and 10 in the
                // example above; both drop-downs carry the same tooltip.
                this.toolTip.SetToolTip(this.comboBoxErrorTypes, string.Format(Properties.Resources.StatusFilteredErrorCount_0_1, errorReport.Errors.Length, _errors.Length));
                this.toolTip.SetToolTip(this.comboBoxTables, string.Format(Properties.Resources.StatusFilteredErrorCount_0_1, errorReport.Errors.Length, _errors.Length));
            }
            else
            {
                errorReport.Errors = _errors;

                this.toolTip.SetToolTip(this.comboBoxErrorTypes, string.Format(Properties.Resources.StatusFilteredErrorCount_0_1, _errors.Length, _errors.Length));
                this.toolTip.SetToolTip(this.comboBoxTables, string.Format(Properties.Resources.StatusFilteredErrorCount_0_1, _errors.Length, _errors.Length));
            }

            // Runs last because it reads the errors just assigned to the grid.
            SetupAutoFix();
        }

        private void comboBoxErrorTypes_SelectedIndexChanged(Object sender, EventArgs e)
        {
            UpdateFilter();
        }

        private void comboBoxTables_SelectedIndexChanged(Object sender, EventArgs e)
        {
            UpdateFilter();
        }

        private void UpdateFilter()
        {
            var errorType = comboBoxErrorTypes.SelectedItem;
            var table = comboBoxTables.SelectedItem;            

            // Either drop-down can be empty while Errors is being rebuilt, so no filter is applied
            // until both have a selection.
            if (errorType == null || table == null)
                return;

            // The cast relies on every item being a string, which holds for the All entry and for
            // the error names SetupFilter adds. Choosing All passes no types, so every name
            // matches.
            if ((string)errorType == Properties.Resources.ItemAll)
            {
                UpdateErrorFilter(table.ToString());
            }
            else
            {
                UpdateErrorFilter(table.ToString(), (string)errorType);
            }
        }

        private void buttonAutoFix_Click(object sender, EventArgs e)
        {
            // Handlers are invoked only when at least one is attached.
            if (this.OnAutoFixClicked != null)
                this.OnAutoFixClicked(this, new EventArgs());
        }
    }
}
