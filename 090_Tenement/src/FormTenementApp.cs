/*
 * Runs the first step of setting up an application region: the user picks a state on a clickable
 * outline map, picks a datum, and presses OK to open a base map, define the region, build its
 * tables and move on to grid drawing or manual sub-block entry. Mouse clicks and moves are
 * hit-tested against seven hard-coded polygons in panel coordinates, which set the selected state
 * and its configured default datum. The OK handler then runs the sequence: it opens the configured
 * map, shows FormDefineApp, calls CreateApplicationTable, and then either DrawGrid with a modeless
 * FormSelectAppArea, or FormManuallyDefineSubBlock followed by DoReport. MapInfo work goes through
 * the shared _mapInfo connection. Region initialisation, the show-state check, grid drawing and
 * reporting are sent to the TenementWorker.mbx helper, and each step that needs it starts the
 * helper if it is not already running.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Text;
using System.IO;
using System.Windows.Forms;
using System.Data;

using Galrono;


namespace Tenement
{
    /// <summary>
    /// Dialog for choosing a state and datum and defining an application region.
    /// </summary>
    public class FormTenementApp : Galrono.Windows.Forms.UtilityForm
    {
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Panel panelStates;
        private System.Windows.Forms.Button buttonOK;
        private System.Windows.Forms.Button buttonCancel;
        private Button buttonConfigure;
        private Galrono.Windows.Forms.BrandedTitleBar brandedTitleBar;
        private Label label1;
        private RadioButton radioButtonAGD66;
        private RadioButton radioButtonAGD84;
        private RadioButton radioButtonGDA94;
        private GroupBox groupBox1;

        /// <summary>
        /// Region directory returned by FormDefineApp in buttonOK_Click; CreateApplicationTable,
        /// DrawGrid and DoReport build file paths from it, so it must be set before any of them
        /// runs.
        /// </summary>
        private string appDir;
        /// <summary>
        /// Last mouse position handled by panelStates_MouseMove, kept so that repeated move events
        /// at the same spot skip the polygon tests.
        /// </summary>
        private Point _lastPoint;
        /// <summary>
        /// State code chosen on the map ("WA", "SA", "NT", "TAS", "VIC", "NSW", "QLD"), or "" when
        /// the click missed every polygon; OK refuses to continue while it is "".
        /// </summary>
        private string _strSelectedState = "";
        /// <summary>
        /// Starts as the state's default datum from settings; buttonOK_Click replaces it with the
        /// user's radio choice, and from then on it drives GetCoordSysClause and the helper's INIT
        /// message.
        /// </summary>
        private string _strDatum = "";
        /// <summary>
        /// Datum the user last picked with a radio button, in the same form as _strDatum (the slash
        /// removed); "" until a radio button becomes checked.
        /// </summary>
        private string _strSelectedDatum = "";
        /// <summary>
        /// UTM zone passed into FormDefineApp and read back from it; GetCoordSysClause uses it only
        /// for VIC and TAS.
        /// </summary>
        private string _strUTMZone = "";
        /// <summary>
        /// Mapper window id; -1 until buttonOK_Click reads the front window or takes the id
        /// returned by FormDefineApp.
        /// </summary>
        private int _WinID = -1;
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Hit-test outlines in panelStates client coordinates, one per state, each handed
        /// unchanged to Polygon by Inside. Both mouse handlers test them in the order WA, SA, NT,
        /// TAS, VIC, NSW, QLD, so where two outlines overlap the earlier one wins.
        /// </summary>
        private int[] wa = new int[] { 74, 108, 74, 24, 65, 19, 44, 36, 30, 49, 7, 62, 3, 79, 13, 103, 12, 119, 27, 126, 46, 124 };
        private int[] sa = new int[] { 127, 140, 127, 81, 74, 81, 74, 108, 87, 110, 99, 117, 103, 125, 117, 128 };
        private int[] nt = new int[] { 113, 33, 113, 80, 74, 80, 74, 25, 76, 25, 77, 18, 83, 10, 89, 5, 108, 10, 104, 25 };
        private int[] tas = new int[] { 143, 153, 150, 156, 156, 150, 159, 152, 159, 162, 153, 169, 145, 163 };
        private int[] vic = new int[] { 120, 143, 119, 121, 126, 124, 135, 121, 151, 128, 155, 126, 159, 129, 157, 140, 143, 146, 130, 147 };
        private int[] nsw = new int[] { 159, 129, 169, 105, 171, 93, 170, 85, 162, 87, 157, 85, 148, 84, 143, 87, 118, 87, 119, 121, 126, 123, 136, 121 };
        private int[] qld = new int[] { 106, 75, 106, 32, 112, 36, 120, 1, 133, 21, 139, 41, 152, 51, 169, 72, 171, 85, 164, 87, 149, 84, 143, 86, 118, 87, 118, 76 };


        /// <summary>
        /// Builds the designer controls first, then creates the MapInfo connection and connects
        /// through the base form, so every handler below can use _mapInfo.
        /// </summary>
        public FormTenementApp()
        {
            InitializeComponent();
            _mapInfo = new MIConnection();
            base.ConnectMapInfo(true);

        }

        /// <summary>
        /// Close the form
        /// </summary>
        private void buttonCancel_Click(object sender, System.EventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Select the state that was clicked and its default datum
        /// </summary>
        private void panelStates_MouseClick(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            // The first polygon that contains the click decides the state. It swaps in that
            // state's highlighted map image and loads the state's default datum from application
            // settings. A click outside all polygons restores the plain map and clears both state
            // and datum.
            if (Inside(e.X, e.Y, wa))
            {
                this.panelStates.BackgroundImage = Tenement.Properties.Resources.map_wa;
                _strSelectedState = "WA";
                _strDatum = Tenement.Properties.Settings.Default.WA_DATUM;
            }
            else if (Inside(e.X, e.Y, sa))
            {
                this.panelStates.BackgroundImage = Tenement.Properties.Resources.map_sa;
                _strSelectedState = "SA";
                _strDatum = Tenement.Properties.Settings.Default.SA_DATUM;
            }
            else if (Inside(e.X, e.Y, nt))
            {
                this.panelStates.BackgroundImage = Tenement.Properties.Resources.map_nt;
                _strSelectedState = "NT";
                _strDatum = Tenement.Properties.Settings.Default.NT_DATUM;
            }
            else if (Inside(e.X, e.Y, tas))
            {
                this.panelStates.BackgroundImage = Tenement.Properties.Resources.map_tas;
                _strSelectedState = "TAS";
                _strDatum = Tenement.Properties.Settings.Default.TAS_DATUM;
            }
            else if (Inside(e.X, e.Y, vic))
            {
                this.panelStates.BackgroundImage = Tenement.Properties.Resources.map_vic;
                _strSelectedState = "VIC";
                _strDatum = Tenement.Properties.Settings.Default.VIC_DATUM;
            }
            else if (Inside(e.X, e.Y, nsw))
            {
                this.panelStates.BackgroundImage = Tenement.Properties.Resources.map_nsw;
                _strSelectedState = "NSW";
                _strDatum = Tenement.Properties.Settings.Default.NSW_DATUM;
            }
            else if (Inside(e.X, e.Y, qld))
            {
                this.panelStates.BackgroundImage = Tenement.Properties.Resources.map_qld;
                _strSelectedState = "QLD";
                _strDatum = Tenement.Properties.Settings.Default.QLD_DATUM;
            }
            else
            {
                this.panelStates.BackgroundImage = Tenement.Properties.Resources.map;
                _strSelectedState = "";
                _strDatum = "";
            }

            // The default datum is stored before its radio button is checked, so the
            // CheckedChanged handler sees a matching value and raises no warning. A settings value
            // other than the three known datums leaves the radio buttons as they are. If the
            // matching button is already checked, no CheckedChanged event fires and
            // _strSelectedDatum keeps its earlier value.
            if (_strDatum != "")
            {
                if (_strDatum == "GDA94")
                    this.radioButtonGDA94.Checked = true;
                else if (_strDatum == "AGD66")
                    this.radioButtonAGD66.Checked = true;
                else if (_strDatum == "AGD84")
                    this.radioButtonAGD84.Checked = true;
            }

        }

        /// <summary>
        /// Determine whether a point lies inside a polygon
        /// </summary>
        private bool Inside(int x, int y, int[] poly)
        {
            // A new Polygon is built from the flat coordinate array on every call, so each mouse
            // event rebuilds the outline for each state it tests.
            Polygon polygon = new Polygon(poly);

            return polygon.Contains(new Point(x, y));
        }

        /// <summary>
        /// When mouse enter, assign (0,0) to lastPoint
        /// </summary>
        private void panelStates_MouseEnter(object sender, System.EventArgs e)
        {
            // Resetting the remembered point makes the first move after entering the panel run the
            // hit tests instead of being skipped as a repeat.
            _lastPoint = new Point(0, 0);
        }

        /// <summary>
        /// If mouse leave, assign (0,0) to lastPoint
        /// </summary>
        private void panelStates_MouseLeave(object sender, System.EventArgs e)
        {
            // Resetting on leave has the same purpose: the tooltip is re-evaluated when the
            // pointer comes back, even at the spot where it left.
            _lastPoint = new Point(0, 0);
        }
        /// <summary>
        /// Display tooltip of each state name
        /// </summary>
        private void panelStates_MouseMove(object sender, MouseEventArgs e)
        {
            // Skips the work when the position has not changed since the last handled move.
            if (_lastPoint.X == e.X && _lastPoint.Y == e.Y)
                return;

            Point p = new Point(e.X, e.Y);
            _lastPoint = p;

            if (Inside(p.X, p.Y, wa))
            {
                // The tooltip is only set when its text differs from the current text. Setting it
                // on every move would reset the tooltip display. The order of tests matches
                // panelStates_MouseClick, so the tooltip names the same state a click there would
                // select; outside every outline it shows "Map".
                if (_toolTip.GetToolTip(this.panelStates) != "WA")
                    _toolTip.SetToolTip(this.panelStates, "WA");
            }
            else if (Inside(p.X, p.Y, sa))
            {
                if (_toolTip.GetToolTip(this.panelStates) != "SA")
                    _toolTip.SetToolTip(this.panelStates, "SA");
            }
            else if (Inside(p.X, p.Y, nt))
            {
                if (_toolTip.GetToolTip(this.panelStates) != "NT")
                    _toolTip.SetToolTip(this.panelStates, "NT");
            }
            else if (Inside(p.X, p.Y, tas))
            {
                if (_toolTip.GetToolTip(this.panelStates) != "TAS")
                    _toolTip.SetToolTip(this.panelStates, "TAS");
            }
            else if (Inside(p.X, p.Y, vic))
            {
                if (_toolTip.GetToolTip(this.panelStates) != "VIC")
                    _toolTip.SetToolTip(this.panelStates, "VIC");
            }
            else if (Inside(p.X, p.Y, nsw))
            {
                if (_toolTip.GetToolTip(this.panelStates) != "NSW")
                    _toolTip.SetToolTip(this.panelStates, "NSW");
            }
            else if (Inside(p.X, p.Y, qld))
            {
                if (_toolTip.GetToolTip(this.panelStates) != "QLD")
                    _toolTip.SetToolTip(this.panelStates, "QLD");
            }
            else
            {
                if (_toolTip.GetToolTip(this.panelStates) != "Map")
                    _toolTip.SetToolTip(this.panelStates, "Map");
            }
        }


        /// <summary>
        /// Indicate user which datum they are selected.
        /// </summary>
        private void radioButtonDatum_CheckedChanged(object sender, EventArgs e)
        {
            // All three datum radio buttons share this handler. It reacts only to the button that
            // became checked and ignores the one that was cleared in the same change.
            RadioButton radioButton = sender as RadioButton;

            if (radioButton != null && radioButton.Checked)
            {
                // Removes the single character at index 3, so a text such as "GDA/94" becomes
                // "GDA94", the form used in settings and in GetCoordSysClause. Any text shorter
                // than four characters would throw here.
                string strDatum = radioButton.Text.Remove(3, 1); // remove the / character.
                // The datum last picked is the user's choice; the user is warned when it differs
                // from the state's default.
                if (_strDatum != "" && _strDatum != strDatum)
                {
                    // The warning only appears when a state's default datum is known and the new
                    // choice differs from it. The choice is still recorded afterwards, so the
                    // user's pick takes effect at OK time.
                    AlertUser(Tenement.Properties.Resources.InvalidateDatum);
                }
                _strSelectedDatum = strDatum;
            }
        }


        /// <summary>
        /// Configuration of Products path
        /// </summary>
        private void buttonConfigure_Click(object sender, EventArgs e)
        {
            // Shows the configuration dialog modally and disposes it once it closes; this form's
            // state is not changed.
            FormConfigure frm = new FormConfigure();
            frm.ShowDialog();
            frm.Dispose();
        }

        /// <summary>
        /// Define a work region
        /// </summary>
        private void buttonOK_Click(object sender, System.EventArgs e)
        {
            // A state must be chosen first, because the table creation, coordinate system and
            // helper commands all depend on it.
            if (_strSelectedState == "")
            {
                AlertUser(Tenement.Properties.Resources.SelectAState);
                return;
            }

            // The ConfigFile registry value picks the base map. With no value, an open mapper
            // window must already exist. A path ending in ".wor" (any case) is run through
            // RunApplication. Any other path is opened as a table, or reused if already open, and
            // added to the front mapper if it is not already there; when the front window is not a
            // mapper, a new mapper is created for it.
            string strConfigFile = Application.UserAppDataRegistry.GetValue(@"ConfigFile", "") as String;
            if (strConfigFile == null || strConfigFile == "")
            {
                string[] mapVectors = _mapInfo.GetMapperArray();
                if (mapVectors.Length < 1)
                {
                    AlertUser(Tenement.Properties.Resources.OpenMapperToContinue);
                    return;
                }
            }
            else
            {
                if (strConfigFile.ToLowerInvariant().EndsWith(".wor"))
                {
                    _mapInfo.RunApplication(strConfigFile);
                }
                else
                {
                    string tablePathTableName = _mapInfo.GetTablePathTableName(strConfigFile);
                    if (tablePathTableName == "")
                        tablePathTableName = _mapInfo.OpenTable(strConfigFile);

                    _WinID = _mapInfo.GetFrontWindowID();
                    if (_mapInfo.GetWindowType(_WinID) == WindowType.Mapper)
                    {
                        if (!_mapInfo.IsTableInWindowID(tablePathTableName, _WinID))
                            _mapInfo.AddLayerToMapper(tablePathTableName, _WinID);
                    }
                    else
                    {
                        _mapInfo.NewMapper(tablePathTableName);
                        _WinID = _mapInfo.GetFrontWindowID();
                    }
                }
            }

            // A radio choice overrides the state default here, before FormDefineApp and
            // CreateApplicationTable read _strDatum.
            if (_strSelectedDatum != "")
                _strDatum = _strSelectedDatum;

            // This form is hidden rather than closed, so it can still own the dialogs that follow
            // and act on their results.
            this.Visible = false;
            FormDefineApp frm = new FormDefineApp();
            frm.SelectedState = _strSelectedState;
            frm.SelectedDatum = _strDatum;
            frm.UTMZone = _strUTMZone;
            frm.MapInfo = _mapInfo;

            // Only an OK result goes on; any other result falls through to Close. The window id
            // from FormDefineApp replaces any id found above, and that window is brought to the
            // front with a raw MapInfo command before the tables are built.
            if (frm.ShowDialog(this) == DialogResult.OK)
            {
                string appRegion = frm.AppRegion;
                this.appDir = frm.AppDir;
                bool bNewRegion = frm.NewRegion;
                bool bDefineInteractively = frm.DefineInteractively;
                _strUTMZone = frm.UTMZone;

                _WinID = frm.WinID;
                frm.Dispose();

                _mapInfo.DoRaw("Set Window " + _WinID.ToString() + " Front");

                // CreateApplicationTable returns "" after it has already alerted the user, so an
                // empty name just ends the flow at the final Close.
                string appTableName = this.CreateApplicationTable(appRegion, bNewRegion);

                if (appTableName != "")
                {
                    // A new region is only allowed when the helper reports a show-state for the
                    // selected state. An existing region is accepted only when its table's
                    // coordinate system text starts with the clause GetCoordSysClause builds for
                    // the current datum, state and zone (compared case-insensitively).
                    if (bNewRegion)
                    {
                        //Check ShowState
                        if (!IsShowState())
                        {
                            AlertUser(String.Format(Tenement.Properties.Resources.MapperNeedShowStateToContinue_1, this._strSelectedState), MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                            this.Close();
                            return;
                        }
                    }
                    else
                    {
                        //Check file is valid or not
                        string coordsys;
                        string appTableCoordSys = _mapInfo.GetTableCoordSys(appTableName, out coordsys);
                        if (!appTableCoordSys.ToLowerInvariant().StartsWith(this.GetCoordSysClause().ToLowerInvariant()))
                        {
                            AlertUser(String.Format(Tenement.Properties.Resources.NonCompatibleApp, this._strSelectedState), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                            this.Close();
                            return;
                        }
                    }

                    if (bDefineInteractively)
                    {
                        // The zoom is read in kilometres and the mapper's previous distance units
                        // are then restored. A view wider than 100 km is refused, and the form
                        // closes without drawing the grid.
                        string distanceUnits = _mapInfo.GetMapperDistanceUnits(_WinID);
                        _mapInfo.SetDistanceUnits("km");
                        double zoom = _mapInfo.GetMapperZoom(_WinID);
                        _mapInfo.SetDistanceUnits(distanceUnits);
                        if (zoom > 100.0)
                        {
                            AlertUser(Tenement.Properties.Resources.DrawGridWillBeSlow, MessageBoxButtons.OK);
                            this.Close();
                            return;
                        }

                        // The area form is set up before DrawGrid and shown only if the grid was
                        // drawn. It is shown modelessly with this form as owner, and the method
                        // returns early without Close, so this hidden form stays alive while the
                        // area is picked.
                        FormSelectAppArea frmSelectArea = new FormSelectAppArea();
                        frmSelectArea.MapInfo = _mapInfo;
                        frmSelectArea.SelectedState = _strSelectedState;
                        if (!DrawGrid(appRegion, bNewRegion))
                        {
                            AlertUser(String.Format(Tenement.Properties.Resources.WrongState_1, this._strSelectedState), MessageBoxButtons.OK, MessageBoxIcon.Stop);
                            this.Close();
                            return;
                        }
                        frmSelectArea.Show(this);
                        return;
                    }
                    else
                    {
                        //Manual definition
                        FormManuallyDefineSubBlock frmManuallyDefineSubBlock = new FormManuallyDefineSubBlock();
                        frmManuallyDefineSubBlock.MapInfo = _mapInfo;
                        frmManuallyDefineSubBlock.SelectedState = _strSelectedState;
                        // A new region starts with an empty sub-block list. An existing one is
                        // pre-filled with the fixed-width list from its application table. The
                        // report only runs when the manual dialog returns OK.
                        if (bNewRegion)
                            frmManuallyDefineSubBlock.SelectedSubBlockList = "";
                        else
                            frmManuallyDefineSubBlock.SelectedSubBlockList = GetExistingSubBlocksFromAppTable(appTableName);

                        if (frmManuallyDefineSubBlock.ShowDialog(this) == DialogResult.OK)
                        {
                            DoReport();
                        }
                    }
                }
            }

            this.Close();
        }

        /// <summary>
        /// Call the report dialog and execute the report procedure (via the helper program).
        /// </summary>
        public void DoReport()
        {
            // The report file defaults to El_App.Txt in appDir, so buttonOK_Click must have set
            // appDir before this is called. On OK, the path the dialog returns is sent to the
            // helper as a "REPORT;" command.
            FormReport frmReport = new FormReport();
            frmReport.MapInfo = _mapInfo;
            frmReport.ReportFile = Path.Combine(this.appDir, "El_App.Txt");
            frmReport.SelectedState = _strSelectedState;

            if (frmReport.ShowDialog(this) == DialogResult.OK)
            {
                string reportFile = frmReport.ReportFile;

                _mapInfo.DoMBXCommand("TenementWorker.mbx", "REPORT;" + reportFile);
            }
        }

        /// <summary>
        /// Determine if a state has a show state file or not.
        /// </summary>
        private bool IsShowState()
        {
            // Starts the helper if it is not running. Only an exact "TRUE" reply counts as a
            // show-state. A helper that cannot be started is reported to the user and treated as
            // false.
            bool bStarted = true;
            if (!_mapInfo.IsMBXRunning("TenementWorker.mbx"))
                bStarted = _mapInfo.RunApplication(Path.Combine(_mapInfo.GetDiscoverProgramDirectory(), "TenementWorker.mbx"));

            if (bStarted)
            {
                string result = _mapInfo.DoMBXQuery("TenementWorker.mbx", "ISSHOWSTATE;");
                if (result == "TRUE")
                    return true;
            }
            else
                AlertUser(Tenement.Properties.Resources.ErrorTenementHelperNotRunning);

            return false;
        }

        /// <summary>
        /// Generate the SubBlock list by scanning all subblocks from App Table
        /// </summary>
        private string GetExistingSubBlocksFromAppTable(string appTableName)
        {
            // Builds one fixed-width record per map and block pair: the map padded to 17
            // characters, the block number padded to 5, then the pair's sub-block codes appended
            // together and padded by 25 minus their count, then ";". For example, map "SH50",
            // block 1234 and sub-blocks "a" and "b" give "SH50", 13 spaces, "1234", 1 space, "ab",
            // 23 spaces and ";". A map name over 17 characters, a block number over 5 digits or
            // more than 25 sub-blocks in one block would give a negative padding count and throw.
            StringBuilder strSubBlockList = new StringBuilder();
            // The query orders rows by map, block and sub-block, so each pair's rows arrive
            // together. The loop below depends on this, because it only compares each row with the
            // previous one.
            _mapInfo.DoRaw("Select Map, Block, SubBlock From " + appTableName + " Where SubBlock <> \"\" Into TempSubBlocks NoSelect Order By Map, Block, SubBlock");
            DataTable dt = _mapInfo.CreateDataTableBasedOnTable("TempSubBlocks");
            if (_mapInfo.GetTable("TempSubBlocks", dt))
            {
                string map, subBlock;
                string lastMap = string.Empty;
                int block;
                int lastBlock = 0;
                int nLength = 0;
                string strBlock;
                foreach (DataRow row in dt.Rows)
                {
                    map = row[0] as string;
                    // The Block column is read by unboxing to int, which matches the Integer type
                    // that CreateApplicationTable requires for that column.
                    block = (int)row[1];
                    subBlock = row[2] as string;
                    if (lastMap == map && lastBlock == block)
                    {
                        strSubBlockList.Append(subBlock);
                        nLength++;
                    }
                    else
                    {
                        if (strSubBlockList.Length > 0)
                        {
                            strSubBlockList.Append(new string(' ', 25 - nLength));
                            strSubBlockList.Append(";");
                        }
                        strSubBlockList.Append(map);
                        strSubBlockList.Append(new string(' ', 17 - map.Length));
                        strBlock = block.ToString();
                        strSubBlockList.Append(strBlock);
                        strSubBlockList.Append(new string(' ', 5 - strBlock.Length));
                        strSubBlockList.Append(subBlock);
                        nLength = 1;
                        lastMap = map;
                        lastBlock = block;
                    }
                }
                // The last group is closed here because the loop only closes a group when the next
                // one starts. An empty result leaves the builder empty and returns "".
                if (strSubBlockList.Length > 0)
                {
                    strSubBlockList.Append(new string(' ', 25 - nLength));
                    strSubBlockList.Append(";");
                }
            }
            // The temporary selection table is closed whether or not it could be read.
            _mapInfo.CloseTable("TempSubBlocks");

            return strSubBlockList.ToString();
        }

        /// <summary>
        /// Create the application table
        /// </summary>
        private string CreateApplicationTable(string appRegion, bool bNewRegion)
        {
            string tablePathTableName = "";
            string tablePathname;

            // An existing region must be a mappable table with exactly five fields named SubBlock,
            // Map, Block, Merged and Area, each with the listed type; field order does not matter.
            // Otherwise the table is closed, the user is alerted and "" is returned. If the path
            // is neither open nor on disk, the table name stays "" and the check fails.
            if (!bNewRegion)
            {
                tablePathname = appRegion;
                tablePathTableName = _mapInfo.GetTablePathTableName(tablePathname);
                if (tablePathTableName == "" && File.Exists(tablePathname))
                    tablePathTableName = _mapInfo.OpenTable(tablePathname);

                bool bTableIsAppTable = false;
                if (_mapInfo.GetTableMappable(tablePathTableName))
                {
                    string[] necessaryFieldNames = new string[] { "SubBlock", "Map", "Block", "Merged", "Area" };
                    ColumnType[] necessaryFieldTypes = new Galrono.ColumnType[] { ColumnType.Char, ColumnType.Char, ColumnType.Integer, ColumnType.Char, ColumnType.Float };

                    string[] tableFieldNames = _mapInfo.GetTableFieldArray(tablePathTableName);
                    if (tableFieldNames.Length == necessaryFieldNames.Length)
                    {
                        int fieldCount = necessaryFieldNames.Length;

                        List<string> tableFieldNamesList = new List<string>();
                        tableFieldNamesList.AddRange(tableFieldNames);
                        int i;
                        for (i = 0; i < fieldCount; i++)
                        {
                            if (!tableFieldNamesList.Contains(necessaryFieldNames[i]))
                                break;
                            if (necessaryFieldTypes[i] != _mapInfo.GetTableFieldType(tablePathTableName, necessaryFieldNames[i]))
                                break;
                        }

                        if (i == fieldCount)
                            bTableIsAppTable = true;
                    }

                }

                if (!bTableIsAppTable)
                {
                    _mapInfo.CloseTable(tablePathTableName);
                    AlertUser(Tenement.Properties.Resources.InvalidExistingRegionFile);
                    return "";
                }
            }
            else
            {
                // A new region is created as "<appRegion>.tab" in appDir, with a separator added
                // only when appDir does not already end in one. The table is made mappable with
                // the coordinate system clause for the current datum, state and zone; a failure at
                // either step alerts the user and returns "".
                if (!appDir.EndsWith("\\") && !appDir.EndsWith("/"))
                    tablePathname = appDir + "\\" + appRegion + ".tab";
                else
                    tablePathname = appDir + appRegion + ".tab";

                string[] fieldNames = new string[] { "SubBlock", "Map", "Block", "Merged", "Area" };
                ColumnType[] fieldTypes = new Galrono.ColumnType[] { ColumnType.Char, ColumnType.Char, ColumnType.Integer, ColumnType.Char, ColumnType.Float };
                // Width or decimal settings, paired by position with the field names above:
                // SubBlock 5 and Map 20 characters, Merged 1, none for the integer Block, and 0
                // for the float Area.
                string[] widthOrLongdec = new string[] { "5", "20", "", "1", "0" };

                if (_mapInfo.CreateTable(appRegion, tablePathname, fieldNames, fieldTypes, widthOrLongdec))
                {
                    tablePathTableName = _mapInfo.GetTablePathTableName(tablePathname);
                    if (!_mapInfo.CreateTableMap(tablePathTableName, this.GetCoordSysClause()))
                    {
                        _mapInfo.CloseTable(tablePathTableName);
                        AlertUser(Tenement.Properties.Resources.CannotCreateMapFormAppTable);
                        return "";
                    }
                }
                else
                {
                    AlertUser(Tenement.Properties.Resources.CannotCreateAppTable);
                    return "";
                }
            }

            //Load the helper program and initialise it with the selected state
            bool bStarted = true;
            // Once the table is ready, the helper is started if needed and sent an INIT message
            // with semicolon-separated fields: datum, UTM zone, table name, state, "True" or
            // "False" for a new region, and the SubBlockLabel registry value (default "On"). The
            // reply is not checked.
            if (!_mapInfo.IsMBXRunning("TenementWorker.mbx"))
                bStarted = _mapInfo.RunApplication(Path.Combine(_mapInfo.GetDiscoverProgramDirectory(), "TenementWorker.mbx"));

            if (bStarted)
            {
                string strNewRegion;
                if (bNewRegion)
                    strNewRegion = "True";
                else
                    strNewRegion = "False";
                string strSubBlockLabel = Application.UserAppDataRegistry.GetValue(@"SubBlockLabel", "On") as String;
                _mapInfo.DoMBXQuery("TenementWorker.mbx",
                                        "INIT;" + _strDatum + ";" + _strUTMZone + ";" + tablePathTableName + ";" + this._strSelectedState + ";" + strNewRegion + ";" + strSubBlockLabel + ";");
            }
            else
            {
                AlertUser(Tenement.Properties.Resources.ErrorTenementHelperNotRunning);
                return "";
            }

            return tablePathTableName;
        }

        /// <summary>
        /// Get coordinate clause from the datum choosen
        /// </summary>
        private string GetCoordSysClause()
        {
            // The datum string picks a numeric datum code for the clause; any other datum throws,
            // so callers need a datum already set. VIC and TAS get a clause with explicit
            // projection parameters, where zone "55" selects 147 and every other zone value
            // selects 141. For example, VIC with GDA94 in zone "55" gives "Coordsys Earth
            // Projection 8, 116, "m", 147, 0, 0.9996, 500000, 10000000". All other states get the
            // short "Coordsys Earth Projection 1, <code>" form.
            string datum;
            if (this._strDatum == "GDA94")
                datum = "116";
            else if (this._strDatum == "AGD66")
                datum = "12";
            else if (this._strDatum == "AGD84")
                datum = "13";
            else
                throw new Exception();

            if (this._strSelectedState == "VIC" || this._strSelectedState == "TAS")
            {
                string longitude;
                if (this._strUTMZone == "55")
                    longitude = "147";
                else
                    longitude = "141";

                return String.Format("Coordsys Earth Projection 8, {0}, \"m\", {1}, 0, 0.9996, 500000, 10000000", datum, longitude);
            }
            else
            {
                return String.Format("Coordsys Earth Projection 1, {0}", datum);
            }
        }

        /// <summary>
        /// Create a blocks table and return the full table name (including the path).
        /// </summary>
        private bool CreateAndOpenBlocksTable(ref string tableName, string tablePathname)
        {
            // Creates a two-field table (BlockNumber, 4 characters; RecType, 30 characters) at the
            // given path. On success, tableName is replaced with the name MapInfo reports for that
            // path and the table is made mappable with the current coordinate system. Returns
            // false if either step fails, in which case the ref name may be unchanged or already
            // updated.
            string[] fieldNames = new string[] { "BlockNumber", "RecType" };
            ColumnType[] fieldTypes = new Galrono.ColumnType[] { ColumnType.Char, ColumnType.Char };
            string[] widthOrLongdec = new string[] { "4", "30" };

            bool bSucceeded = _mapInfo.CreateTable(tableName, tablePathname, fieldNames, fieldTypes, widthOrLongdec);
            if (bSucceeded)
            {
                tableName = _mapInfo.GetTablePathTableName(tablePathname);
                bSucceeded = _mapInfo.CreateTableMap(tableName, this.GetCoordSysClause());
            }
            return bSucceeded;
        }

        /// <summary>
        /// Add a table to the front mapper.
        /// </summary>
        private bool AddBlocksTableToFrontMapper(string tableName)
        {
            // Acts only when the front window is a mapper. The layer is added if it is not there
            // yet. The result then comes from making the layer non-editable, which overwrites the
            // result of the add. Outside SA, VIC and TAS, the layer is also labelled with
            // BlockNumber, and its visibility comes from the BlockLabel registry value (default
            // "On").
            bool bSucceeded = false;

            int winID = _mapInfo.GetFrontWindowID();
            if (_mapInfo.GetWindowType(winID) == WindowType.Mapper)
            {
                if (!_mapInfo.IsTableInWindowID(tableName, winID))
                    bSucceeded = _mapInfo.AddLayerToMapper(tableName, winID);

                bSucceeded = _mapInfo.SetMapperLayerEditable(winID, tableName, false);

                if (this._strSelectedState != "SA" && this._strSelectedState != "VIC" && this._strSelectedState != "TAS")
                {
                    string blockLabel = Application.UserAppDataRegistry.GetValue(@"BlockLabel", "On") as String;
                    string expr = "Set Map Layer \"" + tableName + "\" Label Line None Position Center Font (\"Arial\",0,24,16711680) Pen (1,2,0) With BlockNumber Parallel Off Auto On Overlap On Duplicates Off Offset 2 Visibility " + blockLabel;
                    _mapInfo.DoRaw(expr);
                }
            }

            return bSucceeded;
        }

        /// <summary>
        /// Draw grid and save into blocks table
        /// </summary>
        private bool DrawGrid(string appRegion, bool bNewRegion)
        {
            string blocksTablePathTableName;

            // For an existing region, the blocks file sits beside it: the last four characters of
            // the region path (its extension) are replaced, so "Area.tab" becomes
            // "Area_Blocks.tab". If that file exists, rows with an empty BlockNumber are deleted
            // through a temporary selection, and the table is saved and packed. If not, a new
            // blocks table is created, named after the file part of the path plus "_Blocks".
            if (!bNewRegion)
            {
                string blocksTablePathname = appRegion.Substring(0, appRegion.Length - 4) + "_Blocks.tab";
                if (File.Exists(blocksTablePathname))
                {
                    blocksTablePathTableName = _mapInfo.GetTablePathTableName(blocksTablePathname);
                    if (blocksTablePathTableName == "")
                        blocksTablePathTableName = _mapInfo.OpenTable(blocksTablePathname);

                    _mapInfo.DoRaw("Select * From " + blocksTablePathTableName + " Where BlockNumber = \"\" Into TempGridLine NoSelect");
                    _mapInfo.DoRaw("Delete From TempGridLine");
                    _mapInfo.DoRaw("Close Table TempGridLine");
                    _mapInfo.SaveTable(blocksTablePathTableName);
                    _mapInfo.PackTable(blocksTablePathTableName);
                }
                else
                {
                    blocksTablePathTableName = appRegion.Substring(0, appRegion.Length - 4);
                    int lastIndex = blocksTablePathTableName.LastIndexOfAny(new char[] { '\\', '/' });
                    blocksTablePathTableName = blocksTablePathTableName.Substring(lastIndex + 1) + "_Blocks";
                    this.CreateAndOpenBlocksTable(ref blocksTablePathTableName, blocksTablePathname);
                }
            }
            else
            {
                string blocksTablePathname;
                // For a new region, the blocks table goes in appDir as "<appRegion>_Blocks.tab".
                // Its starting name comes from TableNameFromFilename and may be replaced by
                // CreateAndOpenBlocksTable.
                if (!appDir.EndsWith("\\") && !appDir.EndsWith("/"))
                    blocksTablePathname = appDir + "\\" + appRegion + "_Blocks.tab";
                else
                    blocksTablePathname = appDir + appRegion + "_Blocks.tab";
                blocksTablePathTableName = _mapInfo.TableNameFromFilename(appRegion + "_Blocks");
                CreateAndOpenBlocksTable(ref blocksTablePathTableName, blocksTablePathname);
            }

            this.AddBlocksTableToFrontMapper(blocksTablePathTableName);

            //Load the helper program to draw the grid
            bool bStarted = true;
            if (!_mapInfo.IsMBXRunning("TenementWorker.mbx"))
                bStarted = _mapInfo.RunApplication(Path.Combine(_mapInfo.GetDiscoverProgramDirectory(), "TenementWorker.mbx"));

            if (bStarted)
            {
                // The helper is asked to draw the grid into the blocks table. Only a reply of "1"
                // counts as success, and it is followed by a command that switches the helper to
                // point selection. Any other reply returns false, which the caller reports as the
                // wrong state. A helper that cannot be started is reported to the user, but the
                // method still returns true.
                string result = _mapInfo.DoMBXQuery("TenementWorker.mbx", "DRAWGRID;" + blocksTablePathTableName);
                if (result == "1")
                    _mapInfo.DoMBXCommand("TenementWorker.mbx", "SETPOINTSELECT;Tenement");
                else
                    return false;
            }
            else
            {
                Galrono.Windows.Forms.UtilityForm.AlertUser(this, Tenement.Properties.Resources.ErrorTenementHelperNotRunning);
            }

            return true;
        }

        private void brandedTitleBar_HelpClick(object sender, EventArgs e)
        {
            // Opens the help file from the MapInfo connection at a fixed topic id.
            Help.ShowHelp(this, this._mapInfo.HelpPath(), HelpNavigator.TopicId, "601054");
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Disposes the designer's component container when disposing is true, then lets the base
        /// form release its own resources.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer-generated layout, loaded from the form's resources. It wires the panel's click,
        /// enter, leave and move events, the three button clicks and the title bar's help click,
        /// and sends all three datum radio buttons to one CheckedChanged handler. The panel starts
        /// with the plain map image.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormTenementApp));
            this.label2 = new System.Windows.Forms.Label();
            this.panelStates = new System.Windows.Forms.Panel();
            this.buttonOK = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.buttonConfigure = new System.Windows.Forms.Button();
            this.brandedTitleBar = new Galrono.Windows.Forms.BrandedTitleBar();
            this.label1 = new System.Windows.Forms.Label();
            this.radioButtonAGD66 = new System.Windows.Forms.RadioButton();
            this.radioButtonAGD84 = new System.Windows.Forms.RadioButton();
            this.radioButtonGDA94 = new System.Windows.Forms.RadioButton();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            ((System.ComponentModel.ISupportInitialize)(this._errorProvider)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._warningProvider)).BeginInit();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // _imageList
            // 
            this._imageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("_imageList.ImageStream")));
            this._imageList.Images.SetKeyName(0, "");
            this._imageList.Images.SetKeyName(1, "");
            resources.ApplyResources(this._errorProvider, "_errorProvider");
            resources.ApplyResources(this._warningProvider, "_warningProvider");
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this._errorProvider.SetError(this.label2, resources.GetString("label2.Error"));
            this._warningProvider.SetError(this.label2, resources.GetString("label2.Error1"));
            this._warningProvider.SetIconAlignment(this.label2, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("label2.IconAlignment"))));
            this._errorProvider.SetIconAlignment(this.label2, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("label2.IconAlignment1"))));
            this._warningProvider.SetIconPadding(this.label2, ((int)(resources.GetObject("label2.IconPadding"))));
            this._errorProvider.SetIconPadding(this.label2, ((int)(resources.GetObject("label2.IconPadding1"))));
            this.label2.Name = "label2";
            this._toolTip.SetToolTip(this.label2, resources.GetString("label2.ToolTip"));
            // 
            // panelStates
            // 
            resources.ApplyResources(this.panelStates, "panelStates");
            this.panelStates.BackColor = System.Drawing.Color.White;
            this.panelStates.BackgroundImage = global::Tenement.Properties.Resources.map;
            this.panelStates.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this._warningProvider.SetError(this.panelStates, resources.GetString("panelStates.Error"));
            this._errorProvider.SetError(this.panelStates, resources.GetString("panelStates.Error1"));
            this._errorProvider.SetIconAlignment(this.panelStates, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("panelStates.IconAlignment"))));
            this._warningProvider.SetIconAlignment(this.panelStates, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("panelStates.IconAlignment1"))));
            this._warningProvider.SetIconPadding(this.panelStates, ((int)(resources.GetObject("panelStates.IconPadding"))));
            this._errorProvider.SetIconPadding(this.panelStates, ((int)(resources.GetObject("panelStates.IconPadding1"))));
            this.panelStates.Name = "panelStates";
            this._toolTip.SetToolTip(this.panelStates, resources.GetString("panelStates.ToolTip"));
            this.panelStates.MouseClick += new System.Windows.Forms.MouseEventHandler(this.panelStates_MouseClick);
            this.panelStates.MouseEnter += new System.EventHandler(this.panelStates_MouseEnter);
            this.panelStates.MouseLeave += new System.EventHandler(this.panelStates_MouseLeave);
            this.panelStates.MouseMove += new System.Windows.Forms.MouseEventHandler(this.panelStates_MouseMove);
            // 
            // buttonOK
            // 
            resources.ApplyResources(this.buttonOK, "buttonOK");
            this._warningProvider.SetError(this.buttonOK, resources.GetString("buttonOK.Error"));
            this._errorProvider.SetError(this.buttonOK, resources.GetString("buttonOK.Error1"));
            this._warningProvider.SetIconAlignment(this.buttonOK, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("buttonOK.IconAlignment"))));
            this._errorProvider.SetIconAlignment(this.buttonOK, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("buttonOK.IconAlignment1"))));
            this._errorProvider.SetIconPadding(this.buttonOK, ((int)(resources.GetObject("buttonOK.IconPadding"))));
            this._warningProvider.SetIconPadding(this.buttonOK, ((int)(resources.GetObject("buttonOK.IconPadding1"))));
            this.buttonOK.Name = "buttonOK";
            this._toolTip.SetToolTip(this.buttonOK, resources.GetString("buttonOK.ToolTip"));
            this.buttonOK.UseVisualStyleBackColor = true;
            this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
            // 
            // buttonCancel
            // 
            resources.ApplyResources(this.buttonCancel, "buttonCancel");
            this._warningProvider.SetError(this.buttonCancel, resources.GetString("buttonCancel.Error"));
            this._errorProvider.SetError(this.buttonCancel, resources.GetString("buttonCancel.Error1"));
            this._warningProvider.SetIconAlignment(this.buttonCancel, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("buttonCancel.IconAlignment"))));
            this._errorProvider.SetIconAlignment(this.buttonCancel, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("buttonCancel.IconAlignment1"))));
            this._errorProvider.SetIconPadding(this.buttonCancel, ((int)(resources.GetObject("buttonCancel.IconPadding"))));
            this._warningProvider.SetIconPadding(this.buttonCancel, ((int)(resources.GetObject("buttonCancel.IconPadding1"))));
            this.buttonCancel.Name = "buttonCancel";
            this._toolTip.SetToolTip(this.buttonCancel, resources.GetString("buttonCancel.ToolTip"));
            this.buttonCancel.UseVisualStyleBackColor = true;
            this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
            // 
            // buttonConfigure
            // 
            resources.ApplyResources(this.buttonConfigure, "buttonConfigure");
            this._warningProvider.SetError(this.buttonConfigure, resources.GetString("buttonConfigure.Error"));
            this._errorProvider.SetError(this.buttonConfigure, resources.GetString("buttonConfigure.Error1"));
            this._warningProvider.SetIconAlignment(this.buttonConfigure, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("buttonConfigure.IconAlignment"))));
            this._errorProvider.SetIconAlignment(this.buttonConfigure, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("buttonConfigure.IconAlignment1"))));
            this._errorProvider.SetIconPadding(this.buttonConfigure, ((int)(resources.GetObject("buttonConfigure.IconPadding"))));
            this._warningProvider.SetIconPadding(this.buttonConfigure, ((int)(resources.GetObject("buttonConfigure.IconPadding1"))));
            this.buttonConfigure.Name = "buttonConfigure";
            this._toolTip.SetToolTip(this.buttonConfigure, resources.GetString("buttonConfigure.ToolTip"));
            this.buttonConfigure.UseVisualStyleBackColor = true;
            this.buttonConfigure.Click += new System.EventHandler(this.buttonConfigure_Click);
            // 
            // brandedTitleBar
            // 
            resources.ApplyResources(this.brandedTitleBar, "brandedTitleBar");
            this.brandedTitleBar.Branding = Galrono.Windows.Forms.BrandedTitleBar.Brand.Session;
            this._warningProvider.SetError(this.brandedTitleBar, resources.GetString("brandedTitleBar.Error"));
            this._errorProvider.SetError(this.brandedTitleBar, resources.GetString("brandedTitleBar.Error1"));
            this._errorProvider.SetIconAlignment(this.brandedTitleBar, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("brandedTitleBar.IconAlignment"))));
            this._warningProvider.SetIconAlignment(this.brandedTitleBar, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("brandedTitleBar.IconAlignment1"))));
            this._errorProvider.SetIconPadding(this.brandedTitleBar, ((int)(resources.GetObject("brandedTitleBar.IconPadding"))));
            this._warningProvider.SetIconPadding(this.brandedTitleBar, ((int)(resources.GetObject("brandedTitleBar.IconPadding1"))));
            this.brandedTitleBar.Image = ((System.Drawing.Image)(resources.GetObject("brandedTitleBar.Image")));
            this.brandedTitleBar.ImageWidth = 114;
            this.brandedTitleBar.Name = "brandedTitleBar";
            this.brandedTitleBar.ShowHelp = true;
            this.brandedTitleBar.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
            this.brandedTitleBar.TextColor = System.Drawing.Color.Black;
            this.brandedTitleBar.TextHaloColor = System.Drawing.Color.Transparent;
            this._toolTip.SetToolTip(this.brandedTitleBar, resources.GetString("brandedTitleBar.ToolTip"));
            this.brandedTitleBar.HelpClick += new System.EventHandler(this.brandedTitleBar_HelpClick);
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this._errorProvider.SetError(this.label1, resources.GetString("label1.Error"));
            this._warningProvider.SetError(this.label1, resources.GetString("label1.Error1"));
            this._warningProvider.SetIconAlignment(this.label1, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("label1.IconAlignment"))));
            this._errorProvider.SetIconAlignment(this.label1, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("label1.IconAlignment1"))));
            this._warningProvider.SetIconPadding(this.label1, ((int)(resources.GetObject("label1.IconPadding"))));
            this._errorProvider.SetIconPadding(this.label1, ((int)(resources.GetObject("label1.IconPadding1"))));
            this.label1.Name = "label1";
            this._toolTip.SetToolTip(this.label1, resources.GetString("label1.ToolTip"));
            // 
            // radioButtonAGD66
            // 
            resources.ApplyResources(this.radioButtonAGD66, "radioButtonAGD66");
            this._warningProvider.SetError(this.radioButtonAGD66, resources.GetString("radioButtonAGD66.Error"));
            this._errorProvider.SetError(this.radioButtonAGD66, resources.GetString("radioButtonAGD66.Error1"));
            this._warningProvider.SetIconAlignment(this.radioButtonAGD66, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("radioButtonAGD66.IconAlignment"))));
            this._errorProvider.SetIconAlignment(this.radioButtonAGD66, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("radioButtonAGD66.IconAlignment1"))));
            this._errorProvider.SetIconPadding(this.radioButtonAGD66, ((int)(resources.GetObject("radioButtonAGD66.IconPadding"))));
            this._warningProvider.SetIconPadding(this.radioButtonAGD66, ((int)(resources.GetObject("radioButtonAGD66.IconPadding1"))));
            this.radioButtonAGD66.Name = "radioButtonAGD66";
            this.radioButtonAGD66.TabStop = true;
            this._toolTip.SetToolTip(this.radioButtonAGD66, resources.GetString("radioButtonAGD66.ToolTip"));
            this.radioButtonAGD66.UseVisualStyleBackColor = true;
            this.radioButtonAGD66.CheckedChanged += new System.EventHandler(this.radioButtonDatum_CheckedChanged);
            // 
            // radioButtonAGD84
            // 
            resources.ApplyResources(this.radioButtonAGD84, "radioButtonAGD84");
            this._warningProvider.SetError(this.radioButtonAGD84, resources.GetString("radioButtonAGD84.Error"));
            this._errorProvider.SetError(this.radioButtonAGD84, resources.GetString("radioButtonAGD84.Error1"));
            this._warningProvider.SetIconAlignment(this.radioButtonAGD84, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("radioButtonAGD84.IconAlignment"))));
            this._errorProvider.SetIconAlignment(this.radioButtonAGD84, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("radioButtonAGD84.IconAlignment1"))));
            this._errorProvider.SetIconPadding(this.radioButtonAGD84, ((int)(resources.GetObject("radioButtonAGD84.IconPadding"))));
            this._warningProvider.SetIconPadding(this.radioButtonAGD84, ((int)(resources.GetObject("radioButtonAGD84.IconPadding1"))));
            this.radioButtonAGD84.Name = "radioButtonAGD84";
            this.radioButtonAGD84.TabStop = true;
            this._toolTip.SetToolTip(this.radioButtonAGD84, resources.GetString("radioButtonAGD84.ToolTip"));
            this.radioButtonAGD84.UseVisualStyleBackColor = true;
            this.radioButtonAGD84.CheckedChanged += new System.EventHandler(this.radioButtonDatum_CheckedChanged);
            // 
            // radioButtonGDA94
            // 
            resources.ApplyResources(this.radioButtonGDA94, "radioButtonGDA94");
            this._warningProvider.SetError(this.radioButtonGDA94, resources.GetString("radioButtonGDA94.Error"));
            this._errorProvider.SetError(this.radioButtonGDA94, resources.GetString("radioButtonGDA94.Error1"));
            this._warningProvider.SetIconAlignment(this.radioButtonGDA94, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("radioButtonGDA94.IconAlignment"))));
            this._errorProvider.SetIconAlignment(this.radioButtonGDA94, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("radioButtonGDA94.IconAlignment1"))));
            this._errorProvider.SetIconPadding(this.radioButtonGDA94, ((int)(resources.GetObject("radioButtonGDA94.IconPadding"))));
            this._warningProvider.SetIconPadding(this.radioButtonGDA94, ((int)(resources.GetObject("radioButtonGDA94.IconPadding1"))));
            this.radioButtonGDA94.Name = "radioButtonGDA94";
            this.radioButtonGDA94.TabStop = true;
            this._toolTip.SetToolTip(this.radioButtonGDA94, resources.GetString("radioButtonGDA94.ToolTip"));
            this.radioButtonGDA94.UseVisualStyleBackColor = true;
            this.radioButtonGDA94.CheckedChanged += new System.EventHandler(this.radioButtonDatum_CheckedChanged);
            // 
            // groupBox1
            // 
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.Controls.Add(this.radioButtonAGD66);
            this.groupBox1.Controls.Add(this.radioButtonGDA94);
            this.groupBox1.Controls.Add(this.radioButtonAGD84);
            this._warningProvider.SetError(this.groupBox1, resources.GetString("groupBox1.Error"));
            this._errorProvider.SetError(this.groupBox1, resources.GetString("groupBox1.Error1"));
            this._errorProvider.SetIconAlignment(this.groupBox1, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("groupBox1.IconAlignment"))));
            this._warningProvider.SetIconAlignment(this.groupBox1, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("groupBox1.IconAlignment1"))));
            this._warningProvider.SetIconPadding(this.groupBox1, ((int)(resources.GetObject("groupBox1.IconPadding"))));
            this._errorProvider.SetIconPadding(this.groupBox1, ((int)(resources.GetObject("groupBox1.IconPadding1"))));
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;
            this._toolTip.SetToolTip(this.groupBox1, resources.GetString("groupBox1.ToolTip"));
            // 
            // FormTenementApp
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.buttonConfigure);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.buttonOK);
            this.Controls.Add(this.panelStates);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.brandedTitleBar);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormTenementApp";
            this._toolTip.SetToolTip(this, resources.GetString("$this.ToolTip"));
            ((System.ComponentModel.ISupportInitialize)(this._errorProvider)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._warningProvider)).EndInit();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

    }
}
