/*
 * Static entry points build lists of view models, either for named tables or for a map window and
 * its layers. Each binds its list as the DataContext of a modal InfoWindow owned by the host's
 * main window, and returns how many items were shown. Both return -1 and show nothing when the
 * Galrono shell is not running.
 */
using System;
using System.Collections.Generic;
using System.Windows;

namespace ContextMenus
{
    public partial class App : System.Windows.Application
    {
        public static int DisplayLayerInfo(string tablePackedArray)
        {
            int count = -1;
            if (Galrono.MIConnection.IsGalronoShellRunning())
            {
                // Names arrive packed with semicolons, so "A;B" gives two entries. An empty string
                // still gives one empty name, so the count is then 1.
                string[] tables = tablePackedArray.Split(new char[] { ';' });
                List<MITableInfo> l = new List<MITableInfo>();
                Galrono.MIConnection mi = new Galrono.MIConnection();
                foreach (string table in tables)
                {
                    l.Add(new MITableInfo(table));
                }

                InfoWindow iw = new InfoWindow();
                System.Windows.Interop.WindowInteropHelper helper = new System.Windows.Interop.WindowInteropHelper(iw);
                // Sets the native owner, so the modal InfoWindow belongs to whatever window
                // GetMainWindow returns.
                helper.Owner = mi.GetMainWindow();

                iw.IsMap = false;
                iw.DataContext = l;
                iw.ShowDialog();

                // Set only after ShowDialog returns, once the user has closed the window.
                count = tables.Length;
            }

            return count;
        }

        public static int DisplayWindowInfo(int nWindowID)
        {
            int count = -1;
            if (Galrono.MIConnection.IsGalronoShellRunning())
            {
                List<BaseViewModel> l = new List<BaseViewModel>();
                Galrono.MIConnection mi = new Galrono.MIConnection();

                // The window entry goes first, at index 0, which InfoWindow handles differently
                // when IsMap is true.
                l.Add(new MIWindowInfo(nWindowID));

                //do in here so infowindow doesn't have to be updated for mapper vs table
                foreach (string layer in Galrono.MIConnection.Instance.GetMapperLayerArray(nWindowID))
                {
                    //if mapper layer isnt a table, ignore it
                    if (Galrono.MIConnection.Instance.GetMapperLayerType(nWindowID, layer) == Galrono.LayerInfoType.Thematic)
                    {
                        continue;
                    }
                    l.Add(new MITableInfo(layer));
                }

                InfoWindow iw = new InfoWindow();
                System.Windows.Interop.WindowInteropHelper helper = new System.Windows.Interop.WindowInteropHelper(iw);
                helper.Owner = mi.GetMainWindow();

                iw.IsMap = true;
                iw.DataContext = l;
                iw.ShowDialog();
                // The count includes the window entry: a map with three layers, one of them
                // thematic, gives 1 + 2 = 3.
                count = l.Count;
            }

            return count;

        }
    }
}
