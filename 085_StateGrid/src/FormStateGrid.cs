/*
 * Lets the user pick an Australian state by clicking a drawn map, confirm or change its datum, and
 * name a region and a folder, then has the StateGridWorker.mbx helper draw grid tables into the
 * front map window. Clicks and mouse moves on panelStates are hit-tested against fixed pixel
 * polygons; a clicked state loads its default datum from settings, and TAS or VIC also asks for a
 * UTM zone. buttonOK_Click validates the input, checks the front window, creates the sub-block
 * table where the state needs one and sends INIT to the helper; DrawGrid then creates the block
 * and grid tables and sends DRAWGRIDALL on a background worker. The string fields carry the
 * selection between handlers. When the worker's reply is "1", the helper is told to quit and the
 * dialog closes.
 */
using Galrono;
using Galrono.Windows.Forms;
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;

namespace StateGrid
{
    public partial class FormStateGrid : UtilityForm
    {
        /// <summary>
        /// _mapInfo is created here, before ConnectMapInfo runs, and it is the connection nearly
        /// every handler below uses for tables, windows and the helper program.
        /// </summary>
        public FormStateGrid()
        {
            InitializeComponent();

            _mapInfo = new MIConnection();
            this.ConnectMapInfo(true);
        }

        /// <summary>
        /// State code set by the last map click ("WA", "SA", "NT", "TAS", "VIC", "NSW" or "QLD"),
        /// or empty when the click hit no shape; buttonOK_Click will not go on while it is empty.
        /// </summary>
        private string _strSelectedState = "";
        /// <summary>
        /// Datum to use, first the clicked state's default from settings; buttonOK_Click replaces
        /// it with _strSelectedDatum when that is set. GetCoordSysClause reads it and INIT sends it
        /// to the helper.
        /// </summary>
        private string _strDatum = "";
        /// <summary>
        /// Datum the user checked that differs from the state's default; empty means keep
        /// _strDatum. Every map click clears it.
        /// </summary>
        private string _strSelectedDatum = "";
        /// <summary>
        /// Zone returned by FormUTMZone, asked only for TAS and VIC. It keeps its last value when
        /// another state is clicked and is still sent in INIT, but GetCoordSysClause reads it only
        /// for VIC and TAS.
        /// </summary>
        string _strUTMZone = "";

        // WA Shape on the map
        int[] wa = new int[] { 74, 108,
                               74, 24,
                               65, 19,
                               44, 36,
                               30, 49,
                               7, 62,
                               3, 79,
                               13, 103,
                               12, 119,
                               27, 126,
                               46, 124 };

        // SA Shape on the map
        int[] sa = new int[] { 127, 140,
                               127, 81,
                               74, 81,
                               74, 108,
                               87, 110,
                               99, 117,
                               103, 125,
                               117, 128 };

        // NT Shape on the map
        int[] nt = new int[] { 113, 33,
                               113, 80,
                               74, 80,
                               74, 25,
                               76, 25,
                               77, 18,
                               83, 10,
                               89, 5,
                               108, 10,
                               104, 25 };

        // TAS Shape on the map
        int[] tas = new int[] { 143, 153,
                                150, 156,
                                156, 150,
                                159, 152,
                                159, 162,
                                153, 169,
                                145, 163 };
                                            
        // VIC Shape on the map
        int[] vic = new int[] { 120, 143,
                                119, 121,
                                126, 124,
                                135, 121,
                                151, 128,
                                155, 126,
                                159, 129,
                                157, 140,
                                143, 146,
                                130, 147 };
        
        // NSW Shape on the map
        int[] nsw = new int[] { 159, 129,
                                169, 105,
                                171, 93,
                                170, 85,
                                162, 87,
                                157, 85,
                                148, 84,
                                143, 87,
                                118, 87,
                                119, 121,
                                126, 123,
                                136, 121 };

        // QLD Shape on the map
        int[] qld = new int[] { 106, 75,
                                106, 32,
                                112, 36,
                                120, 1,
                                133, 21,
                                139, 41,
                                152, 51,
                                169, 72,
                                171, 85,
                                164, 87,
                                149, 84,
                                143, 86,
                                118, 87,
                                118, 76 };
        /// <summary>
        /// Id of the front window read in buttonOK_Click; -1 until then. The zoom queries and the
        /// zoom change use it.
        /// </summary>
        private int _WinID = -1;

        //为了方便传参数用了线程 （线程通信机制）
        private class threadParameters
        {
            /// <summary>
            /// Command sent to the helper by the worker, for example
            /// "DRAWGRIDALL;Perth_Block;Perth_Grid".
            /// </summary>
            public string par;
            /// <summary>
            /// DoWork reaches the connection only through this field, since it reads nothing but
            /// its argument.
            /// </summary>
            public MIConnection _mapInfo;
        }

        /// <summary>
        /// Closes without setting DialogResult; the map, the helper and any tables are left as they
        /// are.
        /// </summary>
        private void buttonCancel_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Tests the shapes in the order WA, SA, NT, TAS, VIC, NSW, QLD and takes the first that
        /// contains the point. Where shapes touch, such as WA and SA along x = 74 between y = 81
        /// and 108, the earlier test takes the point. The matching highlighted image replaces the
        /// map and the state's default datum comes from settings; a click outside every shape
        /// restores the plain map and clears both fields.
        /// </summary>
        private void panelStates_MouseClick(object sender, MouseEventArgs e)
        {
            if (Inside(e.X, e.Y, wa))
            {
                panelStates.BackgroundImage = global::StateGrid.Properties.Resources.map_wa;
                _strSelectedState = "WA";
                _strDatum = Properties.Settings.Default.WA_DATUM;
            }
            else
                if (Inside(e.X, e.Y, sa))
                {
                    panelStates.BackgroundImage = global::StateGrid.Properties.Resources.map_sa;
                    _strSelectedState = "SA";
                    _strDatum = Properties.Settings.Default.SA_DATUM;
                }
                else
                    if (Inside(e.X, e.Y, nt))
                    {
                        panelStates.BackgroundImage = global::StateGrid.Properties.Resources.map_nt;
                        _strSelectedState = "NT";
                        _strDatum = Properties.Settings.Default.NT_DATUM;
                    }
                    else
                        if (Inside(e.X, e.Y, tas))
                        {
                            panelStates.BackgroundImage = global::StateGrid.Properties.Resources.map_tas;
                            _strSelectedState = "TAS";
                            _strDatum = Properties.Settings.Default.TAS_DATUM;
                        }
                        else
                            if (Inside(e.X, e.Y, vic))
                            {
                                panelStates.BackgroundImage = global::StateGrid.Properties.Resources.map_vic;
                                _strSelectedState = "VIC";
                                _strDatum = Properties.Settings.Default.VIC_DATUM;
                            }
                            else
                                if (Inside(e.X, e.Y, nsw))
                                {
                                    panelStates.BackgroundImage = global::StateGrid.Properties.Resources.map_nsw;
                                    _strSelectedState = "NSW";
                                    _strDatum = Properties.Settings.Default.NSW_DATUM;
                                }
                                else
                                    if (Inside(e.X, e.Y, qld))
                                    {
                                        panelStates.BackgroundImage = global::StateGrid.Properties.Resources.map_qld;
                                        _strSelectedState = "QLD";
                                        _strDatum = Properties.Settings.Default.QLD_DATUM;
                                    }
                                    else
                                    {
                                        panelStates.BackgroundImage = global::StateGrid.Properties.Resources.map;
                                        _strSelectedState = "";
                                        _strDatum = "";
                                    }

            // Cleared because a new state brings a new default. Checking a radio button below
            // raises radioButtonDatum_CheckedChanged, which compares against the new _strDatum and
            // so leaves this empty when the default is checked.
            _strSelectedDatum = "";
            // An empty datum, or a setting that matches none of the three names, leaves the radio
            // buttons as they were.
            if (_strDatum != "")
            {
                if (_strDatum == "GDA94")
                {
                    radioButtonGDA94.Checked = true;
                }
                else
                    if (_strDatum == "AGD66")
                    {
                        radioButtonAGD66.Checked = true;
                    }
                    else
                        if (_strDatum == "AGD84")
                        {
                            radioButtonAGD84.Checked = true;
                        }
            }

            // TAS and VIC need a zone. Cancelling the zone dialog cancels and closes this whole
            // form, not just the state choice.
            if (_strSelectedState == "TAS" || _strSelectedState == "VIC")
            {
                FormUTMZone formUTMZone = new FormUTMZone();
                if (formUTMZone.ShowDialog() == DialogResult.OK)
                {
                    _strUTMZone = formUTMZone.UTMZone;
                }
                else
                {
                    this.DialogResult = DialogResult.Cancel;
                    this.Close();
                }

            }

            // Settings are disabled for TAS, VIC and SA, the same three states that get no
            // sub-block table in buttonOK_Click and no block labels in AddBlockTableToFrontMapper.
            // They are enabled for every other result, including a click on no state.
            if (_strSelectedState == "TAS" || _strSelectedState == "VIC" || _strSelectedState == "SA")
            {
                this.buttonSetting.Enabled = false;
            }
            else
            {
                this.buttonSetting.Enabled = true;
            }
        }

        /// <summary>
        /// The shape arrays hold panel pixel coordinates laid out as x, y pairs. A new Polygon is
        /// built on every call, so each mouse move builds up to seven.
        /// </summary>
        private bool Inside(int x, int y, int[] poly)
        {
            Polygon p = new Polygon(poly);
            System.Drawing.Point point = new System.Drawing.Point(x, y);
            return p.Contains(point);
        }

        /// <summary>
        /// Uses the same test order as panelStates_MouseClick, so the tooltip names the state a
        /// click at that point would select; "Map" is shown outside every shape.
        /// </summary>
        private void panelStates_MouseMove(object sender, MouseEventArgs e)
        {
            System.Drawing.Point pt = new System.Drawing.Point(e.X, e.Y);
            if (Inside(pt.X, pt.Y, wa))
            {
                _toolTip.SetToolTip(panelStates, "WA");
            }
            else
                if (Inside(pt.X, pt.Y, sa))
                {
                    _toolTip.SetToolTip(panelStates, "SA");
                }
                else
                    if (Inside(pt.X, pt.Y, nt))
                    {
                        _toolTip.SetToolTip(panelStates, "NT");
                    }
                    else
                        if (Inside(pt.X, pt.Y, tas))
                        {
                            _toolTip.SetToolTip(panelStates, "TAS");
                        }
                        else
                            if (Inside(pt.X, pt.Y, vic))
                            {
                                _toolTip.SetToolTip(panelStates, "VIC");
                            }
                            else
                                if (Inside(pt.X, pt.Y, nsw))
                                {
                                    _toolTip.SetToolTip(panelStates, "NSW");
                                }
                                else
                                    if (Inside(pt.X, pt.Y, qld))
                                    {
                                        _toolTip.SetToolTip(panelStates, "QLD");
                                    }
                                    else
                                    {
                                        _toolTip.SetToolTip(panelStates, "Map");
                                    }
        }

        /// <summary>
        /// Unchecking the previous button also raises this event, with Checked false, so only the
        /// newly checked button acts. Its Tag holds "AGD66", "AGD84" or "GDA94", the same strings
        /// the settings defaults are compared with. While no state is selected, _strDatum is empty
        /// and the choice is ignored.
        /// </summary>
        private void radioButtonDatum_CheckedChanged(object sender, EventArgs e)
        {
            RadioButton radioButton = sender as RadioButton;
            if (radioButton != null && radioButton.Checked)
            {
                string str = radioButton.Tag as string;

                if (_strDatum != "")
                {
                    // Cleared first so that checking the default again drops an earlier override.
                    _strSelectedDatum = "";
                    if (_strDatum != str)
                    {
                        //让用户知道他们更改了一些特定设置。
                        AlertUser(StateGrid.Properties.Resources.InvalidateDatum, MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Exclamation);
                        // Example: NSW defaults to GDA94 and the user checks AGD66; the warning is
                        // shown, this becomes "AGD66", and buttonOK_Click copies it into _strDatum
                        // before any table is built.
                        _strSelectedDatum = str;
                    }
                }
            }
        }

        /// <summary>
        /// Each check alerts and returns early, so nothing is created until the state, folder,
        /// region name, front map window and shown state all pass. Only after that are tables
        /// created, INIT sent and drawing started.
        /// </summary>
        private void buttonOK_Click(object sender, EventArgs e)
        {
            if (_strSelectedState == "")
            {
                this.AlertUser(StateGrid.Properties.Resources.SelectAState);
                return;
            }

            string appDir = textBoxFolder.Text;
            if (appDir == "")
            {
                UtilityForm.AlertUser(this, StateGrid.Properties.Resources.SelectAppDir);
                return;
            }
            // The folder must already exist; it is not created here.
            if (Directory.Exists(appDir) == false)
            {
                UtilityForm.AlertUser(this, StateGrid.Properties.Resources.InvalidAppDir);
                textBoxFolder.Focus();
                return;
            }
            string appRegion = textBoxName.Text;
            if (appRegion == "")
            {
                UtilityForm.AlertUser(this, StateGrid.Properties.Resources.InputNewRegion);
                textBoxName.Focus();
                return;
            }
            // Matches the MaxLength of 24 set on textBoxName.
            if (appRegion.Length > 24)
            {
                UtilityForm.AlertUser(this, StateGrid.Properties.Resources.TooLongRegionName);
                textBoxName.Focus();
                return;
            }

            // The name is converted by TableNameFromFilename and written back, so the box shows
            // the name actually used for the files and tables.
            appRegion = this._mapInfo.TableNameFromFilename(appRegion);

            textBoxName.Text = appRegion;

            // A trailing backslash is added so names join directly below, for example "C:\Maps"
            // becomes "C:\Maps\" and the block file "C:\Maps\Perth_Block.tab". The folder is
            // stored in the registry in this form.
            if (appDir.EndsWith("\\") == false && appDir.EndsWith("/") == false)
            {
                appDir += "\\";
            }
            // Any one of the three files existing triggers the overwrite question. On Yes, all
            // three are closed in the host before tables of the same names are created again.
            if (File.Exists(appDir + appRegion + "_Block.tab") ||
                File.Exists(appDir + appRegion + "_SubBlock.tab") ||
                File.Exists(appDir + appRegion + "_Grid.tab"))
            {
                if (UtilityForm.AlertUser(this, string.Format(StateGrid.Properties.Resources.RegionAlreadyExists_0, appRegion),
                    MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
                {
                    textBoxName.Focus();
                    return;
                }

                _mapInfo.CloseTabFile(appDir + appRegion + "_Block.tab");
                _mapInfo.CloseTabFile(appDir + appRegion + "_SubBlock.tab");
                _mapInfo.CloseTabFile(appDir + appRegion + "_Grid.tab");
            }

            // Set to true here and passed unchanged to DoInitialization and DrawGrid, so INIT
            // sends "True".
            bool bNewRegion = true;

            string[] arrayMapper = this._mapInfo.GetMapperArray();
            if (arrayMapper.GetLength(0) < 0)
            {
                this.AlertUser(StateGrid.Properties.Resources.OpenMapperToContinue);
                return;
            }
            // The grid goes into the front window, which must be a map window. The add-layer
            // methods read the front window again later rather than using this id.
            _WinID = this._mapInfo.GetFrontWindowID();
            if (this._mapInfo.GetWindowType(_WinID) != WindowType.Mapper)
            {
                this.AlertUser(StateGrid.Properties.Resources.OpenMapperToContinue);
                return;
            }
            // IsShowState also starts the helper if it is not running, so the helper is up before
            // INIT.
            if (!IsShowState()) //先检查创建区域时的状态是否已经显示
            {
                this.AlertUser(string.Format(StateGrid.Properties.Resources.MapperNeedShowState_1, _strSelectedState));
                return;
            }
            // Applies the user's datum override only now, after all checks pass, so a cancelled
            // attempt leaves the state default in place.
            if (_strSelectedDatum != "")
            {
                _strDatum = _strSelectedDatum;
            }
            // Zoom is read in km by saving the window's units, switching to km, reading and then
            // restoring. At 100 km or more the user is warned: Yes sets the zoom to 80 km, No
            // keeps the current zoom, and Cancel stops.
            string units = this._mapInfo.GetMapperDistanceUnits(_WinID);
            this._mapInfo.SetDistanceUnits("km");
            double zoom = this._mapInfo.GetMapperZoom(_WinID);
            this._mapInfo.SetDistanceUnits(units);
            if (zoom >= 100)
            {
                DialogResult dlgResult = this.AlertUser(StateGrid.Properties.Resources.DrawGridWillBeSlow, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Warning);
                if (dlgResult == DialogResult.Cancel)
                {
                    return;
                }
                if (dlgResult == DialogResult.Yes)
                {
                    this._mapInfo.SetMapperZoom(_WinID, 80, "km");
                }
            }

            // Remembered for FormStateGrid_Load. It is saved before any table is created, so it is
            // kept even if creation fails below.
            Application.UserAppDataRegistry.SetValue("RegionDir", appDir);

            // Stays empty for SA, VIC and TAS, and INIT then carries an empty table field.
            string tableName = "";
            //VIC,TAS,SA时不需要创建这个表
            if (_strSelectedState != "SA" && _strSelectedState != "VIC" && _strSelectedState != "TAS")
            {
                tableName = CreateSubBlockTable(appDir, appRegion, bNewRegion);

                if (tableName == "")
                {
                    this.AlertUser(StateGrid.Properties.Resources.ErrorCreateTableFailed);
                    return;
                }
            }
            //初始化
            if (DoInitialization(tableName, bNewRegion))
            {
                // Runs only after INIT succeeds, because INIT carries the datum, zone, state and
                // sub-block table, while DRAWGRIDALL sends only the block and grid table names.
                DrawGrid(appDir, appRegion, bNewRegion);
            }
            else
            {
                this.AlertUser(StateGrid.Properties.Resources.InitFailed);
            }
        }

        /// <summary>
        /// Sends QUIT only when the helper is running; it is called only after a successful draw.
        /// </summary>
        private void QuitMBX()
        {
            if (_mapInfo.IsMBXRunning("StateGridWorker.mbx"))
            {
                _mapInfo.DoMBXCommand("StateGridWorker.mbx", "QUIT;");
            }
        }

        /// <summary>
        /// Returns true only when the helper is running, or starts from the program directory, and
        /// answers exactly "TRUE" to a query such as "ISSHOWSTATE;NSW". A failed start shows an
        /// alert; a running helper that answers anything else returns false with no alert here.
        /// </summary>
        private bool IsShowState()
        {
            bool bStart = true;

            //启动网格绘制程序
            if (!_mapInfo.IsMBXRunning("StateGridWorker.mbx"))//如果绘制程序没有启动就启动网格绘制程序
            {
                bStart = _mapInfo.RunApplication(Path.Combine(this._mapInfo.GetDiscoverProgramDirectory(), "StateGridWorker.mbx"));
            }

            if (bStart)
            {
                string str = _mapInfo.DoMBXQuery("StateGridWorker.mbx", "ISSHOWSTATE;" + _strSelectedState);

                if (str == "TRUE")
                {
                    return true;
                }
            }
            else//网格绘制辅助程序未运行
            {
                this.AlertUser(StateGrid.Properties.Resources.ErrorStateGridHelperNotRunning);
            }

            return false;
        }

        /// <summary>
        /// Creates &lt;region&gt;_SubBlock.tab with character columns SubBlock (5), MapSheet (32)
        /// and Block (4), then makes it mappable with the state's coordinate clause. It returns the
        /// table name read back from the path, or "" after an alert on either failure. The
        /// separator handling repeats buttonOK_Click's, so appDir works with or without a trailing
        /// separator.
        /// </summary>
        private string CreateSubBlockTable(string appDir, string appRegion, bool bNewRegion)
        {
            string tableName = "";
            string path;
            if (appDir.EndsWith("\\") == false && appDir.EndsWith("/") == false)
            {
                path = appDir + "\\" + appRegion + "_SubBlock.tab";
            }
            else
            {
                path = appDir + appRegion + "_SubBlock.tab";
            }

            string[] fieldNames = { "SubBlock", "MapSheet", "Block" };
            ColumnType[] columnTypes = { ColumnType.Char, ColumnType.Char, ColumnType.Char };
            string[] columnWidths = { "5", "32", "4" };

            if (this._mapInfo.CreateTable(appRegion + "_SubBlock", path, fieldNames, columnTypes, columnWidths))
            {
                // The name used from here on is read back from the path rather than assumed to
                // equal the requested name.
                tableName = this._mapInfo.GetTablePathTableName(path);

                // If the map step fails the new table is closed before "" is returned.
                // GetCoordSysClause throws for an unknown datum.
                if (!(this._mapInfo.CreateTableMap(tableName, GetCoordSysClause())))
                {
                    this._mapInfo.CloseTable(tableName);
                    this.AlertUser(StateGrid.Properties.Resources.CannotCreateMapFormAppTable);
                    return "";
                }
            }
            else
            {
                this.AlertUser(StateGrid.Properties.Resources.CannotCreateAppTable);
                return "";
            }

            return tableName;
        }

        //初始化应用程序的一些数据(初始化状态和基准)
        private bool DoInitialization(string tablename, bool bNewRegion)
        {
            // Starts the helper if needed, then sends
            // "INIT;datum;zone;table;state;True|False;labelVisibility;". Example for NSW on GDA94
            // with no zone: "INIT;GDA94;;Sydney_SubBlock;NSW;True;On;". It returns true only when
            // DoMBXCommand reports success.
            bool bStart = true;

            //启动网格绘制程序
            if (!_mapInfo.IsMBXRunning("StateGridWorker.mbx"))
            {
                bStart = _mapInfo.RunApplication(Path.Combine(this._mapInfo.GetDiscoverProgramDirectory(), "StateGridWorker.mbx"));
            }

            if (bStart)
            {
                string newRegion;
                if (bNewRegion)
                {
                    newRegion = "True";
                }
                else
                {
                    newRegion = "False";
                }

                // Read from the user registry with "On" as the default when the value is absent;
                // the as-cast yields null if a non-string value is stored.
                string strSubBlockLabelVisibility = Application.UserAppDataRegistry.GetValue("SubBlockLabel", "On") as string;

                if (this._mapInfo.DoMBXCommand("StateGridWorker.mbx", "INIT;" +
                    _strDatum + ";" + _strUTMZone + ";" + tablename + ";" +
                    _strSelectedState + ";" + newRegion + ";" + strSubBlockLabelVisibility + ";"))
                {
                    return true;
                }
            }
            else//网格绘制辅助程序未运行
            {
                this.AlertUser(StateGrid.Properties.Resources.ErrorStateGridHelperNotRunning);
            }
            return false;
        }

        /// <summary>
        /// Maps the datum name to a number for the clause. Any datum other than the three names,
        /// including an empty one, throws a plain Exception.
        /// </summary>
        private string GetCoordSysClause()
        {
            string strDatum;
            string strUnits;
            if (_strDatum == "GDA94")
            {
                strDatum = "116";
            }
            else
                if (_strDatum == "AGD66")
                {
                    strDatum = "12";
                }
                else
                    if (_strDatum == "AGD84")
                    {
                        strDatum = "13";
                    }
                    else
                    {
                        throw new Exception();
                    }

            // VIC and TAS get a Projection 8 clause in metres whose fourth field depends on the
            // zone: "55" selects "147" and any other zone "141". Example: VIC, AGD66, zone "55"
            // gives Coordsys Earth Projection 8, 12, "m", 147, 0, 0.9996, 500000, 10000000. Every
            // other state gets Projection 1 with only the datum, such as "Coordsys Earth
            // Projection 1, 116" for GDA94.
            if (_strSelectedState == "VIC" || _strSelectedState == "TAS")
            {
                if (_strUTMZone == "55")
                {
                    strUnits = "147";
                }
                else
                {
                    strUnits = "141";
                }
                return string.Format("Coordsys Earth Projection 8, {0}, \"m\", {1}, 0, 0.9996, 500000, 10000000", strDatum, strUnits);
            }
            else
            {
                return string.Format("Coordsys Earth Projection 1, {0}", strDatum);
            }

        }

        /// <summary>
        /// Creates the block table with character columns Block (4) and MapSheet (32), then makes
        /// it mappable. On success tableName is replaced, through ref, with the name read back from
        /// the path, which DrawGrid then uses for the layer and the helper command. It returns
        /// false if either step fails; no alert is shown here.
        /// </summary>
        private bool CreateAndOpenBlockTable(ref string tableName, string tablePathname)
        {
            //创建分区表
            string[] fieldNames = { "Block", "MapSheet" };
            ColumnType[] columnTypes = { ColumnType.Char, ColumnType.Char };
            string[] columnWidths = { "4", "32" };

            bool bOK = this._mapInfo.CreateTable(tableName, tablePathname, fieldNames, columnTypes, columnWidths);
            if (bOK)
            {
                tableName = this._mapInfo.GetTablePathTableName(tablePathname);
                bOK = this._mapInfo.CreateTableMap(tableName, GetCoordSysClause());
            }
            return bOK;
        }

        /// <summary>
        /// Same pattern as CreateAndOpenBlockTable with a single RecType (32) column; gridTableName
        /// is updated through ref in the same way.
        /// </summary>
        private bool CreateAndOpenGridTable(ref string tableName, string tablePathname)
        {
            string[] fieldNames = { "RecType" };
            ColumnType[] columnTypes = { ColumnType.Char };
            string[] columnWidths = { "32" };

            bool bOK = this._mapInfo.CreateTable(tableName, tablePathname, fieldNames, columnTypes, columnWidths);
            if (bOK)
            {
                tableName = this._mapInfo.GetTablePathTableName(tablePathname);
                bOK = this._mapInfo.CreateTableMap(tableName, GetCoordSysClause());
            }
            return bOK;
        }

        /// <summary>
        /// Re-reads the front window; if it is not a map window, nothing is done and false is
        /// returned. The layer is added only if absent and is then set non-editable, and the result
        /// is that of the last call. For states other than SA, VIC and TAS, the Block column is
        /// labelled with visibility from the "BlockLabel" registry value, default "On", and
        /// FastEdit is turned on with Undo off.
        /// </summary>
        private bool AddBlockTableToFrontMapper(string tableName)
        {
            bool bOK = false;
            int frontWinId = this._mapInfo.GetFrontWindowID();
            if (this._mapInfo.GetWindowType(frontWinId) == WindowType.Mapper)
            {
                if (!this._mapInfo.IsTableInWindowID(tableName, frontWinId))
                {
                    bOK = this._mapInfo.AddLayerToMapper(tableName, frontWinId);
                }
                bOK = this._mapInfo.SetMapperLayerEditable(frontWinId, tableName, false);

                if (_strSelectedState != "SA" && _strSelectedState != "VIC" && _strSelectedState != "TAS")
                {
                    string strBlockLabelVisibility = Application.UserAppDataRegistry.GetValue("BlockLabel", "On") as string;

                    string strCommand = string.Format("Set Map Layer \"{0}\" Label Line None Position Center Font (\"Arial\",0,24,16711680) Pen (1,2,0) With {1} Parallel Off Auto On Overlap On Duplicates Off Offset 2 Visibility {2}",
                                 tableName, "Block", strBlockLabelVisibility);
                    this._mapInfo.DoRaw(strCommand);

                    this._mapInfo.DoRaw(string.Format("Set Table {0} FastEdit On Undo Off", tableName));
                }
            }
            return bOK;
        }

        /// <summary>
        /// Like AddBlockTableToFrontMapper without labels, except that FastEdit and Undo are set
        /// only when the layer is newly added.
        /// </summary>
        private bool AddGridTableToFrontMapper(string tableName)
        {
            bool bOK = false;
            int frontWinId = this._mapInfo.GetFrontWindowID();
            if (this._mapInfo.GetWindowType(frontWinId) == WindowType.Mapper)
            {
                if (!this._mapInfo.IsTableInWindowID(tableName, frontWinId))
                {
                    bOK = this._mapInfo.AddLayerToMapper(tableName, frontWinId);
                    this._mapInfo.DoRaw(string.Format("Set Table {0} FastEdit On Undo Off", tableName));
                }
                bOK = this._mapInfo.SetMapperLayerEditable(frontWinId, tableName, false);
            }
            return bOK;
        }

        //按照用户给定的区域名称创建状态的网格
        private bool DrawGrid(string appDir, string appRegion, bool bNewRegion)
        {
            // Creates and adds the block table, then the grid table, then starts the helper if
            // needed and sends DRAWGRIDALL on the background worker. It returns false only when a
            // table cannot be created; the rest of the work finishes later in the worker's
            // completion handler.
            string blockTablePathName;
            if (appDir.EndsWith("\\") == false && appDir.EndsWith("/") == false)
            {
                blockTablePathName = appDir + "\\" + appRegion + "_Block.tab";
            }
            else
            {
                blockTablePathName = appDir + appRegion + "_Block.tab";
            }

            string tableName = appRegion + "_Block";

            if (CreateAndOpenBlockTable(ref tableName, blockTablePathName))
            {
                AddBlockTableToFrontMapper(tableName);

                string tablePathName;
                if (appDir.EndsWith("\\") == false && appDir.EndsWith("/") == false)
                {
                    tablePathName = appDir + "\\" + appRegion + "_Grid.tab";
                }
                else
                {
                    tablePathName = appDir + appRegion + "_Grid.tab";
                }

                string gridTableName = appRegion + "_Grid";

                if (CreateAndOpenGridTable(ref gridTableName, tablePathName))
                {
                    AddGridTableToFrontMapper(gridTableName);

                    bool bStart = true;

                    //启动网格绘制程序
                    if (!_mapInfo.IsMBXRunning("StateGridWorker.mbx"))
                    {
                        bStart = _mapInfo.RunApplication(Path.Combine(this._mapInfo.GetDiscoverProgramDirectory(), "StateGridWorker.mbx"));
                    }

                    if (bStart)
                    {
                        //用户界面
                        buttonOK.Enabled = false;
                        // With OK also disabled, neither button can be used while the worker runs;
                        // backgroundWorker_RunWorkerCompletedAction restores these controls, the
                        // progress display and the Settings button.
                        buttonCancel.Enabled = false;
                        this.progressBar1.Visible = true;
                        this.labelProgressMsg.Visible = true;
                        this.buttonSetting.Visible = false;
                        threadParameters paras = new threadParameters();
                        // Uses the names read back by CreateAndOpenBlockTable and
                        // CreateAndOpenGridTable, not the requested names.
                        paras.par = "DRAWGRIDALL;" + tableName + ";" + gridTableName;
                        paras._mapInfo = this._mapInfo;
                        this.backgroundWorker1.RunWorkerAsync(paras);
                    }
                    else//网格绘制辅助程序未运行
                    {
                        UtilityForm.AlertUser(this, StateGrid.Properties.Resources.ErrorStateGridHelperNotRunning);
                    }
                }
                else
                {
                    UtilityForm.AlertUser(this, StateGrid.Properties.Resources.ErrorCreateTableFailed);
                    return false;
                }
            }
            else
            {
                UtilityForm.AlertUser(this, StateGrid.Properties.Resources.ErrorCreateTableFailed);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Opens the help file at the path the connection reports, at a fixed topic id.
        /// </summary>
        private void brandedTitleBar_HelpClick(object sender, EventArgs e)
        {
            // Show a context sensitive help topic
            Help.ShowHelp(this, this._mapInfo.HelpPath(), HelpNavigator.TopicId, "601055");
        }

        //打开选择保存目录的窗口（FolderBrowserDialog）
        private void buttonBrowser_Click(object sender, EventArgs e)
        {
            // The dialog starts in the folder already typed; only OK copies the chosen folder
            // back.
            folderBrowserDialog1.ShowNewFolderButton = true;
            folderBrowserDialog1.Description = StateGrid.Properties.Resources.ApplicationDirectory;
            folderBrowserDialog1.SelectedPath = textBoxFolder.Text;

            DialogResult dlgResult = folderBrowserDialog1.ShowDialog();
            if (dlgResult == DialogResult.OK)
            {
                textBoxFolder.Text = folderBrowserDialog1.SelectedPath;
            }
        }

        /// <summary>
        /// Shown modally and disposed once it closes. The button is disabled while SA, VIC or TAS
        /// is selected.
        /// </summary>
        private void buttonSetting_Click(object sender, EventArgs e)
        {
            FormSettings setting = new FormSettings();
            setting.ShowDialog();
            setting.Dispose();
        }

        /// <summary>
        /// Restores the folder saved by buttonOK_Click, or an empty string the first time.
        /// </summary>
        private void FormStateGrid_Load(object sender, EventArgs e)
        {
            //获取存储的区域目录。
            textBoxFolder.Text = Application.UserAppDataRegistry.GetValue("RegionDir", "") as string;
        }

        /// <summary>
        /// Runs on a worker thread and blocks until the helper replies. Only the reply "1" counts
        /// as success; any other reply gives false. An exception thrown here is caught by
        /// BackgroundWorker and shows up as e.Error.
        /// </summary>
        private void backgroundWorker1_DoWork(object sender, DoWorkEventArgs e)
        {
            threadParameters paras = e.Argument as threadParameters;
            string str = paras._mapInfo.DoMBXQuery("StateGridWorker.mbx", paras.par);
            if (str == "1")
            {
                e.Result = true;
            }
            else
            {
                e.Result = false;
            }
        }

        /// <summary>
        /// If this runs off the UI thread, it re-posts itself with BeginInvoke, so the controls are
        /// always touched on the thread that owns them.
        /// </summary>
        private void backgroundWorker1_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if (this.InvokeRequired)
            {
                //调用自身的这个方法，访问到非线程的内存时也是报错，所以把耗时操作放到子线程里处理，完成之后要把结果返回回来，然后再操作UI控件。
                Action<RunWorkerCompletedEventArgs> action = (ex) =>
                {
                    backgroundWorker_RunWorkerCompletedAction(ex);
                };
                this.BeginInvoke(action, e);
                return;
            }
            backgroundWorker_RunWorkerCompletedAction(e);
        }

        /// <summary>
        /// The controls changed in DrawGrid are restored first. An error is shown and the dialog
        /// stays open; a true result quits the helper and closes the dialog; a false result leaves
        /// the dialog open with no message.
        /// </summary>
        private void backgroundWorker_RunWorkerCompletedAction(RunWorkerCompletedEventArgs e)
        {
            this.buttonOK.Enabled = true;
            this.buttonCancel.Enabled = true;
            this.progressBar1.Visible = false;
            this.labelProgressMsg.Visible = false;
            this.buttonSetting.Visible = true;

            if (e.Error != null)
            {
                this.AlertUser(e.Error.Message);
            }
            else
            {
                // e.Result is a bool here because DoWork sets it on every path that does not
                // throw.
                bool result = (bool)e.Result;
                if (result)
                {
                    //退出辅助程序
                    QuitMBX();

                    //绘制网格完成，关闭当前窗口。
                    this.Close();
                }
            }
        }
    }
}
