/*
 * Exposes read-only metadata for one data column: name, type, maximum length and extended
 * properties.
 */
using System.Data;

namespace Galrono.Graph.PointData
{
    public interface IColumnInfo
    {
        string Name { get; }

        System.Type DataType { get; }

        int MaxLength { get; }

        PropertyCollection ExtendedProperties { get; }
    }
}
