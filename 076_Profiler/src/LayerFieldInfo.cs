/*
 * Pairs a field name with its ColumnType; the constructor sets both public fields, and they stay
 * writable afterwards.
 */
using Galrono;

namespace Profiler
{
    public class LayerFieldInfo
    {
        public string FieldName;
        public ColumnType FieldType;

        public LayerFieldInfo(string fieldName, ColumnType fieldType)
        {
            FieldName = fieldName;
            FieldType = fieldType;
        }
    }
}
