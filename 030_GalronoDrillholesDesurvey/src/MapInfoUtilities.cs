/*
 * Reads a table's column layout into three parallel arrays of names, mapped types and widths. The
 * first method goes through the live MapInfo connection and the second through MiTab calls on an
 * open table handle. Both return the column count, which is the length of every array.
 */
using System;
using Galrono.IO;

namespace Galrono.Drillholes.Desurvey
{
  public static class MapInfoUtilities
  {
    public static int GetMapInfoTableStructure(MIConnection mapInfo, string inputTable,
      out string[] fieldNames, out FieldTypeMapping[] fieldTypes, out int[] fieldSizes)
    {
      fieldNames = mapInfo.GetTableFieldArray(inputTable);
      fieldTypes = FieldMapping.ColumnTypesToFieldTypeMappings(mapInfo.GetTableFieldTypeArray(inputTable));
      int fieldCount = fieldTypes.Length;
      fieldSizes = new int[fieldCount];
      for (int f = 0; f < fieldCount; f++)
      {
        // Only character columns get a width from this path; every other type is given 0.
        if (fieldTypes[f] == FieldTypeMapping.fmCharacter)
          fieldSizes[f] = mapInfo.GetTableFieldWidth(inputTable, fieldNames[f]);
        else
          fieldSizes[f] = 0;
      }
      return fieldCount;
    }

    public static int GetTableFieldInfo(IntPtr mapInfoTable, 
      out string[] fieldNames, out FieldTypeMapping[] fieldTypes, out int[] fieldSizes)
    {
      // Unlike the connection path above, this one records the width MiTab reports for every
      // column, not just character ones.
      int fieldCount = MiTab.mitab_mfal_c_get_field_count(mapInfoTable);
      fieldTypes = new FieldTypeMapping[fieldCount];
      fieldNames = new string[fieldCount];
      fieldSizes = new int[fieldCount];
      for (int f = 0; f < fieldCount; f++)
      {
        fieldTypes[f] = FieldMapping.MiTabFieldTypeToFieldTypeMapping(
          MiTab.mitab_mfal_c_get_field_type(mapInfoTable, f));
        fieldNames[f] = MiTab.mitab_mfal_c_get_field_name(mapInfoTable, f);
        fieldSizes[f] = MiTab.mitab_mfal_c_get_field_width(mapInfoTable, f);
      }
      return fieldCount;
    }
  }
}
