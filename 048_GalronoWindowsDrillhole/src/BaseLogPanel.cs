/*
 * Lays out a panel's child controls proportionally along one axis and supplies the design-time
 * designers for the drillhole log controls. With Vertical orientation, children sit side by side
 * as columns that share the panel width and span its height; with Horizontal they stack as rows
 * that share the height. Each child's share is a fraction of the summed child extents, keyed by
 * its hash code and rescaled to sum to one, and a layout pass multiplies it back by the panel
 * size. A pass first sorts children by position and rewrites their child index, then places each
 * visible child after the title space while a flag stops shares being recorded. Each designer
 * offers one "Properties..." verb that raises a static OnProperties handler.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Windows.Forms.Layout;
using Galrono.GraphicsStream;

namespace Galrono.Windows.Drillhole
{
    /// <summary> Custom Layout Engine for BaseLogLayoutPanel Control top do proportional layout of child objects</summary>
    public class BaseLogLayoutPanelLayout : LayoutEngine
    {

        /// <summary>
        /// Maps a child's GetHashCode to its share of the panel's extent along the orientation
        /// axis; after BalancePreferedSizes the shares sum to 1.0, and ComputeNewSize and Layout
        /// multiply them by the panel width or height.
        /// </summary>
        private Hashtable _controlPreferedSize = new Hashtable();
        /// <summary>
        /// While true, SetControlPreferedSize returns -1.0 without storing anything and LayoutNEW
        /// returns at once; both layout passes hold it true around the loop that assigns child
        /// bounds, so those assignments do not feed back into the stored shares.
        /// </summary>
        private bool _supressControlPreferedSizeChange = false;

        /// <summary> orientation of panel (vertical of horizontal) </summary>
        private Orientation _orientation;
        /// <summary>
        /// Changing the orientation does not clear stored shares, which were measured along the
        /// previous axis.
        /// </summary>
        public Orientation Orientation
        {
            get { return _orientation; }
            set { _orientation = value; }
        }
        /// <summary> Intialize the prefered size - needed to get sizing working before Initialize() was called on Designer </summary>
        public void FixAllControlSizes(Control parent)
        {
            // Shares are taken from the children's current sizes, so the next layout reproduces
            // the present proportions.
            foreach (Control c in parent.Controls)
            {
                SetControlPreferedSize(c);
            }
            // Raw shares leave margins out of the numerator and so sum to less than 1; balancing
            // scales them back to a total of 1.
            BalancePreferedSizes();
        }

        /// <summary> compute the total current size used by controls in control into new width and height</summary>
        public int TotalSize(Control parent)
        {
            // A control with no parent is measured against a fixed total of 1000.
            if (parent == null)
            {
                return 1000;
            }

            int nSize = 0;
            // Example: three columns 100 wide, each with left and right margins of 2, give 3 × 104
            // = 312; invisible children are counted too.
            if (_orientation == Orientation.Vertical)
            {
                foreach (Control c in parent.Controls)
                {
                    nSize += c.Width + c.Margin.Left + c.Margin.Right;
                }
            }
            else
            {
                foreach (Control c in parent.Controls)
                {
                    nSize += c.Height + c.Margin.Top + c.Margin.Bottom;
                }
            }
            return nSize;
        }

        /// <summary>
        /// If the control is still a child of the panel, the next run-mode layout finds fewer
        /// shares than children and rebuilds every share from current sizes.
        /// </summary>
        public void RemoveControlPreferedSize(Control control)
        {
            int hashCode = control.GetHashCode();
            if (_controlPreferedSize.Contains(hashCode))
            {
                _controlPreferedSize.Remove(hashCode);
            }
        }

        /// <summary>Calculate the new prefered relative size of the control</summary>
        public double SetControlPreferedSize(Control control)
        {
            int nTotalSize = TotalSize(control.Parent);
            if (_supressControlPreferedSizeChange)
                return -1.0;

            if (control == null)
            {
                return -1.0;
            }
            int hashCode = control.GetHashCode();

            double nRelativeSize;
            if (_orientation == Orientation.Vertical)
            {
                // Example: a width of 100 over a total of 312 gives a share of 0.3205.
                nRelativeSize = control.Width / (double) nTotalSize;
            }
            else
            {
                nRelativeSize = control.Height / (double) nTotalSize;
            }

            // An existing entry is overwritten, so a repeated call replaces the child's share
            // rather than adding a second one.
            if (_controlPreferedSize.Contains(hashCode))
            {
                _controlPreferedSize[hashCode] = nRelativeSize;
            }
            else
            {
                _controlPreferedSize.Add(hashCode, nRelativeSize);
            }

            return (double)_controlPreferedSize[hashCode];
        }

        
        /// <summary> scale all preferred sizes such that the set of prefered control sizes sums to 1.0 </summary>
        public void BalancePreferedSizes()
        {
            // compute total prefered size
            double nTotalPreferedSize = 0;
            // An empty table gives a total of 0.
            foreach (double nSize in _controlPreferedSize.Values)
            {
                nTotalPreferedSize += nSize;
            }

            // compute ratio to scale each prefered size by to make sum == 1
            double nPreferredScale = 1.0/nTotalPreferedSize;

            // compute and apply scaling to each prefered size
            int[] arrKeys = new int[_controlPreferedSize.Count];
            double nControlPreferedSize;
            // The keys are copied to an array first because writing to the Hashtable while
            // enumerating its Keys makes the enumerator throw.
            _controlPreferedSize.Keys.CopyTo(arrKeys, 0);
            foreach (int nKey in arrKeys)
            {
                nControlPreferedSize = (double) _controlPreferedSize[nKey];
                // Example: three shares of 0.3205 sum to 0.9615, the scale is 1.04, and each share
                // becomes 0.3333.
                _controlPreferedSize[nKey] = nControlPreferedSize*nPreferredScale;
            }

        }

        /// <summary>returns true if layout state has changed </summary>
        public bool LayoutNEW(object container, LayoutEventArgs layoutEventArgs)
        {
            // Both c and panel are dereferenced below without null checks, so the container must
            // be a BaseLogLayoutPanel.
            Control c = container as Control;
            BaseLogLayoutPanel panel = c as BaseLogLayoutPanel;

            // A layout raised while this engine is itself assigning child bounds is ignored.
            if (_supressControlPreferedSizeChange)
                return false;
            // occurs on instatiation before we have any size
            if (c.Width <= 0 || c.Height <= 0)
                return false; 

            //occurs at the beginning when we are setting everything up
            if (c.Controls.Count < 1 || panel.Parent == null)
                return false;

            // At run time shares are rebuilt only when some child lacks one, so resizing the panel
            // keeps the existing proportions.
            if (!panel.IsDesignMode())
            {
                if (_controlPreferedSize.Count < c.Controls.Count)
                {
                    FixAllControlSizes(c);
                }
            }
            else
            {
                if (layoutEventArgs.AffectedControl != null)
                {
                    // In the designer, a "Bounds" change on a child records that child's new share
                    // from its own size; no rebalance follows. A change to the panel itself and a
                    // "Locked" change record nothing.
                    switch (layoutEventArgs.AffectedProperty)
                    {
                        case "Locked":
                            break;
                        case "Bounds":
                            if (layoutEventArgs.AffectedControl != c)
                                SetControlPreferedSize(layoutEventArgs.AffectedControl);
                            break;
                    }
                }
                // Any count mismatch, from a child added or removed, rebuilds every share from
                // current sizes.
                if (_controlPreferedSize.Count != c.Controls.Count)
                {
                    FixAllControlSizes(c);
                }
            }

            Rectangle rectangle = c.DisplayRectangle;
            Point nextControlLocation = rectangle.Location; //grab all the objects
            // Children are sorted by X for columns or by Y for rows, so a dragged child takes its
            // new place in the sequence.
            List<Control> childControlOrder = CreateOrderedControlArray(c);

            for (int i = 0; i < childControlOrder.Count; i++)
            {
                // Rewriting the child index makes the foreach over c.Controls below visit children
                // in positional order.
                c.Controls.SetChildIndex(childControlOrder[i], i);
            }

            int nNewWidth = 0, nNewHeight = 0, nTotalSize = 0;

            // The returned title size offsets every child along the cross axis.
            int nTitleSize = panel.CalcColumnTitleSizes();
            // Returns the scale factor for margins and for children without a share, and sets the
            // cross-axis extent all children share.
            double fScaleSize = ComputeSizes(c, nTitleSize,
                                ref nTotalSize, ref nNewWidth, ref nNewHeight);


            // Assigning Bounds below can raise further layout events; the flag makes those events
            // and any share recording during them return at once.
            _supressControlPreferedSizeChange = true;
            foreach (Control control in c.Controls)
            {
                //only care about visible controls
                if (!control.Visible)
                    continue; 

                Rectangle newBounds = ComputeNewBounds(ref nextControlLocation, c, control, rectangle, 
                                            nTitleSize, fScaleSize, ref nNewWidth, ref nNewHeight);

                // increment the drawing location
                if (_orientation == Orientation.Vertical)
                {
                	// Example: with nNewWidth 203, a right margin of 2 and a scale of 2.0, X
                	// advances by 207; the next child then adds its own scaled left margin.
                	nextControlLocation.X = (int) (nextControlLocation.X + Math.Floor(nNewWidth + control.Margin.Right * fScaleSize));
                }
                else
                {
                	nextControlLocation.Y = (int) (nextControlLocation.Y + Math.Floor(nNewHeight + control.Margin.Bottom * fScaleSize));
                }

                //final move/setresize call
               control.Bounds = newBounds;
                // Each child repaints after it is moved or resized.
                control.Invalidate();
            }

            // reenable calculation of prefered size
            _supressControlPreferedSizeChange = false;
            c.Invalidate();
            // Every path returns false.
            return false;
        }

        /// <summary>
        /// Sets the child's position, computes its main-axis size with a floor of 2 and writes it
        /// back through the ref parameter so the caller can advance by it. The cross-axis size is
        /// the shared extent from ComputeSizes minus this child's own margins.
        /// </summary>
        private Rectangle ComputeNewBounds(ref Point nextControlLocation, Control parent, 
            Control c, Rectangle parentDisplayRectangle, int nTitleSize, double scaleSize,
            ref int nNewWidth, ref int nNewHeight)
        {
            //calculate the new position
            ComputeNewPosition(ref nextControlLocation, parent, c, parentDisplayRectangle, nTitleSize, scaleSize);

            // calculate new width
            if (_orientation == Orientation.Vertical)
            {
                nNewWidth = ComputeNewSize(parent, c, scaleSize);
                // A size below 2 is raised to 2, so a tiny or negative share still leaves a
                // visible sliver.
                if (nNewWidth < 2)
                    nNewWidth = 2;
            }
            else
            {
                nNewHeight = ComputeNewSize(parent, c, scaleSize);
                if (nNewHeight < 2)
                    nNewHeight = 2;
            }

            // compute new bounds for  control
            Size newSize = (_orientation == Orientation.Vertical)
                ? new Size(nNewWidth, nNewHeight - (c.Margin.Top + c.Margin.Bottom))
                : new Size(nNewWidth - (c.Margin.Left + c.Margin.Right), nNewHeight);
            // The location is the running point after ComputeNewPosition has offset it.
            return new Rectangle(nextControlLocation, newSize);
        }


        

        /// <summary>Compute New Size for Orientation</summary>
        private int ComputeNewSize(Control parent, Control control, double scaleSize)
        {
            int newValue;
            // A child with a share gets floor(share × parent size) minus its margins; for example
            // 0.3333 × 624 floors to 207, minus 4 gives 203. A child without one has its current
            // size scaled, for example 100 × 2.0 = 200.
            if (_orientation == Orientation.Vertical)
            {
                if (_controlPreferedSize.Contains(control.GetHashCode()))
                {
                    newValue =
                        (int)
                        Math.Floor(
                            (double) _controlPreferedSize[control.GetHashCode()]*parent.Width);

                    newValue -= control.Margin.Left + control.Margin.Right;
                }
                else
                {
                    newValue = (int)(scaleSize * control.Width);
                }

            }
            else
            {
                if (_controlPreferedSize.Contains(control.GetHashCode()))
                {
                    newValue =
                        (int)
                            Math.Floor(
                                (double) _controlPreferedSize[control.GetHashCode()]*parent.Height);

                    newValue -= control.Margin.Top + control.Margin.Bottom;
                }
                else
                {
                    newValue = (int)(scaleSize * control.Height);
                }

            }
            return newValue;
        }

        /// <summary>Compute the Horizontal Control Position.  Pass in initial Location and title size</summary>
        private void ComputeNewPosition(ref Point nextControlLocation, Control parent, Control control,
                                        Rectangle parentDisplayRectangle, int nTitleSize, double scaleSize)
        {
        		// The cross-axis coordinate is reset for each child, while the main-axis
        		// coordinate carries over from the previous child's advance. Only the main-axis
        		// margin is scaled. Example: display top 0, title 20, parent top margin 3 and
        		// child top margin 1 put a column at Y = 24.
        		if (_orientation == Orientation.Vertical)
        			{
        				nextControlLocation.Y = parentDisplayRectangle.Y + nTitleSize + parent.Margin.Top;
        				nextControlLocation.Offset((int) Math.Floor(control.Margin.Left * scaleSize), control.Margin.Top);
        			}
        		else
        			{
        				nextControlLocation.X = parentDisplayRectangle.X + nTitleSize + parent.Margin.Left;
        				nextControlLocation.Offset(control.Margin.Left, (int) Math.Floor(control.Margin.Top * scaleSize));
        			}
        }


        /// <summary> compute the total current size used by controls in control into new width and height
        ///RETURN: scale factor to be applies to direction (horizontal or vertical) Sizes and Margin values.
        /// </summary>
        private double ComputeSizes(Control parent, int nTitleSize, 
            ref int nTotalSize, ref int nNewWidth, ref int nNewHeight)
        {
            double scaleSize;

            // nTotalSize is added to the caller's value, so it must start at 0, as it does in
            // LayoutNEW; invisible children are counted. Example: a panel width of 624 over a
            // total of 312 gives a scale of 2.0.
            if (_orientation == Orientation.Vertical) 
            {
                foreach (Control control in parent.Controls)
                {
                    nTotalSize = nTotalSize + control.Width + control.Margin.Left + control.Margin.Right;
                }

                scaleSize = parent.Width / (double)nTotalSize;
                // The available height is the panel height minus its top and bottom margins and
                // the title size.
                nNewHeight = parent.Size.Height - (parent.Margin.Top + parent.Margin.Bottom + nTitleSize);

            }
            else
            {
                foreach (Control control in parent.Controls)
                {
                    nTotalSize = nTotalSize + control.Height + control.Margin.Top + control.Margin.Bottom;
                }
                scaleSize = parent.Height / (double)nTotalSize;
                nNewWidth = parent.Size.Width - (parent.Margin.Left + parent.Margin.Right + nTitleSize);
            }
            return scaleSize;
        }

        /// <summary>returns true if layout state has changed </summary>
        public override bool Layout(object container, LayoutEventArgs layoutEventArgs)
        {
            // The same preconditions apply as in LayoutNEW: the container must be a
            // BaseLogLayoutPanel that has a parent and at least one child.
            Control c = container as Control;
            BaseLogLayoutPanel panel = c as BaseLogLayoutPanel;

            // occurs on instatiation before we have any size
            if (c.Width <= 0 || c.Height <= 0)
                return false; 

            //occurs at the beginning when we are setting everything up
            if (c.Controls.Count < 1 || panel.Parent == null)
                return false;

            // At run time a child without a share triggers a full rebuild; in design mode this
            // pass neither records nor rebuilds shares.
            if (!panel.IsDesignMode() && _controlPreferedSize.Count < c.Controls.Count)
            {
                FixAllControlSizes(c);
            }

            Rectangle rectangle = c.DisplayRectangle;
            Point nextControlLocation = rectangle.Location; //grab all the objects
            List<Control> childControlOrder = CreateOrderedControlArray(c);

            for (int i = 0; i < childControlOrder.Count; i++)
            {
                c.Controls.SetChildIndex(childControlOrder[i], i);
            }

            // The return value is not used here; the title space comes from ShowMainTitle,
            // MainTitleSize, ShowColumnTitles and ColumnTitleSize instead.
            panel.CalcColumnTitleSizes();
            int nNewWidth = 0, nNewHeight = 0;
            int nTitleVSpace = 0, nTitleHSpace = 0;
            // Both title totals receive the same sums; nTitleHSpace offsets the cross axis in both
            // orientations.
            if (panel != null)
            {
                if (panel.ShowMainTitle)
                {
                    nTitleHSpace += panel.MainTitleSize;
                    nTitleVSpace += panel.MainTitleSize;
                }

                if (panel.ShowColumnTitles)
                {
                    nTitleHSpace += panel.ColumnTitleSize;
                    nTitleVSpace += panel.ColumnTitleSize;
                }
            }


            //compute a scale factor proportional to our real estate
            double scaleSize;
            if (_orientation == Orientation.Vertical)
            {
                // The scale is the panel size over the summed child extents including margins, as
                // in ComputeSizes.
                scaleSize = (c.Width / (double) TotalSize(c));
                // decrement the main title and column width when getting vertical space
                nNewHeight = c.Size.Height - (c.Margin.Top + c.Margin.Bottom + nTitleHSpace);
            }
            else
            {
                scaleSize = (c.Height / (double) TotalSize(c));
                // decrement the main title and column width when getting hororizontal space
                nNewWidth = c.Size.Width - (c.Margin.Left + c.Margin.Right + nTitleVSpace);
            }

            // Setting Location and Size below can raise further layout events; the flag stops
            // share recording while they are applied.
            _supressControlPreferedSizeChange = true;
            foreach (Control control in c.Controls)
            {
                //only care about visible controls
                if (!control.Visible)
                    continue; 

                    //calculate the new position
                if (_orientation == Orientation.Vertical)
                {
                    // The position rule matches ComputeNewPosition, with the title space taken
                    // from the panel's title properties.
                    nextControlLocation.Y = rectangle.Y + nTitleHSpace + c.Margin.Top;
                    nextControlLocation.Offset((int) Math.Floor(control.Margin.Left*scaleSize), control.Margin.Top);
                    control.Location = nextControlLocation;

                    // calculate new width 
                    if (_controlPreferedSize.Contains(control.GetHashCode()))
                    {
                        // The share is converted to pixels as in ComputeNewSize, then margins are
                        // subtracted.
                        nNewWidth =
                            (int)
                            Math.Floor(
                                (double) _controlPreferedSize[control.GetHashCode()]*c.Width);

                        nNewWidth -= control.Margin.Left + control.Margin.Right;
                    }
                    else
                    {
                        nNewWidth = (int) (scaleSize*control.Width);
                    }
                    // A width below 2 is raised to 2.
                    if (nNewWidth < 2)
                        nNewWidth = 2;

                    //final move/setresize call
                    control.Size = new Size(nNewWidth, nNewHeight - (control.Margin.Top + control.Margin.Bottom));

                    // increment the drawing location
                    nextControlLocation.X = (int) (nextControlLocation.X + Math.Floor(nNewWidth + control.Margin.Right*scaleSize));
                }
                else
                {
                    // For rows the X coordinate is reset and Y carries over from the previous
                    // row's advance.
                    nextControlLocation.X = rectangle.X + nTitleHSpace + c.Margin.Left;
                    nextControlLocation.Offset(control.Margin.Left, (int) Math.Floor(control.Margin.Top*scaleSize));
                    control.Location = nextControlLocation;

                    // calculate new height 
                    if (_controlPreferedSize.Contains(control.GetHashCode()))
                    {
                        nNewHeight =
                            (int)
                            Math.Floor(
                                (double) _controlPreferedSize[control.GetHashCode()]*c.Height);

                        nNewHeight -= control.Margin.Top + control.Margin.Bottom;
                    }
                    else
                    {
                        nNewHeight = (int) (scaleSize*control.Height);
                    }
                    if (nNewHeight < 2)
                        nNewHeight = 2;

                    //final move/setresize call
                    control.Size = new Size(nNewWidth - (control.Margin.Left + control.Margin.Right), nNewHeight);

                    // increment the drawing location
                    nextControlLocation.Y = (int) (nextControlLocation.Y + Math.Floor(nNewHeight + control.Margin.Bottom*scaleSize));
                }

                // Each child repaints after its move and resize.
                control.Invalidate();
            }

            // reenable calculation of prefered size
            _supressControlPreferedSizeChange = false;
            c.Invalidate();
            // Every path returns false.
            return false;
        }

        /// <summary> returns a reference to control as a List with controls sorted in top->bottom, left-right order </summary>
        private List<Control> CreateOrderedControlArray(Control parent)
        {
            // Insertion sort by X for columns or Y for rows. Example with X values 50, 10, 30: the
            // list becomes [50], then [10, 50], then [10, 30, 50]. Controls[0] is read without a
            // check; both layout passes return earlier when there are no children.
            List<Control> ctrlList = new List<Control>(parent.Controls.Count);
            //add the first control no matter what:

            ctrlList.Add(parent.Controls[0]);
            bool bOpenSpot;
            for (int i = 1; i < parent.Controls.Count; i++)
            {
                bOpenSpot = false;
                for (int j = 0; j < ctrlList.Count; j++)
                {
                    if (_orientation == Orientation.Vertical)
                    {
                        Point locationConstraint = parent.Controls[i].Location;
                        // Equal X values continue past each other, so children already in the list
                        // stay ahead of a later child at the same X.
                        if (locationConstraint.X >= ctrlList[j].Location.X)
                        {
                            continue;
                        }
                        else
                        {
                            ctrlList.Insert(j, parent.Controls[i]);
                            bOpenSpot = true;
                            break;
                        }
                    }
                    else
                    {
                        Point locationConstraint = parent.Controls[i].Location;
                        // Insertion happens only before a strictly lower row, so ties keep their
                        // collection order.
                        if (locationConstraint.Y < ctrlList[j].Location.Y)
                        {
                            ctrlList.Insert(j, parent.Controls[i]);
                            bOpenSpot = true;
                            break;
                        }

                    }
                }
                // A child with no larger neighbour goes to the end.
                if (!bOpenSpot)
                {
                    ctrlList.Add(parent.Controls[i]);
                }

            }

            return ctrlList;
        }


    }


    #region Designer Classes
    /// <summary>
    /// Designer attached to log controls such as IntervalLog; double-click and the single verb both
    /// lead to DoProperties.
    /// </summary>
    public class DrillholeLogDesigner : FilteredControlDesigner
    {
        /// <summary>
        /// Static, so one handler serves every DrillholeLogDesigner instance; each designer class
        /// has its own field.
        /// </summary>
        public static EventHandler<LogPropertiesEventArgs> OnProperties;

        #region Public Functions
        public override void InitializeNewComponent(IDictionary defaultValues)
        {
            // The control's text is captured before base initialization and written back after it,
            // so text set in the control's constructor, such as IntervalLog's "Intervals",
            // survives.
            string s = Control.Text;
            base.InitializeNewComponent(defaultValues);

            //hack to bring back default text, the system is resetting it to the class name
            Control.Text = s;
        }

        public override void Initialize(IComponent component)
        {
            base.Initialize(component);
        }

        // This is the default verb - called when user double-clicks component in designer
        public override void DoDefaultAction()
        {
            // Double-clicking the component in the designer opens the same properties action as
            // the verb.
            DoProperties();
        }

        public override DesignerVerbCollection Verbs
        {
            get
            {
                // A new collection with the single "Properties..." verb is built on each read.
                DesignerVerb[] verbs = new DesignerVerb[1];
                verbs[0] = new DesignerVerb("Properties...", new EventHandler(onVerb));
                return new DesignerVerbCollection(verbs);

            }
        }
        #endregion

        #region Private/Protected
        private void onVerb(object sender, EventArgs e)
        {
            DoProperties();
        }

        protected virtual void DoProperties()
        {
            // Nothing happens when no handler is assigned; the handler receives the designed
            // control and the designer's IComponentChangeService wrapped in
            // LogPropertiesEventArgs.
            if (OnProperties != null)
                OnProperties(Component as Control, new LogPropertiesEventArgs((IComponentChangeService)GetService(typeof(IComponentChangeService))));

        }
        #endregion
    }

    /// <summary>
    /// Same pattern as DrillholeLogDesigner, with its own static handler field, so TextLabel
    /// controls can be routed separately.
    /// </summary>
    public class TextLabelDesigner : FilteredControlDesigner
    {
        /// <summary>
        /// Static, so one handler serves every TextLabelDesigner instance.
        /// </summary>
        public static EventHandler<LogPropertiesEventArgs> OnProperties;

        #region Public Functions
        public override void InitializeNewComponent(IDictionary defaultValues)
        {
            string s = Control.Text;
            base.InitializeNewComponent(defaultValues);

            //hack to bring back default text, the system is resetting it to the class name
            Control.Text = s;
        }

        public override void Initialize(IComponent component)
        {
            base.Initialize(component);
        }

        // This is the default verb - called when user double-clicks component in designer
        public override void DoDefaultAction()
        {
            DoProperties();
        }

        public override DesignerVerbCollection Verbs
        {
            get
            {
                DesignerVerb[] verbs = new DesignerVerb[1];
                verbs[0] = new DesignerVerb("Properties...", new EventHandler(onVerb));
                return new DesignerVerbCollection(verbs);

            }
        }
        #endregion

        #region Private/Protected
        private void onVerb(object sender, EventArgs e)
        {
            DoProperties();
        }

        protected virtual void DoProperties()
        {
            if (OnProperties != null)
                OnProperties(Component as Control, new LogPropertiesEventArgs((IComponentChangeService)GetService(typeof(IComponentChangeService))));
        }
        #endregion
    }

    /// <summary>
    /// Same pattern on a parent-control designer, so the designed panel can hold child controls;
    /// its verb handler is protected, not private.
    /// </summary>
    public class DrillholePanelDesigner : FilteredParentControlDesigner
    {
        /// <summary>
        /// Static, so one handler serves every DrillholePanelDesigner instance.
        /// </summary>
        public static EventHandler<LogPropertiesEventArgs> OnProperties;

        #region Public Functions
        public override void InitializeNewComponent(IDictionary defaultValues)
        {
            string s = Control.Text;
            base.InitializeNewComponent(defaultValues);

            //hack to bring back default text, the system is resetting it to the class name
            Control.Text = s;
        }

        public override void Initialize(IComponent component)
        {
            base.Initialize(component);
        }


        // This is the default verb - called when user double-clicks component in designer
        public override void DoDefaultAction()
        {
            DoProperties();
        }

        public override DesignerVerbCollection Verbs
        {
            get
            {
                DesignerVerb[] verbs = new DesignerVerb[1];
                verbs[0] = new DesignerVerb("Properties...", new EventHandler(onVerb));
                return new DesignerVerbCollection(verbs);

            }
        }
        #endregion

        #region Private/Protected
        protected void onVerb(object sender, EventArgs e)
        {
            DoProperties();
        }

        protected virtual void DoProperties()
        {
            if (OnProperties != null)
                OnProperties(Component as Control, new LogPropertiesEventArgs((IComponentChangeService)GetService(typeof(IComponentChangeService))));
        }
        #endregion
    }

    /// <summary>
    /// Same parent-designer pattern as DrillholePanelDesigner, with its own static handler field.
    /// </summary>
    public class MultiLogPanelDesigner : FilteredParentControlDesigner
    {
        public static EventHandler<LogPropertiesEventArgs> OnProperties;

        #region Public Functions
        public override void InitializeNewComponent(IDictionary defaultValues)
        {
            string s = Control.Text;
            base.InitializeNewComponent(defaultValues);

            //hack to bring back default text, the system is resetting it to the class name
            Control.Text = s;
        }

        public override void Initialize(IComponent component)
        {
            base.Initialize(component);
        }

        // This is the default verb - called when user double-clicks component in designer
        public override void DoDefaultAction()
        {
            DoProperties();
        }

        public override DesignerVerbCollection Verbs
        {
            get
            {
                DesignerVerb[] verbs = new DesignerVerb[1];
                verbs[0] = new DesignerVerb("Properties...", new EventHandler(onVerb));
                return new DesignerVerbCollection(verbs);

            }
        }
        #endregion

        #region Private/Protected
        protected void onVerb(object sender, EventArgs e)
        {
            DoProperties();
        }

        protected virtual void DoProperties()
        {
            if (OnProperties != null)
                OnProperties(Component as Control, new LogPropertiesEventArgs((IComponentChangeService)GetService(typeof(IComponentChangeService))));

        }
        #endregion
    }

    /// <summary>
    /// Same parent-designer pattern, and it also turns on automatic resize handles.
    /// </summary>
    public class DrillholeUserControlDesigner : FilteredParentControlDesigner
    {
        public static EventHandler<LogPropertiesEventArgs> OnProperties;

        #region Public Functions
        public DrillholeUserControlDesigner()
        {
            // AutoResizeHandles comes from ParentControlDesigner and is set before Initialize
            // runs.
            this.AutoResizeHandles = true;
        }

        public override void InitializeNewComponent(IDictionary defaultValues)
        {
            string s = Control.Text;
            base.InitializeNewComponent(defaultValues);

            //hack to bring back default text, the system is resetting it to the class name
            Control.Text = s;
        }

        public override void Initialize(IComponent component)
        {
            base.Initialize(component);
        }

        // This is the default verb - called when user double-clicks component in designer
        public override void DoDefaultAction()
        {
            DoProperties();
        }

        public override DesignerVerbCollection Verbs
        {
            get
            {
                DesignerVerb[] verbs = new DesignerVerb[1];
                verbs[0] = new DesignerVerb("Properties...", new EventHandler(onVerb));
                return new DesignerVerbCollection(verbs);

            }
        }
        #endregion

        #region Private/Protected
        protected void onVerb(object sender, EventArgs e)
        {
            DoProperties();
        }

        protected virtual void DoProperties()
        {
            if (OnProperties != null)
                OnProperties(Component as Control, new LogPropertiesEventArgs((IComponentChangeService)GetService(typeof(IComponentChangeService))));

        }
        #endregion


    }
    #endregion

}
