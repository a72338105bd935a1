/*
 * Event data holding the list of column lookups that were deselected; the list reference is stored
 * as passed.
 */
using SingleRecordEntryDock.Models;
using System;
using System.Collections.Generic;

namespace SingleRecordEntryDock.Events
{
    public class FieldsDeselectedEvent : EventArgs 
    {
        public FieldsDeselectedEvent(List<ColumnLookup> fields)
        {
            Fields = fields;
        }

        public List<ColumnLookup> Fields { get; private set; }
    }
}
