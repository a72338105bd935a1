/*
 * Lines up the objects in the current map selection on a shared edge or center, or spreads them
 * evenly along one axis. For each selected record it reads the object's point coordinates through
 * the _mapInfo connection, shifts those coordinate arrays in memory, and writes the object back
 * into the record's "Obj" column. Before any shift, every align or disperse operation stores
 * copies of the untouched coordinates as a new undo snapshot; the undo button writes the newest
 * snapshot back by record position. Each time the form is activated, the status label and the
 * eight align/disperse buttons are updated to match the selection count. OK can save every edited
 * table, Cancel closes without saving, and closing the form closes the last selection table if it
 * is still open.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using Galrono;
using Galrono.Windows.Forms;

namespace Alignment
{
    public class AlignmentForm : UtilityForm
    {
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.Button topBtn;
        private System.Windows.Forms.Button centerHBtn;
        private System.Windows.Forms.Button bottomBtn;
        private System.Windows.Forms.Button centerVBtn;
        private System.Windows.Forms.Button leftBtn;
        private System.Windows.Forms.Button rightBtn;
        private System.Windows.Forms.Button okBtn;
        private System.Windows.Forms.Button cancelBtn;
        private System.Windows.Forms.Label statusLabel;
        private System.Windows.Forms.ImageList imageList;
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Holds the base table of each align or disperse operation. An entry is appended once per
        /// operation, so a table edited several times appears several times. OK saves each entry,
        /// and undo treats a non-empty list as its sign that an edit has happened.
        /// </summary>
        private ArrayList _tableChangedArray = new ArrayList();
        /// <summary>
        /// Copies of the most recent operation's coordinates, taken before any shift and indexed by
        /// selection position, then point. Each operation replaces this array, so earlier snapshots
        /// held in the undo dictionaries are not overwritten.
        /// </summary>
        private double[][] _objOrigPointsX;
        private double[][] _objOrigPointsY;
        private System.Windows.Forms.Button undoBtn;
        private System.Windows.Forms.Button disperseVerticalBtn;
        private System.Windows.Forms.Button disperseHorizontalBtn;
        private System.Windows.Forms.CheckBox checkBoxDispOpt;
        private BrandedTitleBar brandedTitleBar1;
        /// <summary>
        /// The selection name used by the most recent operation; undo restores into it, and closing
        /// the form closes it.
        /// </summary>
        private string _strLastSelectionTable;
        /// <summary>
        /// Undo history. The outer key is the operation's sequence number; the inner dictionary
        /// maps selection position to that object's pre-edit X coordinates (Y in _unDoRecY). New
        /// entries are added at key Count and only the entry at Count-1 is removed, so keys stay
        /// 0..Count-1 and Count-1 is always the newest snapshot.
        /// </summary>
        private Dictionary<int, Dictionary<int, double[]>> _unDoRecX = new Dictionary<int, Dictionary<int, double[]>>();
        private Dictionary<int, Dictionary<int, double[]>> _unDoRecY = new Dictionary<int, Dictionary<int, double[]>>();

        /// <summary>
        /// Builds the controls, then creates the connection every other method goes through. It
        /// must exist before the form is activated, because Activated queries the selection count.
        /// </summary>
        public AlignmentForm()
        {
            this.InitializeComponent();
            _mapInfo = new MIConnection();
            this.ConnectMapInfo(true);
        }

        protected override void Dispose(
            bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout: texts and positions come from the resources, each button's Click is
        /// wired to its handler, and Load, Activated and FormClosing are hooked to the form.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AlignmentForm));
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.disperseVerticalBtn = new System.Windows.Forms.Button();
            this.imageList = new System.Windows.Forms.ImageList(this.components);
            this.rightBtn = new System.Windows.Forms.Button();
            this.leftBtn = new System.Windows.Forms.Button();
            this.centerVBtn = new System.Windows.Forms.Button();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.disperseHorizontalBtn = new System.Windows.Forms.Button();
            this.bottomBtn = new System.Windows.Forms.Button();
            this.centerHBtn = new System.Windows.Forms.Button();
            this.topBtn = new System.Windows.Forms.Button();
            this.okBtn = new System.Windows.Forms.Button();
            this.cancelBtn = new System.Windows.Forms.Button();
            this.statusLabel = new System.Windows.Forms.Label();
            this.undoBtn = new System.Windows.Forms.Button();
            this.checkBoxDispOpt = new System.Windows.Forms.CheckBox();
            this.brandedTitleBar1 = new Galrono.Windows.Forms.BrandedTitleBar();
            ((System.ComponentModel.ISupportInitialize)(this._errorProvider)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._warningProvider)).BeginInit();
            this.groupBox1.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.SuspendLayout();
            // 
            // _imageList
            // 
            this._imageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("_imageList.ImageStream")));
            this._imageList.TransparentColor = System.Drawing.Color.Magenta;
            this._imageList.Images.SetKeyName(0, "");
            this._imageList.Images.SetKeyName(1, "");
            this._imageList.Images.SetKeyName(2, "Align.PNG");
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.leftBtn);
            this.groupBox1.Controls.Add(this.centerVBtn);
            this.groupBox1.Controls.Add(this.rightBtn);
            this.groupBox1.Controls.Add(this.disperseVerticalBtn);
            this.groupBox1.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this._errorProvider.SetIconAlignment(this.groupBox1, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("groupBox1.IconAlignment"))));
            this._warningProvider.SetIconAlignment(this.groupBox1, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("groupBox1.IconAlignment1"))));
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;
            // 
            // disperseVerticalBtn
            // 
            this._errorProvider.SetIconAlignment(this.disperseVerticalBtn, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("disperseVerticalBtn.IconAlignment"))));
            this._warningProvider.SetIconAlignment(this.disperseVerticalBtn, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("disperseVerticalBtn.IconAlignment1"))));
            resources.ApplyResources(this.disperseVerticalBtn, "disperseVerticalBtn");
            this.disperseVerticalBtn.ImageList = this.imageList;
            this.disperseVerticalBtn.Name = "disperseVerticalBtn";
            this.disperseVerticalBtn.Click += new System.EventHandler(this.disperseVerticalBtn_Click);
            // 
            // imageList
            // 
            this.imageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList.ImageStream")));
            this.imageList.TransparentColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(0)))), ((int)(((byte)(128)))));
            this.imageList.Images.SetKeyName(0, "");
            this.imageList.Images.SetKeyName(1, "");
            this.imageList.Images.SetKeyName(2, "");
            this.imageList.Images.SetKeyName(3, "");
            this.imageList.Images.SetKeyName(4, "");
            this.imageList.Images.SetKeyName(5, "");
            this.imageList.Images.SetKeyName(6, "DisperseVertical.bmp");
            this.imageList.Images.SetKeyName(7, "DisperseHorizontal.bmp");
            this.imageList.Images.SetKeyName(8, "Align1.png");
            // 
            // rightBtn
            // 
            this._errorProvider.SetIconAlignment(this.rightBtn, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("rightBtn.IconAlignment"))));
            this._warningProvider.SetIconAlignment(this.rightBtn, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("rightBtn.IconAlignment1"))));
            resources.ApplyResources(this.rightBtn, "rightBtn");
            this.rightBtn.ImageList = this.imageList;
            this.rightBtn.Name = "rightBtn";
            this.rightBtn.Click += new System.EventHandler(this.rightBtn_Click);
            // 
            // leftBtn
            // 
            this._errorProvider.SetIconAlignment(this.leftBtn, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("leftBtn.IconAlignment"))));
            this._warningProvider.SetIconAlignment(this.leftBtn, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("leftBtn.IconAlignment1"))));
            resources.ApplyResources(this.leftBtn, "leftBtn");
            this.leftBtn.ImageList = this.imageList;
            this.leftBtn.Name = "leftBtn";
            this.leftBtn.Click += new System.EventHandler(this.leftBtn_Click);
            // 
            // centerVBtn
            // 
            this._errorProvider.SetIconAlignment(this.centerVBtn, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("centerVBtn.IconAlignment"))));
            this._warningProvider.SetIconAlignment(this.centerVBtn, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("centerVBtn.IconAlignment1"))));
            resources.ApplyResources(this.centerVBtn, "centerVBtn");
            this.centerVBtn.ImageList = this.imageList;
            this.centerVBtn.Name = "centerVBtn";
            this.centerVBtn.Click += new System.EventHandler(this.centerVBtn_Click);
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.topBtn);
            this.groupBox2.Controls.Add(this.centerHBtn);
            this.groupBox2.Controls.Add(this.bottomBtn);
            this.groupBox2.Controls.Add(this.disperseHorizontalBtn);
            this.groupBox2.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this._errorProvider.SetIconAlignment(this.groupBox2, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("groupBox2.IconAlignment"))));
            this._warningProvider.SetIconAlignment(this.groupBox2, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("groupBox2.IconAlignment1"))));
            resources.ApplyResources(this.groupBox2, "groupBox2");
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.TabStop = false;
            // 
            // disperseHorizontalBtn
            // 
            this._errorProvider.SetIconAlignment(this.disperseHorizontalBtn, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("disperseHorizontalBtn.IconAlignment"))));
            this._warningProvider.SetIconAlignment(this.disperseHorizontalBtn, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("disperseHorizontalBtn.IconAlignment1"))));
            resources.ApplyResources(this.disperseHorizontalBtn, "disperseHorizontalBtn");
            this.disperseHorizontalBtn.ImageList = this.imageList;
            this.disperseHorizontalBtn.Name = "disperseHorizontalBtn";
            this.disperseHorizontalBtn.Click += new System.EventHandler(this.disperseHorizontalBtn_Click);
            // 
            // bottomBtn
            // 
            this._errorProvider.SetIconAlignment(this.bottomBtn, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("bottomBtn.IconAlignment"))));
            this._warningProvider.SetIconAlignment(this.bottomBtn, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("bottomBtn.IconAlignment1"))));
            resources.ApplyResources(this.bottomBtn, "bottomBtn");
            this.bottomBtn.ImageList = this.imageList;
            this.bottomBtn.Name = "bottomBtn";
            this.bottomBtn.Click += new System.EventHandler(this.bottomBtn_Click);
            // 
            // centerHBtn
            // 
            this._errorProvider.SetIconAlignment(this.centerHBtn, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("centerHBtn.IconAlignment"))));
            this._warningProvider.SetIconAlignment(this.centerHBtn, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("centerHBtn.IconAlignment1"))));
            resources.ApplyResources(this.centerHBtn, "centerHBtn");
            this.centerHBtn.ImageList = this.imageList;
            this.centerHBtn.Name = "centerHBtn";
            this.centerHBtn.Click += new System.EventHandler(this.centerHBtn_Click);
            // 
            // topBtn
            // 
            this._errorProvider.SetIconAlignment(this.topBtn, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("topBtn.IconAlignment"))));
            this._warningProvider.SetIconAlignment(this.topBtn, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("topBtn.IconAlignment1"))));
            resources.ApplyResources(this.topBtn, "topBtn");
            this.topBtn.ImageList = this.imageList;
            this.topBtn.Name = "topBtn";
            this.topBtn.Click += new System.EventHandler(this.topBtn_Click);
            // 
            // okBtn
            // 
            resources.ApplyResources(this.okBtn, "okBtn");
            this._errorProvider.SetIconAlignment(this.okBtn, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("okBtn.IconAlignment"))));
            this._warningProvider.SetIconAlignment(this.okBtn, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("okBtn.IconAlignment1"))));
            this.okBtn.Name = "okBtn";
            this.okBtn.Click += new System.EventHandler(this.okBtn_Click);
            // 
            // cancelBtn
            // 
            resources.ApplyResources(this.cancelBtn, "cancelBtn");
            this._errorProvider.SetIconAlignment(this.cancelBtn, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("cancelBtn.IconAlignment"))));
            this._warningProvider.SetIconAlignment(this.cancelBtn, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("cancelBtn.IconAlignment1"))));
            this.cancelBtn.Name = "cancelBtn";
            this.cancelBtn.Click += new System.EventHandler(this.cancelBtn_Click);
            // 
            // statusLabel
            // 
            this.statusLabel.ForeColor = System.Drawing.Color.Red;
            this._errorProvider.SetIconAlignment(this.statusLabel, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("statusLabel.IconAlignment"))));
            this._warningProvider.SetIconAlignment(this.statusLabel, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("statusLabel.IconAlignment1"))));
            resources.ApplyResources(this.statusLabel, "statusLabel");
            this.statusLabel.Name = "statusLabel";
            // 
            // undoBtn
            // 
            resources.ApplyResources(this.undoBtn, "undoBtn");
            this._errorProvider.SetIconAlignment(this.undoBtn, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("undoBtn.IconAlignment"))));
            this._warningProvider.SetIconAlignment(this.undoBtn, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("undoBtn.IconAlignment1"))));
            this.undoBtn.Name = "undoBtn";
            this.undoBtn.Click += new System.EventHandler(this.undoBtn_Click);
            // 
            // checkBoxDispOpt
            // 
            this._warningProvider.SetIconAlignment(this.checkBoxDispOpt, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("checkBoxDispOpt.IconAlignment"))));
            this._errorProvider.SetIconAlignment(this.checkBoxDispOpt, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("checkBoxDispOpt.IconAlignment1"))));
            resources.ApplyResources(this.checkBoxDispOpt, "checkBoxDispOpt");
            this.checkBoxDispOpt.Name = "checkBoxDispOpt";
            this.checkBoxDispOpt.UseVisualStyleBackColor = true;
            // 
            // brandedTitleBar1
            // 
            this.brandedTitleBar1.Branding = Galrono.Windows.Forms.BrandedTitleBar.Brand.EMapper;
            resources.ApplyResources(this.brandedTitleBar1, "brandedTitleBar1");
            this._errorProvider.SetIconAlignment(this.brandedTitleBar1, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("brandedTitleBar1.IconAlignment"))));
            this._warningProvider.SetIconAlignment(this.brandedTitleBar1, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("brandedTitleBar1.IconAlignment1"))));
            this.brandedTitleBar1.Image = ((System.Drawing.Image)(resources.GetObject("brandedTitleBar1.Image")));
            this.brandedTitleBar1.ImageWidth = 55;
            this.brandedTitleBar1.Name = "brandedTitleBar1";
            this.brandedTitleBar1.ShowHelp = true;
            this.brandedTitleBar1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
            this.brandedTitleBar1.TextColor = System.Drawing.Color.Black;
            this.brandedTitleBar1.TextHaloColor = System.Drawing.Color.Transparent;
            this.brandedTitleBar1.HelpClick += new System.EventHandler(this.brandedTitleBar1_HelpClick);
            // 
            // AlignmentForm
            // 
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.brandedTitleBar1);
            this.Controls.Add(this.statusLabel);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.checkBoxDispOpt);
            this.Controls.Add(this.undoBtn);
            this.Controls.Add(this.okBtn);
            this.Controls.Add(this.cancelBtn);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "AlignmentForm";
            this.Load += new System.EventHandler(this.AlignmentForm_Load);
            this.Activated += new System.EventHandler(this.AlignmentForm_Activated);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.AlignmentForm_FormClosing);
            ((System.ComponentModel.ISupportInitialize)(this._errorProvider)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._warningProvider)).EndInit();
            this.groupBox1.ResumeLayout(false);
            this.groupBox2.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        private void AlignmentForm_Load(object sender, System.EventArgs e)
        {
        }

        /// <summary>
        /// Runs on every activation, so the count and button states refresh after the user changes
        /// the selection elsewhere and comes back.
        /// </summary>
        private void AlignmentForm_Activated(object sender, System.EventArgs e)
        {
            UpdateStatus();
        }

        /// <summary>
        /// Reads the selection count. Fewer than two gives a red prompt and disables all eight
        /// align and disperse buttons; two or more gives a blue count message and enables them. The
        /// Undo, OK and Cancel buttons are not touched here.
        /// </summary>
        private void UpdateStatus()
        {
            string strStatusText;
            int
                iSelectionCount = _mapInfo.GetSelectionCount();
            bool
                bEnableAlignButtons = false;

            // Zero or one selected object leaves nothing to align against.
            if (iSelectionCount <= 1)
            {
                strStatusText = string.Format(Properties.Resources.PromptSelect2OrMore);
            }
            else
            {
                strStatusText = string.Format(Properties.Resources.PromptNItemsSelected, iSelectionCount);
                bEnableAlignButtons = true;
            }

            this.statusLabel.Text = strStatusText;
            if (bEnableAlignButtons)
            {
                this.statusLabel.ForeColor = Color.Blue;
            }
            else
            {
                this.statusLabel.ForeColor = Color.Red;
            }

            this.leftBtn.Enabled = bEnableAlignButtons;
            this.centerVBtn.Enabled = bEnableAlignButtons;
            this.rightBtn.Enabled = bEnableAlignButtons;
            this.topBtn.Enabled = bEnableAlignButtons;
            this.centerHBtn.Enabled = bEnableAlignButtons;
            this.bottomBtn.Enabled = bEnableAlignButtons;
            this.disperseVerticalBtn.Enabled = bEnableAlignButtons;
            this.disperseHorizontalBtn.Enabled = bEnableAlignButtons;
        }

        /// <summary>
        /// Discards the undo history and closes without calling SaveTable, so edited tables are not
        /// saved here. FormClosing still runs and closes the last selection table.
        /// </summary>
        private void cancelBtn_Click(object sender, System.EventArgs e)
        {
            _unDoRecX.Clear();
            _unDoRecY.Clear();

            this.Close();
        }

        private void okBtn_Click(object sender, System.EventArgs e)
        {
            // The save prompt appears only after at least one align or disperse operation;
            // answering No closes without saving.
            if (_tableChangedArray.Count > 0)
            {
                string strMsg = Properties.Resources.PromptSaveChangedTables;

                if (MessageBox.Show(strMsg, this.Text, MessageBoxButtons.YesNo) == DialogResult.Yes)
                {
                    // A table edited in several operations is listed once per operation, so it is
                    // saved once per entry.
                    foreach (string strWorkTable in _tableChangedArray)
                    {
                        _mapInfo.SaveTable(strWorkTable);
                    }
                }
            }
            _unDoRecX.Clear();
            _unDoRecY.Clear();

            this.Close();
        }

        private void leftBtn_Click(object sender, System.EventArgs e)
        {
            AlignSelection(AlignmentType.Left);
        }

        private void topBtn_Click(object sender, System.EventArgs e)
        {
            AlignSelection(AlignmentType.Top);
        }

        private void centerVBtn_Click(object sender, System.EventArgs e)
        {
            AlignSelection(AlignmentType.CenterVertical);
        }

        private void centerHBtn_Click(object sender, System.EventArgs e)
        {
            AlignSelection(AlignmentType.CenterHorizontal);
        }

        private void rightBtn_Click(object sender, System.EventArgs e)
        {
            AlignSelection(AlignmentType.Right);
        }

        private void bottomBtn_Click(object sender, System.EventArgs e)
        {
            AlignSelection(AlignmentType.Bottom);
        }

        private void disperseVerticalBtn_Click(object sender, System.EventArgs e)
        {
            DisperseSelection(AlignmentType.DisperseVertical);
        }

        private void disperseHorizontalBtn_Click(object sender, System.EventArgs e)
        {
            DisperseSelection(AlignmentType.DisperseHorizontal);
        }


        /// <summary>
        /// Works in two passes. The first loads every selected object, snapshots it for undo, and
        /// builds one bounding box over all points of all objects. The second picks the target line
        /// from that box, computes one offset per object, subtracts it from every point of that
        /// object, and writes each object back. Left, CenterVertical and Right move objects only
        /// along X; Top, CenterHorizontal and Bottom move them only along Y.
        /// </summary>
        private bool AlignSelection(AlignmentType alignment)
        {
            bool
                retVal = false;

            string
                strWorkTable = _mapInfo.GetSelectionName();
            string
                strWorkObj = "_alignObj";

            int
                iSelected;
            int
                iNumObjPoints,
                iObjectIndex,
                iObjectPointIndex;

            double
                minX = 0.0,
                minY = 0.0,
                maxX = 0.0,
                maxY = 0.0;
            double
                minYI, maxYI, minXI, maxXI,
                alignX = 0.0, alignY = 0.0;

            double[][]
                objPointsX = null;
            double[][]
                objPointsY = null;

            bool
                bDoBelowStuff = false;

            double
                dXtoMove = 0.0,
                dYtoMove = 0.0;

            bool
                bAligning = false;

            int
                alignObjCount = _mapInfo.GetSelectionCount();

            // An empty selection returns before any snapshot or table entry is recorded.
            if (alignObjCount < 1)
            {
                return false;
            }

            // Recorded before any edit, so this table is offered for saving on OK even if no
            // object write succeeds.
            _tableChangedArray.Add(_mapInfo.GetSelectionBaseTable());
            _strLastSelectionTable = strWorkTable;

            objPointsX = new double[alignObjCount][];
            objPointsY = new double[alignObjCount][];

            _objOrigPointsX = new double[alignObjCount][];
            _objOrigPointsY = new double[alignObjCount][];

            // Opens a new undo snapshot at key Count, which is the next sequence number because
            // the keys stay contiguous.
            _unDoRecX.Add(_unDoRecX.Count, new Dictionary<int, double[]>());
            _unDoRecY.Add(_unDoRecY.Count, new Dictionary<int, double[]>());

            for (iSelected = 0; iSelected < alignObjCount; iSelected++)
            {
                // Records are addressed by position 0..count-1 in the selection table. Each
                // record's object is loaded into the named object variable before its points are
                // read.
                _mapInfo.SetTableCurrentRec(strWorkTable, iSelected);
                _mapInfo.LoadObject(strWorkObj, strWorkTable);

                iNumObjPoints = _mapInfo.GetObjectPoints(strWorkObj, out objPointsX[iSelected], out objPointsY[iSelected]);

                // The clone is taken before the shift below changes objPointsX in place; the undo
                // dictionary keeps a reference to this copy.
                _objOrigPointsX[iSelected] = (double[])objPointsX[iSelected].Clone();
                _objOrigPointsY[iSelected] = (double[])objPointsY[iSelected].Clone();

                _unDoRecX[_unDoRecX.Count - 1].Add(iSelected, _objOrigPointsX[iSelected]);
                _unDoRecY[_unDoRecY.Count - 1].Add(iSelected, _objOrigPointsY[iSelected]);


                // The bounding box starts from the first point of the first object rather than
                // from zero, so it is correct for any coordinate range; the point loop then widens
                // it.
                if (iSelected == 0)
                {
                    minX = objPointsX[iSelected][0];
                    minY = objPointsY[iSelected][0];
                    maxX = objPointsX[iSelected][0];
                    maxY = objPointsY[iSelected][0];
                }

                for (iObjectPointIndex = 0; iObjectPointIndex < iNumObjPoints; iObjectPointIndex++)
                {
                    // A point below the current minimum cannot also exceed the maximum, so the
                    // maximum is only tested in the else branch.
                    if (objPointsX[iSelected][iObjectPointIndex] < minX)
                    {
                        minX = objPointsX[iSelected][iObjectPointIndex];
                    }
                    else
                    {
                        if (objPointsX[iSelected][iObjectPointIndex] > maxX)
                        {
                            maxX = objPointsX[iSelected][iObjectPointIndex];
                        }
                    }
                    if (objPointsY[iSelected][iObjectPointIndex] < minY)
                    {
                        minY = objPointsY[iSelected][iObjectPointIndex];
                    }
                    else
                    {
                        if (objPointsY[iSelected][iObjectPointIndex] > maxY)
                        {
                            maxY = objPointsY[iSelected][iObjectPointIndex];
                        }
                    }
                }
            }

            // Y grows upward here: Top takes maxY and Bottom takes minY. The two center cases take
            // the middle of the combined box on X or Y. Any other value returns false before any
            // object is written.
            switch (alignment)
            {
                case AlignmentType.Left:
                    bAligning = true;
                    alignX = minX;
                    break;

                // Example: objects spanning X 2..5 and 4..9 give minX 2 and maxX 9, so alignX = 2
                // + 7/2 = 5.5.
                case AlignmentType.CenterVertical:
                    bAligning = true;
                    alignX = minX + (((maxX - minX) / 2));
                    break;

                case AlignmentType.Right:
                    bAligning = true;
                    alignX = maxX;
                    break;

                case AlignmentType.Top:
                    bDoBelowStuff = true;
                    alignY = maxY;
                    break;

                case AlignmentType.CenterHorizontal:
                    bDoBelowStuff = true;
                    alignY = minY + (((maxY - minY) / 2));
                    break;

                case AlignmentType.Bottom:
                    bDoBelowStuff = true;
                    alignY = minY;
                    break;

                default:
                    return false;
            }

            // Both offsets reset to zero for each object, so the axis not being aligned is left
            // unchanged by the subtraction below.
            for (iObjectIndex = 0; iObjectIndex < alignObjCount; iObjectIndex++)
            {
                dXtoMove = 0;
                dYtoMove = 0;
                if (bAligning)
                {
                    iNumObjPoints = objPointsX[iObjectIndex].Length;
                    // For centering, the offset is the object's own X midpoint minus alignX. The
                    // 2..5 object has midpoint 3.5 and offset -2, so it becomes 4..7 and is
                    // centered on 5.5.
                    if (alignment == AlignmentType.CenterVertical)
                    {
                        minXI = objPointsX[iObjectIndex][0];
                        maxXI = objPointsX[iObjectIndex][0];
                        for (iObjectPointIndex = 1; iObjectPointIndex < iNumObjPoints; iObjectPointIndex++)
                        {
                            if (objPointsX[iObjectIndex][iObjectPointIndex] < minXI)
                            {
                                minXI = objPointsX[iObjectIndex][iObjectPointIndex];
                            }
                            else
                            {
                                if (objPointsX[iObjectIndex][iObjectPointIndex] > maxXI)
                                {
                                    maxXI = objPointsX[iObjectIndex][iObjectPointIndex];
                                }
                            }
                        }
                        dXtoMove = (minXI + (((maxXI - minXI) / 2))) - alignX;
                    }
                    else
                    {
                        // For edges, the offset is the signed distance from alignX to the object's
                        // nearest point. With Left, every point lies at or right of minX, so the
                        // nearest point is the object's left edge: the 4..9 object gets offset 2
                        // and becomes 2..7. With Right (alignX 9), the 2..5 object gets offset -4
                        // and becomes 6..9.
                        dXtoMove = objPointsX[iObjectIndex][0] - alignX;
                        for (iObjectPointIndex = 1; iObjectPointIndex < iNumObjPoints; iObjectPointIndex++)
                        {
                            if (Math.Abs(objPointsX[iObjectIndex][iObjectPointIndex] - alignX) < Math.Abs(dXtoMove))
                            {
                                dXtoMove = objPointsX[iObjectIndex][iObjectPointIndex] - alignX;
                            }
                        }

                    }
                }

                if (bDoBelowStuff)
                {
                    iNumObjPoints = objPointsY[iObjectIndex].Length;
                    // Mirrors the X case on Y: CenterHorizontal uses the object's own Y midpoint,
                    // and Top and Bottom use its nearest Y point.
                    if (alignment == AlignmentType.CenterHorizontal)
                    {
                        minYI = objPointsY[iObjectIndex][0];
                        maxYI = objPointsY[iObjectIndex][0];
                        for (iObjectPointIndex = 1; iObjectPointIndex < iNumObjPoints; iObjectPointIndex++)
                        {
                            if (objPointsY[iObjectIndex][iObjectPointIndex] < minYI)
                            {
                                minYI = objPointsY[iObjectIndex][iObjectPointIndex];
                            }
                            else
                            {
                                if (objPointsY[iObjectIndex][iObjectPointIndex] > maxYI)
                                {
                                    maxYI = objPointsY[iObjectIndex][iObjectPointIndex];
                                }
                            }
                        }
                        dYtoMove = (minYI + (((maxYI - minYI) / 2))) - alignY;
                    }
                    else
                    {
                        dYtoMove = objPointsY[iObjectIndex][0] - alignY;
                        for (iObjectPointIndex = 1; iObjectPointIndex < iNumObjPoints; iObjectPointIndex++)
                        {
                            if (Math.Abs(objPointsY[iObjectIndex][iObjectPointIndex] - alignY) < Math.Abs(dYtoMove))
                            {
                                dYtoMove = objPointsY[iObjectIndex][iObjectPointIndex] - alignY;
                            }
                        }

                    }
                }
                // Both arrays are walked with the Y length, which relies on GetObjectPoints
                // returning X and Y arrays of equal length.
                iNumObjPoints = objPointsY[iObjectIndex].Length;
                for (iObjectPointIndex = 0; iObjectPointIndex < iNumObjPoints; iObjectPointIndex++)
                {
                    objPointsX[iObjectIndex][iObjectPointIndex] -= dXtoMove;
                    objPointsY[iObjectIndex][iObjectPointIndex] -= dYtoMove;
                }
            }


            // Each record is reloaded by the same position used for reading, so records must keep
            // their order between the two passes. The "Obj" column is updated only when
            // SetObjectPoints accepts the new points.
            for (iObjectIndex = 0; iObjectIndex < alignObjCount; iObjectIndex++)
            {
                _mapInfo.SetTableCurrentRec(strWorkTable, iObjectIndex);
                _mapInfo.LoadObject(strWorkObj, strWorkTable);
                if (_mapInfo.SetObjectPoints(strWorkObj, objPointsX[iObjectIndex], objPointsY[iObjectIndex]))
                {
                    _mapInfo.SetTableFieldValue(strWorkTable, "Obj", strWorkObj, iObjectIndex);
                }
            }

            // Undo becomes available once an operation has written its objects.
            this.undoBtn.Enabled = true;

            return retVal;
        }

        /// <summary>
        /// Restores the newest snapshot into the last selection table record by record, by
        /// position, then drops that snapshot so the next click restores the one before it.
        /// </summary>
        private void undoBtn_Click(object sender, EventArgs e)
        {
            string strWorkTable, strWorkObj;
            int i, originalPointsLength;

            strWorkObj = "_alignObj";

            // No operation has run yet, so there is nothing to restore.
            if (_tableChangedArray.Count < 1)
            {
                MessageBox.Show(this, Properties.Resources.PromptErrorNothingToUndo, Properties.Resources.PromptError);
                return;
            }


            // The number of records to restore comes from the newest snapshot. Once all snapshots
            // are used up, it falls back to the length of the last operation's copy; the loop
            // below then writes nothing, and removing key -1 does nothing.
            originalPointsLength = (_unDoRecX.Count > 0) ? _unDoRecX[_unDoRecX.Count - 1].Count : _objOrigPointsX.Length;
            // Restoring by position only reaches the right objects if the table still has as many
            // rows as the snapshot has entries; otherwise undo stops with an error.
            if (_mapInfo.GetTableRowCount(_strLastSelectionTable) != originalPointsLength)
            {
                MessageBox.Show(this, "Error, Number of items in selection has changed. Cannot Undo", Properties.Resources.PromptError);
                return;
            }

            strWorkTable = _strLastSelectionTable;
            for (i = 0; i < originalPointsLength; i++)
            {
                _mapInfo.SetTableCurrentRec(strWorkTable, i);
                _mapInfo.LoadObject(strWorkObj, strWorkTable);

                // Writes only while a snapshot exists; each record gets the X and Y arrays stored
                // for its position.
                if (_unDoRecX.Count > 0)
                {
                    if (_mapInfo.SetObjectPoints(strWorkObj, _unDoRecX[_unDoRecX.Count - 1][i], _unDoRecY[_unDoRecY.Count - 1][i]))
                    {
                        _mapInfo.SetTableFieldValue(strWorkTable, "Obj", strWorkObj, i);
                    }
                }
            }

            // Removing the newest key keeps the remaining keys contiguous, so Count-1 still names
            // the next snapshot to restore.
            this._unDoRecX.Remove(this._unDoRecX.Count - 1);
            this._unDoRecY.Remove(this._unDoRecY.Count - 1);
        }

        /// <summary>
        /// Loads and snapshots each object as AlignSelection does, and records its location point
        /// on the chosen axis: X for horizontal, Y for vertical. It sorts these values ascending,
        /// then shifts each object along that axis only, so the values end up evenly spaced between
        /// the smallest and largest, which stay in place. Every object is then written back, and
        /// the method returns true.
        /// </summary>
        private bool DisperseSelection(AlignmentType alignment)
        {
            string
                strWorkTable = _mapInfo.GetSelectionName();
            string
                strWorkObj = "_alignObj";

            int
                iNumObjPoints,
                i, j, k;

            int
                iNumDispObjects;
            double
                centroidX,
                centroidY;

            double[][]
                objPointsX = null;
            double[][]
                objPointsY = null;

            SortItem[]
                sortItems;

            int
                iSelectionCount = _mapInfo.GetSelectionCount();

            if (iSelectionCount < 1)
            {
                return false;
            }

            _tableChangedArray.Add(_mapInfo.GetSelectionBaseTable());
            _strLastSelectionTable = strWorkTable;

            objPointsX = new double[iSelectionCount][];
            objPointsY = new double[iSelectionCount][];

            sortItems = new SortItem[iSelectionCount];

            // Undo stays disabled while the objects are rewritten and is enabled again at the end.
            this.undoBtn.Enabled = false;

            _objOrigPointsX = new double[iSelectionCount][];
            _objOrigPointsY = new double[iSelectionCount][];

            _unDoRecX.Add(_unDoRecX.Count, new Dictionary<int, double[]>());
            _unDoRecY.Add(_unDoRecY.Count, new Dictionary<int, double[]>());

            for (j = 0; j < iSelectionCount; j++)
            {
                _mapInfo.SetTableCurrentRec(strWorkTable, j);
                _mapInfo.LoadObject(strWorkObj, strWorkTable);

                iNumObjPoints = _mapInfo.GetObjectPoints(strWorkObj, out objPointsX[j], out objPointsY[j]);

                _objOrigPointsX[j] = (double[])objPointsX[j].Clone();
                _objOrigPointsY[j] = (double[])objPointsY[j].Clone();
                _unDoRecX[_unDoRecX.Count - 1].Add(j, _objOrigPointsX[j]);
                _unDoRecY[_unDoRecY.Count - 1].Add(j, _objOrigPointsY[j]);

                // The location used for ordering comes from GetPointObjectLocation, not from the
                // point arrays, so it is read here while this record's object is loaded.
                _mapInfo.GetPointObjectLocation(strWorkObj, out centroidX, out centroidY);

                sortItems[j] = new SortItem();
                sortItems[j].RecNo = j;
                if (alignment == AlignmentType.DisperseHorizontal)
                {
                    sortItems[j].Centriod = centroidX;
                }
                else
                {
                    sortItems[j].Centriod = centroidY;
                }
            }


            // Sorts ascending by location through SortItem.CompareTo; RecNo keeps each item's link
            // to its record and point arrays. Array.Sort is not stable, so items with equal
            // locations can end up in any order.
            Array.Sort(sortItems);

            // determine number of different centroids.
            int iDispOptSortGroup = -1;
            // Equal locations share a group number, and distinct ones get consecutive numbers from
            // 0. Starting lastCentroid at double.MinValue makes the first item open group 0.
            // Locations 0, 0, 4, 10 give groups 0, 0, 1, 2 and iNumDispObjects 3.
            double lastCentroid = double.MinValue;
            for (j = 0; j < iSelectionCount; j++)
            {
                if (sortItems[j].Centriod == lastCentroid)
                {
                    sortItems[j].Id = iDispOptSortGroup;
                }
                else
                {
                    lastCentroid = sortItems[j].Centriod;
                    iDispOptSortGroup++;
                    sortItems[j].Id = iDispOptSortGroup;
                }
            }

            iNumDispObjects = iDispOptSortGroup + 1;

            double
                totalDispSpace, gapBetwObj, moveAmount;

            int
                currItem;
            // Without the option, each object gets its own slot by sorted position, so objects
            // sharing a location are pulled apart in sort order. Locations 0, 1, 7 give a span of
            // 7 and a gap of 3.5, so the targets are 0, 3.5, 7 and only the middle object moves,
            // by +2.5.
            if (!checkBoxDispOpt.Checked) // Disperse all items so that the centroids are evenly distributed
            {                             // items with same centroids will go where ever
                totalDispSpace = sortItems[iSelectionCount - 1].Centriod - sortItems[0].Centriod;
                // With a single object the gap is zero, and so is its move amount.
                gapBetwObj = (iSelectionCount > 1) ? totalDispSpace / (iSelectionCount - 1) : 0.0;
                if (alignment == AlignmentType.DisperseHorizontal)
                {
                    for (i = 0; i < iSelectionCount; i++)
                    {
                        // Get centroid X
                        // compare need location with actual
                        currItem = sortItems[i].RecNo;
                        // The move is target minus current location. The first sorted item's
                        // target is its own location, and the last one's is the first plus the
                        // full span, so both ends stay in place.
                        moveAmount = sortItems[0].Centriod + (i * gapBetwObj) - sortItems[i].Centriod;

                        iNumObjPoints = objPointsX[currItem].Length;
                        for (k = 0; k < iNumObjPoints; k++)
                        {
                            objPointsX[currItem][k] += moveAmount;
                        }
                    }
                }
                else // AlignmentType.DisperseVertical
                {
                    for (i = 0; i < iSelectionCount; i++)
                    {
                        // compare need location with actual
                        currItem = sortItems[i].RecNo;
                        moveAmount = sortItems[0].Centriod + (i * gapBetwObj) - sortItems[i].Centriod;

                        iNumObjPoints = objPointsY[currItem].Length;
                        for (k = 0; k < iNumObjPoints; k++)
                        {
                            objPointsY[currItem][k] += moveAmount;
                        }
                    }
                }
            }
            else
            {
                // With the option, objects sharing a location share a slot and move together.
                // Locations 0, 0, 4, 10 give a gap of 10/2 = 5 and targets 0, 0, 5, 10, so the
                // object at 4 moves by +1. When all locations are equal there is one group, the
                // gap is zero, and nothing moves.
                totalDispSpace = sortItems[iSelectionCount - 1].Centriod - sortItems[0].Centriod;
                gapBetwObj = (iNumDispObjects > 1) ? totalDispSpace / (iNumDispObjects - 1) : 0.0;
                if (alignment == AlignmentType.DisperseHorizontal)
                {
                    for (i = 0; i < iSelectionCount; i++)
                    {
                        // Get centroid X
                        // compare need location with actual
                        currItem = sortItems[i].RecNo;
                        moveAmount = sortItems[0].Centriod + (sortItems[i].Id * gapBetwObj) - sortItems[i].Centriod;

                        iNumObjPoints = objPointsX[currItem].Length;
                        for (k = 0; k < iNumObjPoints; k++)
                        {
                            objPointsX[currItem][k] += moveAmount;
                        }
                    }
                }
                else // AlignmentType.DisperseVertical
                {
                    for (i = 0; i < iSelectionCount; i++)
                    {
                        // compare need location with actual
                        currItem = sortItems[i].RecNo;
                        moveAmount = sortItems[0].Centriod + (sortItems[i].Id * gapBetwObj) - sortItems[i].Centriod;

                        iNumObjPoints = objPointsY[currItem].Length;
                        for (k = 0; k < iNumObjPoints; k++)
                        {
                            objPointsY[currItem][k] += moveAmount;
                        }
                    }
                }
            }
            // Both arrays are written back for every record, even though only one axis was
            // changed.
            for (i = 0; i < iSelectionCount; i++)
            {
                _mapInfo.SetTableCurrentRec(strWorkTable, i);
                _mapInfo.LoadObject(strWorkObj, strWorkTable);
                if (_mapInfo.SetObjectPoints(strWorkObj, objPointsX[i], objPointsY[i]))
                {
                    _mapInfo.SetTableFieldValue(strWorkTable, "Obj", strWorkObj, i);
                }
            }

            this.undoBtn.Enabled = true;

            return true;
        }

        #region Nested Type: SortItem

        /// <summary>
        /// Sort key for dispersal: the record position, the location group number and the location
        /// on the chosen axis.
        /// </summary>
        private class SortItem : IComparable<SortItem>
        {
            public int RecNo;
            public int Id;
            public double Centriod;

            #region IComparable<SortItem> Members

            /// <summary>
            /// Orders by Centriod alone. Equality is exact, so values that differ only by rounding
            /// sort as distinct and fall into separate groups.
            /// </summary>
            public int CompareTo(SortItem other)
            {
                if (this.Centriod == other.Centriod)
                {
                    return 0;
                }
                else if (Centriod > other.Centriod)
                {
                    return 1;
                }
                else
                {
                    return -1;
                }
            }

            #endregion
        }

        #endregion

        /// <summary>
        /// Opens the help file at the path supplied by the connection, at a fixed topic id.
        /// </summary>
        private void brandedTitleBar1_HelpClick(object sender, EventArgs e)
        {
            System.Windows.Forms.Help.ShowHelp(this, _mapInfo.HelpPath(), HelpNavigator.TopicId, "601062");
        }

        /// <summary>
        /// Runs for OK, Cancel and the window's close box alike. The last selection table is closed
        /// only if an operation ran and the table is still open.
        /// </summary>
        private void AlignmentForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Close the last selection table
            if (!string.IsNullOrEmpty(_strLastSelectionTable))
            {
                if (_mapInfo.GetTableOpen(_strLastSelectionTable))
                {
                    _mapInfo.CloseTable(_strLastSelectionTable);
                }
            }
        }
    }
}
