using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using Galrono;
using Galrono.Graph.PointData;

namespace Graphing
{
    /// <summary>The host's side of the graphs: selections to and from host tables, and a map window as a graph's background.</summary>
    public static class MapInfoUtilities
    {
        /// <summary>A file name not yet in the list (a number added before the extension when it is), added to the list.</summary>
        public static string AddUniqueFilename(List<string> usedFilenames, string filename)
        {
            string unique = filename;
            for (int i = 1; usedFilenames.Contains(unique, StringComparer.OrdinalIgnoreCase); i++)
                unique = Path.Combine(Path.GetDirectoryName(filename), string.Format("{0}_{1}{2}", Path.GetFileNameWithoutExtension(filename), i, Path.GetExtension(filename)));
            usedFilenames.Add(unique);
            return unique;
        }

        private static DataManagerItem HostItem(IGraph graph)
        {
            ITableStore table = Util.GetGraphBackingStore(graph);
            return table == null ? null : DataManager.Instance[table.Name];
        }

        /// <summary>Selects in the host table the rows of the graph's selected points (a point's key is its row).</summary>
        public static bool SaveMapInfoSelectionTable(IGraph graph)
        {
            DataManagerItem item = HostItem(graph);
            if (item == null || item.BaseTable == null || !GraphingForm.Instance.MapInfoConnectionAvailable())
            {
                Util.AlertUser(Resource.MapInfoMustBeRunning);
                return false;
            }
            int[] rows = graph.DataSource.Selected.Select(p => p.Key + 1).ToArray();
            if (rows.Length == 0)
                return false;
            string where = string.Join(" Or ", rows.Select(r => "RowID = " + r.ToString(CultureInfo.InvariantCulture)).ToArray());
            return GraphingForm.Instance.MapInfoConnection.DoRaw(string.Format("Select * From {0} Where {1} Into Selection", item.BaseTable, where));
        }

        /// <summary>Selects the points of the rows selected in the host (in the table the selection is from).</summary>
        public static bool LoadMapInfoSelection(MIConnection mapInfo)
        {
            if (mapInfo == null)
                return false;
            string baseTable = mapInfo.GetSelectionBaseTable();
            DataManagerItem item = DataManager.Instance.Items.FirstOrDefault(i => string.Equals(i.BaseTable, baseTable, StringComparison.OrdinalIgnoreCase));
            if (item == null)
                return false;
            HashSet<int> keys = new HashSet<int>();
            int count = mapInfo.GetSelectionCount();
            for (int i = 1; i <= count; i++)
            {
                mapInfo.DoRaw(string.Format("Fetch Rec {0} From Selection", i));
                int rowId;
                if (int.TryParse(mapInfo.EvalRaw("Selection.RowID"), out rowId))
                    keys.Add(rowId - 1);
            }
            item.Points.SelectClear();
            foreach (IPointData point in item.Points)
                if (keys.Contains(point.Key))
                    point.Selected = true;
            return true;
        }

        /// <summary>Puts the image of the host's front map window behind the display's graphs, at the map's bounds.</summary>
        public static bool OpenMapInfoWindowAsBackground(IGraphDisplay display)
        {
            if (!GraphingForm.Instance.MapInfoConnectionAvailable())
            {
                Util.AlertUser(Resource.MapInfoMustBeRunning);
                return false;
            }
            MIConnection mapInfo = GraphingForm.Instance.MapInfoConnection;
            int window = mapInfo.GetFrontWindowID();
            Bitmap image = mapInfo.GetMapperImage(window);
            if (image == null)
                return false;
            double[] bounds = new double[4];
            for (int i = 0; i < 4; i++)
                bounds[i] = double.Parse(mapInfo.EvalRaw(string.Format("MapperInfo({0}, {1})", window, i + 1)), CultureInfo.InvariantCulture);
            GraphImage background = new GraphImage();
            background.Name = mapInfo.GetWindowName(window);
            background.TextureBitmap = image;
            background.MinX = (float)bounds[0];
            background.MinY = (float)bounds[1];
            background.MaxX = (float)bounds[2];
            background.MaxY = (float)bounds[3];
            display.Graphs.Insert(0, background);
            display.SetupBounds();
            return true;
        }
    }
}
