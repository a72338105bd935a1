namespace Galrono.IO
{
    /// <summary>
    /// Converts the host's column types and MITAB's field types to FieldTypeMapping.
    /// </summary>
    public static class FieldMapping
    {
        /// <summary>
        /// Both Decimal and Float widen to Double, so decimal values keep only double precision.
        /// Date, Time and DateTime all become DateTime. Any type not listed falls back to String.
        /// </summary>
        public static FieldTypeMapping ColumnTypeToFieldTypeMapping(ColumnType type)
        {
            switch (type)
            {
                case ColumnType.Decimal:
                case ColumnType.Float: return FieldTypeMapping.Double;
                case ColumnType.Integer:
                case ColumnType.SmallInt: return FieldTypeMapping.Integer;
                case ColumnType.Date:
                case ColumnType.Time:
                case ColumnType.DateTime: return FieldTypeMapping.DateTime;
                case ColumnType.Logical: return FieldTypeMapping.Boolean;
                default: return FieldTypeMapping.String;
            }
        }

        /// <summary>
        /// The result has the same length and order as types. A null array throws on types.Length.
        /// </summary>
        public static FieldTypeMapping[] ColumnTypesToFieldTypeMappings(ColumnType[] types)
        {
            FieldTypeMapping[] m = new FieldTypeMapping[types.Length];
            for (int i = 0; i < types.Length; i++)
                m[i] = ColumnTypeToFieldTypeMapping(types[i]);
            return m;
        }

        /// <summary>
        /// This keeps the same groups as ColumnTypeToFieldTypeMapping, so a table read through the
        /// host and one read through MITAB get matching types.
        /// </summary>
        public static FieldTypeMapping MiTabFieldTypeToFieldTypeMapping(MiTab.FieldType type)
        {
            switch (type)
            {
                case MiTab.FieldType.TABFT_Decimal:
                case MiTab.FieldType.TABFT_Float: return FieldTypeMapping.Double;
                case MiTab.FieldType.TABFT_Integer:
                case MiTab.FieldType.TABFT_SmallInt: return FieldTypeMapping.Integer;
                case MiTab.FieldType.TABFT_Date:
                case MiTab.FieldType.TABFT_Time:
                case MiTab.FieldType.TABFT_DateTime: return FieldTypeMapping.DateTime;
                case MiTab.FieldType.TABFT_Logical: return FieldTypeMapping.Boolean;
                default: return FieldTypeMapping.String;
            }
        }
    }
}
