using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using Galrono.Drillholes.Downhole.Engine;
using Galrono.IO.Drillholes;

namespace Galrono.Drillholes.Downhole
{
    /// <summary>
    /// A named downhole display setting: the display items, in drawing order, and the map scale
    /// they were set up for. Saved and loaded as XML (Util.SaveToXML/LoadFromXML).
    /// </summary>
    public class DownholeStore
    {
        private List<IDownholeDisplay> _items = new List<IDownholeDisplay>();
        private string _name = string.Empty;
        private double _globalScale = 5000.0;

        public DownholeStore()
        {
        }

        public DownholeStore(string name)
        {
            _name = name;
        }

        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }

        public double GlobalScale
        {
            get { return _globalScale; }
            set { _globalScale = value; }
        }

        /// <summary>Whether a data legend is made with the section (019's option).</summary>
        public bool DataLegend { get; set; }

        /// <summary>Whether a histogram scale bar is made with the section (019's option).</summary>
        public bool HistogramScale { get; set; }

        [XmlIgnore]
        public IDownholeDisplay[] Items
        {
            get { return _items.ToArray(); }
        }

        /// <summary>
        /// The items as the XML serializer writes and reads them.
        /// </summary>
        [XmlArray("Items")]
        public DownholeDisplay[] Displays
        {
            get { return _items.Cast<DownholeDisplay>().ToArray(); }
            set { _items = new List<IDownholeDisplay>(value); }
        }

        [XmlIgnore]
        public int Count
        {
            get { return _items.Count; }
        }

        public IDownholeDisplay this[int index]
        {
            get { return _items[index]; }
        }

        public void Add(IDownholeDisplay item)
        {
            _items.Add(item);
        }

        public void AddRange(IEnumerable<IDownholeDisplay> items)
        {
            _items.AddRange(items);
        }

        public void Clear()
        {
            _items.Clear();
        }

        public void RemoveAt(int index)
        {
            _items.RemoveAt(index);
        }

        /// <summary>
        /// Swaps the item with the one before it; false for the first item or an index outside the list.
        /// </summary>
        public bool MoveUp(int index)
        {
            if (index < 1 || index >= _items.Count)
            {
                return false;
            }
            IDownholeDisplay item = _items[index];
            _items[index] = _items[index - 1];
            _items[index - 1] = item;
            return true;
        }

        public bool MoveDown(int index)
        {
            if (index < 0 || index >= _items.Count - 1)
            {
                return false;
            }
            return MoveUp(index + 1);
        }

        /// <summary>
        /// Draws this setting on the named sections of the default drillhole project.
        /// </summary>
        public bool ApplySectionDownholeData(MIConnection mapInfo, List<string> sectionNames, bool regenerateAll, IProgressCallback progressCallback)
        {
            DownholeDisplayEngine engine = new DownholeDisplayEngine(mapInfo, (IMapInfoDrillholeProject)DrillholeProject.DefaultProject);
            return engine.ApplySectionDownholeData(sectionNames, true, regenerateAll, progressCallback, this);
        }

        public static bool ApplySectionDownholeData(MIConnection mapInfo, List<string> sectionNames, bool resetDirty, bool regenerateAll, IProgressCallback progressCallback, params IDownholeDisplay[] displays)
        {
            DownholeStore store = new DownholeStore();
            store.AddRange(displays);
            DownholeDisplayEngine engine = new DownholeDisplayEngine(mapInfo, (IMapInfoDrillholeProject)DrillholeProject.DefaultProject);
            return engine.ApplySectionDownholeData(sectionNames, resetDirty, regenerateAll, progressCallback, store);
        }

        /// <summary>
        /// Reads the settings kept together in one file (SaveTo). A missing file gives none.
        /// </summary>
        public static DownholeStore[] LoadFrom(string filename)
        {
            if (!File.Exists(filename))
            {
                return new DownholeStore[0];
            }
            using (StreamReader reader = new StreamReader(filename))
            {
                return (DownholeStore[])new XmlSerializer(typeof(DownholeStore[])).Deserialize(reader);
            }
        }

        public static bool SaveTo(string filename, DownholeStore[] stores)
        {
            try
            {
                using (StreamWriter writer = new StreamWriter(filename))
                {
                    new XmlSerializer(typeof(DownholeStore[])).Serialize(writer, stores);
                }
                return true;
            }
            catch
            {
                return false;
            }
        }
    }
}
