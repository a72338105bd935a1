/*
 * Interprets the version section: LasReader.Read passes its parsed items to SetVersionInfo, which
 * records the version and the wrap flag, while the static ValidateVersionInfo only checks the
 * version for the preview path in GetLasSections. Only 1.2 and 2 are accepted; any other numeric
 * VERS throws. LasReader reads Wrap when it reaches the ASCII section, so a version section placed
 * after it leaves wrap false.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Galrono.IO.LasReader.Properties;

namespace Galrono.IO.LasReader
{
    public class LasVersionInfo : ILasVersionInfo
    {
        /// <summary>
        /// Mnemonics are matched ordinally, so they must be upper case in the file; YES and NO are
        /// matched ignoring case.
        /// </summary>
        const string WRAP = "WRAP";
        const string DELIMITER = "DLM";
        const string VERS = "VERS";
        const string NO = "NO";
        const string YES = "YES";

        IList<ILasItem> _items;
        VersionNumber _version;
        bool _wrap;

        public IList<ILasItem> Items
        {
            get { return _items; }
        }

        public VersionNumber Version
        {
            get { return _version; }
        }

        public bool Wrap
        {
            get { return _wrap; }
        }
        
        /// <summary>
        /// Before SetVersionInfo runs, Version is One (the enum's zero value), Wrap is false and
        /// Items is null.
        /// </summary>
        internal LasVersionInfo()
        {
            _wrap = false;
        }

        /// <summary>
        /// Validate version info section
        /// </summary>
        /// <param name="items">All the las items in the version section</param>
        internal static void ValidateVersionInfo(IList<ILasItem> items)
        {
            // A null or empty list passes without checks.
            if (items != null && items.Count > 0)
            {
                for (int index = 0; index < items.Count; index++)
                {
                    /* find the version attribute */
                    if (string.CompareOrdinal(items[index].Name, VERS) == 0)
                    {
                        double dblVers = 0;
                        // A VERS value that doesn't parse ends the search, and the section is
                        // accepted without a version check.
                        if (!double.TryParse(items[index].Value, NumberStyles.Float, CultureInfo.InvariantCulture, out dblVers))
                        {
                            break;
                        }

                        // Exact double comparison works because "1.2" and "1.20" parse to the same
                        // double; "1.21" or "3.0" reach the throw.
                        if (dblVers == 1.2)
                        {
                            /* supported */
                            return;
                        }
                        else if (dblVers == 2)
                        {
                            /* supported */
                            return;
                        }
                        else
                        {
                            /* not supported */
                            throw new LasReaderException(string.Format(
                                Resources.VERSION3_NOTSUPPORTED, items[index].Value));
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Set the version info class's field based on data from version section
        /// </summary>
        /// <param name="items">All the las items in the version section</param>
        internal void SetVersionInfo(IList<ILasItem> items)
        {
            // With a null or empty list nothing changes, so Items stays null.
            if (items != null && items.Count > 0)
            {
                for (int index = 0; index < items.Count; index++)
                {
                    /* find the version attribute */
                    if (string.CompareOrdinal(items[index].Name, VERS) == 0)
                    {
                        /* parse the version attribute value */
                        double dblVers = 0;
                        // An unparsable VERS value is skipped, leaving Version at its previous
                        // value, One after construction.
                        if (double.TryParse(items[index].Value, NumberStyles.Float, CultureInfo.InvariantCulture, out dblVers))
                        {
                            if (dblVers == 1.2)
                            {
                                _version = VersionNumber.OnePointTwo;
                            }
                            else if (dblVers == 2)
                            {
                                _version = VersionNumber.Two;
                            }
                            else
                            {
                                // E.g. VERS 3.0 parses to 3, matches neither case and throws,
                                // ending the read.
                                throw new LasReaderException(string.Format(
                                    Resources.VERSION3_NOTSUPPORTED, items[index].Value));
                            }
                        }
                    }
                    /* find the wrap attribute */
                    else if (string.CompareOrdinal(items[index].Name, WRAP) == 0)
                    {
                        // If the section repeats WRAP or VERS, the last one wins.
                        _wrap = GetWrap(items[index].Value);
                    }
                }

                // Items are stored only after the loop, so a throw above leaves the previous list
                // in place.
                _items = items;
            }
        }

        /// <summary>
        /// Parse the wrap attribute into a boolean.
        /// </summary>
        /// <param name="wrapItem">The wrap attribute value</param>
        /// <returns></returns>
        internal bool GetWrap(string wrapItem)
        {
            // Case-insensitive: "yes", "Yes" and "YES" all give true; any other value, including
            // null, throws.
            if (string.Compare(wrapItem, NO, true) == 0)
            {
                return false;
            }
            else if (string.Compare(wrapItem, YES, true) == 0)
            {
                return true;
            }
            else
            {
                throw new LasReaderException(
                    string.Format(Resources.WRAPATTRIBUTE_NOTSUPPORTED, wrapItem));
            }
        }
    }
}
