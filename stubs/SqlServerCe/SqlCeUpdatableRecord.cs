// Stands in for System.Data.SqlServerCe.SqlCeUpdatableRecord (SQL Server Compact): the values of a new
// row, set by column ordinal, that SqlCeResultSet.Insert adds to the table.
namespace System.Data.SqlServerCe
{
    public class SqlCeUpdatableRecord
    {
        readonly SqlCeResultSet resultSet;
        readonly object[] values;
        readonly bool[] set;

        internal SqlCeUpdatableRecord(SqlCeResultSet resultSet)
        {
            this.resultSet = resultSet;
            values = new object[resultSet.FieldCount];
            set = new bool[values.Length];
        }

        public void SetValue(int ordinal, object value)
        {
            values[ordinal] = value;
            set[ordinal] = true;
        }

        public void SetString(int ordinal, string value) { SetValue(ordinal, value); }
        public void SetDouble(int ordinal, double value) { SetValue(ordinal, value); }
        public void SetInt32(int ordinal, int value) { SetValue(ordinal, value); }
        public void SetBoolean(int ordinal, bool value) { SetValue(ordinal, value); }
        public void SetDateTime(int ordinal, DateTime value) { SetValue(ordinal, value); }

        internal bool IsSet(int ordinal) { return set[ordinal]; }

        internal object Get(int ordinal) { return values[ordinal]; }
    }
}
