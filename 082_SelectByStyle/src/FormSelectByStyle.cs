/*
 * Lets the user take the style of one selected map object and then select every object in a chosen
 * table whose style matches the ticked attributes. The Get Style button runs
 * GetSelectedObjectStyle, which loads the first selected object into a named MapInfo variable,
 * stores its brush, pen, symbol, font and text size in fields, shows only the panels that apply
 * and switches the table list to the source table. OK validates the output name, then CreateSelect
 * narrows a working query once for each ticked attribute and copies the rows left into the output
 * table, after which the browser, zoom and new map options act on that table. Both steps share the
 * cached fields and the object variable, so a style has to be captured before OK can select
 * anything.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Galrono.Windows.Forms;
using Galrono;

namespace SelectByStyle
{
    public partial class FormSelectByStyle : UtilityForm
    {
        /// <summary>
        /// These numbers become the second argument of ObjectInfo in the generated queries. Line,
        /// Symbol and Text share the value 2, so casting any of them gives 2, and Region gives 3.
        /// </summary>
        private enum ObjectPart
        {
            Line = 2,
            Symbol = 2,
            Text = 2,
            Region = 3
        }

        /// <summary>
        /// Pen attribute numbers handed to styleattr. They are formatted into the query text as
        /// plain integers, so changing a value changes which attribute is compared.
        /// </summary>
        private enum LineStyle
        {
            Width = 1,
            Pattern = 2,
            Color = 4
        }

        /// <summary>
        /// Brush attribute numbers handed to styleattr in the default branch of CreateSelect,
        /// formatted as integers just like the pen values.
        /// </summary>
        private enum BrushStyle
        {
            Pattern = 1,
            Foreground = 2,
            Background = 3
        }

        /// <summary>
        /// Symbol attribute numbers. Symbols from MapInfo or TrueType fonts use Shape, Color, Size,
        /// Rotation, Font and Style, while bitmap symbols use File and Masked. No member has the
        /// value 7.
        /// </summary>
        private enum SymbolStyle
        {
            Shape = 1,
            Color = 2,
            Size = 3,
            Rotation = 4,
            Font = 5,
            Style = 6,
            File = 8,
            Masked = 9
        }

        /// <summary>
        /// Text attribute numbers used in the text branch. Text size is compared through TextSize
        /// with the map window id rather than through the Size member.
        /// </summary>
        private enum TextStyle
        {
            Font = 1,
            Style = 2,
            Size = 3,
            Foreground = 4,
            Background = 5
        }

        /// <summary>
        /// Name of the variable that LoadObject fills with the source object. It is formatted
        /// straight into query text and passed to the style calls, so it must stay a valid variable
        /// name in the MapInfo expression language.
        /// </summary>
        private string _objectHandle = "_CloneSource";
        /// <summary>
        /// Table that the search runs on. It changes only when the list picks a different name, and
        /// the validator compares the output name against it.
        /// </summary>
        private string _strTable;
        /// <summary>
        /// Type of the captured object, which picks the branch in CreateSelect. It keeps its
        /// default value until a style has been captured.
        /// </summary>
        private ObjectType _objectType;

        /// <summary>
        /// Style strings of the captured object. Each stays null until the first successful capture
        /// and becomes empty when the object lacks that kind of style; that is how panels get
        /// hidden and how OK tells that nothing was captured.
        /// </summary>
        private string _brush;
        private string _pen;
        private string _symbol;
        private string _font;
        /// <summary>
        /// Mapper window id of the source table. TextSize needs it both when the size is read and
        /// when it is compared in the query.
        /// </summary>
        private int _nWinID;
        /// <summary>
        /// Source text size rounded to whole points, or zero when the object has no font.
        /// </summary>
        private int _nTextSize;

        #region Constructors

        /// <summary>
        /// Builds the controls first and then opens the MapInfo connection that every handler uses.
        /// The connection has to exist before Activated fills the table list.
        /// </summary>
        public FormSelectByStyle()
        {
            InitializeComponent();
            this._mapInfo = new MIConnection();
            this.ConnectMapInfo(true);
        }

        #endregion

        #region Events

        /// <summary>
        /// MapInfo Pro Load
        /// </summary>
        private void FormSelectByStyle_Load(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// WinForm Activated
        /// </summary>
        private void FormSelectByStyle_Activated(object sender, EventArgs e)
        {
            // Refills the table list each time the form is activated, so tables opened or closed
            // while the form was in the background show up. The current table name is passed along
            // with the list.
            InterfaceHelpers.LoadVectorTablesIntoList(this._mapInfo, this.tableList, this.tableList.Items, false, false, this._strTable, true);
        }

        #region table controls

        /// <summary>
        /// Keeps _strTable in step with the list and proposes an output name built from it. For
        /// example, picking "Roads" sets the output box to "Roads_Selection" and sets the tooltip
        /// to that table's row count.
        /// </summary>
        private void tableList_SelectedIndexChanged(object sender, EventArgs e)
        {
            string newTable = this.tableList.Text;

            // Returning early when the same name is picked again leaves a typed output name alone
            // and skips the row count call.
            if (this._strTable == newTable)
            {
                return;
            }
            else
            {
                this._strTable = newTable;
            }

            this._toolTip.SetToolTip(this.tableList, string.Format(Properties.Resources.RecordCountTooltip_0, this._mapInfo.GetTableRowCount(newTable)));
            this.outputTableEdit.Text = string.Format("{0}_Selection", this._strTable);
        }

        private void helpBtn_Click(object sender, EventArgs e)
        {
            // Opens the help file at the connection's help path, on a fixed topic id.
            Help.ShowHelp(this, this._mapInfo.HelpPath(), HelpNavigator.TopicId, "601004");
        }

        private void cancelBtn_Click(object sender, EventArgs e)
        {
            // Closing without Disposing of the object leaves us the opportunity to run the application again.
            // Disposing of the object will require the entire application to be reloaded each time.
            this.Close();
        }

        #endregion

        #region Select By Style

        /// <summary>
        /// Gives the text for the object type label. Only rectangles and rounded rectangles get
        /// names with spaces; every other value, listed or not, shows its enum name.
        /// </summary>
        private string ObjectTypeToString(ObjectType type)
        {
            switch (type)
            {
                case ObjectType.Arc:
                case ObjectType.Collection:
                case ObjectType.Line:
                case ObjectType.Unknown:
                case ObjectType.Point:
                case ObjectType.Region:
                case ObjectType.PolyLine:
                case ObjectType.Text:
                    return type.ToString();
                case ObjectType.Rect:
                    return "Rectangle";
                case ObjectType.RoundRect:
                    return "Round Rectangle";
            }

            return type.ToString();
        }

        // Get the style stuff from the thing
        private string GetSelectedObjectStyle()
        {
            // Just select the first object
            // We really just need to use one just to get the bits we need
            int nCount = this._mapInfo.GetSelectionCount();

            // With no selection the user is told to pick a source object, and the empty return
            // stops buttonGetStyle from changing the list. With several objects selected, a
            // warning is shown and the first one is used.
            if (nCount < 1)
            {
                this.AlertUser(Properties.Resources.ErrorSelectStyleSource);

                return string.Empty;
            }

            if (nCount > 1)
            {
                this.AlertUser(Properties.Resources.WarningOnlyFirstUsed);
            }

            // The window id is read here, before the object is loaded, because both the TextSize
            // read below and the text size filter in CreateSelect need it.
            string baseTable = this._mapInfo.GetSelectionBaseTable();
            this._nWinID = this._mapInfo.GetTableMapperID(baseTable);
            string looseSelect = this._mapInfo.GetSelectionName();

            // LoadObject copies the selected object into the _objectHandle variable. If it fails,
            // the panels, the fields and _objectType keep whatever an earlier capture set, and the
            // base table is still returned.
            if (this._mapInfo.LoadObject(this._objectHandle, looseSelect))
            {
                this.labelOptionsHint.Visible = false;

                this._objectType = this._mapInfo.GetObjectType(this._objectHandle);

                this.panelType.Visible = true;
                this.panelType.Enabled = true;
                this.labelObjectType.Text = string.Format(Properties.Resources.InfoSelectedObject_0_1, ObjectTypeToString(this._objectType), baseTable);

                this._brush = this._mapInfo.GetObjectBrush(this._objectHandle);

                // A brush string that lacks the word "Brush" counts as no brush: the field is
                // emptied and the region panel is hidden. The pen, symbol and font checks below
                // follow the same pattern, each with its own keyword.
                if (this._brush.IndexOf("Brush") < 0)
                {
                    this._brush = string.Empty;
                }

                bool hasRegion = (this._brush.Length > 0);
                this.panelRegion.Visible = hasRegion;
                this.panelRegion.Enabled = hasRegion;
                if (hasRegion)
                {
                    this.SetBrushPreview(this._brush);
                }

                this._pen = this._mapInfo.GetObjectPen(this._objectHandle);

                if (this._pen.IndexOf("Pen") < 0)
                {
                    this._pen = string.Empty;
                }

                bool hasLine = (this._pen.Length > 0);
                this.panelLine.Visible = hasLine;
                this.panelLine.Enabled = hasLine;
                if (hasLine)
                {
                    this.SetPenPreview(this._pen);
                }

                this._symbol = this._mapInfo.GetObjectSymbol(this._objectHandle);

                if (this._symbol.IndexOf("Symbol") < 0)
                {
                    this._symbol = string.Empty;
                }

                bool hasSymbol = (this._symbol.Length > 0);
                this.panelSymbol.Visible = hasSymbol;
                this.panelSymbol.Enabled = hasSymbol;
                if (hasSymbol)
                {
                    this.SetSymbolPreview(this._symbol);
                }

                this._font = this._mapInfo.GetObjectFont(this._objectHandle, this._nWinID);

                if (this._font.IndexOf("Font") < 0)
                {
                    this._font = string.Empty;
                    this._nTextSize = 0;
                }
                else
                {
                    // Asks MapInfo for the point size in the source map window. For example, a
                    // reply of "9,6" becomes "9.6", parses as 9.6 and rounds to 10. Math.Round
                    // rounds halves to even, so 10.5 becomes 10.
                    string textSize = this._mapInfo.EvalRaw(string.Format("TextSize({0},{1})", this._nWinID, this._objectHandle));
                    // TextSize gives a float point size, so it is read as a number and rounded.
                    this._nTextSize = (int)Math.Round(double.Parse(textSize.Replace(',', '.'), System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture));
                }

                bool hasText = (this._font.Length > 0);
                this.panelText.Visible = hasText;
                this.panelText.Enabled = hasText;
                if (hasText)
                {
                    this.SetFontPreview(this._font);
                }
            }

            // The temporary selection table is closed whether or not the load worked. The loaded
            // object itself stays in its variable for CreateSelect.
            this._mapInfo.CloseTable(looseSelect);

            return baseTable;
        }

        /// <summary>
        /// Splits the font string into its parts and shows them. The size shown comes from
        /// _nTextSize, not from the font parts, so that field has to be set first, as
        /// GetSelectedObjectStyle does.
        /// </summary>
        private void SetFontPreview(string font)
        {
            string name;
            int style;
            int size;
            int fg;
            int bg;
            this._mapInfo.GetFontParts(font, out name, out style, out size, out fg, out bg);

            this.labelTextType.Text = name;
            this.labelTextStyle.Text = style.ToString();
            // hard to get font size from stringfont!
            this.labelTextSize.Text = string.Format("{0} pt", this._nTextSize);
            // Color.FromArgb(int) reads the integer as 0xAARRGGBB, so a color with no alpha byte
            // would come out fully transparent. Forcing alpha to 255 makes it visible; for
            // example, 16711680 (0xFF0000) becomes opaque red.
            this.labelTextForeground.BackColor = Color.FromArgb(255, Color.FromArgb(fg));
            this.labelTextBackground.BackColor = Color.FromArgb(255, Color.FromArgb(bg));
        }

        /// <summary>
        /// Shows the file name for bitmap symbols and the shape number for MapInfo and TrueType
        /// symbols. Any other symbol type leaves the label as the last capture set it.
        /// </summary>
        private void SetSymbolPreview(string symbol)
        {
            switch (this._mapInfo.GetSymbolType(symbol))
            {
                case SymbolType.Bitmap:
                    this.labelSymbolChar.Text = this._mapInfo.GetSymbolFile(symbol).ToString();
                    break;
                case SymbolType.MapInfo:
                case SymbolType.TrueType:
                    this.labelSymbolChar.Text = this._mapInfo.GetSymbolShape(symbol).ToString();
                    break;
            }

            this.labelSymbolSize.Text = this._mapInfo.GetSymbolSize(symbol).ToString();
            this.labelSymbolColor.BackColor = Color.FromArgb(255, Color.FromArgb(this._mapInfo.GetSymbolColor(symbol)));

            // The style and rotation checkboxes are enabled and ticked only for TrueType symbols.
            // Each capture therefore resets them and replaces whatever the user had chosen before.
            bool hasTrueType = this._mapInfo.GetSymbolTrueType(symbol);

            this.checkBoxSymbolStyle.Enabled = hasTrueType;
            this.checkBoxSymbolStyle.Checked = hasTrueType;
            this.checkBoxSymbolRotation.Enabled = hasTrueType;
            this.checkBoxSymbolRotation.Checked = hasTrueType;

            this.labelSymbolFont.Text = this._mapInfo.GetSymbolFont(symbol);
            this.labelSymbolStyle.Text = this._mapInfo.GetSymbolStyle(symbol).ToString();
            this.labelSymbolRotation.Text = this._mapInfo.GetSymbolRotation(symbol).ToString();

        }

        /// <summary>
        /// Shows the pen color as a swatch and the pattern and width as numbers, using the same
        /// opaque color conversion as the font preview.
        /// </summary>
        private void SetPenPreview(string pen)
        {
            this.labelLineColor.BackColor = Color.FromArgb(255, Color.FromArgb(this._mapInfo.GetPenColor(pen)));
            this.labelLinePattern.Text = this._mapInfo.GetPenPattern(pen).ToString();
            this.labelLineWidth.Text = this._mapInfo.GetPenWidth(pen).ToString();
        }

        /// <summary>
        /// Shows the brush foreground and background as swatches and the pattern as a number.
        /// </summary>
        private void SetBrushPreview(string brush)
        {
            this.labelRegionForeground.BackColor = Color.FromArgb(255, Color.FromArgb(this._mapInfo.GetBrushForeground(brush)));
            this.labelRegionBackground.BackColor = Color.FromArgb(255, Color.FromArgb(this._mapInfo.GetBrushBackground(brush)));
            this.labelRegionPattern.Text = this._mapInfo.GetBrushPattern(brush).ToString();
        }

        /// <summary>
        /// Captures the style. When a base table comes back and is in the list, selecting it
        /// updates _strTable and the proposed output name through SelectedIndexChanged.
        /// </summary>
        private void buttonGetStyle_Click(object sender, EventArgs e)
        {
            string layerName = this.GetSelectedObjectStyle();

            if (layerName.Length > 0)
            {
                this.tableList.SelectedItem = layerName;
            }
        }

        /// <summary>
        /// Ticking the box enables the output name. When it is unticked, OK writes into the
        /// Selection table, and the validator stops rejecting the name "selection".
        /// </summary>
        private void checkBoxName_CheckedChanged(object sender, EventArgs e)
        {
            this.outputTableEdit.Enabled = this.checkBoxName.Checked;
        }

        #endregion

        /// <summary>
        /// Validates the output name and runs the style query. The browser, zoom and new map
        /// options are applied only when at least one row matched.
        /// </summary>
        private void buttonOK_Click(object sender, EventArgs e)
        {
            Boolean success = false;
            string outputTable = "Selection";
         
            // ValidateChildren runs outputTableEdit_Validating; a rejected name stops here with
            // its error icon showing.
            if (!this.ValidateChildren())
            {
                return;
            }

            // The fields stay null only until a capture loads an object, so this check catches OK
            // pressed before Get Style has worked. After that they are strings, possibly empty.
            if (this._brush == null && this._pen == null && this._symbol == null && this._font == null)
            {
                this.AlertUser(Properties.Resources.ErrorSelectStyleSource);
                return;
            }

            if (this.checkBoxName.Checked)
            {
                outputTable = this.outputTableEdit.Text;
            }

            // For example, with the name box unticked the result goes into "Selection"; ticked
            // with "Roads_Selection", it goes into that table.
            success = CreateSelect(this._mapInfo, this._strTable, outputTable);

            if (success)
            {
                // NOW, finalize stuff
                Int32 nResultCount = this._mapInfo.GetTableRowCount(outputTable);

                if (nResultCount > 0)
                {
                    if (this.checkBoxBrowse.Checked)
                    {
                        this._mapInfo.NewBrowser(outputTable);
                    }

                    // The layer zoom menu command runs only when the result table can be shown on
                    // a map.
                    if (this.checkBoxZoomMap.Checked && this._mapInfo.GetTableMappable(outputTable))
                    {
                        this._mapInfo.RunMenuCommand(MenuCommand.ZoomLayer);
                    }

                    if (this.checkBoxCreateMap.Checked)
                    {
                        // The new map window is zoomed to the output layer only when it actually
                        // opened.
                        if (this._mapInfo.NewMapper(outputTable))
                        {
                            this._mapInfo.SetMapperZoomEntireLayer(0, outputTable);
                        }
                    }
                }
                else
                {
                    // An empty result shows an alert and skips the browser, zoom and map options.
                    this.AlertUser(Properties.Resources.ErrorNoObjectsSelected);
                    return;
                }
            }
            else
            {
                // Reached when CreateSelect returns false, which reflects its final Select.
                this.AlertUser(Properties.Resources.ErrorCouldNotSelect);
            }
        }

        /// <summary>
        /// Builds the result by filtering one working query again and again. Each ticked attribute
        /// reads _tSelect and writes back into _tSelect, so the conditions combine as AND. For
        /// example, a line with colour, pattern and width all ticked passes through three more
        /// queries, each keeping only rows equal to the source value for that attribute.
        /// </summary>
        private bool CreateSelect(Galrono.MIConnection mapInfo, string table, string selectionName)
        {
            bool success = false;
            string command;
            string tableQuery = "_tSelect";

            // I'm using a query on the table because the selection always ends up in Selection which may be open elsewhere :(
            command = string.Format("SELECT * FROM {0} WHERE str$(obj) = str$({1})", table, this._objectHandle);
            // The first query keeps rows whose object converts through str$ to the same text as
            // the captured object. The success value it returns is replaced by that of the final
            // Select.
            success = mapInfo.CreateTableQuery(command, tableQuery);

            string face;
            int style;
            int size;
            int fg;
            int bg;

            // Lines, polylines and arcs compare pen only; points compare symbol attributes; text
            // compares font parts and size. Every other type, regions included, falls to default,
            // which compares brush and then pen. The position of default among the cases does not
            // affect matching.
            switch(this._objectType)
            {
                case ObjectType.PolyLine:
                case ObjectType.Arc:
                case ObjectType.Line:

                    if (this.checkBoxLineColor.Checked)
                    {
                        // Each value is formatted as a number; for example, a pen color of 255
                        // gives "styleattr(ObjectInfo(obj, 2), 4) = 255" in the WHERE clause.
                        mapInfo.CreateTableQuery(string.Format("SELECT * FROM {0} WHERE styleattr(ObjectInfo(obj, {1}), {2}) = {3}", 
                            tableQuery, 
                            (int)ObjectPart.Line, 
                            (int)LineStyle.Color, 
                            this._mapInfo.GetPenColor(this._pen)), 
                           tableQuery
                        );
                    }

                    if (this.checkBoxLinePattern.Checked)
                    {
                        mapInfo.CreateTableQuery(string.Format("SELECT * FROM {0} WHERE styleattr(ObjectInfo(obj, {1}), {2}) = {3}", 
                            tableQuery, 
                            (int)ObjectPart.Line, 
                            (int)LineStyle.Pattern, 
                            this._mapInfo.GetPenPattern(this._pen)),
                            tableQuery
                        );
                    }

                    if (this.checkBoxLineWidth.Checked)
                    {
                        mapInfo.CreateTableQuery(string.Format("SELECT * FROM {0} WHERE styleattr(ObjectInfo(obj, {1}), {2}) = {3}", 
                            tableQuery, 
                            (int)ObjectPart.Line, 
                            (int)LineStyle.Width, 
                            this._mapInfo.GetPenWidth(this._pen)), 
                            tableQuery
                        );
                    }

                    break;

                // Rectangles, rounded rectangles, collections and unknown types land here as well
                // as regions. Up to six filters apply, since both the brush and the line
                // checkboxes are read.
                default:
                    // REGIONS
                    if (this.checkBoxRegionForeground.Checked)
                    {
                        mapInfo.CreateTableQuery(string.Format("SELECT * FROM {0} WHERE styleattr(ObjectInfo(obj, {1}), {2}) = {3}", 
                            tableQuery, 
                            (int)ObjectPart.Region, 
                            (int)BrushStyle.Foreground, 
                            this._mapInfo.GetBrushForeground(this._brush)),
                            tableQuery
                        );
                    }

                    if (this.checkBoxRegionBackground.Checked)
                    {
                        mapInfo.CreateTableQuery(string.Format("SELECT * FROM {0} WHERE styleattr(ObjectInfo(obj, {1}), {2}) = {3}", 
                            tableQuery, 
                            (int)ObjectPart.Region, 
                            (int)BrushStyle.Background, 
                            this._mapInfo.GetBrushBackground(this._brush)),
                            tableQuery
                        );
                    }

                    if (this.checkBoxRegionPattern.Checked)
                    {
                        mapInfo.CreateTableQuery(string.Format("SELECT * FROM {0} WHERE styleattr(ObjectInfo(obj, {1}), {2}) = {3}", 
                            tableQuery, 
                            (int)ObjectPart.Region, 
                            (int)BrushStyle.Pattern, 
                            this._mapInfo.GetBrushPattern(this._brush)),
                            tableQuery
                        );
                    }

                    if (this.checkBoxLineColor.Checked)
                    {
                        mapInfo.CreateTableQuery(string.Format("SELECT * FROM {0} WHERE styleattr(ObjectInfo(obj, {1}), {2}) = {3}", 
                            tableQuery, 
                            (int)ObjectPart.Line, 
                            (int)LineStyle.Color, 
                            this._mapInfo.GetPenColor(this._pen)),
                            tableQuery
                        );
                    }

                    if (this.checkBoxLinePattern.Checked)
                    {
                        mapInfo.CreateTableQuery(string.Format("SELECT * FROM {0} WHERE styleattr(ObjectInfo(obj, {1}), {2}) = {3}", 
                            tableQuery, 
                            (int)ObjectPart.Line, 
                            (int)LineStyle.Pattern, 
                            this._mapInfo.GetPenPattern(this._pen)),
                            tableQuery
                        );
                    }

                    if (this.checkBoxLineWidth.Checked)
                    {
                        mapInfo.CreateTableQuery(string.Format("SELECT * FROM {0} WHERE styleattr(ObjectInfo(obj, {1}), {2}) = {3}", 
                            tableQuery, 
                            (int)ObjectPart.Line, 
                            (int)LineStyle.Width, 
                            this._mapInfo.GetPenWidth(this._pen)),
                            tableQuery
                        );
                    }

                    break;

                // Color and size filters apply to every point. Which of the other filters apply
                // depends on the symbol type.
                case ObjectType.Point:

                    if (this.checkBoxSymbolForeground.Checked)
                    {
                        mapInfo.CreateTableQuery(string.Format("SELECT * FROM {0} WHERE styleattr(ObjectInfo(obj, {1}), {2}) = {3}", 
                            tableQuery, 
                            (int)ObjectPart.Symbol, 
                            (int)SymbolStyle.Color, 
                            this._mapInfo.GetSymbolColor(this._symbol)),
                            tableQuery
                        );
                    }

                    if (this.checkBoxSymbolSize.Checked)
                    {
                        mapInfo.CreateTableQuery(string.Format("SELECT * FROM {0} WHERE styleattr(ObjectInfo(obj, {1}), {2}) = {3}", 
                            tableQuery, 
                            (int)ObjectPart.Symbol, 
                            (int)SymbolStyle.Size, 
                            this._mapInfo.GetSymbolSize(this._symbol)), 
                            tableQuery
                        );
                    }

                    // A symbol type not listed below adds no filter beyond color and size.
                    switch(mapInfo.GetSymbolType(this._symbol))
                    {
                        case SymbolType.MapInfo:

                            if (this.checkBoxSymbolChar.Checked)
                            {
                                mapInfo.CreateTableQuery(string.Format("SELECT * FROM {0} WHERE styleattr(ObjectInfo(obj, {1}), {2}) = {3}",
                                    tableQuery, 
                                    (int)ObjectPart.Symbol, 
                                    (int)SymbolStyle.Shape, 
                                    this._mapInfo.GetSymbolShape(this._symbol)),
                                    tableQuery
                                );
                            }

                            break;
                        case SymbolType.TrueType:

                            if (this.checkBoxSymbolChar.Checked)
                            {
                                mapInfo.CreateTableQuery(string.Format("SELECT * FROM {0} WHERE styleattr(ObjectInfo(obj, {1}), {2}) = {3}",
                                    tableQuery, 
                                    (int)ObjectPart.Symbol, 
                                    (int)SymbolStyle.Shape, 
                                    this._mapInfo.GetSymbolShape(this._symbol)),
                                    tableQuery
                                );
                            }

                            // Rotation, font and style can only be ticked here for TrueType
                            // symbols, because SetSymbolPreview enables those checkboxes only in
                            // that case.
                            if (this.checkBoxSymbolRotation.Checked)
                            {
                                mapInfo.CreateTableQuery(string.Format("SELECT * FROM {0} WHERE styleattr(ObjectInfo(obj, {1}), {2}) = {3}",
                                    tableQuery,
                                    (int)ObjectPart.Symbol, 
                                    (int)SymbolStyle.Rotation, 
                                    this._mapInfo.GetSymbolRotation(this._symbol)),
                                    tableQuery
                                );
                            }

                            if (this.checkBoxSymbolFont.Checked)
                            {
                                // The font name is a string; GetSymbolFont returns it with its
                                // quotes, unlike the numeric attributes.
                                mapInfo.CreateTableQuery(string.Format("SELECT * FROM {0} WHERE styleattr(ObjectInfo(obj, {1}), {2}) = {3}",
                                    tableQuery, 
                                    (int)ObjectPart.Symbol, 
                                    (int)SymbolStyle.Font, 
                                    this._mapInfo.GetSymbolFont(this._symbol)),
                                    tableQuery
                                );
                            }

                            if (this.checkBoxSymbolStyle.Checked)
                            {
                                mapInfo.CreateTableQuery(string.Format("SELECT * FROM {0} WHERE styleattr(ObjectInfo(obj, {1}), {2}) = {3}",
                                    tableQuery, 
                                    (int)ObjectPart.Symbol, 
                                    (int)SymbolStyle.Style, 
                                    this._mapInfo.GetSymbolStyle(this._symbol)),
                                    tableQuery
                                );
                            }

                            break;

                        case SymbolType.Bitmap:

                            if (this.checkBoxSymbolChar.Checked)
                            {
                                // The bitmap file is compared through str$, and GetSymbolFile's
                                // value is inserted as it is, so the condition only parses if that
                                // value arrives already quoted.
                                mapInfo.CreateTableQuery(string.Format("SELECT * FROM {0} WHERE str$(styleattr(ObjectInfo(obj, {1}), {2})) = {3}",
                                    tableQuery, 
                                    (int)ObjectPart.Symbol, 
                                    (int)SymbolStyle.File, 
                                    this._mapInfo.GetSymbolFile(this._symbol)),
                                    tableQuery
                                );
                            }

                            // For bitmaps, the Masked attribute is compared with the value from
                            // GetSymbolStyle.
                            if (this.checkBoxSymbolStyle.Checked)
                            {
                                mapInfo.CreateTableQuery(string.Format("SELECT * FROM {0} WHERE styleattr(ObjectInfo(obj, {1}), {2}) = {3}",
                                    tableQuery, 
                                    (int)ObjectPart.Symbol, 
                                    (int)SymbolStyle.Masked, 
                                    this._mapInfo.GetSymbolStyle(this._symbol)),
                                    tableQuery
                                );
                            }

                            break;
                    }

                    break;

                case ObjectType.Text:

                    // TEXT
                    this._mapInfo.GetFontParts(this._font, out face, out style, out size, out fg, out bg);

                    // it would be lovely if style attr worked, but it returns a pointer, so taking the str$ conversion is what gets a standard string to search
                    face = face.Trim(new char[] { '"', ' '});

                    // The face is stripped of quotes and spaces, then wrapped in one pair of
                    // quotes. For example, "\"Arial\"" becomes Arial, and the condition reads
                    // Str$(styleattr(ObjectInfo(obj, 2), 1)) = "Arial".
                    if (this.checkBoxTextFont.Checked)
                    {
                        mapInfo.CreateTableQuery(string.Format("SELECT * FROM {0} WHERE Str$(styleattr(ObjectInfo(obj, {1}), {2})) = \"{3}\"", 
                            tableQuery, 
                            (int)ObjectPart.Text, 
                            (int)TextStyle.Font, 
                            face),
                            tableQuery
                        );
                    }

                    if (this.checkBoxTextStyle.Checked)
                    {
                        mapInfo.CreateTableQuery(string.Format("SELECT * FROM {0} WHERE styleattr(ObjectInfo(obj, {1}), {2}) = {3}",
                            tableQuery, 
                            (int)ObjectPart.Text, 
                            (int)TextStyle.Style, 
                            style),
                            tableQuery
                        );
                    }

                    if (this.checkBoxTextForeground.Checked)
                    {
                        mapInfo.CreateTableQuery(string.Format("SELECT * FROM {0} WHERE styleattr(ObjectInfo(obj, {1}), {2}) = {3}",
                            tableQuery, 
                            (int)ObjectPart.Text, 
                            (int)TextStyle.Foreground, 
                            fg),
                            tableQuery
                        );
                    }

                    if (this.checkBoxTextBackground.Checked)
                    {
                        mapInfo.CreateTableQuery(string.Format("SELECT * FROM {0} WHERE styleattr(ObjectInfo(obj, {1}), {2}) = {3}",
                            tableQuery, 
                            (int)ObjectPart.Text, 
                            (int)TextStyle.Background, 
                            bg),
                            tableQuery
                        );
                    }

                    // Size is compared through TextSize in the source window id, against the whole
                    // number rounded at capture time.
                    if (this.checkBoxTextSize.Checked)
                    {
                        mapInfo.CreateTableQuery(string.Format("SELECT * FROM {0} WHERE TextSize({1}, obj) = {2}",
                            tableQuery, 
                            this._nWinID, 
                            this._nTextSize),
                            tableQuery
                        );
                    }

                    break;
            }

            // Copies the narrowed rows into the output name. Only the result of this step is
            // returned.
            command = string.Format("SELECT * FROM {0} INTO {1}", tableQuery, selectionName);
            success = mapInfo.Select(command);

            // The working query is closed so that the next run can build _tSelect again.
            _mapInfo.CloseTable(tableQuery);

            return success;
        }

        /// <summary>
        /// Rejects output names that clash with the input table or with Selection, and replaces a
        /// name MapInfo changed with its valid form. e.Cancel keeps focus checks and
        /// ValidateChildren failing until the name is fixed.
        /// </summary>
        private void outputTableEdit_Validating(object sender, CancelEventArgs e)
        {
            // Quotes become underscores before MapInfo is asked for a table name. If the returned
            // name differs from the text, the text was not a usable name as typed.
            string tableName = this._mapInfo.TableNameFromFilename(this.outputTableEdit.Text.Replace('"', '_'));

            if (tableName == this.outputTableEdit.Text)
            {
                // An unchanged name equal to the input table is refused, so the search never
                // writes into the table it reads.
                if (tableName == this._strTable)
                {
                    this._errorProvider.SetError(this.outputTableEdit, Properties.Resources.ErrorSameInputOutputTable);
                    e.Cancel = true;
                    return;
                }
            }

            // "selection" in any letter case is refused only while the box is enabled, because
            // with it disabled OK writes to Selection anyway. An empty name is refused either way.
            if ((this.outputTableEdit.Enabled && tableName.ToLower() == "selection")
                ||
                (tableName.Length < 1))
            {
                this._errorProvider.SetError(this.outputTableEdit, Properties.Resources.ErrorBadOutputTable);
                e.Cancel = true;
                return;
            }

            // A name MapInfo had to change replaces the typed text with a warning, unless the
            // changed name equals the input table, which is an error instead.
            if ((this.outputTableEdit.Enabled) && (tableName != this.outputTableEdit.Text))
            {
                if (tableName != this._strTable)
                {
                    this.outputTableEdit.Text = tableName;
                    this.AlertUser(Properties.Resources.WarningTableNameMadeValid);

                }
                else
                {
                    this._errorProvider.SetError(this.outputTableEdit, Properties.Resources.ErrorWillHaveSameInputOutputTable);
                    e.Cancel = true;
                    return;
                }
            }

            // Reaching this line clears any error icon left from an earlier attempt.
            this._errorProvider.SetError(this.outputTableEdit, string.Empty);
        }

        #endregion
    }
}
