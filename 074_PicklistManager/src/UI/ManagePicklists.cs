using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Windows.Forms;
using Galrono;
using Galrono.StylesLibrary.BaseLibrary;
using Galrono.StylesLibrary.Styles;
using Galrono.Windows.Forms;
using PicklistManager.Business;
using PicklistManager.Controllers;
using PicklistManager.Properties;

namespace PicklistManager.UI
{
    /// <summary>
    /// The picklist manager's window: the picklists on the left, the styles of the chosen one on
    /// the right. In the Manage mode picklists and styles are created, edited, reordered,
    /// imported and exported; in the Apply modes the chosen style is applied to the selection
    /// (with its description written to a column when one is chosen).
    /// </summary>
    public class ManagePicklists : UtilityForm
    {
        public delegate bool SavePicklistDelegate();
        public delegate bool DeletePicklistDelegate();
        public delegate bool NewLookupItemDelegate();
        internal delegate bool ReorderLookupItemDelegate(Object listSource, Object listItem, Enumerators.ListItemReorderType shuffle);
        public delegate bool ApplyLookupItemDelegate(Object pickList, Object listItem);
        public delegate bool ApplyLookupItemWithAttributeDelegate(Object pickList, Object listItem, string[] attributeArgs);
        public delegate bool EditLookupItemDelegate(Object listItem);
        public delegate bool DeleteLookupItemDelegate(Object listItem);

        public event SavePicklistDelegate SaveCurrentPicklist;
        public event DeletePicklistDelegate DeleteCurrentPicklist;
        public event NewLookupItemDelegate CreateNewPicklistItem;
        internal event ReorderLookupItemDelegate ReorderExistingPicklistItem;
        public event ApplyLookupItemDelegate ApplyPicklistItem;
        public event ApplyLookupItemWithAttributeDelegate ApplyPicklistItemWithAttribute;
        public event EditLookupItemDelegate EditExistingPicklistItem;
        public event DeleteLookupItemDelegate DeletePicklistItem;

        /// <summary>Brush pattern swatches keyed "MapInfoBushStyle{n}.png", recoloured per style.</summary>
        internal ImageList imageListFillStyles;
        /// <summary>The pen swatch, recoloured per style.</summary>
        internal ImageList imageListLineStyles;

        private Controllers.ManagePicklists _controller;
        private List<PicklistBaseStyle> _picklists = new List<PicklistBaseStyle>();
        private ListBox picklistList;
        private DataGridView styleGrid;
        private Label descriptionLabel, tableLabel, columnLabel;
        private ComboBox tableList, columnList;
        private ToolStrip manageStrip;
        private Button applyBtn, closeBtn;
        private bool _changingPicklist;

        /// <summary>
        /// The display mode must be set here, before Load, because Load, IsManage and LoadPicklists
        /// all read it.
        /// </summary>
        public ManagePicklists(string[] args)
        {
            InitializeComponent();
            _mapInfo = new MIConnection();
            ConnectMapInfo(true);
            _controller = new Controllers.ManagePicklists(this);
            _controller.SetDisplayMode(args);
        }

        private bool IsManage
        {
            get { return _controller.DisplayMode == Controllers.ManagePicklists.Display_mode.MANAGE; }
        }

        private void ManagePicklists_Load(object sender, EventArgs e)
        {
            switch (_controller.DisplayMode)
            {
                case Controllers.ManagePicklists.Display_mode.MANAGE: Text = Resources.formManagePicklistsTitle; break;
                case Controllers.ManagePicklists.Display_mode.APPLY_PICKLIST: Text = Resources.DialogTitleApplyPicklist; break;
                case Controllers.ManagePicklists.Display_mode.APPLY_OBJECT_STYLE: Text = Resources.DialogTitleApplyObjectStyle; break;
                default: Text = Resources.DialogTitleApplyStructuralSymbols; break;
            }
            manageStrip.Visible = IsManage;
            applyBtn.Visible = !IsManage;
            // Only the object style mode writes the style's description to a column.
            tableLabel.Visible = tableList.Visible = columnLabel.Visible = columnList.Visible =
                _controller.DisplayMode == Controllers.ManagePicklists.Display_mode.APPLY_OBJECT_STYLE;
            if (tableList.Visible)
                tableList.Items.AddRange(_controller.GetOpenTablesMappable().ToArray());
            // In a read-only folder only Export stays enabled; the tool is matched by its text, so
            // no other tool may share that text.
            if (IsManage && _controller.PicklistFolderReadOnly())
                foreach (ToolStripItem item in manageStrip.Items)
                    item.Enabled = item.Text == Resources.Export;
            LoadPicklists(null);
        }

        /// <summary>
        /// Lists the picklists the mode works with: structure symbol lists for that mode, the
        /// style lists for the other Apply modes, all of them for Manage.
        /// </summary>
        private void LoadPicklists(PicklistBaseStyle select)
        {
            _picklists = _controller.PopulatePicklists();
            bool structures = _controller.DisplayMode == Controllers.ManagePicklists.Display_mode.APPLY_STRUCTURE_SYMBOLS;
            picklistList.Items.Clear();
            foreach (PicklistBaseStyle picklist in _picklists)
            {
                // Manage mode lists every picklist; the structure symbol mode lists only structure
                // picklists, and the other Apply modes list only the rest.
                if (IsManage || (picklist is Galrono.StylesLibrary.Picklists.StructurePicklist) == structures)
                    picklistList.Items.Add(picklist);
            }
            // The grid is cleared here and filled again only when the selection change reaches
            // ShowStyles.
            styleGrid.DataSource = null;
            descriptionLabel.Text = picklistList.Items.Count == 0 ? Resources.noAvailablePicklists : "";
            // The list has just been reloaded, so the previous picklist is found again by Name
            // rather than by reference.
            if (select != null)
                picklistList.SelectedItem = _picklists.FirstOrDefault(p => p.Name == select.Name);
            else if (picklistList.Items.Count > 0)
                picklistList.SelectedIndex = 0;
        }

        private void picklistList_SelectedIndexChanged(object sender, EventArgs e)
        {
            PicklistBaseStyle picklist = picklistList.SelectedItem as PicklistBaseStyle;
            // _changingPicklist blocks this handler from re-entering while a cancelled change is
            // being reverted below.
            if (_changingPicklist || picklist == null || picklist == _controller.CurrentPicklist)
                return;
            // If the user cancels the save prompt, the selection goes back to the current
            // picklist.
            if (!AskToSave())
            {
                _changingPicklist = true;
                picklistList.SelectedItem = _controller.CurrentPicklist;
                _changingPicklist = false;
                return;
            }
            _controller.SetCurrentPicklist(picklist);
            ShowStyles();
        }

        /// <summary>
        /// Offers to save the current picklist's changes; false when the user cancels.
        /// </summary>
        private bool AskToSave()
        {
            // Apply modes never prompt, because styles cannot be changed there.
            if (!IsManage || !_controller.AnyChanges())
                return true;
            DialogResult answer = MessageBox.Show(this, Resources.picklistEditedPrompt, Resources.picklistEditedCaption, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
            // Yes saves only when a handler is attached; No discards the changes, and only Cancel
            // stops the action.
            if (answer == DialogResult.Yes && SaveCurrentPicklist != null)
                SaveCurrentPicklist();
            return answer != DialogResult.Cancel;
        }

        private void ShowStyles()
        {
            _controller.PopulateStylesData(styleGrid);
            descriptionLabel.Text = _controller.GetPicklistDescription();
            List<DataGridViewColumn> shown = new List<DataGridViewColumn>();
            foreach (DataGridViewColumn column in styleGrid.Columns)
            {
                // Bound columns are identified by their property name, and the unbound swatch
                // columns by their column Name.
                string name = column.DataPropertyName.Length > 0 ? column.DataPropertyName : column.Name;
                int position = -1;
                // The lookup can rewrite the header name and the position through ref; a column it
                // hides keeps position -1.
                column.Visible = _controller.LookupColumnVisible(_controller.CurrentPicklist, ref name, ref position);
                column.HeaderText = name;
                column.Tag = position;
                if (column.Visible)
                    shown.Add(column);
            }
            // Visible columns get display indexes 0..n-1 in position order, so positions 3, 1, 7
            // give indexes 1, 0, 2.
            int index = 0;
            foreach (DataGridViewColumn column in shown.OrderBy(c => (int)c.Tag).ToList())
                column.DisplayIndex = index++;
        }

        private StyleBase CurrentStyle
        {
            // This is null when the grid has no rows.
            get { return styleGrid.CurrentRow == null ? null : styleGrid.CurrentRow.DataBoundItem as StyleBase; }
        }

        /// <summary>
        /// Draws the unbound swatch columns from each row's style.
        /// </summary>
        private void styleGrid_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
        {
            DataGridViewColumn column = styleGrid.Columns[e.ColumnIndex];
            // Bound columns and the header row (RowIndex -1) are skipped; only the unbound swatch
            // columns are drawn here.
            if (column.DataPropertyName.Length > 0 || e.RowIndex < 0)
                return;
            object style = styleGrid.Rows[e.RowIndex].DataBoundItem;
            PointStyle point = style as PointStyle;
            StructureStyle structure = style as StructureStyle;
            PolygonStyle polygon = style as PolygonStyle;
            LineStyle line = style as LineStyle;
            try
            {
                switch (column.Name)
                {
                    case "colStyle":
                        if (point != null)
                            e.Value = _controller.GetPointStyleImage(point.PointStyleType, point.Colour, point.Shape, point.FontName, point.FontStyle, point.FileName);
                        else if (structure != null)
                            e.Value = _controller.GetPointStyleImage(structure.PointStyleType, structure.Colour, structure.Shape, structure.FontName, structure.FontStyle, null);
                        else if (polygon != null)
                            e.Value = _controller.GetBrushStyleImage(polygon.Pattern, polygon.ForeColour, polygon.BackColour);
                        else if (line != null)
                            e.Value = _controller.GetPenImage(line.Style, Color.FromArgb(255, Color.FromArgb(line.LineColour)), line.Width);
                        break;
                    case "colStylePen":
                        if (polygon != null)
                            e.Value = _controller.GetPenImage(polygon.BorderStyle, Color.FromArgb(255, Color.FromArgb(polygon.BorderColour)), polygon.BorderWidth);
                        break;
                    case "LColour":
                        // A style that matches none of these types gets colour 0, which draws a
                        // black swatch.
                        int colour = point != null ? point.Colour : structure != null ? structure.Colour : line != null ? line.LineColour : 0;
                        Bitmap swatch = new Bitmap(24, 12);
                        using (Graphics g = Graphics.FromImage(swatch))
                            g.Clear(Color.FromArgb(255, Color.FromArgb(colour)));
                        e.Value = swatch;
                        break;
                    case "font":
                        e.Value = _controller.getFont(style);
                        break;
                }
            }
            catch (Exception)
            {
                // Any drawing failure leaves the cell empty, because the image columns use a null
                // NullValue.
                e.Value = null;
            }
        }

        private void newPicklist_Click(object sender, EventArgs e)
        {
            if (!AskToSave())
                return;
            // A null return means no picklist was created, and the list is left as it is.
            PicklistBaseStyle picklist = _controller.CreateNewPicklist();
            if (picklist != null)
                LoadPicklists(picklist);
        }

        private void renamePicklist_Click(object sender, EventArgs e)
        {
            if (_controller.CurrentPicklist != null && _controller.RenameCurrentPicklist())
                LoadPicklists(_controller.CurrentPicklist);
        }

        private void deletePicklist_Click(object sender, EventArgs e)
        {
            if (_controller.CurrentPicklist == null || DeleteCurrentPicklist == null)
                return;
            // The list reloads only after the user confirms and the handler reports success; the
            // first picklist is then selected.
            if (MessageBox.Show(this, string.Format(Resources.deletePicklist, _controller.GetPicklistName()), Resources.deletePicklistCaptoin, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes
                && DeleteCurrentPicklist())
                LoadPicklists(null);
        }

        private void savePicklist_Click(object sender, EventArgs e)
        {
            if (_controller.CurrentPicklist != null && SaveCurrentPicklist != null)
                SaveCurrentPicklist();
        }

        private void importPicklist_Click(object sender, EventArgs e)
        {
            if (!AskToSave())
                return;
            using (frmImport import = new frmImport(_picklists))
            {
                if (import.ShowDialog(this) == DialogResult.OK)
                    LoadPicklists(_controller.CurrentPicklist);
            }
        }

        private void exportPicklist_Click(object sender, EventArgs e)
        {
            if (_controller.CurrentPicklist == null)
                return;
            using (frmExport export = new frmExport(_controller.CurrentPicklist.Styles, _controller.GetPicklistName()))
                export.ShowDialog(this);
        }

        private void newStyle_Click(object sender, EventArgs e)
        {
            if (_controller.CurrentPicklist != null && CreateNewPicklistItem != null && CreateNewPicklistItem())
                ShowStyles();
        }

        private void editStyle_Click(object sender, EventArgs e)
        {
            StyleBase style = CurrentStyle;
            if (style == null)
                return;
            // Structure picklists are edited in their own dialog, and other picklists through the
            // event.
            if (_controller.IsStructureSymbolPicklist())
            {
                EditStructuralStyleController editor = new EditStructuralStyleController(style);
                if (editor.DisplayEditor())
                    _controller.EditExistingStructuralPicklistItem(style, editor.Colour, editor.SymbolSize);
            }
            else if (EditExistingPicklistItem != null)
                EditExistingPicklistItem(style);
            // Refresh redraws the swatches, which are rebuilt from the edited style in
            // CellFormatting.
            styleGrid.Refresh();
        }

        private void renameStyle_Click(object sender, EventArgs e)
        {
            if (CurrentStyle == null)
                return;
            _controller.renameStyle(CurrentStyle);
            styleGrid.Refresh();
        }

        private void deleteStyle_Click(object sender, EventArgs e)
        {
            StyleBase style = CurrentStyle;
            if (style != null && DeletePicklistItem != null
                && MessageBox.Show(this, string.Format(Resources.DeleteStyle, style.Description), Resources.deleteStyleCaption, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                DeletePicklistItem(style);
        }

        private void moveStyle_Click(object sender, EventArgs e)
        {
            StyleBase style = CurrentStyle;
            if (style == null || ReorderExistingPicklistItem == null)
                return;
            // The direction comes from which button was clicked; any sender other than moveUpItem
            // moves the style down.
            ReorderExistingPicklistItem(_controller.CurrentPicklist.Styles, style,
                sender == moveUpItem ? Enumerators.ListItemReorderType.MoveUp : Enumerators.ListItemReorderType.MoveDown);
            // The moved style is selected again in its new row; the cell must be a visible one,
            // because DataGridView throws when CurrentCell is set to a hidden column.
            int row = _controller.CurrentPicklist.Styles.IndexOf(style);
            if (row >= 0)
                styleGrid.CurrentCell = styleGrid.Rows[row].Cells.Cast<DataGridViewCell>().First(c => c.Visible);
        }

        private void tableList_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The column list is cleared first so a column from the previous table cannot stay
            // selected.
            columnList.Items.Clear();
            List<string> columns = _controller.GetTableColumns((string)tableList.SelectedItem);
            if (columns != null)
                columnList.Items.AddRange(columns.ToArray());
        }

        private void applyBtn_Click(object sender, EventArgs e)
        {
            StyleBase style = CurrentStyle;
            if (style == null)
            {
                MessageBox.Show(this, Resources.NoStylesAppliedDialogText, Resources.NoStylesAppliedCaption, MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }
            // With a column chosen, the description is also written to that column; otherwise the
            // style is applied on its own.
            if (tableList.Visible && columnList.SelectedItem != null && ApplyPicklistItemWithAttribute != null)
                ApplyPicklistItemWithAttribute(_controller.CurrentPicklist, style, new string[] { (string)tableList.SelectedItem, (string)columnList.SelectedItem });
            else if (ApplyPicklistItem != null)
                ApplyPicklistItem(_controller.CurrentPicklist, style);
        }

        private void ManagePicklists_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Closing is cancelled when the user cancels the save prompt.
            e.Cancel = !AskToSave();
        }

        private ToolStripButton moveUpItem;

        /// <summary>
        /// The item is returned so moveUpItem can be kept for the direction check in
        /// moveStyle_Click.
        /// </summary>
        private ToolStripButton AddTool(string text, Image image, EventHandler click)
        {
            ToolStripButton item = new ToolStripButton(text, image, click);
            manageStrip.Items.Add(item);
            return item;
        }

        /// <summary>
        /// The swatch column names must match the case labels in styleGrid_CellFormatting. Hatch
        /// patterns cycle through the 53 HatchStyle values, so pattern 3 and pattern 56 both map to
        /// style 0. Double-clicking a row edits the style in Manage mode and applies it in the
        /// other modes.
        /// </summary>
        private void InitializeComponent()
        {
            imageListFillStyles = new ImageList();
            imageListFillStyles.ColorDepth = ColorDepth.Depth32Bit;
            imageListFillStyles.ImageSize = new Size(32, 16);
            // Pattern 1 is no fill, 2 solid; the others are drawn as hatches. Dark pixels take
            // the foreground colour and light ones the background.
            for (int pattern = 1; pattern <= 71; pattern++)
            {
                Bitmap swatch = new Bitmap(32, 16);
                using (Graphics g = Graphics.FromImage(swatch))
                {
                    if (pattern == 2)
                        g.Clear(Color.Black);
                    else if (pattern == 1)
                        g.Clear(Color.White);
                    else
                        using (HatchBrush brush = new HatchBrush((HatchStyle)((pattern - 3) % 53), Color.Black, Color.White))
                            g.FillRectangle(brush, 0, 0, 32, 16);
                }
                imageListFillStyles.Images.Add(string.Format("MapInfoBushStyle{0}.png", pattern), swatch);
            }
            imageListLineStyles = new ImageList();
            imageListLineStyles.ColorDepth = ColorDepth.Depth32Bit;
            imageListLineStyles.ImageSize = new Size(32, 16);
            Bitmap pen = new Bitmap(32, 16);
            using (Graphics g = Graphics.FromImage(pen))
                g.FillRectangle(Brushes.Black, 0, 7, 32, 2);
            imageListLineStyles.Images.Add(pen);

            manageStrip = new ToolStrip();
            AddTool(Resources.PicklistMenuCreateNewPicklist, null, newPicklist_Click);
            AddTool(Resources.PicklistMenuRename, null, renamePicklist_Click);
            AddTool(Resources.PicklistMenuDeletePicklist, null, deletePicklist_Click);
            AddTool(Resources.PicklistMenuSave, null, savePicklist_Click);
            AddTool(Resources.PicklistMenuImport, null, importPicklist_Click);
            AddTool(Resources.Export, null, exportPicklist_Click);
            manageStrip.Items.Add(new ToolStripSeparator());
            AddTool(Resources.styleCreateDefault, null, newStyle_Click);
            AddTool(Resources.styleEditDefault, null, editStyle_Click);
            AddTool(Resources.renameStyle, null, renameStyle_Click);
            AddTool(Resources.styleDeleteDefault, null, deleteStyle_Click);
            moveUpItem = AddTool(Resources.styleMoveUp, null, moveStyle_Click);
            AddTool(Resources.styleMoveDown, null, moveStyle_Click);

            picklistList = new ListBox();
            picklistList.SetBounds(12, 36, 180, 380);
            picklistList.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left;
            picklistList.SelectedIndexChanged += new EventHandler(picklistList_SelectedIndexChanged);
            descriptionLabel = new Label();
            descriptionLabel.SetBounds(200, 36, 688, 18);
            descriptionLabel.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            styleGrid = new DataGridView();
            styleGrid.SetBounds(200, 58, 688, 320);
            styleGrid.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            styleGrid.AllowUserToAddRows = false;
            styleGrid.AllowUserToDeleteRows = false;
            styleGrid.ReadOnly = true;
            styleGrid.RowHeadersVisible = false;
            styleGrid.MultiSelect = false;
            styleGrid.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            foreach (string name in new string[] { "colStyle", "colStylePen", "LColour" })
            {
                DataGridViewImageColumn column = new DataGridViewImageColumn();
                column.Name = name;
                column.DefaultCellStyle.NullValue = null;
                styleGrid.Columns.Add(column);
            }
            styleGrid.Columns.Add("font", "font");
            styleGrid.CellFormatting += new DataGridViewCellFormattingEventHandler(styleGrid_CellFormatting);
            styleGrid.CellDoubleClick += delegate { if (IsManage) editStyle_Click(null, EventArgs.Empty); else applyBtn_Click(null, EventArgs.Empty); };

            tableLabel = new Label(); tableLabel.Text = "Table:"; tableLabel.SetBounds(200, 389, 50, 18);
            tableList = new ComboBox(); tableList.SetBounds(252, 386, 150, 21);
            tableList.DropDownStyle = ComboBoxStyle.DropDownList;
            tableList.SelectedIndexChanged += new EventHandler(tableList_SelectedIndexChanged);
            columnLabel = new Label(); columnLabel.Text = "Column:"; columnLabel.SetBounds(410, 389, 56, 18);
            columnList = new ComboBox(); columnList.SetBounds(468, 386, 150, 21);
            columnList.DropDownStyle = ComboBoxStyle.DropDownList;
            foreach (Control control in new Control[] { tableLabel, tableList, columnLabel, columnList })
                control.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;

            applyBtn = new Button(); applyBtn.Text = Resources.ApplyButton; applyBtn.SetBounds(732, 416, 75, 24);
            applyBtn.Click += new EventHandler(applyBtn_Click);
            closeBtn = new Button(); closeBtn.Text = Resources.CloseButton; closeBtn.SetBounds(813, 416, 75, 24);
            closeBtn.Click += delegate { Close(); };
            applyBtn.Anchor = closeBtn.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            _toolTip.SetToolTip(applyBtn, Resources.ToolTipApply);

            ClientSize = new Size(900, 452);
            Controls.AddRange(new Control[] { picklistList, descriptionLabel, styleGrid, tableLabel, tableList, columnLabel, columnList, applyBtn, closeBtn, manageStrip });
            StartPosition = FormStartPosition.CenterScreen;
            Load += new EventHandler(ManagePicklists_Load);
            FormClosing += new FormClosingEventHandler(ManagePicklists_FormClosing);
        }
    }
}
