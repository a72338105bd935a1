/*
 * Collects the well section: SetWellInfo appends each item to Items, copies the STRT, STOP, STEP
 * and NULL values into their properties, and stores WELL, UWI and API values in WellHoleId under
 * their mnemonic.
 */
using System.Collections.Generic;

namespace Galrono.IO.LasReader
{
    public class LasWellInfo : ILasWellInfo
    {
        private IList<ILasItem> _items;
        private string _start;
        private string _stop;
        private string _step;
        private Dictionary<string, string> _wellHoleId;
        private string _null;

        /// <summary>
        /// Matched ordinally, so only upper-case mnemonics are recognised, unlike the
        /// case-insensitive check in LasReader.GetLasSections.
        /// </summary>
        string START = "STRT";
        string STOP  = "STOP";
        string STEP  = "STEP";
        string NULL  = "NULL";
        string API = "API";
        string UWI = "UWI";
        string WELL = "WELL";

        /// <summary>
        /// Items and WellHoleId start empty; Start, Stop, Step and Null stay null until a matching
        /// item is seen.
        /// </summary>
        internal LasWellInfo()
        {
            _items = new List<ILasItem>();
            _wellHoleId = new Dictionary<string, string>();
        }

        public IList<ILasItem> Items
        {
            get { return _items; }
        }

        public string Start
        {
            get { return _start; }
        }

        public string Stop
        {
            get { return _stop; }
        }

        public string Step
        {
            get { return _step; }
        }

        public Dictionary<string, string> WellHoleId
        {
            get { return _wellHoleId; }
        }

        public string Null
        {
            get { return _null; }
        }

        internal void SetWellInfo(IList<ILasItem> lasItems)
        {
            // A null list is ignored; calling this again appends to the same collections rather
            // than replacing them.
            if (lasItems != null)
            {
                foreach (ILasItem item in lasItems)
                {
                    // If a mnemonic repeats, its last value wins.
                    if (string.CompareOrdinal(item.Name, START) == 0)
                    {
                        _start = item.Value;
                    }
                    if (string.CompareOrdinal(item.Name, STOP) == 0)
                    {
                        _stop = item.Value;
                    }
                    if (string.CompareOrdinal(item.Name, STEP) == 0)
                    {
                        _step = item.Value;
                    }
                    if (string.CompareOrdinal(item.Name, NULL) == 0)
                    {
                        _null = item.Value;
                    }
                    if (string.CompareOrdinal(item.Name, WELL) == 0 ||
                        string.CompareOrdinal(item.Name, UWI) == 0 ||
                        string.CompareOrdinal(item.Name, API) == 0)
                    {
                        // Dictionary.Add throws ArgumentException when WELL, UWI or API appears
                        // twice, or on a second call with the same items.
                        _wellHoleId.Add(item.Name, item.Value);
                    }
                    _items.Add(item);
                }
            }
        }
    }
}
