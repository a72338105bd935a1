/*
 * Builds a single-record entry form inside a WPF Grid, with one row per column lookup holding a
 * label on the left, a splitter column and an input control on the right, and reports each edited
 * value through the fieldValueChanged event. LoadTableInfo creates rows, columns and controls and
 * binds each control to the data context by an indexer path built from the column index. Control
 * names of the form "_<index>" link controls, rows and events: RowVisibility, UpdateValue and
 * FieldValueChanged all parse the index back out of them. Lookup character columns pair a
 * read-only text box with a combo box in the same cell, linked through Tag and swapped on mouse
 * enter, leave and click. Text boxes are marked dirty only once the caller sets _loadingComplete,
 * so values loaded by binding raise no change events. Clear must run before LoadTableInfo is
 * called again, because loading only appends rows, columns and children.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;
using Galrono;
using Grid = System.Windows.Controls.Grid;
using Galrono.Core.MIController;
using SingleRecordEntryDock.Events;
using SingleRecordEntryDock.Models;
using SingleRecordEntryDock.UIControls;
using Xceed.Wpf.Toolkit;
using MessageBox = Xceed.Wpf.Toolkit.MessageBox;
using TextBox = System.Windows.Controls.TextBox;

namespace SingleRecordEntry.Views
{
    using ColumnType = Galrono.Core.MIController.ColumnType;
    /// <summary>
    /// Owns the layout of one grid; the grid passed in must be empty or cleared, since every row,
    /// column and child is added here.
    /// </summary>
    public class TableLayout
    {
        /// <summary>
        /// Grid column slots: 0 holds labels, 1 the splitter and 2 the input controls;
        /// ROW_HEIGHT_NONE collapses a hidden row to zero height.
        /// </summary>
        private const int LABEL_COL = 0;
        private const int TEXT_COL = 2;
        private const int COL_WIDTH_NONE = 0;
        private const int COL_MIN_WIDTH = 50;
        private const int ROW_HEIGHT = 30;
        private const int ROW_HEIGHT_NONE = 0;
        private const string ERROR_TEMPLATE = "errorTemplateStyle";
        private const int SPLITTER_COLUMN = 1;
        private const double DEFAULT_COMBO_HEIGHT = 195;

        private readonly Brush BACKGROUND = Brushes.AliceBlue;
        private readonly Brush BACKGROUND_LABEL = Brushes.WhiteSmoke;

        /// <summary>
        /// The lookups from the last LoadTableInfo call; UpdateValue reads them by the column index
        /// parsed from a control name, so it does nothing before loading.
        /// </summary>
        private List<ColumnLookup> _columnLookups;
        /// <summary>
        /// The last control edited after loading completed; a mouse-down on the grid background
        /// flushes its value through that control's lost-focus handler.
        /// </summary>
        private UIElement _currentElement;

        /// <summary>
        /// Set by the caller once bound values are loaded; until then text, date and time changes
        /// neither mark controls dirty nor set _currentElement.
        /// </summary>
        public bool _loadingComplete;
        private ControlTemplate _validationTemplate;

        private Thickness _controlMargin;


        private Grid                              _displayGrid;
        /// <summary>
        /// Maps the column index as a string, such as "7", to the bound input control, so
        /// RowVisibility can enable or disable it.
        /// </summary>
        private Dictionary<string, FrameworkElement> _controls = new Dictionary<string, FrameworkElement>();
        /// <summary>
        /// The read-only text box linked to the editable combo box whose typed text last changed
        /// with no item selected; OnTextBoxLostFocus copies the typed text into it.
        /// </summary>
        private TextBox _tb;
        /// <summary>
        /// True while cb_MouseEnter writes the combo text itself, so cb_SelectionChanged ignores
        /// the change that write raises.
        /// </summary>
        private  bool codeTriggered;
        private bool _itemSelected;

        public TableLayout(Grid displayGrid)
        {
            _displayGrid = displayGrid;
            _controlMargin = new Thickness(2, 2, 0, 0); // left, top, right bottom
            // The error template is looked up in the grid's own resources; if the key is missing
            // the cast yields null and controls keep the default template.
            _validationTemplate = displayGrid.Resources[ERROR_TEMPLATE] as ControlTemplate;
            _displayGrid.MouseDown += _displayGrid_MouseDown;
        }

        /// <summary>
        /// Clicks on the grid pass the last edited control to its own lost-focus handler, so a
        /// pending edit is reported even when focus does not move. _currentElement stays set, and a
        /// text box that is no longer dirty reports nothing a second time.
        /// </summary>
        private void _displayGrid_MouseDown(object sender, MouseButtonEventArgs e)
        {
            if (_currentElement == null)
                return;

            if (_currentElement is SRETextBox)
                OnTextLostFocus(_currentElement, null);
            else
            {
                if (_currentElement is DatePicker)
                    dp_SourceUpdated(_currentElement, null);
                else

                    if (_currentElement is TimePicker)
                        tp_LostFocus(_currentElement, null);
                    else
                        if (_currentElement is DateTimePicker)
                        dtp_LostFocus(_currentElement, null);
            }
        }

        /// <summary>
        /// Adds one row per lookup, in lookup order, so row i, its label and its control all belong
        /// to columnLookups[i]; a null list leaves the grid without rows or columns.
        /// </summary>
        public void LoadTableInfo(List<ColumnLookup> columnLookups)
        {
            _columnLookups = columnLookups;

            if (columnLookups == null)
                return;

            for (int i = 0; i < columnLookups.Count; i += 1)
            {
                // Invisible columns still get a row, with height 0, so row numbers keep matching
                // lookup positions.
                if(columnLookups[i].IsVisible)
                    _displayGrid.RowDefinitions.Add(new RowDefinition {Height = new GridLength(ROW_HEIGHT)});
                else
                    _displayGrid.RowDefinitions.Add(new RowDefinition {Height = new GridLength(0)});
            }

            var converter = new GridLengthConverter();

            // Starts as Auto, then is replaced after the loop with a fixed width equal to the
            // widest measured label.
            _displayGrid.ColumnDefinitions.Add(new ColumnDefinition {Width    = new GridLength(1, GridUnitType.Auto), MinWidth = COL_WIDTH_NONE});
            // A narrow 3-pixel column that holds the grid splitter.
            _displayGrid.ColumnDefinitions.Add(new ColumnDefinition {Width    = new GridLength(3)});
            _displayGrid.ColumnDefinitions.Add(new ColumnDefinition {MinWidth = COL_MIN_WIDTH, Width = new GridLength(1, GridUnitType.Star)});

            MIColumn col = null;

            string                    name;
            bool                      first;
            // ctrl is reset per column, so a ColumnType.Undefined column gets no control.
            Control                   ctrl = null, cb = null;
            double                    maxWidth  = 0.0;
            GridSplitter              gs;

            for (int i = 0; i < columnLookups.Count; i += 1)
            {
                first = true;
                ctrl = null;

                name = string.Empty;
                col = columnLookups[i].Column;
                var l = CreateLabel(col.ColumnName, i);
                if (columnLookups[i].IsMapStyle)
                {
                    l.FontStyle = FontStyles.Italic;
                    l.FontWeight = FontWeights.Bold;
                }
                // Measuring with unbounded space gives the label's natural width; 5 is added as
                // slack. For labels of 80 and 112 pixels, maxWidth ends at 117.
                l.Measure(new Size(Double.PositiveInfinity, Double.PositiveInfinity));
                var width = l.DesiredSize.Width+5;
                maxWidth = width > maxWidth ? width : maxWidth;
                _displayGrid.Children.Add(l);

                // For a column whose Index is 7 the name is "_7": controls, rows and events later
                // take Substring(1) to get back "7".
                name = "_" + col.Index.ToString();

                switch (col.DataType)
                {
                    case ColumnType.Character:
                        // A character column with lookup values gets a combo box plus a read-only
                        // text box in the same cell. The text box carries the binding and the
                        // stored value, and the combo only feeds it.
                        if (columnLookups[i].Lookup != null && columnLookups[i].Lookup.Count > 0)
                        {
                            first = false;

                            if (columnLookups[i].LookupIsEditable)
                                cb = CreateEditableComboBox(i, name, columnLookups[i].Lookup);
                            else
                                cb = CreateReadOnlyComboBox(i, columnLookups[i].Lookup);

                            // The combo is added before the text box, so the text box is drawn
                            // above it until the mouse swaps their visibility.
                            _displayGrid.Children.Add(cb);
                            ctrl = CreateTextBox(name, i, col.MaxLength, true);
                            SetBinding(ctrl, col.Index.ToString());
                            _displayGrid.Children.Add(ctrl);

                            // Cross-linking through Tag lets each control's handlers find its
                            // partner: the combo writes into the text box, and the text box shows
                            // the combo on click.
                            ctrl.Tag = cb;
                            cb.Tag = ctrl;
                        }
                        else
                        {
                            ctrl = CreateTextBox(name, i, col.MaxLength);
                        }

                        break;

                    case ColumnType.DateTime:
                        ctrl = CreateDateTimePicker(name, i);
                        break;

                   case ColumnType.Date:
                    ctrl = CreateDatePicker(name, i);
                    break;

case ColumnType.Time:
                        ctrl = CreateTimePicker(name, i);
                        break;

                    case ColumnType.Logical:
                            ctrl = CreateCheckBox(name, i);
                        break;

                    case ColumnType.Decimal:
                        ctrl = CreateTextBox(name, i);
                        break;

                    case ColumnType.Float: // 027 ColumnType has no Int64; Float is its one numeric type left without a case
                        ctrl = CreateTextBox(name, i);
                        break;

                    case ColumnType.Integer:
                        ctrl = CreateTextBox(name, i);
                        break;
                        
                    case ColumnType.SmallInt:
                        ctrl = CreateTextBox(name, i);
                        break;

                    case ColumnType.Graphic:
                        break;
                }

                // Only the control that holds the value is registered and named, so for lookup
                // columns _controls points to the text box and not the combo. A duplicate column
                // index makes Dictionary.Add throw.
                if (ctrl != null)
                {
                    _controls.Add(col.Index.ToString(), ctrl);

                    // first is still true here for every control except the lookup text box, which
                    // was bound and added inside the Character case.
                    if (first)
                    {
                        SetBinding(ctrl, col.Index.ToString());
                        _displayGrid.Children.Add(ctrl);
                    }
                    // Stores "_<column index>" on the row so RowVisibility can map each grid row
                    // back to its column. Rows whose column type yields no control keep an empty
                    // name, and RowVisibility skips them.
                    _displayGrid.RowDefinitions[i].Name = name;
                }
            }

            // The splitter spans every row, one per lookup, so it runs the full height of the
            // form.
            gs = CreateGridSplitter(columnLookups.Count);
            _displayGrid.Children.Add(gs);
            // Fixes the label column to the widest label, overriding the Auto width set above; the
            // splitter can still resize it afterwards.
            _displayGrid.ColumnDefinitions[LABEL_COL].Width = new GridLength(maxWidth);
        }

        /// <summary>
        /// Shows or collapses each row and enables or disables its control by the IsVisible flag of
        /// fields[index], where index is parsed from the row name. fields must therefore be
        /// indexable by column Index, and must have an entry for every index a row was named with.
        /// </summary>
        public void RowVisibility(List<ColumnLookup> fields)
        {
            int count = _displayGrid.RowDefinitions.Count();
            for (int i = 0; i < count; i++)
            {
                if (string.IsNullOrEmpty(_displayGrid.RowDefinitions[i].Name))
                    continue;
                // A row named "_3" gives index 3, which picks fields[3] and the control stored
                // under key "3".
                var index = Convert.ToInt32(_displayGrid.RowDefinitions[i].Name.Substring(1));
                if (fields[index].IsVisible)
                {
                    _displayGrid.RowDefinitions[i].Height = new GridLength(ROW_HEIGHT);
                    _controls[index.ToString()].IsEnabled = true;
                }
                else
                {
                    _displayGrid.RowDefinitions[i].Height = new GridLength(ROW_HEIGHT_NONE);
                    _controls[index.ToString()].IsEnabled = false;
                }
            }
        }

        /// <summary>
        /// Builds a non-editable drop-down over the lookup values; it shows each item's Display and
        /// yields its Description as the selected value, which cb_SelectionChanged copies into the
        /// linked text box.
        /// </summary>
        private ComboBox CreateReadOnlyComboBox(int row, IList<DisplayableValueItem> values)
        {
            var cb = new ComboBox();

            cb.Margin              = _controlMargin;
            cb.IsEditable          = false;
            cb.StaysOpenOnEdit     = true;
            cb.IsTextSearchEnabled = true;

            cb.MaxDropDownHeight = DEFAULT_COMBO_HEIGHT;
            // Marking the request handled stops an enclosing ScrollViewer from scrolling the combo
            // into view when it is shown or focused.
            cb.RequestBringIntoView += cb_RequestBringIntoView;

            cb.ItemsSource         = values;

            cb.DisplayMemberPath = "Display";
            cb.SelectedValuePath = "Description";

            cb.SelectionChanged += cb_SelectionChanged;
            cb.MouseEnter += cb_MouseEnter;
            cb.MouseLeave += cb_MouseLeave;

            Grid.SetColumn(cb, TEXT_COL);
            Grid.SetRow(cb, row);

            return cb;
        }

        public void Update(int col)
        {
            var ctrl = _controls[col.ToString()];

        }
        /// <summary>
        /// Like the read-only combo but editable, and named "cb" plus the text box name, for
        /// example "cb_7", so OnTextBoxLostFocus can match it to the text box recorded in _tb.
        /// </summary>
        private ComboBox CreateEditableComboBox(int row, string index, IList<DisplayableValueItem> values)
        {
            var cb = new ComboBox();

            cb.Margin = _controlMargin;
            cb.IsEditable = true;
            cb.StaysOpenOnEdit = true;
            cb.IsTextSearchEnabled = true;

            cb.MaxDropDownHeight = DEFAULT_COMBO_HEIGHT;
            cb.Name = "cb" + index;
            cb.RequestBringIntoView += cb_RequestBringIntoView;

            // TextChanged bubbles up from the combo's inner text box when the user types;
            // TextBox_Change uses it to record which text box should receive the typed value.
            cb.AddHandler(TextBox.TextChangedEvent,  new TextChangedEventHandler(TextBox_Change));
            cb.AddHandler(UIElement.LostFocusEvent, new RoutedEventHandler(OnTextBoxLostFocus));

            cb.ItemsSource = values;

            cb.DisplayMemberPath = "Display";
            cb.SelectedValuePath = "Description";

            cb.SelectionChanged += cb_SelectionChanged;
            cb.MouseEnter += cb_MouseEnter;
            cb.MouseLeave += cb_MouseLeave;

            Grid.SetColumn(cb, TEXT_COL);
            Grid.SetRow(cb, row);

            return cb;
        }

        /// <summary>
        /// Copies free text typed into an editable combo into its linked text box, but only when
        /// focus leaves the combo's inner text box, no list item is selected, the text is
        /// non-empty, and _tb belongs to this combo. With _tb named "_7" and the combo named
        /// "cb_7", Substring(2) gives "_7" and the names match.
        /// </summary>
        private void OnTextBoxLostFocus(object sender, RoutedEventArgs e)
        {
            var tb = e.OriginalSource as TextBox;
            if (tb == null)
                return;


            var dd = sender as ComboBox;
            if (_tb == null) return;
            if (dd.SelectedItem != null)
                return;

            if (String.IsNullOrEmpty(dd.Text))
                return;

            var colname = _tb.Name;
            var txboxname = dd.Name.Substring(2);

            var namesMatch = String.CompareOrdinal(colname, txboxname) == 0;
            if (namesMatch == false)
                return;
          

            var oTextBox = e.OriginalSource as TextBox;
            var text = oTextBox.Text;
            // "(None)" in the list stands for no value, so it is stored as an empty string.
            _tb.Text = text == "(None)" ? String.Empty : text;
            FieldValueChanged(_tb.Name, _tb.Text);
            // The binding updates only on lost focus, and the text box never had focus here, so
            // the source is pushed by hand.
            _tb.GetBindingExpression(TextBox.TextProperty).UpdateSource();

            // Clearing the combo text leaves the linked text box as the only place the value
            // shows.
            dd.Text = null;
        }

        private void cb_RequestBringIntoView(object sender, RequestBringIntoViewEventArgs e)
        {
            e.Handled = true;

        }

        /// <summary>
        /// Only typed text matters here: once an item is selected, cb_SelectionChanged handles the
        /// value instead.
        /// </summary>
        private void TextBox_Change(object sender, TextChangedEventArgs e)
        {
            var combo = (ComboBox)sender;
            if (combo.SelectedItem != null)
                return;

            _tb = combo.Tag as TextBox;
        }

        /// <summary>
        /// Leaving the combo hands the cell back to the text box, which shows the stored value.
        /// </summary>
        private void cb_MouseLeave(object sender, MouseEventArgs e)
        {
            var combo = sender as ComboBox;
            var tb = combo.Tag as TextBox;

            tb.Visibility = Visibility.Visible;
            combo.Visibility = Visibility.Hidden;
        }

        /// <summary>
        /// Hovering a lookup cell shows the combo over the hidden text box, copies the current
        /// value into its text and opens the drop-down. Resetting SelectedIndex to -1 raises a
        /// selection change with a null value, which cb_SelectionChanged ignores, so hovering alone
        /// never changes the stored value.
        /// </summary>
        private void cb_MouseEnter(object sender, MouseEventArgs e)
        {
            try
            {
                var ctrl = sender as ComboBox;
                ctrl.Visibility = Visibility.Visible;
                var tb = ctrl.Tag as TextBox;
                if (!string.IsNullOrEmpty(tb.Text))
                {
                    codeTriggered = true;
                    ctrl.Text = tb.Text;
                    codeTriggered = false;
                }

                tb.Visibility = Visibility.Hidden;
                ctrl.SelectedIndex = -1;
                ctrl.IsDropDownOpen = true;

            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
            }

        }

        /// <summary>
        /// A user's pick is written to the linked text box and reported with refreshRequired set,
        /// the only path here that asks the listener to refresh. An item with Description "(None)"
        /// stores an empty string.
        /// </summary>
        private void cb_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (codeTriggered)
                return;

            var cb = sender as ComboBox;
            var selectedValue = cb.SelectedValue;
            if (selectedValue == null)
                return;

            var tb = cb.Tag as TextBox;
            tb.Text = selectedValue.ToString() == "(None)" ? string.Empty : selectedValue.ToString();
            FieldValueChanged(tb.Name, tb.Text,ColumnType.Character,true);
            tb.GetBindingExpression(TextBox.TextProperty).UpdateSource();

        }

        /// <summary>
        /// Resizes the label column and the input column on either side of the splitter column; it
        /// is not focusable, so keyboard navigation skips it.
        /// </summary>
        private GridSplitter CreateGridSplitter(int depth)
        {
            var gs = new GridSplitter();

            gs.ResizeDirection = GridResizeDirection.Columns;
            gs.ResizeBehavior = GridResizeBehavior.PreviousAndNext;

            gs.VerticalAlignment = VerticalAlignment.Stretch;
            gs.HorizontalAlignment = HorizontalAlignment.Stretch;

            gs.Focusable = false;

            Grid.SetColumn(gs, SPLITTER_COLUMN);
            Grid.SetRowSpan(gs, depth);

            return gs;
        }

        private CheckBox CreateCheckBox(string text, int row)
        {
            var chk = new CheckBox
                          {
                              Margin = _controlMargin
                          };
            chk.HorizontalAlignment = HorizontalAlignment.Left;
            chk.VerticalAlignment = VerticalAlignment.Center;

            chk.Name = text;
            chk.Click += new RoutedEventHandler(chk_Click);

            Grid.SetColumn(chk, 2);
            Grid.SetRow(chk, row);

            return chk;
        }

        /// <summary>
        /// Reports "True" or "False"; an indeterminate state, with IsChecked null, is reported as
        /// "False".
        /// </summary>
        void chk_Click(object sender, RoutedEventArgs e)
        {
            var chk = sender as CheckBox;
            var nval = chk.IsChecked ?? false;

            FieldValueChanged(chk.Name, nval.ToString());
        }

        public event EventHandler<FieldValueChangedEventArgs> fieldValueChanged;

        /// <summary>
        /// Drops the leading underscore from the control name, so "_7" is reported as column "7".
        /// Callers that omit the type report it as Character with no refresh.
        /// </summary>
        private void FieldValueChanged(string name,string value, ColumnType fieldType = ColumnType.Character,bool refreshRequired = false)
        {
            OnDataChanged(new FieldValueChangedEventArgs(name.Substring(1),value,fieldType,refreshRequired));
        }

        protected void OnDataChanged(FieldValueChangedEventArgs rcde)
        {
            // Copying the delegate first means the null check and the call use the same handler
            // list.
            var handler = fieldValueChanged;
            if (handler != null)
                handler(this, rcde);
        }

        private Label CreateLabel(string text, int row)
        {
            var lbl = new Label
                          {
                              Background = Brushes.Ivory,
                              VerticalContentAlignment = VerticalAlignment.Center,
                              BorderBrush = Brushes.Gray,
                              BorderThickness = new Thickness(.5),
                              Padding = new Thickness(5, 2, 0, 0),
                              Content = text,
                              Margin = _controlMargin,
                              HorizontalAlignment = HorizontalAlignment.Stretch,
                              ToolTip = text
                          };

            Grid.SetColumn(lbl, LABEL_COL);
            Grid.SetRow(lbl, row);

            return lbl;
        }

        /// <summary>
        /// maxLength 0 leaves the text box's own default limit in place. Read-only text boxes,
        /// which are the lookup text boxes, get no select-all handlers, since clicks on them hand
        /// the cell to the combo.
        /// </summary>
        private SRETextBox CreateTextBox(string bindingName, int row, int maxLength = 0, bool isReadonly = false)
        {
            var tb = new SRETextBox
                         {
                             Margin = _controlMargin
                         };

            if (maxLength > 0)
                tb.MaxLength = maxLength;

            tb.VerticalContentAlignment = VerticalAlignment.Center;

            tb.Name = bindingName;
            tb.IsReadOnly = 
                isReadonly;
            tb.Margin = _controlMargin;
            tb.Focusable = true;

            Grid.SetColumn(tb, TEXT_COL);
            Grid.SetRow(tb, row);

            tb.LostFocus += OnTextLostFocus;
            tb.TextChanged += tb_TextChanged;

            tb.ContextMenu = null;
            // LostFocus covers moves within the window; this handler covers keyboard focus leaving
            // with no new target, where UpdateValue runs only if the box is still dirty.
            tb.LostKeyboardFocus += custom_LostKeyboardFocus;

            tb.PreviewMouseDown += tb_PreviewMouseDown;

            tb.Background = BACKGROUND;
            if (!isReadonly)
            {
                // on focus highlight whole text (should not happen on mouse click)
                tb.MouseDoubleClick += HighlightText;
                tb.GotKeyboardFocus += HighlightText;

                // ignore mouse click (prevents destroying previous highlight)
                tb.PreviewMouseLeftButtonDown += SelectivelyIgnoreMouseButton;
            }

            Validation.SetErrorTemplate(tb, _validationTemplate);

            return tb;
        }

        /// <summary>
        /// Dirty marks are set only after loading completes, so text placed by the initial binding
        /// is not reported as an edit.
        /// </summary>
        private void tb_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (_loadingComplete)
            {
                (sender as SRETextBox).IsDirty = true;
                _currentElement = sender as TextBox;
            }
            
        }

        /// <summary>
        /// Clicking a lookup text box swaps in its combo and focuses it; text boxes without a combo
        /// in Tag keep the click.
        /// </summary>
        private void tb_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            var tb = sender as TextBox;
            var combo = tb.Tag as ComboBox;
            if (combo == null)
                return;

            tb.Visibility = Visibility.Hidden;
            combo.Visibility = Visibility.Visible;
            combo.Focus();

        }

        private void custom_LostKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            if (e.NewFocus == null)
                UpdateValue(sender as SRETextBox);
        }

        /// <summary>
        /// Reports a dirty text box once: it normalises numeric types through the UIValidation
        /// helpers for the column's type and attributes, clears the dirty mark, saves the text as
        /// OldValue and raises the change. A second lost-focus with no new typing does nothing.
        /// </summary>
        private void UpdateValue(SRETextBox tb)
        {
            if (tb != null && _columnLookups != null && tb.IsDirty)
            {
                // The index comes from the control name ("_7" gives 7) and is used directly as a
                // position in _columnLookups.
                int index = Convert.ToInt32(tb.Name.Substring(1));

                ColumnType dt = _columnLookups[index].Column.DataType;

                string attribs = _columnLookups[index].ColumnAttributes;
                switch (dt)
                {
                    case ColumnType.Decimal:
                        tb.Text = UIValidation.SetDecimalValue(attribs, tb.Text);
                        break;

                    case ColumnType.Integer:
                        tb.Text = UIValidation.SetInt32Value(tb.Text);
                        break;

                    case ColumnType.SmallInt:
                        tb.Text = UIValidation.SetInt16Value(tb.Text);
                        break;

                    default:
                        break;
                }

                tb.IsDirty = false;
                tb.OldValue = tb.Text;
                FieldValueChanged(tb.Name, tb.Text);
            }
        }

        // focusing text, will automatically set the mouse to capture focus, then the highlight is lost
        private void HighlightText(object sender, RoutedEventArgs e)
        {
            if (sender is TextBox)
            {
                var tb = sender as TextBox;
                if (tb != null)
                    tb.SelectAll();
            }
        }

        // upon click on text box to focus, first focus and then ignore click
        // that way focus remains but text cursor is not placed under the mouse
        // however, if clicked while focused, pass click to text box normally
        private void SelectivelyIgnoreMouseButton(object sender, MouseButtonEventArgs e)
        {
            var tb = sender as TextBox;
            if (tb != null)
                if (!tb.IsKeyboardFocusWithin)
                {
                    e.Handled = true;
                    tb.Focus();
                }
        }

        private void OnTextLostFocus(object sender, RoutedEventArgs e)
        {
            UpdateValue(sender as SRETextBox);
        }

        /// <summary>
        /// The date and time formats come from the current culture's short patterns, so the
        /// displayed text differs between cultures.
        /// </summary>
        private DateTimePicker CreateDateTimePicker(string bindingName, int row)
        {
            var dtp = new DateTimePicker
                          {
                              Margin = _controlMargin,
                              Name = bindingName,
                              HorizontalAlignment = HorizontalAlignment.Stretch,
                              HorizontalContentAlignment = HorizontalAlignment.Left,
                              Format = DateTimeFormat.Custom,
                              TimeFormat = TimeFormat.Custom,
                              TimeFormatString = String.Format("{0}", DateTimeFormatInfo.CurrentInfo.ShortTimePattern),
                              VerticalContentAlignment = VerticalAlignment.Center,
                              TextAlignment = TextAlignment.Left,

                          };
            var val = DateTimeFormatInfo.CurrentInfo;
            dtp.FormatString = String.Format("{0} {1}", val.ShortDatePattern, val.ShortTimePattern);

            dtp.LostFocus += dtp_LostFocus;
            dtp.ValueChanged += dtp_ValueChanged;
            dtp.Background = BACKGROUND;
            Validation.SetErrorTemplate(dtp, _validationTemplate);

            dtp.AutoCloseCalendar = true;

            Grid.SetColumn(dtp, TEXT_COL);
            Grid.SetRow(dtp, row);

            return dtp;
        }

        private void dtp_ValueChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            if (_loadingComplete)
                _currentElement = sender as DateTimePicker;
            
        }

        /// <summary>
        /// Reports the picker's value on every focus loss, changed or not, formatted by
        /// Convert.ToString with the current culture; empty text or no value sends an empty string.
        /// </summary>
        private void dtp_LostFocus(object sender, RoutedEventArgs e)
        {
            var dtp = sender as DateTimePicker;
            string val = string.Empty;
            if (!string.IsNullOrEmpty(dtp.Text))
            {
                if (dtp.Value.HasValue)
                    val = Convert.ToString(dtp.Value);
            }
            FieldValueChanged(dtp.Name, val, ColumnType.DateTime);
        }

        private TimePicker CreateTimePicker(string bindingName, int row)
        {
            var tp = new TimePicker
            {
                Margin = _controlMargin,
                Name = bindingName,
                Format = TimeFormat.Custom,
                ContextMenu = null
            };
            var val = DateTimeFormatInfo.CurrentInfo;
            tp.FormatString =  String.Format("{0}", val.ShortTimePattern);
            tp.HorizontalAlignment = HorizontalAlignment.Stretch;
            tp.HorizontalContentAlignment = HorizontalAlignment.Left;
            tp.LostFocus += tp_LostFocus;
            tp.Background = BACKGROUND;
            tp.ValueChanged += tp_ValueChanged;

            Validation.SetErrorTemplate(tp, _validationTemplate);

            Grid.SetColumn(tp, TEXT_COL);
            Grid.SetRow(tp, row);

            return tp;
        }

        private void tp_ValueChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            if (_loadingComplete)
                _currentElement = sender as TimePicker;
            
        }

        /// <summary>
        /// Reports the time value or an empty string whenever focus leaves, even if nothing
        /// changed.
        /// </summary>
        private void tp_LostFocus(object sender, RoutedEventArgs e)
        {
            var tp = sender as TimePicker;
            string val = string.Empty;
            if (tp.Value.HasValue)                           
            {
                val = Convert.ToString(tp.Value);
                
            }
            FieldValueChanged(tp.Name, val, ColumnType.Time);
        }

        private DatePicker CreateDatePicker(string bindingName, int row)
        {
            var dp = new DatePicker
                         {
                             Margin = _controlMargin
                         };
            dp.BorderThickness = new Thickness(1);
            dp.SelectedDateFormat = DatePickerFormat.Short;
            dp.ContextMenu = null;
            dp.Name = bindingName;
            dp.Loaded += dp_Loaded;
            dp.VerticalContentAlignment = VerticalAlignment.Center;
            dp.LostFocus += dp_LostFocus;

            // Both a double-click and a mouse capture select all the date text, so typing replaces
            // the whole date.
            dp.MouseDoubleClick += dp_GotMouseCapture;
            dp.GotMouseCapture += dp_GotMouseCapture;
            dp.PreviewMouseLeftButtonDown += SelectivelyIgnoreMouseButton;

            // Fires only because SetBinding turns on NotifyOnSourceUpdated, that is, after the
            // bound source has taken a new date.
            dp.SourceUpdated += dp_SourceUpdated;

            Validation.SetErrorTemplate(dp, _validationTemplate);

            Grid.SetColumn(dp, TEXT_COL);
            Grid.SetRow(dp, row);

            return dp;
        }

        private void dp_SourceUpdated(object sender, DataTransferEventArgs e)
        {
            if(_loadingComplete)
                _currentElement = sender as DatePicker;
            
        }

        private void dp_GotMouseCapture(object sender, MouseEventArgs e)
        {
            // again, textbox inside datepicker
            var dp = sender as DatePicker;
            // The DatePicker's inner text box is read from its non-public _textBox field by
            // reflection; if that field lookup returns null, nothing is selected.
            FieldInfo textBoxField = dp.GetType().GetField("_textBox", BindingFlags.NonPublic | BindingFlags.Instance);
            if (textBoxField != null)
            {
                var textBox = (DatePickerTextBox)textBoxField.GetValue(dp);
                if (textBox != null)
                    textBox.SelectAll();
            }
        }
        
        /// <summary>
        /// Searches the visual tree depth-first and returns the first descendant of type T, so a
        /// match deep in an early branch wins over a shallower one later. Any exception during the
        /// walk ends it with null.
        /// </summary>
        public static T GetChildOfType<T>(DependencyObject depObj)
            where T : DependencyObject
        {
            if (depObj == null) return null;

            try
            {
                for (int i = 0; i < VisualTreeHelper.GetChildrenCount(depObj); i++)
                {
                    var child = VisualTreeHelper.GetChild(depObj, i);

                    var result = (child as T) ?? GetChildOfType<T>(child);
                    if (result != null) return result;
                }
            }
            catch
            {
            }
            return null;
        }

        /// <summary>
        /// Runs after the template is applied, since the template parts do not exist before Loaded.
        /// </summary>
        private void dp_Loaded(object sender, RoutedEventArgs e)
        {
            var dp = sender as DatePicker;
            if (dp == null)
                return;

            // set colour of control around the text box
            var tb = (TextBox)dp.Template.FindName("PART_TextBox", dp);
            tb.Background = BACKGROUND;

            // get the text box around the text
            var dpTb = GetChildOfType<DatePickerTextBox>(dp);
            if (dpTb == null)
                return;

            // remove the watermark, thereby making it obvious when the date has not been initialized
            var wm = dpTb.Template.FindName("PART_Watermark", dpTb) as ContentControl;
            if (wm == null)
                return;

            wm.Content = "";
        }

        /// <summary>
        /// Reports the selected date, or an empty string when the text is empty or no date is
        /// selected, every time the picker loses focus.
        /// </summary>
        private void dp_LostFocus(object sender, RoutedEventArgs e)
        {
            var dp = sender as DatePicker;

            string val = string.Empty;
            if (!string.IsNullOrEmpty(dp.Text))
            {
                if (dp.SelectedDate != null)
                    val = Convert.ToString(dp.SelectedDate);
            }
            FieldValueChanged(dp.Name, val, ColumnType.Date);
        }

        /// <summary>
        /// Removes every row, column, child and control entry so LoadTableInfo can rebuild the
        /// form; _columnLookups, _currentElement and the grid's MouseDown handler stay as they are.
        /// </summary>
        public void Clear()
        {
            _displayGrid.Children.Clear();
            _displayGrid.ColumnDefinitions.Clear();
            _displayGrid.RowDefinitions.Clear();
            _controls.Clear();
        }

        /// <summary>
        /// Binds to the data context's indexer: a property path of "7" becomes "[7]". Updates reach
        /// the source on lost focus, and validation uses the source's IDataErrorInfo errors. The
        /// DatePicker test follows the DateTimePicker and TimePicker tests, and controls of any
        /// other type are left unbound.
        /// </summary>
        private void SetBinding(Control element, string propertyPath)
        {
            var binding = new Binding();
            binding.Path = new PropertyPath("[" + propertyPath + "]");
            binding.Mode = BindingMode.TwoWay;
            binding.UpdateSourceTrigger = UpdateSourceTrigger.LostFocus;
            binding.ValidatesOnDataErrors = true;
            binding.NotifyOnValidationError = true;
            binding.NotifyOnSourceUpdated = true;


            if (element is TextBox)
            {
                element.SetBinding(TextBox.TextProperty, binding);
            }
            else if (element is DateTimePicker)
            {
                element.SetBinding(DateTimePicker.ValueProperty, binding);
            }
            else if (element is DatePicker)
            {
                element.SetBinding(DatePicker.SelectedDateProperty, binding);
            }
            else if (element is TimePicker)
            {
                element.SetBinding(TimePicker.ValueProperty, binding);
            }
            else if (element is ComboBox)
            {
                element.SetBinding(Selector.SelectedValuePathProperty, binding);
            }
            else if (element is CheckBox)
            {
                element.SetBinding(ToggleButton.IsCheckedProperty, binding);
            }
        }
    }
}
