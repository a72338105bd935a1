/*
 * Describes one table in a project database and reads its schema and column values on demand
 * through the project's shared connection. The column list is fetched once by running a query and
 * reading the reader's field metadata, then cached until ClearCache; FieldNames builds on that
 * cache. GetColumnValues reads one column row by row and converts each value to the requested
 * type. Project and the field cache are excluded from XML serialization, and the parameterless
 * constructor leaves the project unset.
 */
using System;
using System.Data;
using System.Data.Common;
using System.IO;
using System.Xml.Serialization;
using Galrono.Core.Geometry;

namespace Galrono.IO.Drillholes
{
    public class DrillholeTable
    {
        [XmlIgnore]
        public IDrillholeProject Project
        {
            get { return _project; }
        }

        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }

        public string Path
        {
            get { return _path; }
            set { _path = value; }
        }

        public TableType Type
        {
            get { return _type; }
            set { _type = value; }
        }

        public TableUsage Usage
        {
            get { return _usage; }
            set { _usage = value; }
        }

        public object Tag
        {
            get { return _tag; }
            set { _tag = value; }
        }

        /// <summary>
        /// Built lazily: the first read runs SELECT * only to get each column's name and .NET type
        /// from the reader, without reading any rows. The connection is opened only if it was
        /// closed, and the finally block closes it only in that case, so a connection the caller
        /// already opened stays open. Requires a table created with a project.
        /// </summary>
        [XmlIgnore]
        public Field[] Fields
        {
            get
            {
                if (_fields == null)
                {
                    DbCommand command = _project.ProjectDatabase.Connection.CreateCommand();
                    System.Collections.Generic.List<Field> fields = new System.Collections.Generic.List<Field>();
                    command.CommandText = Queries.Format("SELECT * FROM {T0}", _name);
                    bool opened = _project.ProjectDatabase.Connection.State == ConnectionState.Closed;

                    if (opened)
                    {
                        _project.ProjectDatabase.Connection.Open();
                    }

                    try
                    {
                    using (IDataReader reader = command.ExecuteReader())
                    {
                        // Both struct members are assigned before the Add, so the local needs no
                        // initializer, and each Add stores a copy.
                        Field field;

                        for (int index = 0; index < reader.FieldCount; index++)
                        {
                            field.Type = reader.GetFieldType(index);
                            field.Name = reader.GetName(index);

                            fields.Add(field);
                        }
                    }
                    }
                    finally
                    {
                        if (opened)
                        {
                            _project.ProjectDatabase.Connection.Close();
                        }
                    }

                    _fields = fields.ToArray();
                }

                return _fields;
            }
        }

        /// <summary>
        /// Goes through Fields, so the first call may query the database.
        /// </summary>
        [XmlIgnore]
        public string[] FieldNames
        {
            get
            {
                Field[] fields = this.Fields;
                string[] names = new string[fields.Length];


                for (int index = 0; index < fields.Length; index++)
                {
                    names[index] = fields[index].Name;
                }

                return names;
            }
        }

        public enum TableType
        {
            Internal, DrillholeCollar, Survey
        }

        public enum TableUsage
        {
            DrillholeCollar, DrillholeSurvey, Assay, Surface, GeologyPlan,
            Topography, CosteanCollar, CosteanSurvey, DrillholeTrace,
            CosteanTrace,
            // the sources that validation errors name
            Collar, CollarNormal, Costean, Survey, Desurvey
        }

        public struct Field
        {
            public string Name;
            public Type Type;
        }

        private IDrillholeProject _project;
        private string _name;
        private string _path;
        private TableType _type;
        private TableUsage _usage;
        private object _tag;
        private Field[] _fields;

        public DrillholeTable() { }

        public DrillholeTable(IDrillholeProject project, string name, string path, TableType type, TableUsage usage)
        {
            _project = project;
            Name = name;
            Path = path;
            Type = type;
            Usage = usage;
        }

        /// <summary>
        /// Drops the cached schema so the next Fields or FieldNames read queries the database
        /// again, for example after the table's columns change.
        /// </summary>
        public void ClearCache()
        {
            _fields = null;
        }

        public T[] GetColumnValues<T>(string column, T nullValue)
        {
            return GetColumnValues<T>(column, null, nullValue);
        }

        /// <summary>
        /// A null or empty where clause selects every row; otherwise the clause is inserted after
        /// WHERE as given. The connection is opened on every call and closed in finally, whatever
        /// its earlier state.
        /// </summary>
        public T[] GetColumnValues<T>(string column, string whereClause, T nullValue)
        {
            DbCommand command = _project.ProjectDatabase.Connection.CreateCommand();
            System.Collections.Generic.List<T> values = new System.Collections.Generic.List<T>();

            if (whereClause != null && whereClause.Length > 0)
            {
                command.CommandText = Queries.Format("SELECT {F0} FROM {T1} WHERE {2}", column, _name, whereClause);
            }
            else
            {
                command.CommandText = Queries.Format("SELECT {F0} FROM {T1}", column, _name);
            }

            _project.ProjectDatabase.Connection.Open();

            try
            {
            using (IDataReader reader = command.ExecuteReader())
            {
                while (reader.Read())
                {
                    try
                    {
                        // Any value that fails conversion, including DBNull, becomes nullValue, so
                        // the result keeps one entry per row: a null cell with T as double and
                        // nullValue -1 yields -1.
                        values.Add((T)Convert.ChangeType(reader[column], typeof(T)));
                    }
                    catch
                    {
                        values.Add(nullValue);
                    }
                }
            }
            }
            finally
            {
                _project.ProjectDatabase.Connection.Close();
            }

            return values.ToArray();
        }

        public override string ToString()
        {
            return _name;
        }
    }
}
