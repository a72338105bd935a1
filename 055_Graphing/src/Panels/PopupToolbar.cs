using System;
using System.Drawing;
using System.Windows.Forms;
using DevComponents.DotNetBar;
using DevComponents.Editors;
using Galrono.Graph;
using Graphing.Panels;
using Graphing.Properties;
using Galrono.Windows;

namespace Graphing.Panels
{
    public partial class PopupToolbar : Form, IPopupToolbar
    {
        #region Variables

        /// <summary>
        /// If true, skip all event handlers which listen for control changes. This is to avoid
        /// accidental resetting of the panel's values when we don't want it. If we changed a value
        /// inside an event handler, the event would fire off repeatedly for the affected control.
        /// </summary>
        private bool _ignorePropertyChanges = false;

        /// <summary>
        /// Is the toolbar visible on the screen?
        /// </summary>
        private bool _active = false;

        /// <summary>
        /// The current target for the fading animation we're running.
        /// </summary>
        private double _targetOpacity = 1;

        /// <summary>
        /// Fade increment of our animation.
        /// </summary>
        private double _opacityStep = 0.05;

        /// <summary>
        /// How long should the animation last during a fast fade?
        /// </summary>
        private readonly int FASTFADE = 30;

        /// <summary>
        /// How long should the animation last during a medium fade?
        /// </summary>
        private readonly int MEDIUMFADE = 150;

        /// <summary>
        /// How long should the animation last during a slow fade?
        /// </summary>
        private readonly int SLOWFADE = 500;


        /// <summary>
        /// How long until we close the window after we've been enabled?
        /// </summary>
        private readonly int AUTOCLOSEFAST = 5000;

        /// <summary>
        /// How long until we close the window after we've lost focus?
        /// </summary>
        private readonly int AUTOCLOSESLOW = 8000;

        #endregion

        #region Properties

        /// <summary>
        /// Is the toolbar visible on the screen?
        /// <para>
        /// Setting this to true will cause the form to appear under the mouse cursor with some
        /// offset according to PositionOffsetX and PositionOffsetY.
        /// </para>
        /// </summary>
        public bool Active
        {
            // Setting true while a fade-out is still running returns here, because _active stays
            // true until the opacity timer reaches zero and hides the form.
            get { return _active; }
            set
            {
                if (value == _active) return;
                if (value)
                {
                    Point p = Cursor.Position;
                    Location = new Point(p.X + this.PositionOffsetX, Cursor.Position.Y + this.PositionOffsetY);
                    // Opacity is zeroed before Show so the form never appears at full strength
                    // before the fade-in starts. With the default offsets (-50, -150) the toolbar
                    // sits left of and above the cursor.
                    this.Opacity = 0;
                    if (!Visible)
                    {
                        // Showing with GraphingForm.Instance as owner keeps the toolbar tied to
                        // the main window.
                        this.Show(GraphingForm.Instance);
                    }

                    Animate(InitalOpacity, SLOWFADE, true);

                    // Prevent the timer from stopping this actually showing.
                    _active = true;
                }
                else
                {
                    // This only starts the fade. _active stays true, and the form stays shown,
                    // until timerOpacity_Tick reaches zero.
                    Animate(0, FASTFADE, false);
                }
            }
        }

        /// <summary>
        /// The current color displayed on our color patch.
        /// </summary>
        public Color CurrentColor { get { return labelItemColorPatch.BackColor; }
                                    set
                                    {
                                        this._ignorePropertyChanges = true;
                                        labelItemColorPatch.BackColor = value;
                                        this._ignorePropertyChanges = false;
                                    } }

        /// <summary>
        /// The currently selected point size.
        /// </summary>
        public double CurrentSize { get
                                    {
                                        return Convert.ToDouble( comboBoxItemSize.Text );
                                    }
                                    set
                                    {
                                        this._ignorePropertyChanges = true;
                                        // Formats with one decimal place, for example 5 becomes
                                        // "5.0".
                                        comboBoxItemSize.Text = value.ToString("0.0");
                                        this._ignorePropertyChanges = false;
                                    } }

        /// <summary>
        /// The currently selected symbol.
        /// </summary>
        public int CurrentSymbol { get
                                    {
                                        return comboBoxItemSymbol.SelectedIndex;
                                    }
                                    set
                                    {
                                        this._ignorePropertyChanges = true;
                                        this.comboBoxItemSymbol.SelectedIndex = value;
                                        this._ignorePropertyChanges = false;
                                    } }

        /// <summary>
        /// How far off (pixels) are we from the mouse cursor in the x direction?
        /// </summary>
        public int PositionOffsetX { get; set; }

        /// <summary>
        /// How far off (pixels) are we from the mouse cursor in the y direction?
        /// </summary>
        public int PositionOffsetY { get; set; }

        /// <summary>
        /// How opaque we should be in the initial state of our fade-in.
        /// </summary>
        public double InitalOpacity { get; set; }
        #endregion

        #region Constructor

        /// <summary>
        /// Creates a new instance of the PopupToolbar class.
        /// </summary>
        public PopupToolbar()
        {
            // GraphingForm.Instance must already exist, since its SymbolDirectory is read below.
            InitializeComponent();
            this.InitalOpacity = 0.5;
            this.PositionOffsetX = -50;
            this.PositionOffsetY = -150;
            // Filling the lists can raise change events. The flag keeps those from being sent on
            // to the selection.
            _ignorePropertyChanges = true;
            Util.LoadPointSizePreview(comboBoxItemSize.ComboBoxEx);
            Util.LoadSymbolStore(GraphingForm.Instance.SymbolDirectory, comboBoxItemSymbol.ComboBoxEx);
            _ignorePropertyChanges = false;
        }

        #endregion

        #region Event handlers

        /// <summary>
        /// Hook the mouse events of the combo boxes when the form loads.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void PopupToolbar_Load(object sender, EventArgs e)
        {
            // The inner ComboBoxEx controls get the same enter and leave handlers, so hovering
            // over them also keeps the toolbar from fading.
            comboBoxItemSize.ComboBoxEx.MouseEnter += PopupToolbar_Enter;
            comboBoxItemSize.ComboBoxEx.MouseLeave += PopupToolbar_Leave;
            
            comboBoxItemSymbol.ComboBoxEx.MouseEnter += PopupToolbar_Enter;
            comboBoxItemSymbol.ComboBoxEx.MouseLeave += PopupToolbar_Leave;
        }
        #endregion

        #region Animation

        /// <summary>
        /// Animate our toolbar fading to the target opacity at a certain rate, with an optional
        /// delay.
        /// </summary>
        /// <param name="targetOpacity">What opacity are we aiming for?</param>
        /// <param name="speed">How long should this be animated?</param>
        /// <param name="delay">Should we delay this animation?</param>
        void Animate(double targetOpacity, int speed, bool delay)
        {
            // speed is the tick interval, not the total time. Each tick moves opacity by
            // _opacityStep (0.05). Fading from 0 to 0.5 at SLOWFADE therefore takes 10 ticks of
            // 500 ms, about 5 s. Fading from 1 to 0 at FASTFADE takes 20 ticks of 30 ms, about 0.6
            // s.
            this.timerOpacity.Interval = speed;
            // A delayed animation is marked by storing the target as a negative number.
            // timerOpacity_Tick turns it positive again.
            if (delay)
                _targetOpacity = -targetOpacity;
            else
                _targetOpacity = targetOpacity;
            this.timerOpacity.Enabled = true;
        }

        /// <summary>
        /// Should we close the toolbar after a time if we lose focus?
        /// </summary>
        /// <param name="autoClose">True, if we're going to auto close, False if we're not.</param>
        /// <param name="delay">Milliseconds to delay closing by.</param>
        void AutoClose(bool autoClose, int delay)
        {
            if (autoClose)
            {
                this.timerClose.Interval = delay;
                this.timerClose.Enabled = true;
            }
            else
            {
                this.timerClose.Enabled = false;
            }
        }
        #endregion

        #region Autohide

        void PopupToolbar_Enter(object sender, EventArgs e)
        {
            // Entering any part of the toolbar brings it to full opacity and stops the close
            // countdown.
            Animate(1, FASTFADE, false);
            AutoClose(false, 0);
        }

        void PopupToolbar_Leave(object sender, EventArgs e)
        {
            // Leaving any part of the toolbar fades it back to InitalOpacity and restarts the 8 s
            // close countdown. Moving between items raises Leave and then Enter.
            Animate(InitalOpacity, SLOWFADE, true);
            AutoClose(true, AUTOCLOSESLOW);
        }
        #endregion

        #region Timer events

        /// <summary>
        /// Keep fading until we're at our target opacity.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void timerOpacity_Tick(object sender, EventArgs e)
        {
            // Clears the delay marker set by Animate before stepping.
            if (_targetOpacity < 0)
                _targetOpacity = -_targetOpacity;

            if (this.Opacity < _targetOpacity)
                this.Opacity += _opacityStep;

            if (this.Opacity > _targetOpacity)
                this.Opacity -= _opacityStep;

            // Targets must be reachable from the start opacity in 0.05 steps to within 0.01.
            // Otherwise opacity overshoots back and forth and the timer never stops.
            if (Math.Abs(this.Opacity - _targetOpacity) < 0.01)
            {
                this.timerOpacity.Enabled = false;
                if (_targetOpacity == 0)
                {
                    // Flag the toolbar as closed and hide it.
                    this._active = false;
                    this.AutoClose(false, 0);
                    this.Hide();
                }
                else if (!this.Bounds.Contains(Cursor.Position))
                {
                    // This runs after every non-zero fade that ends while the pointer is away
                    // from the toolbar, so hovering keeps the close countdown stopped.
                    this.AutoClose(true, this.AUTOCLOSEFAST);
                }
            }
        }
        #endregion

        #region Change global color/symbol/size events

        /// <summary>
        /// Event callback when the color has been changed. Forward the value on to our parent.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void colorButton_Changed(object sender, EventArgs e)
        {
            if (_ignorePropertyChanges)
                return;

            // Only a ColorPickerDropDown sender is acted on. Any other sender is ignored.
            ColorPickerDropDown cBtn = sender as ColorPickerDropDown;
            if (cBtn != null)
            {
                // We use the selectionColor function since this is our control panel
                // sending the command. The GraphForm uses the setter so that it doesn't handle
                // another notice sent to GraphPanel.
                GraphingForm.Instance.ColorPanel.SelectionColor(cBtn.SelectedColor, GraphingForm.Progress);

                // Update the label color patch so we're reflecting the change.
                labelItemColorPatch.BackColor = cBtn.SelectedColor;
            }
        }

        /// <summary>
        /// Handler when the symbol has been changed.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void symbolBtn_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (_ignorePropertyChanges)
                return;

            // We use the selectionColor function since this is our control panel
            // sending the command. The GraphForm uses the setter so that it doesn't handle
            // another notice sent to GraphPanel.
            GraphingForm.Instance.ColorPanel.SelectionTexture(comboBoxItemSymbol.SelectedIndex - 1, GraphingForm.Progress);

            // Offer to enlarge point sizes below 5 when a symbol is chosen.
            float pointsize;
            // This handler is wired to both TextChanged and Click. A click alone resends the
            // current symbol and can repeat this prompt.
            if ((comboBoxItemSymbol.SelectedIndex > 0) && float.TryParse(comboBoxItemSize.Text, out pointsize) &&
                (pointsize < 5) && Util.AlertUser(Resource.WarningSmallSymbolSize, MessageBoxButtons.YesNo) == DialogResult.Yes)
            {
                pointsize = 8;
                GraphingForm.Instance.ColorPanel.SelectionSize(pointsize, GraphingForm.Progress);
            }
        }

        /// <summary>
        /// Handler when the point size has been changed.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void sizeBtn_ValueChanged(object sender, EventArgs e)
        {
            if (_ignorePropertyChanges)
                return;

            // We use the selectionColor function since this is our control panel
            // sending the command. The GraphForm uses the setter so that it doesn't handle
            // another notice sent to GraphPanel.
            float value;
            // Text that does not parse, such as an empty box mid-edit, is ignored rather than
            // sent.
            if (float.TryParse(comboBoxItemSize.Text, out value))
            {
                GraphingForm.Instance.ColorPanel.SelectionSize(value, GraphingForm.Progress);
                // Writing the text back normalises it, so "8.0" becomes "8", but only while the
                // box is not being edited. This is not guarded by _ignorePropertyChanges, so a
                // changed text raises this handler once more with the same size.
                if (!comboBoxItemSize.ComboBoxEx.Focused)
                    comboBoxItemSize.Text = value.ToString();
            }
        }
        #endregion

        #region Selection actions

        /// <summary>
        /// Event handler when the clear selection button is clicked.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void buttonItemSelectClear_Click(object sender, EventArgs e)
        {
            GraphingForm.Instance.ColorPanel.SelectionClear();
        }

        /// <summary>
        /// Event handler when the invert selection button is clicked.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void buttonItemSelectInvert_Click(object sender, EventArgs e)
        {
            GraphingForm.Instance.ColorPanel.SelectionInvert();
        }

        /// <summary>
        /// Event handler when the save selection button is clicked.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void buttonItemSaveSelection_Click(object sender, EventArgs e)
        {
            GraphingForm.Instance.SaveSelectionToColumn();
        }

        /// <summary>
        /// Event handler when the "Select In MapInfo" button is clicked.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void buttonItemMapInfoSelectIn_Click(object sender, EventArgs e)
        {
            // Both the last active form and its display must exist. The selection comes from the
            // first selectable graph of that display.
            if (GraphingForm.Instance.LastActiveGraphDisplayForm != null && GraphingForm.Instance.LastActiveGraphDisplay != null)
                MapInfoUtilities.SaveMapInfoSelectionTable(GraphDisplayForm.FirstSelectableGraph(GraphingForm.Instance.LastActiveGraphDisplay));
            else
                Util.AlertUser(Resource.NoCurrentGraph);
        }

        /// <summary>
        /// Event handler when the "Select From MapInfo" button is clicked.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void buttonItemMapInfoSelectFrom_Click(object sender, EventArgs e)
        {
            // The connection is checked first, so with no connection the graph check and its alert
            // never run.
            if (!GraphingForm.Instance.MapInfoConnectionAvailable())
                return;

            if (GraphingForm.Instance.LastActiveGraphDisplayForm != null && GraphingForm.Instance.LastActiveGraphDisplay != null)
                MapInfoUtilities.LoadMapInfoSelection(GraphingForm.Instance.MapInfoConnection);
            else
                Util.AlertUser(Resource.NoCurrentGraph);
        }
        #endregion

        #region Delete button

        /// <summary>
        /// Delete selected points when the button is clicked.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void buttonItemDeleteSelection_Click(object sender, EventArgs e)
        {
            IGraphDisplay graphDisplay = GraphingForm.Instance.LastActiveGraphDisplay;
            // With no active display this does nothing and shows no alert. Points are deleted only
            // after the user confirms with OK.
            if (graphDisplay != null && Util.AlertUser(Resource.AskDeleteSelectedPointsFromGraph, MessageBoxButtons.OKCancel) == DialogResult.OK)
            {
                Util.DeleteSelection(graphDisplay, GraphingForm.Progress);
            }
        }
        #endregion

        private void labelItemColorPatch_Click(object sender, EventArgs e)
        {
            if (!this.colorPickerDropDown.Expanded)
            {
                this.colorPickerDropDown.Expanded = true;
            }
        }

        /// <summary>
        /// Closes the toolbar when the timer reaches the set limit.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void timerClose_Tick(object sender, EventArgs e)
        {
            // The close timer is stopped so it fires once. A fade from 0.5 at MEDIUMFADE takes 10
            // ticks of 150 ms.
            this.Animate(0, MEDIUMFADE, true);
            timerClose.Enabled = false;
        }
    }
}
