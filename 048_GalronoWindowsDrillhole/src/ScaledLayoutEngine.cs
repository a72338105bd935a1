/*
 * A layout engine that keeps each child's edges at fixed fractions of its container's display
 * rectangle. For each container it caches one ScaleInfo per child, holding the gaps to the left,
 * top, right and bottom edges as ratios. That snapshot is retaken from the children's current
 * bounds when the child count changes or a child's Bounds or Visible changes. Otherwise each
 * Layout call reapplies the stored ratios to the container's current size. BeginInit and EndInit
 * suspend both steps, and the caches are keyed by container, so one engine can serve several
 * containers.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using System.Windows.Forms.Layout;
using System.Drawing;

namespace Galrono.Windows.Drillhole
{
    public class ScaledLayoutEngine : LayoutEngine, ISupportInitialize
    {
        /// <summary>
        /// Maps each container to its own table of child control to ScaleInfo.
        /// </summary>
        private IDictionary _containerSizes = new System.Collections.Hashtable();
        private bool _initializing = false;
        /// <summary>
        /// True only while Layout is pushing stored bounds onto children.
        /// </summary>
        private bool _inLayout = false;

        public bool InLayout
        {
            get { return _inLayout; }
        }

        private IDictionary GetControlSizes(Control container)
        {
            IDictionary sizes = (IDictionary)_containerSizes[container];
            if (sizes == null)
            {
                sizes = new System.Collections.Hashtable();
                _containerSizes[container] = sizes;
            }
            return sizes;
        }

        /// <summary>
        /// Rebuilds the snapshot from where the children are now. Clearing it first drops entries
        /// for removed children.
        /// </summary>
        private void UpdateLayout(Control container)
        {
            if (_initializing == true)
                return;

            IDictionary controlSizes = GetControlSizes(container);
            
            controlSizes.Clear();
            foreach (Control c in container.Controls)
            {
                controlSizes[c] = new ScaleInfo(c, container, true);
            }
        }
        public override bool Layout(object container, LayoutEventArgs layoutEventArgs)
        {
            if (_initializing == true)
                return false;

            Control containerCtl = container as Control;

            IDictionary controlSizes = GetControlSizes(containerCtl);

            // A count mismatch means a child was added or removed, so the proportions are
            // recaptured.
            if (controlSizes.Count != containerCtl.Controls.Count)
                UpdateLayout(containerCtl);
            else
            {
                if (layoutEventArgs.AffectedControl != null && layoutEventArgs.AffectedProperty != null)
                {
                    // A move or show/hide of a child makes its new placement the proportional
                    // baseline. A resize of the container itself falls through to scaling.
                    if (layoutEventArgs.AffectedControl != container)
                    {
                        if (layoutEventArgs.AffectedProperty.Equals("Bounds") || layoutEventArgs.AffectedProperty.Equals("Visible"))
                        {
                            UpdateLayout(containerCtl);
                        }
                    }
                }
            }
            _inLayout = true;
            try
            {
                foreach (DictionaryEntry entry in controlSizes)
                {
                    ((ScaleInfo)entry.Value).SetBounds((Control)entry.Key, containerCtl);
                    ((Control)entry.Key).Invalidate();
                }
            }
            finally
            {
                _inLayout = false;
            }
            containerCtl.Invalidate();

            // Returning false tells WinForms the parent does not need to lay itself out again.
            return false;
        }

        #region ISupportInitialize Members

        void ISupportInitialize.BeginInit()
        {
            _initializing = true;
        }

        void ISupportInitialize.EndInit()
        {
            _initializing = false;
        }

        #endregion

        /// <summary>
        /// Stores one child's placement as fractions of the container's display rectangle.
        /// </summary>
        private class ScaleInfo
        {
            private float leftRatio, topRatio, rightRatio, bottomRatio;
            /// <summary>
            /// The only caller shown passes true.
            /// </summary>
            private bool active;

            public ScaleInfo(Control child, Control container, bool active)
            {
                Rectangle r = container.DisplayRectangle;
                // Float division does not throw, so an empty display rectangle gives infinite or
                // NaN ratios. For example, in a 200-wide area a child spanning 50 to 150 gets
                // leftRatio 0.25 and rightRatio 0.25.
                leftRatio = ((float)child.Left) / ((float)r.Width);
                topRatio = ((float)child.Top) / ((float)r.Height);
                rightRatio = ((float)(r.Width - child.Right)) / ((float)r.Width);
                bottomRatio = ((float)(r.Height - child.Bottom)) / ((float)r.Height);
                this.active = active;
            }

            public void SetBounds(Control child, Control container)
            {
                if (this.active)
                {
                    Rectangle r = container.DisplayRectangle;
                    int left = (int)Math.Round(leftRatio * r.Width);
                    int top = (int)Math.Round(topRatio * r.Height);
                    // Width is derived from the rounded right edge minus left. For example, at 400
                    // wide the ratios above give left 100 and width round(400 - 100) - 100 = 200.
                    int width = (int)Math.Round((r.Width - rightRatio * r.Width)) - left;
                    int height = (int)Math.Round((r.Height - bottomRatio * r.Height)) - top;
                    child.SetBounds(left, top, width, height);
                }
            }

            /// <summary>
            /// Formats the four ratios inside braces.
            /// </summary>
            public override string ToString()
            {
                return string.Format("{{{0}, {1}, {2}, {3}}}", leftRatio, topRatio, rightRatio, bottomRatio);
            }
        }
    }
}
