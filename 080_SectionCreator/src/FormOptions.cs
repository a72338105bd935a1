/*
 * An options dialog for the section creator that the caller fills through properties before
 * showing it and reads back after it closes. Most flags pass straight through to checkboxes. Depth
 * units, section top and vertical exaggeration are kept in fields; on load they fill the label and
 * text boxes. Each text box's Validating handler parses its text into its field, and OK closes
 * only if every validation passes.
 */
using Galrono.Drillholes.Desurvey;
using Galrono.Drillholes.SectionCreator;
using Galrono.Windows;
using Galrono.Windows.Forms;
using SectionCreator.Properties;
using System;
using System.Windows.Forms;

namespace SectionCreator
{
    public partial class FormOptions : Form
    {
        /// <summary>
        /// Used when the form loads to pick the plot type and by the import button to get the
        /// project name.
        /// </summary>
        private SectionCreatorEngine _engine;
        /// <summary>
        /// Shown only through the section top label, formatted in when the form loads.
        /// </summary>
        private string _depthUnits;
        private double _sectionOriginZ;
        /// <summary>
        /// Changed only by a successful parse in the vertical exaggeration box's Validating
        /// handler.
        /// </summary>
        private double _vertExaggeration;

        public string DepthUnits
        {
            get { return _depthUnits; }
            set { _depthUnits = value; }
        }

        public bool ShowPreview
        {
            get { return checkBoxPreview.Checked; }
            set { checkBoxPreview.Checked = value; }
        }

        public bool ShowPreviewCenterLine
        {
            get { return checkBoxPreviewCenterLine.Checked; }
            set { checkBoxPreviewCenterLine.Checked = value; }
        }

        public double SectionOriginZ
        {
            get { return _sectionOriginZ; }
            set { _sectionOriginZ = value; }
        }

        public bool UseNewSectionEngine
        {
            get { return checkBoxUseNewSectionEngine.Checked; }
            set { checkBoxUseNewSectionEngine.Checked = value; }
        }



        public bool DesurveyAssayTables
        {
            get { return checkBoxDeSurveyAssayTables.Checked; }
            set { checkBoxDeSurveyAssayTables.Checked = value; }
        }

        public bool ProcessDrillholes
        {
            get { return checkBoxProcessDrillholes.Checked; }
            set { checkBoxProcessDrillholes.Checked = value; }
        }

        public bool ProcessCosteans
        {
            get { return checkBoxProcessCostean.Checked; }
            set { checkBoxProcessCostean.Checked = value; }
        }

        public bool Preview3D
        {
            get { return checkBoxPreview3D.Checked; }
            set { checkBoxPreview3D.Checked = value; }
        }
        public bool PolylineInflections
        {
            get { return checkBoxPolylineInflections.Checked; }
            set { checkBoxPolylineInflections.Checked = value; }
        }
        public bool PolylineOverlap
        {
            get { return checkBoxPolylineOverlap.Checked; }
            set { checkBoxPolylineOverlap.Checked = value; }
        }
        public double VertExaggeration
        {
            get { return _vertExaggeration; }
            set { _vertExaggeration = value; }
        }

        public FormOptions(SectionCreatorEngine engine)
        {
            _engine = engine;
            InitializeComponent();
        }

        private void FormOptions_Load(object sender, EventArgs e)
        {
            // Depth units must be set before the form is shown, since they are read only here.
            labelEnvelopeTop.Text = string.Format(Resources.LabelSectionTop_0, _depthUnits);
            // The box starts at the SectionOriginZ set by the caller, and OK replaces it with
            // this box's value.
            textBoxEnvelopeTop.Text = _sectionOriginZ.ToString();


            UpdateEnhancedOptions();

        }

        /// <summary>
        /// Parses the control's text as a double, passes it to assign when assign isn't null, and
        /// clears or sets the error icon. Failed text leaves the target field unchanged.
        /// </summary>
        private bool ValidateDouble(Control control, Action<double> assign)
        {
            double value;
            if (double.TryParse(control.Text, out value))
            {
                if (assign != null)
                {
                    assign(value);
                }
                _errorProvider.SetError(control, string.Empty);
                return true;
            }
            _errorProvider.SetError(control, Resources.ErrorMustBeNumeric);
            return false;
        }

        private void textBoxEnvelopeTop_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Using |= keeps a cancel that an earlier handler already set.
            e.Cancel |= !ValidateDouble(textBoxEnvelopeTop, v => _sectionOriginZ = v);
        }

        private void buttonOK_Click(object sender, EventArgs e)
        {
            // ValidateChildren fires each Validating handler; if one fails the dialog stays open
            // with its error icon shown.
            if (!ValidateChildren())
            {
                return;
            }
            double outVal;
            // Validation has already passed here, so the parse succeeds and stores the same value
            // the handler stored.
            double.TryParse(textBoxEnvelopeTop.Text, out outVal);
            _sectionOriginZ = outVal;
            DialogResult = DialogResult.OK;
            Close();
        }

        private void buttonCancel_Click(object sender, EventArgs e)
        {
            // The Cancel button's DialogResult is Cancel, so closing here returns Cancel to the
            // caller.
            Close();
        }

        private void buttonImport_Click(object sender, EventArgs e)
        {
            Galrono.Drillholes.Desurvey.ImportEngine.RunImportProjectUtility(_engine.DrillholeProject.Name, true, false, true, null);
        }

        private void checkBoxUseNewSectionEngine_CheckedChanged(object sender, EventArgs e)
        {
            UpdateEnhancedOptions();
        }

        private void UpdateEnhancedOptions()
        {
            bool useNewSectionEngine = true;
            // Always forces the checkbox on. If it was off, the CheckedChanged handler calls this
            // method again once, and that inner call changes nothing, so the recursion stops.
            UseNewSectionEngine = true;
            checkBoxProcessDrillholes.Enabled = useNewSectionEngine;
            checkBoxProcessCostean.Enabled = useNewSectionEngine;
            checkBoxDeSurveyAssayTables.Enabled = useNewSectionEngine;
            checkBoxPreview3D.Enabled = useNewSectionEngine;
            buttonImport.Enabled = useNewSectionEngine;

            // Vertical exaggeration is editable only for section plots; other plot types show 1 in
            // the disabled box, and the stored field is left unchanged.
            if (_engine.PlotType == SectionCreatorEngine.PlotTypes.Section)
            {
                labelVertExag.Enabled = true;
                textBoxVertExaggeration.Enabled = true;
                textBoxVertExaggeration.Text = _vertExaggeration.ToString();
            }
            else
            {
                labelVertExag.Enabled = false;
                textBoxVertExaggeration.Enabled = false;
                textBoxVertExaggeration.Text = "1";
            }
        }


        private void textBoxVertExaggeration_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Only a successful parse updates the field that VertExaggeration returns.
            e.Cancel |= !ValidateDouble(textBoxVertExaggeration, v => _vertExaggeration = v);
        }
    }
}
