/*
 * Lets the user pick 3D model files, give each one a fill and pen style, and clip their surface
 * and solid models against each drillhole section or plan through a native clipping library. Each
 * cut is saved as a .tab file, opened in MapInfo and added to the section's window. Grid rows and
 * the _styles list are kept parallel, so row i's style is _styles[i], and the browse, remove,
 * click and paint handlers and SliceSections all index by that. Apply gathers the file paths and
 * runs SliceSections, which calls ImportModels for each file and then CreateTabByClipping3DVector
 * once per section. The native library keeps models, sections and results as shared state, so each
 * step clears what it loaded before the next. Sections, CoordSys and CoordSysPlan must be set
 * before Apply is pressed.
 */
using System;
using System.Collections.Generic;
using System.CodeDom;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Galrono.Windows;
using Galrono.IO.Drillholes;
using Galrono.Windows.Forms;

namespace SectionManager
{
    public partial class FormClip3DVector : Form
    {
        /// <summary>
        /// Codes returned by SCGetInputModelType; only Surface and Solid models are clipped, and
        /// any other type triggers the one-time warning in SliceSections.
        /// </summary>
        enum GEOMETRY_TYPE
        {
            SC_GEOMETRY_EMPTY = -1,
            SC_GEOMETRY_Point = 0,
            SC_GEOMETRY_PointCloud = 100,
            SC_GEOMETRY_Polyline = 1000,
            SC_GEOMETRY_Polygon = 1001,
            SC_GEOMETRY_Surface = 2000,
            SC_GEOMETRY_Solid = 2001,
            SC_GEOMETRY_Complex = 10000
        }

        /// <summary>
        /// Result codes of the native calls; only SC_SUCCESS is tested, on import and export.
        /// </summary>
        const int SC_SUCCESS = 0;
        const int SC_CANCELLED = 1;
        const int SC_ERR_UNKNOWN = 2;
        const int SC_ERR_INPUT = 3;
        const int SC_ERR_OUTPUT = 4;

        /// <summary>
        /// One style per grid row, in the same order, added and removed together with the rows.
        /// </summary>
        List<StyleLibraryEntry> _styles;
        /// <summary>
        /// Sections to clip against, indexed by the same iSection/iSect passed to
        /// CreateTabByClipping3DVector.
        /// </summary>
        DrillholeSection[] _sections;
        /// <summary>
        /// Projection handed to the native library as target 1 for vertical sections; _coordSysPlan
        /// is target 2 for horizontal plans.
        /// </summary>
        string _coordSys;
        string _coordSysPlan;
        string _lengthUnit;
        /// <summary>
        /// Started in the constructor and stopped in OnFormClosed, so it spans the form's whole
        /// lifetime.
        /// </summary>
        Galrono.UsageStats.StatsReporter stats;

        #region DLL_Import

        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        private delegate void ProgressCallback(int value);

        /// <summary>
        /// Every import uses Cdecl with the default ANSI string marshalling; a bool parameter is
        /// passed as a 4-byte Win32 BOOL.
        /// </summary>
        [DllImport("ETSectionClipAPI.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int SCSetProjection(string sProjection, int nTarget);

        /// <summary>
        /// Colours arrive as ARGB ints, and nTransparency is 1 or 0 as ImportModels computes it.
        /// </summary>
        [DllImport("ETSectionClipAPI.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int SCSetStyle(
            string strInputPath,
            int nPenColour,
            int nPenWidth,
            int nPenStyle,
            int nBrushForeColour,
            int nBrushBackColour,
            int nBrushPattern,
            int nTransparency);

        [DllImport("ETSectionClipAPI.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern void SCClearInputModels();

        [DllImport("ETSectionClipAPI.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int SCGetInputModelCount();

        [DllImport("ETSectionClipAPI.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int SCGetInputModelType(int nModel);

        /// <summary>
        /// Writes the model's bounding box into the six ref arguments.
        /// </summary>
        [DllImport("ETSectionClipAPI.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int SCGetInputModelRange(int nModel,
            ref double dXMin, ref double dXMax,
            ref double dYMin, ref double dYMax,
            ref double dZMin, ref double dZMax);

        [DllImport("ETSectionClipAPI.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern void SCClearInputSections();

        [DllImport("ETSectionClipAPI.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int SCGetInputSectionCount();

        /// <summary>
        /// Adds a vertical section from its origin, azimuth and offset; CreateTabByClipping3DVector
        /// passes the section's orientation in radians as the azimuth.
        /// </summary>
        [DllImport("ETSectionClipAPI.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int SCAddInputSection(
            double dOrgX, double dOrgY, double dAzimuth, double dXS,
            double verticalExagg,
            double verticalExaggBase);

        /// <summary>
        /// Adds a horizontal plan at elevation dRL, used in place of a vertical section.
        /// </summary>
        [DllImport("ETSectionClipAPI.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int SCAddInputPlan(
            double dRL, 
            double verticalExagg,
            double verticalExaggBase);

        [DllImport("ETSectionClipAPI.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int SCImportModels(string sInputPath);

        [DllImport("ETSectionClipAPI.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int SCProcessSection(int nModel, int nSection);

        [DllImport("ETSectionClipAPI.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern void SCClearResults();

        [DllImport("ETSectionClipAPI.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int SCGetResultCount();

        [DllImport("ETSectionClipAPI.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int SCGetResultType(int nResult);

        /// <summary>
        /// Writes result nResult to sOutputPath; b2D is passed as true by the only caller.
        /// </summary>
        [DllImport("ETSectionClipAPI.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int SCExportResult(
            int nResult,
            string sOutputPath,
            bool b2D);

        [DllImport("ETSectionClipAPI.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern void SCSetCallbackFunction(Int64 lAddress);

        #endregion


        #region public Members
        /// <summary>
        /// Setter-only inputs the caller must fill in before Apply is pressed.
        /// </summary>
        public DrillholeSection[] Sections
        {
            set { _sections = value; }
        }

        public string CoordSys
        {
            set { _coordSys = value; }
        }

        public string CoordSysPlan
        {
            set { _coordSysPlan = value; }
        }

        public string LengthUnit
        {
            set { _lengthUnit = value; }
        }

        public string ProjectDirectory
        {
            set { _projectDirectory = value; }
        }

        
        #endregion

        string _projectDirectory;

        Galrono.MIConnection _mapInfo;


        /// <summary>
        /// The MapInfo connection opens the output tables and finds the windows they are added to.
        /// </summary>
        public FormClip3DVector(Galrono.MIConnection mapInfo)
        {
            InitializeComponent();
            _mapInfo = mapInfo;

            stats = Galrono.UsageStats.StatsReporter.StartNew(mapInfo, "Display 3D Model on Section");

            _styles = new List<StyleLibraryEntry>();
        }

        /// <summary>
        /// Stops the usage timer started in the constructor before the base close logic runs.
        /// </summary>
        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            stats.Stop();
            base.OnFormClosed(e);
        }

        /// <summary>
        /// Loads one model file into the native library and attaches its style; it returns the
        /// import code only, and SCSetStyle's return value is not checked.
        /// </summary>
        private int ImportModels(string inputPath, StyleLibraryEntry style)
        {
            int nResult = 0;

            // Clearing first leaves only this file's models loaded, so model indexes in
            // CreateTabByClipping3DVector refer to this file alone.
            SCClearInputModels();
            SCClearResults();

            nResult = SCImportModels(inputPath);

            // Colours are sent with alpha forced to 0, e.g. opaque red 0xFFFF0000 becomes
            // 0x00FF0000 (16711680); transparency is signalled separately as 1 when the brush
            // background is Color.Transparent.
            SCSetStyle(inputPath,
                Color.FromArgb(0, style.PenColor).ToArgb(),
                style.PenWidth,
                style.PenStyle,
                Color.FromArgb(0, style.BrushForeColor).ToArgb(),
                Color.FromArgb(0, style.BrushBackColor).ToArgb(),
                style.BrushPattern,
                style.BrushBackColor == Color.Transparent ? 1 : 0);

            return nResult;
        }

        /// <summary>
        /// Clips the loaded models against section iSection alone and writes the results to
        /// strOutputPathX. It then opens that table in MapInfo and adds it to the section's window,
        /// leaving no sections or results loaded afterwards.
        /// </summary>
        private void CreateTabByClipping3DVector(
            int iSection,
            string strOutputPathX)
        {
            // Clears results from any earlier section so the export loop below sees only this
            // section's cuts.
            SCClearResults();

            if (SCGetInputSectionCount() > 0)
            {
                SCClearInputSections();
            }
            
            int nResult;

            // Exactly one section or plan is loaded, so it is index 0 in SCProcessSection below.
            if (!_sections[iSection].IsHorizontalPlan)
            {
                double orix = _sections[iSection].StartEasting;
                double oriy = _sections[iSection].StartNorthing;
                double Orientation = _sections[iSection].OrientationRad;
                double Offset = _sections[iSection].Offset;
                double verticalExagg = _sections[iSection].VerticalExageration;
                double verticalExaggBase = _sections[iSection].VerticalExagerationBaseZ;

                SCAddInputSection(orix, oriy, Orientation, Offset, verticalExagg, verticalExaggBase);
            }
            else
            {
                double dRL = _sections[iSection].Z;
                double verticalExagg = _sections[iSection].VerticalExageration;
                double verticalExaggBase = _sections[iSection].VerticalExagerationBaseZ;

                SCAddInputPlan(dRL, verticalExagg, verticalExaggBase);
            }

            // Only surfaces and solids are processed; other model types are skipped and produce no
            // results.
            int nModelCount= SCGetInputModelCount();            
            for (int i = 0; i < nModelCount; i++)
            {
                int iModelType = SCGetInputModelType(i);

                if (iModelType == (int)(GEOMETRY_TYPE.SC_GEOMETRY_Surface) ||
                    iModelType == (int)(GEOMETRY_TYPE.SC_GEOMETRY_Solid))
                {
                    nResult = SCProcessSection(i, 0);
                }
            }

            //output result...
            int nResultCount = SCGetResultCount();
            
            if (nResultCount > 0)
            {
                // Every result is exported to the same strOutputPathX.
                for (int i = 0; i < nResultCount; i++)
                {
                    string strClippedName = _sections[iSection].Name;

                    bool b2D = true;
                   
                    // The file-existence check after a successful export guards the MapInfo open
                    // against a missing output.
                    nResult = SCExportResult(i, strOutputPathX, b2D);
                    if (nResult == SC_SUCCESS)
                    {
                        if (File.Exists(strOutputPathX))
                        {
                            // An empty layer name means MapInfo did not open the table, and then
                            // no metadata is saved and no layer is added.
                            string layerName = _mapInfo.OpenTable(strOutputPathX);
                            if (!String.IsNullOrEmpty(layerName))
                            {
                                ((MapInfoDrillholeSection)_sections[iSection]).SaveBlayerMetadata(layerName);
                                // Looks for a window named after the section with suffix "A"
                                // first, then "D"; if neither exists, the table stays open but is
                                // not added to any window.
                                int addToCompositeID = _mapInfo.GetTableWindowID(strClippedName + "A");
                                if (addToCompositeID > 0)
                                {
                                    _mapInfo.AddLayerToMapper(layerName, addToCompositeID);
                                }
                                else
                                {
                                    addToCompositeID = _mapInfo.GetTableWindowID(strClippedName + "D");
                                    if (addToCompositeID > 0)
                                    {
                                        _mapInfo.AddLayerToMapper(layerName, addToCompositeID);
                                    }
                                }
                            }
                        }
                    }
                }
            }

            // Leaves the native library with no section and no results, ready for the next call.
            if (SCGetInputSectionCount() > 0)
            {
                SCClearInputSections();
            }
            
            SCClearResults();
        }

        #region Handlers

        /// <summary>
        /// Runs the whole slice on the UI thread, then restores the buttons and closes the form;
        /// with no rows it does nothing.
        /// </summary>
        private void buttonOK_Click(object sender, EventArgs e)
        {
            if (dataGridViewFiles.Rows.Count <= 0)
            {
                return;
            }

            List<string> strInputFileNamePath = new List<string>();
            foreach (DataGridViewRow row in dataGridViewFiles.Rows)
            {
                // Rebuilds each full path from the directory and file-name cells, keeping row
                // order so index i still matches _styles[i].
                strInputFileNamePath.Add(System.IO.Path.Combine((string)row.Cells["ColumnPath"].Value, (string)row.Cells["ColumnFileName"].Value));
            }

            progressBar.Visible = true;
            buttonApply.Visible = false;
 
            cancelBtn.Text = SectionManager.Properties.Resources.LabelAbort;
            // Lets the progress bar and the Abort label repaint before the blocking work starts.
            Application.DoEvents();

            bool multithreaded = false;
            if (multithreaded)
            {
                backgroundWorker.RunWorkerAsync(strInputFileNamePath);
            }
            else
            {
                // Runs on the UI thread; the abort check inside SliceSections relies on its own
                // DoEvents calls.
                SliceSections(strInputFileNamePath);
                buttonApply.Visible = true;
                cancelBtn.Text = SectionManager.Properties.Resources.LabelClose;
                progressBar.Visible = false;

                Close();
            }
         }
                        
        /// <summary>
        /// Outer loop over files, inner loop over sections; progress runs from 0 to files ×
        /// sections, e.g. 3 files and 4 sections give 12 steps. Paths that are empty or missing on
        /// disk are skipped without a message.
        /// </summary>
        private void SliceSections(List<string> strInputFileNamePath)
        {
            bool overwriteAll = false;
            bool invalidTypeWarningGiven = false;
            DialogResult overwriteAllChoice = DialogResult.OK;

            int nInputFileCount = strInputFileNamePath.Count;
            int nSectionCount = _sections.Length;
            progressBar.Begin(0, nInputFileCount * nSectionCount);

            // Both projections are set once per run, before any file is imported.
            SCSetProjection(_coordSys, 1);
            SCSetProjection(_coordSysPlan, 2);

            for (int iInputFile = 0; iInputFile < nInputFileCount; iInputFile++)
            {
                if (!String.IsNullOrEmpty(strInputFileNamePath[iInputFile]) &&
                    File.Exists(strInputFileNamePath[iInputFile]))
                {
                    FileInfo inputFileInfo = new FileInfo(strInputFileNamePath[iInputFile]);
                    string strLayerClipped = inputFileInfo.Name;
                    // Strips the extension, so "model.dxf" becomes "model", which is used in
                    // output names.
                    strLayerClipped = strLayerClipped.Substring(0, strLayerClipped.Length - inputFileInfo.Extension.Length);

                    // Picks the style by the file's list position, which matches its grid row.
                    int nResult = ImportModels(strInputFileNamePath[iInputFile], _styles[iInputFile]);

                    if (nResult == SC_SUCCESS)
                    {
                        // Only the first file with a model that is not a surface or solid gets the
                        // message, and the check stops at the first such model.
                        if (!invalidTypeWarningGiven)
                        {
                            int nModelCount = SCGetInputModelCount();            
                            for (int i = 0; i < nModelCount; i++)
                            {
                                int iModelType = SCGetInputModelType(i);

                                if (iModelType != (int)(GEOMETRY_TYPE.SC_GEOMETRY_Surface) &&
                                    iModelType != (int)(GEOMETRY_TYPE.SC_GEOMETRY_Solid))
                                {
                                    MessageBox.Show(
                                        SectionManager.Properties.Resources.InfoInvalidModalType,
                                        UtilityControl.GetProductName(),
                                        MessageBoxButtons.OK,
                                        MessageBoxIcon.Information);

                                    invalidTypeWarningGiven = true;
                                    break;
                                }
                            }
                        }
                       
                        // Each section gets its own output file, named section name + "_" + model
                        // name + ".tab" in the section's folder.
                        for (int iSect = 0; iSect < nSectionCount; iSect++)
                        {
                            // This is necessary to enable an Abort event
                            Application.DoEvents();

                            // cancelBtn_Click calls CancelAsync while the button reads Abort, and
                            // this check then returns without clearing the loaded models.
                            if (backgroundWorker.CancellationPending)
                            {
                                return;
                            }

                            // Step for file f and section s is f × sectionCount + s, e.g. file 1
                            // and section 2 with 4 sections gives step 6.
                            progressBar.StepTo(iInputFile * nSectionCount + iSect);

                            string path = ((MapInfoDrillholeSection)_sections[iSect]).SectionPath;
                            string name = _sections[iSect].Name + "_" + strLayerClipped;
                            string outputFileName = Path.Combine(path, name + ".tab");

                            // check if file exists, so we don't overwrite it without warning
                            if (File.Exists(outputFileName))
                            {
                                // The prompt appears only at the first existing output, and that
                                // answer then applies to every later existing file in the run.
                                if (!overwriteAll)
                                {
                                    overwriteAllChoice = MessageBox.Show(
                                        SectionManager.Properties.Resources.WarningOverwrite3DVectorSliceFile,
                                        UtilityControl.GetProductName(),
                                        MessageBoxButtons.OKCancel,
                                        MessageBoxIcon.Hand);
                                    overwriteAll = true;
                                }

                                // Cancel skips only sections whose output already exists; sections
                                // with new files are still clipped.
                                if (overwriteAllChoice == DialogResult.Cancel)
                                {
                                    continue;
                                }
                                else
                                {
                                    // Closes the table in MapInfo first so the export can replace
                                    // the file.
                                    _mapInfo.CloseTabFile(outputFileName);
                                }
                            }

                            CreateTabByClipping3DVector(iSect, outputFileName);

                            // Marks the section as open once its clip has been attempted.
                            if (!_sections[iSect].Open)
                            {
                                _sections[iSect].Open = true;
                            }
                        }

                        // Frees this file's models before the next file is imported.
                        SCClearInputModels();
                    }
                }
             }
        }

        /// <summary>
        /// Moves the progress bar to an absolute value and has the same signature as
        /// ProgressCallback.
        /// </summary>
        void SetProgressValue(int value)
        {            
            progressBar.StepTo(value);
        }

        /// <summary>
        /// Adds one grid row and one default style for each chosen file, in the same order, so row
        /// and style indexes stay aligned.
        /// </summary>
        private void buttonBrowse_Click(object sender, EventArgs e)
        {
            openFileDialogDXF.InitialDirectory = _projectDirectory;

            DialogResult result = openFileDialogDXF.ShowDialog();
            if (result == DialogResult.OK)
            {
                String[] filesChosen = openFileDialogDXF.FileNames;
                foreach (string file in filesChosen)
                {
                    FileInfo info = new FileInfo(file);
                    dataGridViewFiles.Rows.Add(new object[] { info.Name, info.DirectoryName });
                    StyleLibraryEntry entry = StyleLibraryEntry.NewRegion(info.Name, info.DirectoryName, Color.Black, Color.Transparent, 1, Color.Black, 2, 1);
                    _styles.Add(entry);
                }
            }
        }

        /// <summary>
        /// The button's label sets its mode: while it reads Abort it requests cancellation,
        /// otherwise it closes the form.
        /// </summary>
        private void cancelBtn_Click(object sender, EventArgs e)
        {
            if (cancelBtn.Text == SectionManager.Properties.Resources.LabelAbort)
            {
                backgroundWorker.CancelAsync();
            }
            else
            {
                Close();
            }
        }

        /// <summary>
        /// Each style is removed at its row's index before the row itself, so the two lists stay
        /// aligned.
        /// </summary>
        private void buttonRemove_Click(object sender, EventArgs e)
        {
            if (dataGridViewFiles.SelectedRows.Count > 0)
            {
                foreach (DataGridViewRow row in dataGridViewFiles.SelectedRows)
                {
                    _styles.RemoveAt(row.Index);
                    dataGridViewFiles.Rows.Remove(row);
                }                
            }
        }

        /// <summary>
        /// Column 2 is the style button column; the picker starts from the row's current style and
        /// writes back only on OK.
        /// </summary>
        private void dataGridViewFiles_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {
            if (e.RowIndex >= 0 && e.ColumnIndex == 2)
            {
                PickBrushForm pickStyleDlg = new PickBrushForm();
                pickStyleDlg.BrushPattern       = _styles[e.RowIndex].BrushPattern;
                pickStyleDlg.BrushForegroundColor = _styles[e.RowIndex].BrushForeColor;
                pickStyleDlg.BrushBackgroundColor = _styles[e.RowIndex].BrushBackColor;
                pickStyleDlg.PenPattern = _styles[e.RowIndex].PenStyle;
                pickStyleDlg.PenWidth = _styles[e.RowIndex].PenWidth;
                pickStyleDlg.PenColor = _styles[e.RowIndex].PenColor;

                if (pickStyleDlg.ShowDialog(this) == DialogResult.OK)
                {
                    _styles[e.RowIndex].BrushPattern = pickStyleDlg.BrushPattern;
                    _styles[e.RowIndex].BrushForeColor = pickStyleDlg.BrushForegroundColor;
                    _styles[e.RowIndex].BrushBackColor = pickStyleDlg.BrushBackgroundColor;
                    _styles[e.RowIndex].PenStyle = pickStyleDlg.PenPattern;
                    _styles[e.RowIndex].PenWidth = pickStyleDlg.PenWidth;
                    _styles[e.RowIndex].PenColor = pickStyleDlg.PenColor;
                }
            }
        }

        /// <summary>
        /// Draws the style column itself: it fills the background, draws the brush image, outlines
        /// it with the row's pen and suppresses the default button drawing.
        /// </summary>
        private void dataGridViewFiles_CellPainting(object sender, DataGridViewCellPaintingEventArgs e)
        {
            if (e.RowIndex >= 0 && e.ColumnIndex == 2)
            {
                e.PaintBackground(e.CellBounds, false);
                Bitmap image = _styles[e.RowIndex].GetImage(StyleLibraryEntry.StyleType.Brush);
                Rectangle rect = e.CellBounds;
                // Insets the image by 8 px left and right and 4 px top and bottom only when the
                // cell is large enough, e.g. a 100×22 cell gives an 84×14 image.
                if (rect.Width > 16 && rect.Height > 8)
                {
                    rect.Inflate(-8, -4);
                }
                e.Graphics.DrawImage(image, rect);
                Galrono.MIPen pen = new Galrono.MIPen(_styles[e.RowIndex].PenWidth, _styles[e.RowIndex].PenStyle, _styles[e.RowIndex].PenColor);
                // Five points with the first repeated close the outline around the image.
                Point[] points = new Point[] { new Point(rect.Left, rect.Top), new Point(rect.Right, rect.Top), new Point(rect.Right, rect.Bottom), new Point(rect.Left, rect.Bottom), new Point(rect.Left, rect.Top) };
                pen.DrawLine(e.Graphics, points);
                e.Handled = true;
            }
        }

        private void backgroundWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            buttonApply.Visible = true;
            progressBar.Visible = false;
            cancelBtn.Text = SectionManager.Properties.Resources.LabelClose;

            Close();
        }

        /// <summary>
        /// Brackets SliceSections with WorkerStarted and WorkerFinished on the MapInfo connection.
        /// </summary>
        private void backgroundWorker_DoWork(object sender, DoWorkEventArgs e)
        {            
            List<string> strInputFileNamePath = (List<string>)e.Argument;

            try
            {
                _mapInfo.WorkerStarted();
                SliceSections(strInputFileNamePath);
            }
            finally
            {
                // In finally, so WorkerFinished runs even when slicing throws.
                _mapInfo.WorkerFinished();
            }
        }

        #endregion

    }
}
