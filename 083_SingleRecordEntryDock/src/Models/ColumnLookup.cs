/*
 * Plain data holder that pairs a column with its list of displayable lookup values, flags for
 * editability, metadata, visibility and map styling, and a free-form attribute string.
 */
using Galrono.Core.MIController;
using System.Collections.Generic;

namespace SingleRecordEntryDock.Models
{
    public class ColumnLookup 
    {
        public MIColumn Column { get; set; }
        public IList<DisplayableValueItem> Lookup { get; set; }
        public bool LookupIsEditable { get; set; }
        public bool IsMetadataDefined { get; set; }
        public bool IsVisible { get; set; }
        public bool IsMapStyle { get; set; }
        public string ColumnAttributes { get; set; }
    }
}
