using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace Galrono.Windows {

    /// <summary>
    /// Dialog for choosing how structure dip/plunge text labels are displayed.
    /// </summary>
    public partial class StructureTextLabelsForm : Form {
        #region Helper Classes

        /// <summary>
        /// Collection class for dealing with multiple Label objects. Contains some convenience logic
        /// for dealing with the addition and subsequent removal of Label objects that may be left 
        /// behind when a user adds a label but does not save it.
        /// </summary>
        public class Labels {

            #region Private fields

            /// <summary>
            /// Backing list for labels
            /// </summary>
            private List<Label> _labels = null;

            #endregion

            #region Constructor

            /// <summary>
            /// Default .ctor
            /// </summary>
            public Labels() {
                // void out backing labels collection
                _labels = new List<Label>(3); // Only ever hold 3 Label objects given the types of classes
            }
            #endregion

            #region Public methods

            /// <summary>
            /// Gets the count of Labels 
            /// in the managed collection.
            /// </summary>
            /// <returns></returns>
            public int Count() {
                return _labels.Count();
            }

            /// <summary>
            /// Clears the current flag of all Labels in managed collection.
            /// </summary>
            public void ResetCurrent() {
                foreach (var l in _labels) {
                    l.Current = false;
                }
            }

            /// <summary>
            /// Removes any unsaved Labels from the collection.
            /// </summary>
            public void Remove() {
                // Walks backwards so removing an entry does not shift an unvisited one into the
                // current index.
                for (int i = _labels.Count - 1; i >= 0; i--) {
                    if (!_labels[i].Saved) {
                        _labels.Remove(_labels[i]);
                    }
                }


                // Always reset the current label to a saved Label if there 
                // is no current Label (e.g. if you added and removed the current Label)
                if (GetCurrent() == null && _labels.Count() > 0) {
                    // If the current label was unsaved and just removed, the first remaining label
                    // becomes current. With an empty list nothing is current.
                    SetCurrent(_labels[0]);
                }
            }

            /// <summary>
            /// Finalizes the undo operations of the Label class
            /// </summary>
            public void Undo() {
                // Unsaved labels are dropped first, so only committed ones have their values
                // rolled back.
                Remove();
                foreach (var l in _labels) {
                    if (l.IsDirty)
                        l.UndoChanges();
                }
            }

            /// <summary>
            /// Gets the value at index in the managed 
            /// collection (zero based) or returns 
            /// null if the value is out of range.
            /// </summary>
            /// <param name="index"></param>
            /// <returns></returns>
            public Label this[int index] {
                get {
                    // An out-of-range index, including any index on an empty collection, gives
                    // null rather than throwing.
                    if ((index >= 0) && (index < _labels.Count())) {
                        return _labels[index];
                    }
                    else { return null; }
                }
            }

            /// <summary>
            /// Adds a label object to the managed collect
            /// of Label objects and makes it the current label.
            /// </summary>
            /// <param name="label"></param>
            public void Add(Label label) {
                if (label != null) {
                    // clear currents and insert label
                    ResetCurrent();
                    // One label per LabelType; when the type is already held, the collection is
                    // left unchanged.
                    if (!Exists(label.LabType))
                        _labels.Add(label);

                    // Add requires post-init functions be called
                    label.Current = true;
                    // New labels start unsaved, so the next Save or Undo discards them unless Save
                    // finds them current.
                    label.Saved = false;
                }
            }

            /// <summary>
            /// Saves all unsaved Labels
            /// </summary>
            public void Save() {
                // With no current label, Save does nothing.
                if (GetCurrent() != null) {
                    Label cur = GetCurrent();
                    ResetCurrent();
                    cur.Current = true;
                    // Marking it saved copies FontClause and MapScale into the undo copies, which
                    // makes them what Cancel returns to.
                    cur.Saved = true;
                    // Drops the other unsaved labels; earlier saved labels stay even when not
                    // current.
                    Remove();
                }
            }

            /// <summary>
            /// Clears the current flag of the Label objects 
            /// in the managed collection and makes the
            /// specified label current if object is not null.
            /// </summary>
            /// <param name="obj"></param>
            public void SetCurrent(Label obj) {
                // Clearing first keeps at most one label flagged current. A null argument leaves
                // none current.
                ResetCurrent();
                if (obj != null) {
                    obj.Current = true;
                }
            }

            /// <summary>
            /// Returns the current label from the collection.
            /// There should only ever be one current label 
            /// set at any given time, range by any managed world state.
            /// </summary>
            /// <returns></returns>
            public Label GetCurrent() {
                // If several were flagged, the first in list order wins.
                return _labels.Where(l => l.Current).FirstOrDefault();
            }

            /// <summary>
            /// Retrieves the label of the specified type from the collection.
            /// </summary>
            /// <param name="labelType"></param>
            /// <returns></returns>
            public Label Fetch(Label.LabelType labelType) {
                return _labels.Where(l => l.LabType == labelType).FirstOrDefault();
            }

            /// <summary>
            /// Determines if specified label type is in the collection
            /// returns true or false accordingly.
            /// </summary>
            /// <param name="labelType"></param>
            /// <returns></returns>
            public bool Exists(Label.LabelType labelType) {
                return _labels.Where(l => l.LabType == labelType).Any();
            }
            #endregion
        }

        /// <summary>
        /// Utility class that represents the LabelClause of the form.
        /// </summary>
        public class Label
        {
            #region Enum "LabelType"

            /// <summary>
            ///  Text label types
            /// </summary>
            public enum LabelType
            {
                /// <summary>
                /// SetInputsState and FontPickerSetup get these values through GetHashCode and
                /// compare them as ints.
                /// </summary>
                NoLabel = 1,
                DisplayDip = 2,
                DisplayDipCosmetic = 3
                // same as DisplayDip, but inserted as a cosmetic object
            }

            #endregion

            #region Static constructor methods

            /// <summary>
            /// Creats a No Text label instance
            /// </summary>
            /// <returns></returns>
            public static Label CreateNoLabel() {
                // A size and scale of -1 mark them as unused; SetMapScale skips negative scales.
                return new Label(Label.LabelType.NoLabel, String.Empty, -1, -1);
            }
            /// <summary>
            /// Creates a Text label instance
            /// </summary>
            /// <param name="fontClause"></param>
            /// <returns></returns>
            public static Label CreateDipPlunge(string fontClause) {
                return new Label(Label.LabelType.DisplayDip, fontClause, -1, -1);
            }

            /// <summary>
            /// Creates a Text label instance
            /// </summary>
            /// <param name="fontClause"></param>
            /// <param name="fontSize"></param>
            /// <param name="mapScale"></param>
            /// <returns></returns>
            public static Label CreateDipCosmetic(string fontClause, int fontSize, int mapScale) {
                return new Label(Label.LabelType.DisplayDipCosmetic, fontClause, fontSize, mapScale);
            }

            #endregion

            #region Private .ctor

            /// <summary>
            /// Protected non-default ctor; instances are created through the static constructor methods.
            /// </summary>
            /// <param name="labType"></param>
            /// <param name="fontClause"></param>
            /// <param name="fontSize"></param>
            /// <param name="mapScale"></param>
            /// <param name="current"></param>
            /// <param name="saved"></param>
            protected Label(
                LabelType labType, 
                string fontClause, 
                int fontSize, 
                int mapScale, 
                bool current = false, 
                bool saved = false)
            {
                // Af sign backing fields with variable values. For labels
                // the variable is to trigger use of backing variables that
                // are used to capture an undo state of the Label until
                // Save is method is called. Save method will reset the 
                // backing fields as needed to represent the new committed state.
                LabType = labType;
                FontSize = fontSize;
                // Assigned to the field, not the property, so construction does not mark the label
                // dirty.
                _fontClause = fontClause;
                // These copies mean UndoChanges before any save returns to the creation values.
                _backingFontClause = _fontClause;
                MapScale = mapScale;
                _backingMapScale = MapScale;
                Current = current;
                Saved = saved;
                // Must come after the MapScale assignment above, because that setter marks the
                // label dirty; a new label starts clean.
                IsDirty = false;
            }

            #endregion

            #region Public Properties

            /// <summary>
            /// True if show labels at 0 and 90 for a dip label - defaults false.
            /// </summary>
            public bool ShowLabel0And90
            {
                get;
                set;
            }

            /// <summary>
            /// Member that represents any pending changes since commit.
            /// </summary>
            public bool IsDirty
            {
                get;
                set;
            }

            /// <summary>
            /// Member that defines if the label is the Current or 
            /// file committed label. This member is used primarily
            /// for cleaning up the labels collection.
            /// Only a label that is selected on the Text Label form
            /// will get this flag, (max of 3). Other labels may be added
            /// and subsequently removed by the user who changed their mind.
            /// </summary>
            public bool Current
            {
                get;
                set;
            }
        
            /// <summary>
            /// Represents whether the label has been committed to Save state.
            /// Save state labels will never be deleted. Non-saved (non-committed) 
            /// labels will be only maintained until the end of the Labels Form
            /// processing. Because labels are destructable, for performance sake 
            /// only 3 labels (its types) should ever be alive to represent the
            /// users input options. No need to evaluate or execute logic that
            /// is intended for items other than those 3 label types.
            /// </summary>
            private bool _saved;
            public bool Saved
            {
                get { return _saved; }
                set
                {
                    // Only true refreshes the undo copies. Setting false leaves the last committed
                    // FontClause and MapScale as the state UndoChanges returns to.
                    _saved = value;
                    // Re-set undo fields to current state.
                    if (_saved)
                    {
                        _backingFontClause = this.FontClause;
                        _backingMapScale = this.MapScale;
                    }
                }
            }
        
            /// <summary>
            /// The Label Type of the instance.
            /// </summary>
            public LabelType LabType
            {
                get;
                set;
            }

            private string _fontClause;
            /// <summary>
            /// FontClause of the label instance. For tools that
            /// allow the user to select this clause values
            /// the tool will not use the backing fields and
            /// will manage the undo state outside the scope of this class.
            /// </summary>
            public string FontClause
            {
                get { return _fontClause; }
                set
                {
                    IsDirty = true;
                    _fontClause = value;
                }
            }

            /// <summary>
            /// Works comparably to other undo state supporting objects.
            /// For this object the undo state can be effected by the Clone 
            /// instantiation of a class on a new data stream, or the 
            /// setting of the Saved = true on the object.
            /// </summary>
            public void UndoChanges()
            {
                // Only FontClause and MapScale are restored; FontSize and ShowLabel0And90 keep
                // their edited values.
                _fontClause = _backingFontClause;
                _mapScale = _backingMapScale;
            }

            /// <summary>
            /// Backing for FontClause property, so that FontClause can be managed 
            /// before lower level work is complete - and only eat this up once the 
            /// v latter transpires.
            /// </summary>

            private string _backingFontClause;
            /// <summary>
            /// Font size of the label instance.
            /// </summary>
            public int FontSize
            {
                get;
                set;
            }

            /// <summary>
            /// Map scale 
            /// </summary>
            private int _mapScale;
            public int MapScale
            {
                get { return _mapScale; }
                set
                {
                    IsDirty = true;
                    _mapScale = value;
                }
            }

            /// <summary>
            /// Backing field for MapScale field.
            /// </summary>
            private int _backingMapScale;

            #endregion
        }
        #endregion

        #region Private fields

        /// <summary>
        /// MapBasic expression passed to EvalRaw; it yields MapInfo's current font clause.
        /// </summary>
        private const string CURRENT_FONT = "CurrentFont()";

        /// <summary>
        /// Get the Mapinfo connection
        /// </summary>
        private MIConnection _mapInfo;

        /// <summary>
        /// Collection of labels.
        /// </summary>
        private Labels _labels = null;
        #endregion

        #region Private accessors

        public Labels labels
        {
            get
            {
                // Created on first use, so the collection exists before any handler reads it.
                if (_labels == null)
                {
                    _labels = new Labels();
                }
                return _labels;
            }
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Property to expose label information to the caller
        /// </summary>
        public Label Current
        {
            // The caller reads this after the dialog closes to get the chosen label; it is null if
            // none is current.
            get { return labels.GetCurrent(); }
        }
        #endregion

        #region Constructor
        /// <summary>
        /// takes boolen to show only the auto or cosmetic labels 
        /// Used in case of labeling Computed Intercepts as Cosmetic Text Objects.
        /// </summary>
        /// <param name="showCosmeticOption"></param>
        public StructureTextLabelsForm(bool showCosmeticOption)
        {
            InitializeComponent();
            // Handlers are wired before SetupDialogOptions runs, so Checked changes made there
            // reach LabelTypeChanged, which uses _mapInfo. The connection must therefore be
            // created before SetupDialogOptions.
            SetupControlEventHandlers();
            // mi connection
            _mapInfo = new MIConnection(true, true);

            // SetInputsState never changes optTextLabelsCosmetic.Enabled, so disabling it here
            // lasts. The other cosmetic inputs are reset there by label type.
            if (!showCosmeticOption)
            {
                //Set the Visibility of the Cosmetic Labels editing options
                optTextLabelsCosmetic.Enabled = false;
                txtMapScale.Enabled = false;
                lblMapScale.Enabled = false;
                btnCosmeticTextTool.Enabled = false;
                lblStyleCosmetic.Enabled = false;

                
            }
            else
            {
                optTextLabelsCosmetic.Enabled = true;
                txtMapScale.Enabled = true;
                lblMapScale.Enabled = true;
                btnCosmeticTextTool.Enabled = true;
                lblStyleCosmetic.Enabled = true;
            }
            // Initialize controls to meet current state
            SetupDialogOptions();
        }

        #endregion

        #region Button selection Event Handlers
        /// <summary>
        /// Initializes the dialog controls from the labels collection.
        /// </summary>
        private void SetupDialogOptions()
        {
            // _labels is only created by the labels getter, so at construction the collection is
            // empty and this branch makes NoLabel current.
            if (labels.Count() == 0)
            {
                // No labels in collection, set to current, and set up control input state
                labels.Add(Label.CreateNoLabel());
                labels.SetCurrent(labels[0]);
                // The designer already checks the No Labels radio, so setting it again here raises
                // no CheckedChanged.
                SetInputsState(labels[0].LabType.GetHashCode());
                return;
            }

            // Collection contains label objects
            if (labels.GetCurrent() != null )
            {
                // There is a saved label. Set input state to that value.
                SetInputsState(_labels.GetCurrent().LabType.GetHashCode());
                // If a font picker-based item, (e.g. btnAutoTextTool), set its font clause
                switch (labels.GetCurrent().LabType)
                {
                    case Label.LabelType.DisplayDip:
                        FontPickerSetup(labels.GetCurrent().LabType.GetHashCode(), labels.GetCurrent().FontClause);
                        break;

                    case Label.LabelType.DisplayDipCosmetic:
                        FontPickerSetup(labels.GetCurrent().LabType.GetHashCode(), labels.GetCurrent().FontClause);
                        SetMapScale(labels.GetCurrent().MapScale);
                        break;
                    default:
                        break;

                }
                return;
            }
        }
        /// <summary>
        /// Handler for intervention by user to change what labels are shown.
        /// </summary>
        private void LabelTypeChanged(object sender, EventArgs e) {
            RadioButton selObject = (sender as RadioButton);
            // Both the radio being cleared and the one being set raise this event. The branches
            // below go by the Checked states, not the sender, so both calls settle on the same
            // label.
            if (selObject == null) return;

            if (optTextLabelsNone.Checked) {
                // None selected, don't display text

                // Create or fetch the label
                if (labels.Fetch(Label.LabelType.NoLabel) == null)
                    labels.Add(Label.CreateNoLabel());

                // Set the flag to indicate current
                labels.SetCurrent(
                    labels.Fetch(Label.LabelType.NoLabel)
                    );
            }
            else if (optTextLabelsAuto.Checked) {
                // MapInfo labels

                // Create or fetch the label
                if (labels.Fetch(Label.LabelType.DisplayDip) == null)
                    labels.Add(Label.CreateDipPlunge(
                        _mapInfo.EvalRaw(CURRENT_FONT)));

                labels.SetCurrent(
                    labels.Fetch(Label.LabelType.DisplayDip)
                    );

            }
            else if (optTextLabelsCosmetic.Checked) {
                // Cosmetic objects

                // Create or fetch the label
                if (labels.Fetch(Label.LabelType.DisplayDipCosmetic) == null) {
                    // A new cosmetic label takes MapInfo's current font and its point size, plus a
                    // rounded scale from the front map window, or -1 if there is none.
                    string zFontClause =
                        _mapInfo.EvalRaw(CURRENT_FONT);
                    labels.Add(Label.CreateDipCosmetic(
                        zFontClause,
                        GetFontSize(zFontClause),
                        GetMapWindowRoundScale()));
                }

                _labels.SetCurrent(
                    labels.Fetch(Label.LabelType.DisplayDipCosmetic)
                    );
                // Setting the text box raises txtMapScale_TextChanged, which writes the parsed
                // value back into the label's MapScale and marks it dirty.
                SetMapScale(labels.GetCurrent().MapScale);
            }
            // Based on committing label, align control inputs
            // in state sync with underlying Label Object which may have font controls.
            if (labels.GetCurrent() != null)
            {
                // The Checked values set here match the ones that raised this event, so no further
                // CheckedChanged follows.
                SetInputsState(labels.GetCurrent().LabType.GetHashCode());
                FontPickerSetup(labels.GetCurrent().LabType.GetHashCode(), labels.GetCurrent().FontClause);
                // Setting Checked raises chkLabels0and90_CheckedChanged, which writes the same
                // value back to the current label.
                chkLabels0and90.Checked = labels.GetCurrent().ShowLabel0And90;
            }
        }

        /// <summary>
        /// Event handler for the user using the tool to indicate they want to set the font
        /// </summary>
        private void FontPickerChanged(object sender, EventArgs e)
        {
            PickFontButton f = (PickFontButton)sender;
            // Update the label object from the input selections
            if (labels.GetCurrent() != null)
            {
                // Either font button updates whichever label is current.
                labels.GetCurrent().FontSize = GetFontSize(f.FontClause);
                labels.GetCurrent().FontClause = f.FontClause;
            }
        }

        /// <summary>
        /// Event handler for changes to the map scale Text Box.
        /// </summary>
        private void txtMapScale_TextChanged(object sender, EventArgs e)
        {
            // Test value input to default value
            int zMapScale = 0;
            // Any integer is accepted, including zero and negatives.
            bool zOk = Int32.TryParse(txtMapScale.Text, out zMapScale);
            if (zOk)
            {
                if (labels.GetCurrent() != null)
                {
                    labels.GetCurrent().MapScale = zMapScale;
                }
            }
            else
            {
                // Text that does not parse, including an empty box, is replaced by the current
                // label's scale. Setting Text re-enters this handler, which then parses that
                // value. With no current label the box is cleared.
                txtMapScale.Text = (labels.GetCurrent() != null) ? Convert.ToString(labels.GetCurrent().MapScale) : String.Empty;
            }
        }

        /// <summary>
        /// Commits labels from current dialog session.
        /// </summary>
        private void btnOK_Click(object sender, EventArgs e) {
            // btnOK has DialogResult OK, so the form closes after this commits the current label.
            _labels.Save();
            
        }


        /// <summary>
        /// Assigns event handlers to dialog controls
        /// </summary>
        private void SetupControlEventHandlers() {
            // Type of label handler
            optTextLabelsNone.CheckedChanged += new EventHandler(LabelTypeChanged);
            optTextLabelsAuto.CheckedChanged += new EventHandler(LabelTypeChanged);
            optTextLabelsCosmetic.CheckedChanged += new EventHandler(LabelTypeChanged);

            // Pick font handlers
            btnAutoTextTool.FontClauseChanged += new EventHandler(FontPickerChanged);
            btnCosmeticTextTool.FontClauseChanged += new EventHandler(FontPickerChanged);
            txtMapScale.TextChanged += new System.EventHandler(this.txtMapScale_TextChanged);
        }

        /// <summary>
        /// Sets the input controls to remain in sync with last selected label.
        /// </summary>
        /// <param name="labelType"></param>
        private void SetInputsState(int labelType) {
            // determine selected
            bool selNone = (labelType == (int)Label.LabelType.NoLabel);
            bool selAuto = (labelType == (int)Label.LabelType.DisplayDip);
            bool selCosm = (labelType == (int)Label.LabelType.DisplayDipCosmetic);

            // set selected labels
            optTextLabelsNone.Checked = selNone;

            // Turn off Input areas for all but the currently selected label type
            lblStyleAuto.Enabled = selAuto;
            btnAutoTextTool.Enabled = selAuto;
            lblSizeAuto.Enabled = selAuto;
            updownAuto.Enabled = selAuto;
            lblPtsAuto.Enabled = selAuto;
            optTextLabelsAuto.Checked = selAuto;

            lblStyleCosmetic.Enabled = selCosm;
            btnCosmeticTextTool.Enabled = selCosm;
            lblSizeCosmetic.Enabled = selCosm;
            updownCosmetic.Enabled = selCosm;
            lblPtsCosmetic.Enabled = selCosm;
            lblMapScale.Enabled = selCosm;
            txtMapScale.Enabled = selCosm;
            optTextLabelsCosmetic.Checked = selCosm;
        }

        /// <summary>
        /// Assigns font info to tool selected by user based on label type.
        /// </summary>
        /// <param name="labelType"></param>
        /// <param name="fontClause"></param>
        private void FontPickerSetup(int labelType, string fontClause) {
            // Values above NoLabel are the two font-picker types: DisplayDip picks the auto
            // button, any other value the cosmetic one.
            if (labelType > (int)Label.LabelType.NoLabel)
            {
                PickFontButton f;

                if (labelType == (int)Label.LabelType.DisplayDip)
                    f = btnAutoTextTool;
                else
                    f = btnCosmeticTextTool;

                // A null or empty clause leaves the button's font unchanged.
                if (!String.IsNullOrEmpty(fontClause))
                {
                    f.FontClause = fontClause;
                }
            }
        }

        /// <summary>
        /// Selection Cancel, Undo UI selections.
        /// </summary>
        private void btnCancel_Click(object sender, EventArgs e)
        {
            // btnCancel has DialogResult Cancel. Undo discards labels added in this session and
            // restores saved font clauses and scales.
            labels.Undo();
        }
        #endregion

        #region Private action methods

        /// <summary>
        /// Sets the map scale control in the UI
        /// </summary>
        /// <param name="mapScale"></param>
        private void SetMapScale(int mapScale) {
            // Negative values, such as the -1 used when no map scale applies, leave the text box
            // unchanged.
            if (mapScale >= 0)
                txtMapScale.Text = Convert.ToString(mapScale);
        }

        /// <summary>
        /// Gets size from Mapinfo font clause size parameter.
        /// </summary>
        /// <param name="fontClause"></param>
        /// <returns></returns>
        private int GetFontSize(string fontClause) {
            // Returns 0 when the clause is null or empty; otherwise the size comes from MapInfo's
            // parse of the clause.
            int zSize = 0;
            // Test validity of clause
            if (!String.IsNullOrEmpty(fontClause)) {
                int zV1, zV2, zV3;
                string zName;
                _mapInfo.GetFontParts(fontClause,
                    out zName, out zV1, out zSize, out zV2, out zV3);
            }
            return zSize;
        }

        /// <summary>
        /// Gets the front window of the session if it is a mapper
        /// and returns its rounded map scale, otherwise -1.
        /// </summary>
        /// <returns></returns>
        private int GetMapWindowRoundScale() {
            // -1 means there is no map window at the front. SetMapScale ignores negative values,
            // so the text box keeps what it held.
            int selScale = -1;
            if (_mapInfo.GetWindowCount() > 0) {
                int id = _mapInfo.GetFrontWindowID();
                if (_mapInfo.GetWindowType(id) == WindowType.Mapper) {
                    double mapScale =
                        _mapInfo.GetMapperScale(id);
                    selScale = GetRoundScale(mapScale);
                }
            }
            return selScale;
        }

        /// <summary>
        /// Rounds a scale to one significant digit, using MapInfo for the logarithm and int().
        /// Example: 24300 has log10 4.39; adding 0.5 and taking int() gives power 4. 24300/10^4 =
        /// 2.43 is at least 1, so int(2.43+0.5) = 2 and the result is 20000. For 87000 the power
        /// comes out 5, but 0.87 is below 1, so it drops to 4; int(8.7+0.5) = 9, giving 90000.
        /// </summary>
        private int GetRoundScale(double mapScale) {
            // 1000 is what comes back when evaluation or conversion throws.
            int selScale = 1000;
            try {
                // Power of ten of the map scale, rounded by MapInfo
                int zPowerOfTen = Convert.ToInt32(_mapInfo.EvalRaw(String.Format("int(log({0})/log(10) + 0.5)", mapScale)));
                // Adjust for mapscales less than one, so 1's position value is 1.
                if ((mapScale / Math.Pow(10, zPowerOfTen) < 1))
                    zPowerOfTen--;

                // Subsequently divide and multiply to set lowest value to non zero.
                int zMapScale = Convert.ToInt32(_mapInfo.EvalRaw(String.Format("int(({0}/10^{1})+0.5)", mapScale, zPowerOfTen)));

                // The digit can round up to 10, so 96000 yields 10 * 10^4 = 100000. A product
                // beyond Int32 makes Convert.ToInt32 throw, and the catch turns that into 1000.
                selScale = Convert.ToInt32(zMapScale * Math.Pow(10, zPowerOfTen));
            }
            catch (Exception) {
                selScale = 1000;
            }
            // Return value to UI
            return selScale;
        }
        #endregion
 
        /// <summary>
        /// Handler for the show labels at 0 and 90 check box.
        /// </summary>
        private void chkLabels0and90_CheckedChanged(object sender, EventArgs e)
        {
            // Set current label flag
            if (chkLabels0and90.Checked == true)
            {
                _labels.GetCurrent().ShowLabel0And90 = true;
            }
            else
            {
                _labels.GetCurrent().ShowLabel0And90 = false;
            }

           
        }
    }
}
