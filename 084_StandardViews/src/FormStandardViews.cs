/*
 * Keeps a list of saved map views in a text file under the host's config directory. The user can
 * add, delete, reorder and reapply these views on the front mapper window. On load the file is
 * parsed into _views, which a BindingSource shows in the grid. Each edit changes _views and then
 * calls FillViewsList so the grid shows the change, and a selected row's index is used directly as
 * an index into _views. Adding reads the current view from the host through _mapInfo, and
 * restoring writes it back. On closing, the whole list is written back to the file unless reading
 * it failed.
 */
#region Using directives

using System;
using System.Collections.Generic;
using System.Globalization;
using System.Data;
using System.IO;
using System.Windows.Forms;
using Galrono;
using Galrono.IO;
using Galrono.IO.Csv;
using Galrono.Windows.Forms;

#endregion

namespace StandardViews
{
    public class FormStandardViews : UtilityForm
    {
        /// <summary>
        /// Full path of the view file. The constructor builds it from the host's config directory;
        /// it is read on load and overwritten on close.
        /// </summary>
        private string _viewFile;
        /// <summary>
        /// Set by LoadViews only when opening or reading the file throws. It stops FormClosing from
        /// overwriting the file with a partial list. Rows that merely fail to parse are skipped and
        /// do not set it.
        /// </summary>
        private bool _loadFailed;
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Button cancelBtn;
        private Galrono.Windows.Forms.BrandedTitleBar brandedTitleBar;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.Button buttonRestore;
        private System.Windows.Forms.Button buttonDelete;
        private System.Windows.Forms.Button buttonAdd;
        private System.Windows.Forms.Button buttonViewAndWin;
        private System.Windows.Forms.DataGridView dataGridView;
        private System.Windows.Forms.DataGridViewTextBoxColumn ColumnName;
        private System.Windows.Forms.DataGridViewTextBoxColumn ColumnDistance;
        private System.Windows.Forms.Button buttonMoveDown;
        private System.Windows.Forms.Button buttonMoveUp;

        /// <summary>
        /// One saved view: the map center (X, Y), the window size (SizeX, SizeY) and the zoom. Each
        /// value is read from the host after the coordinate system is set to Earth and distance
        /// units to km, and is given back under the same settings.
        /// </summary>
        private class ViewInfo
        {
            #region Public Fields

            /// <summary>
            /// X, Y, SizeX and SizeY must stay fields, because AddView passes them as out arguments
            /// and C# does not allow properties there.
            /// </summary>
            public double X;

            public double Y;

            public double SizeX;

            public double SizeY;

            #endregion

            #region Private Fields

            private string _description;

            private double _zoomKm;

            #endregion

            #region Public Properties

            public string Description
            {
                get { return _description; }
                set { _description = value; }
            }

            public double ZoomKm
            {
                get { return _zoomKm; }
                set { _zoomKm = value; }
            }

            /// <summary>
            /// Text shown in the grid's second column, which binds to this property by name. It is
            /// formatted from a resource string with the current culture.
            /// </summary>
            public string ZoomToString
            {
                get { return String.Format (Properties.Resources.LabelZoomString_0, _zoomKm); }
            }

            #endregion

            #region Overrides

            /// <summary>
            /// Shows the description with the raw zoom, for example "Harbour (12.5)"; the number is
            /// formatted with the current culture.
            /// </summary>
            public override string ToString ()
            {
                return String.Format ("{0} ({1})", Description, ZoomKm);
            }

            #endregion


        }
        /// <summary>
        /// Backing list for the grid and the file. Its order is both the grid's row order and the
        /// file's line order, which is why a selected row's Index can be used straight as an index
        /// into it.
        /// </summary>
        private List<ViewInfo> _views = new List<ViewInfo> ();
        /// <summary>
        /// A plain List raises no change events, so this binding source does not notice edits to
        /// _views on its own. FillViewsList must reset it after every change.
        /// </summary>
        private BindingSource _viewsBS = new BindingSource ();
        /// <summary>
        /// The host connection has to exist and be connected before the view file path is built,
        /// because the path comes from the host's config directory.
        /// </summary>
        public FormStandardViews()
        {
            InitializeComponent ();
            _mapInfo = new Galrono.MIConnection ();
            ConnectMapInfo (true);
            _viewFile = Path.Combine (_mapInfo.GetDiscoverConfigDirectory (), "nviews.txt");
        }

        #region Evens
        /// <summary>
        /// AutoGenerateColumns is turned off before DataSource is set. Otherwise the grid would add
        /// a column for every public property of ViewInfo next to the two designer columns, which
        /// bind by DataPropertyName.
        /// </summary>
        void FormStandardViews_Load (object sender, EventArgs e)
        {
            _views.AddRange (LoadViews (_viewFile));
            _viewsBS.DataSource = _views;
            dataGridView.AutoGenerateColumns = false;
            dataGridView.DataSource = _viewsBS;
            FillViewsList ();
        }

        void cancelBtn_Click (object sender, EventArgs e)
        {
            Close ();
        }

        /// <summary>
        /// Views are written on every close, including the cancel button, so adds, deletes and
        /// moves are kept however the form is closed. They are not written when the file could not
        /// be read in full, so views that were not read are kept in it.
        /// </summary>
        void FormStandardViews_FormClosing (object sender, FormClosingEventArgs e)
        {
            if (!_loadFailed)
            {
                SaveViews (_viewFile, _views.ToArray ());
            }
        }

        /// <summary>
        /// MultiSelect is off, so at most one row is selected. The view is applied as center and
        /// zoom only, and the window size is left as it is. With no selection, the user gets an
        /// alert instead.
        /// </summary>
        private void buttonRestore_Click (object sender, EventArgs e)
        {
            ViewInfo v = null;
            if (dataGridView.SelectedRows.Count > 0)
            {
                v = _views [dataGridView.SelectedRows [0].Index];
            }
            if (v != null)
            {
                RestoreView (v, false);
            }
            else
            {
                AlertUser (Properties.Resources.ErrorSelectView);
            }

        }

        /// <summary>
        /// Same as Restore, but RestoreView also sets the front window's size to the saved SizeX
        /// and SizeY before zooming and centering.
        /// </summary>
        private void buttonViewAndWin_Click (object sender, EventArgs e)
        {
            ViewInfo v = null;
            if (dataGridView.SelectedRows.Count > 0)
            {
                v = _views [dataGridView.SelectedRows [0].Index];
            }
            if (v != null)
            {
                RestoreView (v, true);
            }
            else
            {
                AlertUser (Properties.Resources.ErrorSelectView);
            }
        }

        /// <summary>
        /// AddView returns null when the front window is not a mapper or the dialog is not
        /// confirmed, and then nothing changes. A confirmed view is added at the end of the list.
        /// </summary>
        private void buttonAdd_Click (object sender, EventArgs e)
        {
            ViewInfo v = AddView ();
            if (v != null)
            {
                _views.Add (v);
                FillViewsList ();
            }
        }

        /// <summary>
        /// The user is asked to confirm with the view's description first. The view is then removed
        /// by reference, so only the selected entry goes even if another entry has the same
        /// description.
        /// </summary>
        private void buttonDelete_Click (object sender, EventArgs e)
        {
            ViewInfo v = null;
            if (dataGridView.SelectedRows.Count > 0)
            {
                v = _views [dataGridView.SelectedRows [0].Index];
            }
            if (v != null)
            {
                if (AlertUser (String.Format (Properties.Resources.ConfirmDelete_0, v.Description), MessageBoxButtons.YesNo) == DialogResult.Yes)
                {
                    _views.Remove (v);
                    FillViewsList ();
                }
            }
            else
            {
                AlertUser (Properties.Resources.ErrorSelectView);
            }
        }
        /// <summary>
        /// A double-click acts like the Restore button, applying center and zoom but not the window
        /// size.
        /// </summary>
        void dataGridView_DoubleClick (object sender, EventArgs e)
        {

            buttonRestore_Click( sender,e );
        }

        #endregion

        #region Methods

        /// <summary>
        /// ResetBindings(false) tells the grid that values changed but the schema did not, so it
        /// rereads every row from _views. Every add, delete and move needs this, because the list
        /// itself does not notify.
        /// </summary>
        void FillViewsList()
        {
            _viewsBS.ResetBindings (false);
        }

        /// <summary>
        /// Returns the views parsed from the file in file order. A missing file gives an empty
        /// array and leaves _loadFailed false. The field count is read once, before the rows. Each
        /// row is read as description, X, Y, zoom, SizeX, SizeY, with numbers parsed in
        /// MIConnection.US_CULTURE, so "12.5" reads the same under any user locale. A row that
        /// throws is skipped by the inner catch. This covers a non-numeric value, and also a file
        /// with fewer than six fields, where indexing oValues fails on every row and the result is
        /// empty. Any other exception sets _loadFailed and keeps the rows read so far.
        /// </summary>
        ViewInfo[] LoadViews(string viewFile)
        {
            List<ViewInfo> viewList = new List<ViewInfo> ();
            CultureInfo culture = MIConnection.US_CULTURE;
            if (File.Exists (viewFile))
            {
                try
                {
                    using (IDataReader csv = new CsvReader (new StreamReader (viewFile), false, ',', '"', '"', '[', true))
                    {
                        int numValues = csv.FieldCount;
                        object [] oValues = new object [numValues];
                        if (numValues > 0)
                        {
                            while (csv.Read ())
                            {
                                try
                                {
                                    csv.GetValues (oValues);
                                    ViewInfo v = new ViewInfo ();
                                    v.Description = oValues [0].ToString ();
                                    v.X = Convert.ToDouble (oValues [1], culture);
                                    v.Y = Convert.ToDouble (oValues [2], culture);
                                    v.ZoomKm = Convert.ToDouble (oValues [3], culture);
                                    v.SizeX = Convert.ToDouble (oValues [4], culture);
                                    v.SizeY = Convert.ToDouble (oValues [5], culture);
                                    viewList.Add (v);
                                }
                                catch { }
                            }
                        }
                    }
                }
                catch
                {
                    _loadFailed = true;
                }
            }
            // Rows parsed before a failure are still returned, so the grid shows them even though
            // they will not be saved on close.
            return viewList.ToArray ();
        }

        /// <summary>
        /// Overwrites the file with a "[Version 6.0]" header line, then one line per view in list
        /// order. The fields follow the order LoadViews reads them: description, X, Y, zoom, SizeX,
        /// SizeY. Numbers use US culture so the decimal separator is always a period. Returns true
        /// only when every line is written and the writer is closed. Any exception gives false, and
        /// in that case the file may already be truncated or partly written.
        /// </summary>
        bool SaveViews(string viewFile, ViewInfo[] views)
        {
            bool result = false;
            CultureInfo culture = MIConnection.US_CULTURE;
            try
            {
                StreamWriter sw = new StreamWriter (viewFile);
                sw.Write ("[Version 6.0]");
                sw.Write (sw.NewLine);
                foreach (ViewInfo v in views)
                {
                    // The description is quoted and its inner quotes are doubled, so My "A" view
                    // is written as "My ""A"" view" and a comma inside it stays part of the first
                    // field. A null description throws here, and SaveViews then returns false.
                    sw.Write (String.Format (culture, "\"{0}\",{1},{2},{3},{4},{5}",
                        v.Description.Replace ("\"", "\"\""), v.X, v.Y, v.ZoomKm, v.SizeX, v.SizeY ));
                    sw.Write (sw.NewLine);
                }
                sw.Close ();
                result = true;
            }
            catch
            {
                result = false;
            }
            return result;
        }

        /// <summary>
        /// Acts only when the front window is a mapper; otherwise it alerts. The coordinate system
        /// and distance units are set first, so the saved zoom and center are read in the same km
        /// and Earth terms that AddView recorded them in. When restoreSize is true, the window size
        /// is set before the zoom and center.
        /// </summary>
        void RestoreView( ViewInfo view, bool restoreSize )
        {
            int frontWindow = _mapInfo.GetFrontWindowID ();
            if (_mapInfo.GetWindowType (frontWindow) == Galrono.WindowType.Mapper)
            {
                _mapInfo.SetCoordSys ("CoordSys Earth");
                _mapInfo.SetDistanceUnits ("km");
                if (restoreSize)
                {
                    _mapInfo.SetWindowSize (frontWindow, view.SizeX, view.SizeY);
                }
                _mapInfo.SetMapperZoom (frontWindow, view.ZoomKm);
                _mapInfo.SetMapperCenter (frontWindow, view.X, view.Y);
            }
            else
            {
                AlertUser (Properties.Resources.ErrorNeedMapper);
            }
        }


        /// <summary>
        /// Captures the front mapper window's current center, size and zoom, using the same
        /// coordinate system and units that RestoreView sets. It then shows them in the add dialog.
        /// Only the description is taken back from the dialog; the position, size and zoom stay as
        /// read from the host. Returns null when the front window is not a mapper or the dialog
        /// does not return OK.
        /// </summary>
        ViewInfo AddView()
        {
            int frontWindow = _mapInfo.GetFrontWindowID ();
            ViewInfo result = null;
            if (_mapInfo.GetWindowType (frontWindow) == Galrono.WindowType.Mapper)
            {
                FormAddView dlgAdd = new FormAddView ();
                ViewInfo v = new ViewInfo (); 
                _mapInfo.SetCoordSys ("CoordSys Earth");
                _mapInfo.SetDistanceUnits ("km");
                // The default description is built from the front window's name through a resource
                // format string, and the user can change it in the dialog.
                v.Description = String.Format (Properties.Resources.LabelDefaultDescription_0, _mapInfo.GetWindowName (frontWindow));
                _mapInfo.GetWindowSize (frontWindow, out v.SizeX, out v.SizeY);
                _mapInfo.GetMapperCenter (frontWindow, out v.X, out v.Y);
                v.ZoomKm = _mapInfo.GetMapperZoom (frontWindow);
                dlgAdd.Description = v.Description;
                dlgAdd.CenterX = v.X;
                dlgAdd.CenterY = v.Y;
                dlgAdd.SizeX = v.SizeX;
                dlgAdd.SizeY = v.SizeY;
                dlgAdd.Zoom = v.ZoomKm;
                if (dlgAdd.ShowDialog (this) == DialogResult.OK)
                {
                    v.Description = dlgAdd.Description;
                    result = v;
                }
            }
            else
            {
                AlertUser (Properties.Resources.ErrorNeedMapper);
            }
            return result;
        }
        #endregion

        /// <summary>
        /// Opens the host's help file at a fixed topic id.
        /// </summary>
        void brandedTitleBar_HelpClick (object sender, EventArgs e)
        {
            Help.ShowHelp (this, _mapInfo.HelpPath (), HelpNavigator.TopicId, "601002");
        } 

        #region MoveButtons
        private void buttonMoveDown_Click (object sender, EventArgs e)
        {
            MoveSelectedDown ();
        }

        private void buttonMoveUp_Click (object sender, EventArgs e)
        {
            MoveSelectedUp ();
        }
        /// <summary>
        /// Moves the selected view one place up in _views and in the grid. For example, with the
        /// view at index 2 selected, it is removed, reinserted at index 1, the grid is reset, and
        /// row 1 is selected. Nothing happens at index 0 or with no selection.
        /// </summary>
        void MoveSelectedUp()
        {
            ViewInfo toMove = null;
            if (dataGridView.SelectedRows.Count > 0)
            {
                toMove = _views [dataGridView.SelectedRows [0].Index];
            }
            if (toMove != null)
            {
                int index = _views.IndexOf (toMove);
                if (index > 0)
                {
                    _views.RemoveAt (index);
                    index--;
                    _views.Insert (index, toMove);
                    FillViewsList ();
                    // The row is reselected only after FillViewsList, because the reset rebuilds
                    // the rows. This keeps the moved view selected so repeated clicks keep moving
                    // it.
                    dataGridView.Rows [index].Selected = true;
                }
            }
        }
        /// <summary>
        /// Mirror of MoveSelectedUp. With three views, index 2 is the last, so nothing happens.
        /// From index 0, the view moves to index 1 and row 1 is selected after the reset.
        /// </summary>
        private void MoveSelectedDown ()
        {
            ViewInfo toMove = null;
            if (dataGridView.SelectedRows.Count > 0)
            {
                toMove = _views [dataGridView.SelectedRows [0].Index];
            }
            if (toMove != null)
            {
                int index = _views.IndexOf (toMove);
                if (index < _views.Count - 1)
                {
                    _views.RemoveAt (index);
                    index++;
                    _views.Insert (index, toMove);
                    FillViewsList ();
                    dataGridView.Rows [index].Selected = true;
                }
            }
        }
        #endregion

        #region Windows Form Designer generated code

        /// <summary>
        /// The designer components are disposed only on an explicit dispose, not from a finalizer.
        /// </summary>
        protected override void Dispose (bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose ();
            }
            base.Dispose (disposing);
        }

        private void InitializeComponent ()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager (typeof (FormStandardViews));
            System.Windows.Forms.DataGridViewCellStyle distanceCellStyle = new System.Windows.Forms.DataGridViewCellStyle ();
            this.cancelBtn = new System.Windows.Forms.Button ();
            this.brandedTitleBar = new Galrono.Windows.Forms.BrandedTitleBar ();
            this.groupBox1 = new System.Windows.Forms.GroupBox ();
            this.buttonMoveDown = new System.Windows.Forms.Button ();
            this.dataGridView = new System.Windows.Forms.DataGridView ();
            this.ColumnName = new System.Windows.Forms.DataGridViewTextBoxColumn ();
            this.ColumnDistance = new System.Windows.Forms.DataGridViewTextBoxColumn ();
            this.buttonMoveUp = new System.Windows.Forms.Button ();
            this.buttonViewAndWin = new System.Windows.Forms.Button ();
            this.buttonRestore = new System.Windows.Forms.Button ();
            this.buttonDelete = new System.Windows.Forms.Button ();
            this.buttonAdd = new System.Windows.Forms.Button ();
            ((System.ComponentModel.ISupportInitialize) (this._errorProvider)).BeginInit ();
            ((System.ComponentModel.ISupportInitialize) (this._warningProvider)).BeginInit ();
            this.groupBox1.SuspendLayout ();
            ((System.ComponentModel.ISupportInitialize) (this.dataGridView)).BeginInit ();
            this.SuspendLayout ();
            // 
            // _imageList
            // 
            this._imageList.ImageStream = ((System.Windows.Forms.ImageListStreamer) (resources.GetObject ("_imageList.ImageStream")));
            this._imageList.Images.SetKeyName (0, "");
            this._imageList.Images.SetKeyName (1, "");
            // 
            // cancelBtn
            // 
            resources.ApplyResources (this.cancelBtn, "cancelBtn");
            this.cancelBtn.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cancelBtn.Name = "cancelBtn";
            this.cancelBtn.Click += new System.EventHandler (this.cancelBtn_Click);
            // 
            // brandedTitleBar
            // 
            this.brandedTitleBar.Branding = Galrono.Windows.Forms.BrandedTitleBar.Brand.Discover;
            resources.ApplyResources (this.brandedTitleBar, "brandedTitleBar");
            this.brandedTitleBar.Image = Properties.Resources.StandardViews;
            this.brandedTitleBar.ImageWidth = 32;
            this.brandedTitleBar.Name = "brandedTitleBar";
            this.brandedTitleBar.ShowHelp = true;
            this.brandedTitleBar.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
            this.brandedTitleBar.TextColor = System.Drawing.Color.Black;
            this.brandedTitleBar.TextHaloColor = System.Drawing.Color.Transparent;
            this.brandedTitleBar.HelpClick += new System.EventHandler (this.brandedTitleBar_HelpClick);
            // 
            // groupBox1
            // 
            resources.ApplyResources (this.groupBox1, "groupBox1");
            this.groupBox1.Controls.Add (this.buttonMoveDown);
            this.groupBox1.Controls.Add (this.dataGridView);
            this.groupBox1.Controls.Add (this.buttonMoveUp);
            this.groupBox1.Controls.Add (this.buttonViewAndWin);
            this.groupBox1.Controls.Add (this.buttonRestore);
            this.groupBox1.Controls.Add (this.buttonDelete);
            this.groupBox1.Controls.Add (this.buttonAdd);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;
            // 
            // buttonMoveDown
            // 
            resources.ApplyResources (this.buttonMoveDown, "buttonMoveDown");
            this.buttonMoveDown.Image = Properties.Resources.Next;
            this.buttonMoveDown.Name = "buttonMoveDown";
            this._toolTip.SetToolTip (this.buttonMoveDown, resources.GetString ("buttonMoveDown.ToolTip"));
            this.buttonMoveDown.UseVisualStyleBackColor = true;
            this.buttonMoveDown.Click += new System.EventHandler (this.buttonMoveDown_Click);
            // 
            // dataGridView
            // 
            this.dataGridView.AllowUserToAddRows = false;
            this.dataGridView.AllowUserToDeleteRows = false;
            this.dataGridView.AllowUserToResizeColumns = false;
            this.dataGridView.AllowUserToResizeRows = false;
            resources.ApplyResources (this.dataGridView, "dataGridView");
            this.dataGridView.BackgroundColor = System.Drawing.SystemColors.Window;
            this.dataGridView.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.dataGridView.CellBorderStyle = System.Windows.Forms.DataGridViewCellBorderStyle.None;
            this.dataGridView.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridView.ColumnHeadersVisible = false;
            this.dataGridView.Columns.AddRange (new System.Windows.Forms.DataGridViewColumn [] {
                this.ColumnName,
                this.ColumnDistance});
            // Single, full-row, read-only selection with no user-added or user-deleted rows. This
            // is what lets the handlers treat SelectedRows[0] as the one chosen view and keep grid
            // rows in step with _views.
            this.dataGridView.MultiSelect = false;
            this.dataGridView.Name = "dataGridView";
            this.dataGridView.ReadOnly = true;
            this.dataGridView.RowHeadersVisible = false;
            this.dataGridView.RowTemplate.Height = 16;
            this.dataGridView.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dataGridView.DoubleClick += new System.EventHandler (this.dataGridView_DoubleClick);
            // 
            // ColumnName
            // 
            this.ColumnName.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            // Binds by property name to ViewInfo.Description, so renaming that property leaves
            // this column empty without a compile error.
            this.ColumnName.DataPropertyName = "Description";
            resources.ApplyResources (this.ColumnName, "ColumnName");
            this.ColumnName.Name = "ColumnName";
            this.ColumnName.ReadOnly = true;
            // 
            // ColumnDistance
            // 
            this.ColumnDistance.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCellsExceptHeader;
            // Binds by name to ViewInfo.ZoomToString, the formatted zoom text, rather than to the
            // raw ZoomKm value.
            this.ColumnDistance.DataPropertyName = "ZoomToString";
            distanceCellStyle.NullValue = null;
            this.ColumnDistance.DefaultCellStyle = distanceCellStyle;
            resources.ApplyResources (this.ColumnDistance, "ColumnDistance");
            this.ColumnDistance.Name = "ColumnDistance";
            this.ColumnDistance.ReadOnly = true;
            // 
            // buttonMoveUp
            // 
            resources.ApplyResources (this.buttonMoveUp, "buttonMoveUp");
            this.buttonMoveUp.Image = Properties.Resources.previous;
            this.buttonMoveUp.Name = "buttonMoveUp";
            this._toolTip.SetToolTip (this.buttonMoveUp, resources.GetString ("buttonMoveUp.ToolTip"));
            this.buttonMoveUp.UseVisualStyleBackColor = true;
            this.buttonMoveUp.Click += new System.EventHandler (this.buttonMoveUp_Click);
            // 
            // buttonViewAndWin
            // 
            resources.ApplyResources (this.buttonViewAndWin, "buttonViewAndWin");
            this.buttonViewAndWin.Name = "buttonViewAndWin";
            this.buttonViewAndWin.UseVisualStyleBackColor = true;
            this.buttonViewAndWin.Click += new System.EventHandler (this.buttonViewAndWin_Click);
            // 
            // buttonRestore
            // 
            resources.ApplyResources (this.buttonRestore, "buttonRestore");
            this.buttonRestore.Name = "buttonRestore";
            this.buttonRestore.UseVisualStyleBackColor = true;
            this.buttonRestore.Click += new System.EventHandler (this.buttonRestore_Click);
            // 
            // buttonDelete
            // 
            resources.ApplyResources (this.buttonDelete, "buttonDelete");
            this.buttonDelete.Image = Properties.Resources.deleteGosford;
            this.buttonDelete.Name = "buttonDelete";
            this.buttonDelete.UseVisualStyleBackColor = true;
            this.buttonDelete.Click += new System.EventHandler (this.buttonDelete_Click);
            // 
            // buttonAdd
            // 
            resources.ApplyResources (this.buttonAdd, "buttonAdd");
            this.buttonAdd.Image = Properties.Resources.Add;
            this.buttonAdd.Name = "buttonAdd";
            this.buttonAdd.UseVisualStyleBackColor = true;
            this.buttonAdd.Click += new System.EventHandler (this.buttonAdd_Click);
            // 
            // FormStandardViews
            // 
            resources.ApplyResources (this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add (this.groupBox1);
            this.Controls.Add (this.brandedTitleBar);
            this.Controls.Add (this.cancelBtn);
            this.Name = "FormStandardViews";
            this.Load += new System.EventHandler (this.FormStandardViews_Load);
            // Saving is wired to FormClosing, so it runs on every close path, including the Cancel
            // button and the window's close box.
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler (this.FormStandardViews_FormClosing);
            ((System.ComponentModel.ISupportInitialize) (this._errorProvider)).EndInit ();
            ((System.ComponentModel.ISupportInitialize) (this._warningProvider)).EndInit ();
            this.groupBox1.ResumeLayout (false);
            ((System.ComponentModel.ISupportInitialize) (this.dataGridView)).EndInit ();
            this.ResumeLayout (false);
        }

        #endregion

    }
}
