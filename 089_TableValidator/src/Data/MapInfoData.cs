/*
 * Supplies fixed table, field, path and lookup metadata: every method returns hard-coded values,
 * whatever table name is passed. Field type and width are found by taking the field's position in
 * the field-name array and reading the same position in a parallel array, so the three arrays must
 * keep the same order and length. Lookup lists are matched by name, ignoring case.
 */
using System;

namespace TableValidator.Data
{
    internal class MapInfoData
    {
        internal MapInfoData()
        {
        }

        internal string[] GetTableArray()
        {
            return new string[] { "Table1", "Table2", "Table3" };
        }

        internal void GetTableCoordSys(string tableName, out string projection)
        {
            projection = "WGS 84";
        }

        internal string GetTablePath(string tableName)
        {
            return @"C:\Data";
        }

        internal string[] GetTableFieldArray(string tableName)
        {
            return new string[] { "Sample", "Pros", "Type", "East", "North", "Unitname", "Captured On", "Captured At", "Valid To" };
        }

        internal string GetTableFieldType(string tableName, string field)
        {
            string[] fieldNameArray = this.GetTableFieldArray(tableName);
            string[] fieldTypeArray = new string[] { "Char", "Logical", "Char", "Float", "Float", "Char", "Date", "Time", "DateTime" };

            // Array.IndexOf gives the field's position and picks the type at that index; for
            // example, "East" is at index 3, which gives "Float". An unknown field gives -1, and
            // indexing with -1 throws IndexOutOfRangeException.
            return fieldTypeArray[Array.IndexOf(fieldNameArray, field)];
        }

        internal int GetTableFieldWidth(string tableName, string field)
        {
            string[] fieldNameArray = this.GetTableFieldArray(tableName);
            // The widths line up by index with the field names; "Pros" and the three date and time
            // fields carry 0.
            int[] fieldTypeArray = new int[] { 10, 0, 32, 12, 12, 50, 0, 0, 0 };

            return fieldTypeArray[Array.IndexOf(fieldNameArray, field)];
        }

        internal string GetDiscoverPickListDirectory()
        {
            return @"C:\ProgramData\Galrono\Discover\PickLists";
        }

        internal string[] GetLookupList()
        {

            return new string[] { "Type", "Unit Name", "Range" };
        }

        internal string[] GetLookupValues(string lookupList)
        {
            // Stays null when the name matches none of the three lists, so callers get null rather
            // than an empty array.
            string[] lookupValuesArray = null;

            // Both sides are lowercased, so "TYPE" or "type" matches "Type"; a null lookupList
            // throws NullReferenceException here.
            if (lookupList.ToLower() == "Type".ToLower())
            {
                lookupValuesArray = new string[] { "Type1", "Type2", "Type3" };
            }
            else if (lookupList.ToLower() == "Unit Name".ToLower())
            {
                lookupValuesArray = new string[] { "Unit Name1", "Unit Name2", "Unit Name3" };
            }
            else if (lookupList.ToLower() == "Range".ToLower())
            {
                lookupValuesArray = new string[] { "Range1", "Range2", "Range3" };
            }

            return lookupValuesArray;
        }
    }
}
