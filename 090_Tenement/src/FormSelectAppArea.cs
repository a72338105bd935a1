/*
 * Runs a fixed dialog that lets the user pick an application area on a map through the helper
 * MapBasic application TenementWorker.mbx, shows the running selection count and area, and checks
 * them against a per-state limit. Load reads that limit from settings for the state given through
 * SelectedState, labels the form, starts a DDE listener and asks the helper to report its current
 * selection. Each INFO message the helper sends updates the count, the area and the over-limit
 * error icon. OK rejects an empty selection, asks before accepting one that is over the limit or
 * not contiguous, then runs the owner's report and closes both forms.
 */
using System;
using System.Windows.Forms;
using Galrono.Windows.Forms;
using Galrono;
using System.IO;
using Tenement.Properties;

namespace Tenement
{
    public partial class FormSelectAppArea : Form
    {
        /// <summary>
        /// Connection to MapInfo, used by Load, Select and OK, so it must be set before the form is
        /// shown.
        /// </summary>
        private MIConnection _mapInfo;
        /// <summary>
        /// State code such as "WA"; it picks the limit settings and decides whether the form speaks
        /// of graticules or sub-blocks.
        /// </summary>
        private string _strSelectedState;
        private DDEListener _ddeListener;
        private string _strLimtType;
        /// <summary>
        /// Limit text from settings; it may hold several numbers separated by '/', which
        /// IsOverLimit parses on every call.
        /// </summary>
        private string _strLimt;
        /// <summary>
        /// Count and area change only in the DDE handler, so both stay zero until the helper sends
        /// its first INFO message.
        /// </summary>
        private int _SelectedSubBlockCount;
        private double _SelectedArea;

        public MIConnection MapInfo
        {
            set { _mapInfo = value; }
        }

        public string SelectedState
        {
            set { _strSelectedState = value; }
        }
        
        public FormSelectAppArea()
        {
            InitializeComponent();
        }

        private void buttonCancel_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
            this.Close();
        }

        private void buttonOK_Click(object sender, EventArgs e)
        {
            // A zero count means no INFO message has yet reported a selection, so nothing is
            // accepted.
            if (this._SelectedSubBlockCount == 0)
            {
                UtilityForm.AlertUser(this, Resources.PleaseUseToolToSelectSomething);
                return;
            }

            // IsOverLimit parses the limit with Double.Parse, which throws if the setting holds no
            // number.
            if (this.IsOverLimit())
            {
                if (UtilityForm.AlertUser(this, Resources.OverLimitProceed,
                    MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation) == DialogResult.No)
                    return;
            }

            // The helper is queried at once; any reply other than exactly "TRUE" counts as
            // non-contiguous.
            if (!this.IsContiguous())
            {
                if (UtilityForm.AlertUser(this, Resources.NonContiguousProceed,
                    MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation) == DialogResult.No)
                    return;
            }

            bool bHelperIsRunning = true;
            // The same start-if-needed check appears in Load and Select, so each entry point works
            // even if the helper has stopped.
            if (!_mapInfo.IsMBXRunning("TenementWorker.mbx"))
                bHelperIsRunning = _mapInfo.RunApplication(Path.Combine(_mapInfo.GetDiscoverProgramDirectory(), "TenementWorker.mbx"));

            // The owner is expected to be a FormTenementApp, since its DoReport and Close are
            // called below.
            FormTenementApp frmTenementApp = this.Owner as FormTenementApp;
            if (bHelperIsRunning)
            {
                _mapInfo.DoMBXCommand("TenementWorker.mbx", "SETPOINTER;");
                frmTenementApp.DoReport();
            }
            else
            {
                UtilityForm.AlertUser(this, Resources.ErrorTenementHelperNotRunning);
            }

            // The owner is closed whether or not the helper ran, so OK always ends both forms.
            frmTenementApp.Close();
            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        private void FormSelectAppArea_Load(object sender, EventArgs e)
        {
            // The helper's messages arrive under the DDE service "Tenement" and topic "System" and
            // are handled by ddeListener_OnDDEExecute; the commands sent to the helper pass
            // "Tenement" as their argument.
            this._ddeListener = new DDEListener();
            this._ddeListener.AppName = "Tenement";
            this._ddeListener.ActionName = "System";
            this._ddeListener.OnDDEExecute += new DDEExecuteEventHandler(ddeListener_OnDDEExecute);

            this.labelSTATE.Text = string.Format("STATE: {0}", this._strSelectedState);
            // Must run before the limit label below, which reads the limit type and text; it
            // throws for an unknown state, which ends Load there.
            this.SetLimitTypeAndLimit();
            // VIC, SA and TAS count graticules instead of sub-blocks; the DDE handler repeats this
            // test.
            if ((this._strSelectedState == "VIC")
                || (this._strSelectedState == "SA")
                || (this._strSelectedState == "TAS"))
            {
                this.labelSubBlockSelected.Text = string.Format(Resources.GRATICULESSELECTED_0, 0);
            }
            else
            {
                this.labelSubBlockSelected.Text = string.Format(Resources.SUBBLOCKSELECTED_0, 0);
            }

            // Any limit type other than "AREA" or "SUB-BLOCK" is shown as a graticule limit.
            if (this._strLimtType == "AREA")
            {
                this.labelSubblockLimit.Text = string.Format(Resources.AREALIMIT_0, _strLimt);
            }
            else if (this._strLimtType == "SUB-BLOCK")
            {
                this.labelSubblockLimit.Text = string.Format(Resources.SUBBLOCKLIMIT_0, _strLimt);
            }
            else
            {
                this.labelSubblockLimit.Text = string.Format(Resources.GRATICULESLIMIT_0, _strLimt);
            }

            bool bHelperIsRunning = true;
            if (!_mapInfo.IsMBXRunning("TenementWorker.mbx"))
                bHelperIsRunning = _mapInfo.RunApplication(Path.Combine(_mapInfo.GetDiscoverProgramDirectory(), "TenementWorker.mbx"));

            if (bHelperIsRunning)
            {
                // UPDATEINFO asks the helper to report the selection already on the map, so the
                // labels start from real values rather than zero.
                _mapInfo.DoMBXCommand("TenementWorker.mbx", "UPDATEINFO;Tenement");
            }
            else
            {
                UtilityForm.AlertUser(this, Resources.ErrorTenementHelperNotRunning);
            }

            if ((this._strSelectedState == "VIC")
                || (this._strSelectedState == "SA")
                || (this._strSelectedState == "TAS"))
            {
                // For graticule states the hint labels and the Select button image change to the
                // rectangle tool.
                this.labelClick.Text = Resources.ClickSelectGraticule;
                this.labelShiftClick.Text = Resources.HoldDrag2;
                this.labelCtrlClick.Text = Resources.HoldDrag;
                this.buttonSelect.Image = Resources.SelectRect;
            }
        }

        void ddeListener_OnDDEExecute(object sender, string[] commands)
        {
            // Each command is split on ';'; commands with fewer than three fields or a first field
            // other than "INFO" are skipped.
            char[] sep = { ';' };
            // INFO;SubBlockCount;Area
            foreach (string command in commands)
            {
                string[] data = command.Split(sep);
                if (data.Length >= 3)
                {
                    if (data[0] != "INFO")
                        continue;

                    // Int32.Parse and Double.Parse throw on badly formed numbers. For example
                    // "INFO;4;12.5" sets count 4 and area 12.5; with a SUB-BLOCK limit of "3", 4 >
                    // 3 shows the error icon.
                    this._SelectedSubBlockCount = Int32.Parse(data[1]);
                    this._SelectedArea = Double.Parse(data[2]);

                    if ((this._strSelectedState == "VIC")
                        || (this._strSelectedState == "SA")
                        || (this._strSelectedState == "TAS"))
                    {
                        this.labelSubBlockSelected.Text = string.Format(Resources.GRATICULESSELECTED_0, this._SelectedSubBlockCount);
                    }
                    else
                    {
                        this.labelSubBlockSelected.Text = string.Format(Resources.SUBBLOCKSELECTED_0, this._SelectedSubBlockCount);
                    }

                    this.labelAreaSelected.Text = string.Format(Resources.AREASELECTED_0, this._SelectedArea);

                    if (IsOverLimit())
                    {
                        this.errorProvider1.SetError(this.labelSubblockLimit, Resources.OverLimt);
                    }
                    else
                    {
                        // An empty message removes the ErrorProvider icon once the selection is
                        // back within the limit.
                        this.errorProvider1.SetError(this.labelSubblockLimit, "");
                    }
                }
            }
        }

        private void buttonSelect_Click(object sender, EventArgs e)
        {
            bool bHelperIsRunning = true;
            if (!_mapInfo.IsMBXRunning("TenementWorker.mbx"))
                bHelperIsRunning = _mapInfo.RunApplication(Path.Combine(_mapInfo.GetDiscoverProgramDirectory(), "TenementWorker.mbx"));


            if (bHelperIsRunning)
            {
                // The count and area that result from this selection reach the form only through
                // the DDE handler.
                _mapInfo.DoMBXCommand("TenementWorker.mbx", "SETPOINTSELECT;Tenement");
            }
            else
            {
                UtilityForm.AlertUser(this, Resources.ErrorTenementHelperNotRunning);
            }

        }

        /// <summary>
        /// With a limit like "200/500" every number is a threshold and exceeding any one returns
        /// true, so in effect the smallest applies. For type AREA and area 300, 300 &gt; 200 gives
        /// true; for any other type the count is compared instead. A value equal to a threshold is
        /// not over.
        /// </summary>
        private bool IsOverLimit()
        {
            int iCount = 0;
            double[] arrLimit=null;
            if (this._strLimt.Contains("/"))
            {
                string[] arrStr = this._strLimt.Split('/');
                iCount = arrStr.Length;
                arrLimit = new double[iCount];
                for (int i = 0; i < iCount; i++)
                    arrLimit[i] = Double.Parse(arrStr[i]);
            }
            else
            {
                iCount = 1;
                arrLimit = new double[iCount];
                arrLimit[0] = Double.Parse(this._strLimt); 
            }

            if (this._strLimtType == "AREA")
            {
                for (int i = 0; i < iCount; i++)
                {
                    if (this._SelectedArea > arrLimit[i])
                    {
                        return true;
                    }
                }
            }
            else
            {
                for (int i = 0; i < iCount; i++)
                {
                    if (this._SelectedSubBlockCount > arrLimit[i])
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        private bool IsContiguous()
        {
            string str =  _mapInfo.DoMBXQuery("TenementWorker.mbx", "ISCONTIGUOUS;");
            if (str == "TRUE")
                return true;
            return false;
        }

        /// <summary>
        /// Matches the state against seven exact, case-sensitive codes, each with its own pair of
        /// settings; any other value throws with the UnknownState message.
        /// </summary>
        private void SetLimitTypeAndLimit()
        {
            if (this._strSelectedState == "WA")
            {
                this._strLimtType = Settings.Default.WA_LIMIT_TYPE;
                this._strLimt = Settings.Default.WA_LIMIT;
                return;
            }
            else if (this._strSelectedState == "SA")
            {
                this._strLimtType = Settings.Default.SA_LIMIT_TYPE;
                this._strLimt = Settings.Default.SA_LIMIT;
                return;
            }
            else if (this._strSelectedState == "NT")
            {
                this._strLimtType = Settings.Default.NT_LIMIT_TYPE;
                this._strLimt = Settings.Default.NT_LIMIT;
                return;
            }
            else if (this._strSelectedState == "TAS")
            {
                this._strLimtType = Settings.Default.TAS_LIMIT_TYPE;
                this._strLimt = Settings.Default.TAS_LIMIT;
                return;
            }
            else if (this._strSelectedState == "VIC")
            {
                this._strLimtType = Settings.Default.VIC_LIMIT_TYPE;
                this._strLimt = Settings.Default.VIC_LIMIT;
                return;
            }
            else if (this._strSelectedState == "NSW")
            {
                this._strLimtType = Settings.Default.NSW_LIMIT_TYPE;
                this._strLimt = Settings.Default.NSW_LIMIT;
                return;
            }
            else if (this._strSelectedState == "QLD")
            {
                this._strLimtType = Settings.Default.QLD_LIMIT_TYPE;
                this._strLimt = Settings.Default.QLD_LIMIT;
                return;
            }

            throw new Exception(string.Format(Resources.UnknownState_0, this._strSelectedState));
        }
    }
}
