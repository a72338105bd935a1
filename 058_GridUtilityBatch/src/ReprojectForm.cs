using System;
using System.Text;
using System.Windows.Forms;

namespace GridUtilityBatch
{
    /// <summary>
    /// Settings dialog for one Reproject job, or for several at once when combinedEdit is true.
    /// A coordinate system is picked with the host's projection dialog and named by its
    /// category and member from ETCoordSys, as MainForm does when the job is queued.
    /// </summary>
    public class ReprojectForm : GridUtilityForm
    {
        private TextBox textBoxSource = new TextBox();
        private TextBox textBoxTarget = new TextBox();
        private Button buttonSource = new Button();
        private Button buttonTarget = new Button();
        private ComboBox comboBoxInterp = new ComboBox();
        private CheckBox checkBoxNTv2 = new CheckBox();
        private CheckBox checkBoxSquareCells = new CheckBox();
        /// <summary>
        /// GetProps copies these by index, so the order clause, category, member must hold.
        /// </summary>
        private string[] m_sSource = new string[3];     // clause, category, member
        private string[] m_sTarget = new string[3];

        public ReprojectForm(bool combinedEdit, int nGridEngine, string sGridOpenFilter, int nGridOpenAllFormatsIndex,
                             string sGridSaveFilter, int nGridSaveDefaultIndex)
            : base("Reproject", combinedEdit, nGridEngine, sGridOpenFilter, nGridOpenAllFormatsIndex, sGridSaveFilter, nGridSaveDefaultIndex)
        {
            textBoxSource.ReadOnly = true;
            textBoxTarget.ReadOnly = true;
            buttonSource.Text = "...";
            buttonTarget.Text = "...";
            AddRow("Source projection:", textBoxSource, buttonSource);
            AddRow("Target projection:", textBoxTarget, buttonTarget);
            AddRow("Interpolation:", comboBoxInterp);
            comboBoxInterp.DropDownStyle = ComboBoxStyle.DropDownList;
            comboBoxInterp.Items.AddRange(new object[] { "Bilinear", "Bicubic", "Nearest neighbour" });
            checkBoxNTv2.Text = "Use NTv2 grid shift";
            checkBoxSquareCells.Text = "Make cells square";
            AddRow("", checkBoxNTv2);
            AddRow("", checkBoxSquareCells);
            // The delegates read the fields when clicked, so they see the arrays that SetProps
            // puts in place.
            buttonSource.Click += delegate { ChooseCoordSys(m_sSource, textBoxSource); };
            buttonTarget.Click += delegate { ChooseCoordSys(m_sTarget, textBoxTarget); };
            FinishLayout();
        }

        public void SetProps(ReprojectProperties props)
        {
            SetFiles(props, props.sOutputGridFile, props.sOutputFormat);
            // New arrays replace the old ones, so a pick made before SetProps is dropped.
            m_sSource = new string[] { props.sSourceCoordSys, props.sSourceCoordSysCategory, props.sSourceCoordSysMember };
            m_sTarget = new string[] { props.sTargetCoordSys, props.sTargetCoordSysCategory, props.sTargetCoordSysMember };
            textBoxSource.Text = props.sSourceCoordSysMember;
            textBoxTarget.Text = props.sTargetCoordSysMember;
            // nInterpMethod must be -1 to 2, or setting SelectedIndex throws.
            comboBoxInterp.SelectedIndex = props.nInterpMethod;
            // Any positive value turns this on, but GetProps writes back only 0 or 1.
            checkBoxNTv2.Checked = props.nUseNTv2GridShift > 0;
            // Only exactly 1 checks the box; other values come back as 0.
            checkBoxSquareCells.Checked = props.nMakeCellsSquare == 1;
        }

        public void GetProps(ref ReprojectProperties props)
        {
            GetFiles(props, ref props.sOutputGridFile, ref props.sOutputFormat);
            props.sSourceCoordSys = m_sSource[0];
            props.sSourceCoordSysCategory = m_sSource[1];
            props.sSourceCoordSysMember = m_sSource[2];
            props.sTargetCoordSys = m_sTarget[0];
            props.sTargetCoordSysCategory = m_sTarget[1];
            props.sTargetCoordSysMember = m_sTarget[2];
            // This is -1 when no method is selected.
            props.nInterpMethod = comboBoxInterp.SelectedIndex;
            props.nUseNTv2GridShift = checkBoxNTv2.Checked ? 1 : 0;
            props.nMakeCellsSquare = checkBoxSquareCells.Checked ? 1 : 0;
        }

        private void ChooseCoordSys(string[] sCoordSys, TextBox box)
        {
            Galrono.MIConnection mapInfo = new Galrono.MIConnection();
            string sClause, sNiceName;
            // A cancelled pick leaves the stored system and the shown text as they were.
            if (!mapInfo.GetProjection(out sClause, out sNiceName))
                return;
            // These buffers hold 1024 characters each for ETCS_FindCoordSys to fill.
            StringBuilder sCategory = new StringBuilder("", 1024);
            StringBuilder sMember = new StringBuilder("", 1024);
            // Only a match (1) names the system; otherwise the host's own name is shown.
            if (MainForm.ETCS_FindCoordSys(sClause, sCategory, sMember) != 1)
                sMember = new StringBuilder(sNiceName);
            sCoordSys[0] = sClause;
            sCoordSys[1] = sCategory.ToString();
            sCoordSys[2] = sMember.ToString();
            // The box shows the member, as SetProps does.
            box.Text = sCoordSys[2];
        }
    }
}
