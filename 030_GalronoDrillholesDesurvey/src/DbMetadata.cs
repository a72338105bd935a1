/*
 * Stores and reads key/value metadata about imported tables and their fields in a shared table
 * whose name is held in METADATA_TABLE, one row per key. Each row holds the key and value as text,
 * plus the assembly-qualified names of their types. Readers use TypeFinder and Convert.ChangeType
 * with the invariant culture to turn that text back into typed objects. CreateMetaDataTable must
 * run before any save or read. SaveMetadata is the single insert path, and the bulk and standard
 * savers drive it through one reused command.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Reflection;

namespace Galrono.Drillholes.Desurvey
{
    public class DbMetadata
    {
        /// <summary>
        /// Name of the table that every method here reads and writes; the other constants are the
        /// reserved keys used by SaveStandardMetadata.
        /// </summary>
        public static readonly string METADATA_TABLE = "_Metadata";
        public static readonly string METADATA_ORIG_PATH = "OrigPath";
        public static readonly string METADATA_ORIG_TABLE = "OrigTable";
        public static readonly string METADATA_ORIG_FIELD = "OrigField";
        public static readonly string METADATA_ORIG_FIELD_INDEX = "OrigFieldIndex";
        public static readonly string METADATA_IMPORT_TIME = "ImportDateTimeUTC";
        public static bool CreateMetaDataTable(DbConnection connection)
        {
            using (DbCommand dbCommand = connection.CreateCommand())
            {
                // Columns are declared in this order: identity (0), Table (1), Field (2), Key (3),
                // Value (4), KeyType (5), ValueType (6); readers below fetch values by these
                // positions. The identity starts at 0 and steps by 1.
                dbCommand.CommandText = string.Format("CREATE TABLE [{0}] ([{1}] int IDENTITY(0,1), [Table] nvarchar(260), [Field] nvarchar(150), [Key] nvarchar(150), [Value] nvarchar(600), [KeyType] nvarchar(600), [ValueType] nvarchar(600))", DbMetadata.METADATA_TABLE, "__Key_DB");
                int rowsAffected = dbCommand.ExecuteNonQuery();
                // Returns true only when the provider reports a nonzero affected count for the
                // CREATE statement.
                if (rowsAffected != 0)
                {
                    return true;
                }
                return false;
            }
        }
        public static bool ClearTableMetadata(DbConnection connection, string table)
        {
            // Passing null, not string.Empty, selects the branch that deletes every row for the
            // table, whatever its Field is.
            return DbMetadata.ClearTableMetadata(connection, table, null);
        }
        public static bool ClearTableMetadata(DbConnection connection, string table, string field)
        {
            using (DbCommand dbCommand = connection.CreateCommand())
            {
                if (field == null)
                {
                    dbCommand.CommandText = QueryFactory.DeleteFromTable(DbMetadata.METADATA_TABLE, new string[]
                    {
                        "Table"
                    }, new string[]
                    {
                        table
                    });
                }
                else
                {
                    dbCommand.CommandText = QueryFactory.DeleteFromTable(DbMetadata.METADATA_TABLE, new string[]
                    {
                        "Table",
                        "Field"
                    }, new string[]
                    {
                        table,
                        field
                    });
                }
                // Returns false when nothing matched, so clearing metadata that does not exist is
                // not an error.
                int rowsAffected = dbCommand.ExecuteNonQuery();
                if (rowsAffected != 0)
                {
                    return true;
                }
                return false;
            }
        }
        public static bool SaveTableMetadata(DbConnection connection, string table, PropertyCollection metadata)
        {
            // Table-level rows are stored with an empty Field, which is what GetTableMetadata's
            // short overload asks for.
            return DbMetadata.SaveTableMetadata(connection, table, string.Empty, metadata);
        }
        public static bool SaveTableMetadata(DbConnection connection, string table, string field, PropertyCollection metadata)
        {
            bool result;
            try
            {
                using (DbCommand dbCommand = connection.CreateCommand())
                {
                    // The same command is reused, and each SaveMetadata call overwrites its
                    // CommandText. SaveMetadata's result is ignored, so enum keys are skipped
                    // silently and the method still returns true.
                    foreach (object key in metadata.Keys)
                    {
                        DbMetadata.SaveMetadata(dbCommand, table, field, key, metadata[key]);
                    }
                }
                result = true;
            }
            catch
            {
                // The first failing insert stops the loop and yields false, but rows already
                // inserted for earlier keys remain.
                result = false;
            }
            return result;
        }
        public static int GetTableMetadata(DbConnection connection, string table, PropertyCollection metadata)
        {
            // Passes string.Empty, so the field branch below is taken, not the table-only one;
            // only a null field reaches QueryFactory.MetadataFor(table).
            return DbMetadata.GetTableMetadata(connection, table, string.Empty, metadata);
        }
        public static int GetTableMetadata(DbConnection connection, string table, string field, PropertyCollection metadata)
        {
            int count = 0;
            int result;
            try
            {
                using (DbCommand dbCommand = connection.CreateCommand())
                {
                    dbCommand.CommandType = CommandType.Text;
                    if (field == null)
                    {
                        dbCommand.CommandText = QueryFactory.MetadataFor(table);
                    }
                    else
                    {
                        dbCommand.CommandText = QueryFactory.MetadataFor(table, field);
                    }
                    // SequentialAccess requires columns to be read in ascending order, which the
                    // reads of 3, 4, 5 and 6 below follow.
                    using (DbDataReader dbDataReader = dbCommand.ExecuteReader(CommandBehavior.SequentialAccess))
                    {
                        while (dbDataReader.Read())
                        {
                            string keyText = dbDataReader.GetString(3);
                            string valueText = dbDataReader.GetString(4);
                            Type keyType = DbMetadata.TypeFinder(dbDataReader.GetString(5));
                            Type valueType = DbMetadata.TypeFinder(dbDataReader.GetString(6));
                            // Convert.ChangeType throws if TypeFinder returned null or the text
                            // does not parse as the stored type.
                            object key = Convert.ChangeType(keyText, keyType, System.Globalization.CultureInfo.InvariantCulture);
                            object value = Convert.ChangeType(valueText, valueType, System.Globalization.CultureInfo.InvariantCulture);
                            // PropertyCollection is a Hashtable, so a duplicate key throws here
                            // and ends the read.
                            metadata.Add(key, value);
                            count++;
                        }
                    }
                }
                result = count;
            }
            catch
            {
                // On any failure the entries already added stay in metadata, and the count of
                // those entries is returned; callers cannot tell a partial read from a full one.
                result = count;
            }
            return result;
        }
        public static void SaveStandardMetadata(DbConnection connection, string table, string origPath, string origTableName, Dictionary<string, string> fieldNameMapping, string[] origFieldNames)
        {
            using (DbCommand dbCommand = connection.CreateCommand())
            {
                DbMetadata.SaveMetadata(dbCommand, table, string.Empty, DbMetadata.METADATA_ORIG_PATH, origPath);
                DbMetadata.SaveMetadata(dbCommand, table, string.Empty, DbMetadata.METADATA_ORIG_TABLE, origTableName);
                // The import time is stored as a UTC file-time long, so it reads back as Int64.
                DbMetadata.SaveMetadata(dbCommand, table, string.Empty, DbMetadata.METADATA_IMPORT_TIME, DateTime.Now.ToFileTimeUtc());
                // One OrigField row per mapped field; the dictionary key is the new field name and
                // its value is the original name.
                foreach (string dictKey in fieldNameMapping.Keys)
                {
                    DbMetadata.SaveMetadata(dbCommand, table, dictKey, DbMetadata.METADATA_ORIG_FIELD, fieldNameMapping[dictKey]);
                }
                if (origFieldNames != null)
                {
                    foreach (string fieldName in fieldNameMapping.Keys)
                    {
                        // The new name is tried first, then the original name. For example, with
                        // mapping Depth→DEPTH_M and origFieldNames [HOLE, DEPTH_M], "Depth" gives
                        // -1, "DEPTH_M" gives 1, and OrigFieldIndex 1 is saved as an Int32.
                        int fieldIndex = Array.IndexOf<string>(origFieldNames, fieldName);
                        if (fieldIndex == -1)
                        {
                            fieldIndex = Array.IndexOf<string>(origFieldNames, fieldNameMapping[fieldName]);
                        }
                        // Fields found under neither name get no index row. No exception is caught
                        // in this method, so a failed insert propagates.
                        if (fieldIndex >= 0)
                        {
                            DbMetadata.SaveMetadata(dbCommand, table, fieldName, DbMetadata.METADATA_ORIG_FIELD_INDEX, fieldIndex);
                        }
                    }
                }
            }
        }
        public static bool SaveMetadata(DbCommand command, string table, string column, object key, object value)
        {
            // Enum keys are rejected because Convert.ChangeType cannot turn stored text back into
            // an enum type on read. A null key or value would throw at GetType.
            if (key.GetType().IsEnum)
            {
                return false;
            }
            command.CommandText = QueryFactory.Insert(DbMetadata.METADATA_TABLE, new string[]
            {
                "Table",
                "Field",
                "Key",
                "Value",
                "KeyType",
                "ValueType"
            }, new object[]
            {
                table,
                column,
                key,
                value,
                key.GetType().AssemblyQualifiedName,
                value.GetType().AssemblyQualifiedName
            });
            // The caller owns the command and may reuse it; only its text is replaced here.
            int rowsAffected = command.ExecuteNonQuery();
            if (rowsAffected != 0)
            {
                return true;
            }
            return false;
        }
        public static bool GetMetadata(DbConnection connection, string table, string column, string key, out object keyObj, out object valueObj)
        {
            bool result = false;
            string value = string.Empty;
            keyObj = null;
            valueObj = null;
            DbCommand dbCommand = connection.CreateCommand();
            try
            {
                dbCommand.CommandText = QueryFactory.MetadataFor(table, column, key);
                DbDataReader dbDataReader = dbCommand.ExecuteReader(CommandBehavior.SingleRow);
                try
                {
                    if (dbDataReader.Read())
                    {
                        value = dbDataReader.GetString(4);
                        Type type = DbMetadata.TypeFinder(dbDataReader.GetString(5));
                        // The key object is converted from the key argument, not from the stored
                        // Key column, using the stored KeyType.
                        keyObj = Convert.ChangeType(key, type, System.Globalization.CultureInfo.InvariantCulture);
                        type = DbMetadata.TypeFinder(dbDataReader.GetString(6));
                        valueObj = Convert.ChangeType(value, type, System.Globalization.CultureInfo.InvariantCulture);
                        // When no row matches, the method returns false and both outputs stay
                        // null.
                        result = true;
                    }
                }
                finally
                {
                    if (dbDataReader != null)
                    {
                        dbDataReader.Dispose();
                    }
                }
            }
            finally
            {
                if (dbCommand != null)
                {
                    dbCommand.Dispose();
                }
            }
            return result;
        }
        public static object GetMetadata(DbConnection connection, string table, string column, string key, object defaultValue)
        {
            // defaultValue is returned unchanged when no row matches. Conversion or query errors
            // are not caught.
            object result = defaultValue;
            string value = string.Empty;
            DbCommand dbCommand = connection.CreateCommand();
            try
            {
                dbCommand.CommandText = QueryFactory.MetadataFor(table, column, key);
                DbDataReader dbDataReader = dbCommand.ExecuteReader(CommandBehavior.SingleRow);
                try
                {
                    if (dbDataReader.Read())
                    {
                        value = dbDataReader.GetString(4);
                        // SingleRow does not enforce sequential access, so skipping column 5 is
                        // fine here.
                        Type type = DbMetadata.TypeFinder(dbDataReader.GetString(6));
                        result = Convert.ChangeType(value, type, System.Globalization.CultureInfo.InvariantCulture);
                    }
                }
                finally
                {
                    if (dbDataReader != null)
                    {
                        dbDataReader.Dispose();
                    }
                }
            }
            finally
            {
                if (dbCommand != null)
                {
                    dbCommand.Dispose();
                }
            }
            return result;
        }
        public static Type TypeFinder(string typeString)
        {
            // Type.GetType resolves a name that is not assembly-qualified only from the calling
            // assembly and the core library, and can fail when the stored assembly cannot be
            // loaded.
            Type type = Type.GetType(typeString);
            if (type == null)
            {
                // Fallback: the text before the first comma is taken as the full type name and
                // searched for in every assembly already loaded in the AppDomain.
                string[] typeParts = typeString.Split(new char[]
                {
                    ','
                });
                Assembly[] assemblies = AppDomain.CurrentDomain.GetAssemblies();
                for (int i = 0; i < assemblies.Length; i++)
                {
                    Assembly assembly = assemblies[i];
                    type = assembly.GetType(typeParts[0]);
                    if (type != null)
                    {
                        // The first assembly that defines the name wins. If none does, null is
                        // returned and callers' ChangeType calls fail.
                        break;
                    }
                }
            }
            return type;
        }
        public static string GetFieldNameFromMetadata(DbConnection connection, string table, string key, string keyValue, string defaultValue)
        {
            string result = defaultValue;
            using (DbCommand dbCommand = connection.CreateCommand())
            {
                dbCommand.CommandText = QueryFactory.DBFieldNameFromMetadata(table, key, keyValue);
                using (DbDataReader dbDataReader = dbCommand.ExecuteReader(CommandBehavior.SingleRow))
                {
                    if (dbDataReader.Read())
                    {
                        // Column 2 is Field in the table's declared order, so this returns the
                        // field whose metadata row matched key and keyValue.
                        string @string = dbDataReader.GetString(2);
                        // An empty stored field name falls back to defaultValue, as does a query
                        // that returns no row.
                        if (!string.IsNullOrEmpty(@string))
                        {
                            result = @string;
                        }
                    }
                }
            }
            return result;
        }
    }
}
