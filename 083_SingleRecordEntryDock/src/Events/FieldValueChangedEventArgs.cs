/*
 * Event data sent when a field's value changes: the field name, its new value as a string, the
 * column type (Character unless given) and a refresh flag that defaults to false.
 */
using System;
using Galrono;

namespace SingleRecordEntryDock.Events
{
    using ColumnType = Galrono.Core.MIController.ColumnType;
    public class FieldValueChangedEventArgs : EventArgs
    {
        public FieldValueChangedEventArgs(string fieldName, string newFieldValue, ColumnType fieldType = ColumnType.Character, bool refresh = false)
        {
            this.FieldName = fieldName;
            this.NewFieldValue = newFieldValue;
            this.FieldType = fieldType;
            this.Refresh = refresh;
        }

        public string NewFieldValue { get; private set; }
        public string FieldName { get; set; }
        public ColumnType FieldType { get; set; }
        public bool Refresh { get; set; }
	}
}
