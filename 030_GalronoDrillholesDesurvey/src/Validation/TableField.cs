/*
 * Two small value types: a table and field name pair, built from separate names or one
 * "table.field" string, and a From and Amount pair.
 */
using Galrono.Core.Geometry;
using Galrono.GraphicsStream;
using System;
using System.Linq;

namespace Galrono.Drillholes.Desurvey.Validation
{
    public struct TableField
    {
        public string Table;
        public string Field;

        public TableField(string table, string field)
        {
            Table = table;
            Field = field;
        }
        /// <summary>
        /// Splitting on every dot means "a.b.c" gives table a and field b; a string without a dot
        /// throws IndexOutOfRangeException.
        /// </summary>
        public TableField(string tableDotField)
        {
            string[] parts = tableDotField.Split(new char[] { '.' });
            Table = parts[0];
            Field = parts[1];
        }
    }
    public struct ValueFrom
    {
        public double From, Amount;
        public ValueFrom(double from, double amount)
        {
            From = from;
            Amount = amount;
        }
    }
}
