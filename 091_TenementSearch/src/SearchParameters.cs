/*
 * Holds one search's criteria and the choices for what to do with the selection (map, zoom,
 * browse, statistics) as public fields. The constructor gives each search type None and an empty
 * holder field list, so a new instance asks for no holder, date or licence criterion.
 */
namespace TenementSearch
{
    using System;
    using System.Collections.Generic;

    internal enum HolderSearchType { None, Value, Keyword, Alias }
    internal enum DateSearchType { None, Application, Granted, Expiry }
    /// <summary>
    /// Flags lets licence types combine; for example, Application | Granted is 3, and None (0)
    /// means no type is chosen.
    /// </summary>
    [Flags]
    internal enum LicenceType { None = 0, Application = 1, Granted = 2, Moratorium = 4 }

    internal class SearchParameters
    {
        public string searchTable = string.Empty, searchField = string.Empty, searchValue = string.Empty;
        public HolderSearchType holderSeatchType;
        public bool searchLicenceNumber;
        public string licenceNoFrom, licenceNoTo;
        public DateSearchType dateSearchType;
        /// <summary>
        /// Both dates stay DateTime.MinValue until a caller sets them.
        /// </summary>
        public DateTime fromDate, toDate;
        public LicenceType licenceType;
        public string selectionName;
        public bool mapSelection, zoomSelection, browseSelection, statisticsSelection;
        public List<string> holderFieldList;

        public SearchParameters()
        {
            // The list is created here so callers can add holder fields without a null check.
            holderFieldList = new List<string>();

            holderSeatchType = HolderSearchType.None;
            dateSearchType = DateSearchType.None;
            licenceType = LicenceType.None;
        }
    }
}
