/*
 * Attached property that shares a GridView's leftover width among its flexible columns. Setting
 * Stretch runs the coerce callback, which hooks Loaded and SizeChanged on the ListView; both
 * recompute widths. The first run caches the list of flexible columns in the ListView's Tag, and
 * later runs reuse it.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Collections.Generic;

namespace QuickSettingsEditor
{
    public class ListViewColumns : DependencyObject
    {
        public static readonly DependencyProperty StretchProperty =
            DependencyProperty.RegisterAttached("Stretch",
                                                typeof(Boolean),
                                                typeof(ListViewColumns),
                                                new UIPropertyMetadata(true, null, OnCoerceStretch));

        public static Boolean GetStretch(DependencyObject obj)
        {
            return (Boolean)obj.GetValue(StretchProperty);
        }

        public static void SetStretch(DependencyObject obj, Boolean value)
        {
            obj.SetValue(StretchProperty, value);
        }

        /// <summary>
        /// Throws ArgumentException when attached to anything but a ListView; the handlers are
        /// hooked whatever the value, and the value passes through unchanged.
        /// </summary>
        public static Object OnCoerceStretch(DependencyObject source, Object value)
        {
            ListView listView = source as ListView;

            if (listView == null)
            {
                throw new ArgumentException("This property may only be used on ListViews");
            }

            listView.Loaded += new RoutedEventHandler(lv_Loaded);
            listView.SizeChanged += new SizeChangedEventHandler(lv_SizeChanged);

            return value;
        }

        private static void lv_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            ListView lv = sender as ListView;

            // Resizes before the list has loaded are skipped, so widths are only computed once
            // Loaded has run.
            if (lv.IsLoaded)
                SetColumnWidths(lv);
        }

        private static void lv_Loaded(object sender, RoutedEventArgs e)
        {
            ListView lv = sender as ListView;
            SetColumnWidths(lv);
        }

        private static void SetColumnWidths(ListView listView)
        {
            List<GridViewColumn> flexColumns = listView.Tag as List<GridViewColumn>;
            double assignedFixedSpace = 0;
            GridView gridView = listView.View as GridView;

            if (gridView == null)
                return;

            // The cached list is needed because after the first run each flexible column has a
            // numeric Width, so classifying by Width again would count it as fixed.
            if (flexColumns == null)
            {
                bool icolu = true;
                flexColumns = new List<GridViewColumn>();

                foreach (GridViewColumn gvc in gridView.Columns)
                {
                    // A column after the first whose width is negative or automatic is flexible
                    if (!icolu && !(gvc.Width >= 0))
                    {
                        flexColumns.Add(gvc);
                    }
                    else
                    {
                        // An Auto width is NaN, which fails the >= 0 test; fixed columns
                        // contribute their rendered ActualWidth.
                        assignedFixedSpace += gvc.ActualWidth;
                    }
                    icolu = false;
                }
            }
            else
            {
                foreach (GridViewColumn gvc in gridView.Columns)
                {
                    if (!flexColumns.Contains(gvc))
                    {
                        assignedFixedSpace += gvc.ActualWidth;
                    }
                }
            }

            foreach (GridViewColumn gvc in flexColumns)
            {
                // Example: a 500-wide ListView with fixed columns of 100 and 80 and two flexible
                // columns gives (500 - 180) / 2 = 160, set as 150 after subtracting 10; if the
                // fixed columns already exceed the width, flexible widths stay as they were.
                double calcSpace = (listView.ActualWidth - assignedFixedSpace) / flexColumns.Count;

                if (calcSpace >= 0)
                    gvc.Width = calcSpace-10;
            }
            // Storing the list here overwrites any other use of the ListView's Tag.
            listView.Tag = flexColumns;
        }
    }
}
