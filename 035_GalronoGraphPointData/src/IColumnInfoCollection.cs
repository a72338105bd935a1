/*
 * Defines an enumerable set of column descriptions, reached by position or by name, which can add
 * and remove columns by name and raises CollectionChanged.
 */
using System;
using System.Collections;

namespace Galrono.Graph.PointData
{
    public interface IColumnInfoCollection : IEnumerable
    {
        IColumnInfo this[int index] { get; }

        IColumnInfo this[string name] { get; }

        int Count { get; }

        int IndexOf(string columnName);

        IColumnInfo Add(string columnName, Type type);

        bool Remove(string columnName);

        event EventHandler CollectionChanged;
    }
}
