/*
 * Dialog for fixing validation errors in bulk. It shows the errors in a FilteredErrorReport, lets
 * the user flag them with the select buttons and pick a rounding tolerance, and then passes the
 * flagged errors that are fixable at that tolerance to the validation engine. Each error's Flag
 * property is the state shared between the selection buttons and the fix step, so the report is
 * refreshed after flags change.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Galrono;
using Galrono.IO.Drillholes;
using Galrono.Drillholes.Desurvey.Validation;
using Galrono.Windows.Forms;

namespace DrillholeValidation
{
    public partial class FormAutoFix : Form
    {
        private MIConnection _mapInfo;
        private IValidationEngine _validationEngine;
        private MapInfoDrillholeProject _project;
        private IValidationError[] _validationErrors;

        public FormAutoFix(MIConnection mapInfo, MapInfoDrillholeProject project, IValidationEngine validationEngine, IValidationError[] validationErrors)
        {
            _mapInfo = mapInfo;
            _project = project;
            _validationEngine = validationEngine;
            _validationErrors = validationErrors;

            InitializeComponent();

            // The items are boxed doubles; Tolerence unboxes the selected one, and index 1 makes
            // 0.1 the default.
            comboBoxTolerance.Items.Add(1.0);
            comboBoxTolerance.Items.Add(0.1);
            comboBoxTolerance.Items.Add(0.01);
            comboBoxTolerance.Items.Add(0.001);
            comboBoxTolerance.Items.Add(0.0001);
            comboBoxTolerance.SelectedIndex = 1;
        }
                
        public double Tolerence
        {
            get
            {
                return (double)comboBoxTolerance.SelectedItem;
            }
        }

        public DrillholeProject Project
        {
            get
            {
                return _project;
            }
        }

        public IValidationError[] ValidationErrors
        {
            get
            {
                return _validationErrors;
            }
        }

        private void FormAutoFix_Load(Object sender, EventArgs e)
        {
            filteredErrorReport.ShowFixColumn = true;
            filteredErrorReport.Errors = _validationErrors;
        }

        private void buttonAutoFix_Click(Object sender, EventArgs e)
        {
            if (_validationErrors != null && _validationErrors.Length > 0)
            {
                var tolerance = Tolerence;
                // Only errors that are both flagged and fixable at the chosen tolerance are sent,
                // so flagged errors that cannot be fixed are left untouched.
                var autoFixList = (from error in _validationErrors
                                   where error.Flag && error.CanFix(tolerance)
                                   select error).ToArray();
                // The engine must be the concrete ValidationEngine, because AutoFixErrors is
                // called through that type. The progress bar is passed in for the engine to report
                // on.
                var fixed_ = ((ValidationEngine)_validationEngine).AutoFixErrors(_mapInfo, tolerance, autoFixList, progressBar);

                // The warning is shown whatever AutoFixErrors returned.
                UtilityForm.AlertUser(this, Properties.Resources.WarningAutoFix);

                // A true result closes the dialog with OK; otherwise the dialog stays open for
                // another attempt.
                if (fixed_)
                {
                    this.DialogResult = DialogResult.OK;
                    Close();
                }

                filteredErrorReport.Refresh();
            }
        }

        /// <summary>
        /// Sets Flag directly on the error objects, which the report does not notice by itself,
        /// hence the Refresh after each call.
        /// </summary>
        private void SetErrorSelection(IEnumerable<IValidationError> errors, bool selected)
        {
            foreach (var err in errors)
                err.Flag = selected;
        }

        private void buttonSelectAll_Click(Object sender, EventArgs e)
        {
            // Acts on every error, including those hidden by the current filter.
            SetErrorSelection(_validationErrors, true);
            filteredErrorReport.Refresh();
        }

        private void buttonSelectNone_Click(Object sender, EventArgs e)
        {
            SetErrorSelection(_validationErrors, false);
            filteredErrorReport.Refresh();
        }

        private void buttonSelectHilight_Click(Object sender, EventArgs e)
        {
            // Acts only on the rows highlighted in the report.
            SetErrorSelection(filteredErrorReport.SelectedErrors, true);
            filteredErrorReport.Refresh();
        }

        private void buttonUnselectHilight_Click(Object sender, EventArgs e)
        {
            SetErrorSelection(filteredErrorReport.SelectedErrors, false);
            filteredErrorReport.Refresh();
        }

        private void comboBoxTolerance_SelectedIndexChanged(Object sender, EventArgs e)
        {
            filteredErrorReport.Refresh();
        }
    }
}
