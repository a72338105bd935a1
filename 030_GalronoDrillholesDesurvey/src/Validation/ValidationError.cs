using System;
using System.Linq;
using System.Text;
using Galrono.IO.Drillholes;

namespace Galrono.Drillholes.Desurvey.Validation
{
    /// <summary>
    /// Base class for representing a drillhole validation error.
    /// </summary>
    public abstract class ValidationError : IValidationError
    {
        /// <summary>
        /// If true, save query when creating to speed up interacting with assay error
        /// </summary>
        static bool usePro = true;

        /// <summary>
        /// Query name
        /// </summary>
        protected string _query;
        /// <summary>
        /// Table name
        /// </summary>
        protected string _table;
        /// <summary>
        /// Rows with the validation error
        /// </summary>
        protected int[] _rows;
        /// <summary>
        /// Collar (hole id) the error belongs to; may be null or empty for errors that concern a
        /// whole table.
        /// </summary>
        protected string _collar;
        /// <summary>
        /// General-purpose flag stored per error; nothing in this class reads or sets it apart from
        /// the property.
        /// </summary>
        protected bool _flag;
        /// <summary>
        /// Tag for this validation error. User-defined
        /// </summary>
        protected object _tag;
        /// <summary>
        /// Set only by a successful Fix in a subclass and cleared by ClearFixed; there is no public
        /// setter.
        /// </summary>
        protected bool _fixed;

        /// <summary>
        /// Display name shown for the error; subclasses return a localised resource string.
        /// </summary>
        public abstract string Name { get; }

        /// <summary>
        /// Returns whether or not it is possible 
        /// to repair a validation error
        /// </summary>
        /// <remarks>For example, if correcting a post-depth less
        /// than zero would push this value out of a valid range
        /// the 'CanFix' method must disallow this fix.
        /// </remarks>
        /// <param name="tolerance">Valid values must be within tolerance</param>
        /// <returns></returns>
        public abstract bool CanFix(double tolerance);

        /// <summary>
        /// Repairs the validation error
        /// </summary>
        public abstract bool Fix(MIConnection mapInfo, IMapInfoDrillholeProject drillholeProject);

        /// <summary>
        /// Describes the action taken when fixing the validation error
        /// </summary>
        public abstract string FixDescription(double tolerance);

        /// <summary>
        /// If true, use the "query method" 
        /// true: save query when creating to speed up interacting with assay error
        /// </summary>
        public static bool UsePro
        {
            // The setting is static, so changing it affects every error constructed afterwards,
            // not ones already built.
            get { return ValidationError.usePro; }
            set { ValidationError.usePro = value; }
        }

        /// <summary>
        /// Name of table
        /// </summary>
        public string Table
        {
            get { return _table; }
            set { _table = value; }
        }
        /// <summary>
        /// Rows for MapInfo table with errors
        /// </summary>
        /// <remarks>Zero-based</remarks>
        public int[] Rows
        {
            // Indices are zero-based here; CreateSelectClause adds one before writing them into a
            // MapInfo query.
            get { return _rows; }
            set { _rows = value; }
        }
        public string Collar
        {
            get { return _collar; }
            set { _collar = value; }
        }
        public bool Flag
        {
            get { return _flag; }
            set { _flag = value; }
        }
        /// <summary>
        /// User-defined tag for this validation error object
        /// </summary>
        public object Tag
        {
            get { return _tag; }
            set { _tag = value; }
        }
        /// <summary>
        /// Whether or not to validation error has been fixed
        /// </summary>
        public bool Fixed
        {
            get { return _fixed; }
        }
        /// <summary>
        /// Constructs a validation error
        /// </summary>
        /// <param name="table"></param>
        /// <param name="collar">May be NULL</param>
        /// <param name="rows"></param>
        /// <remarks>Query name is only set if there are valid rows to query on</remarks>
        protected ValidationError(string table, string collar, params int[] rows)
        {
            _table = table;
            _rows = rows;
            _collar = collar;
            // A query is only created up front for result tables with at least one row, so other
            // errors build theirs lazily in GetQueryName.
            if (usePro && MIConnection.Instance.GetTableType(table) == TableType.Result && rows.Length > 0)
            {
                // CreateQuery returns null when MapInfo fails to create the query, which leaves
                // _query null here as well.
                _query = ValidationError.CreateQuery(table, rows);
            }
            else
            {
                _query = null;
            }
        }

        /// <summary>
        /// Create a MapInfo query based on the table and rows
        /// </summary>
        /// <param name="table"></param>
        /// <param name="rowIDs"></param>
        /// <returns></returns>
        public static string CreateQuery(string table, params int[] rowIDs)
        {
            // The tick count makes each query name unique, so several errors can hold open queries
            // at once without clashing.
            string queryName = string.Format("_E{0}", DateTime.Now.Ticks);
            string select = ValidationError.CreateSelectClause(table, rowIDs);
            // On failure the name is dropped so callers see null rather than a name for a table
            // that does not exist.
            if (!MIConnection.Instance.CreateTableQuery(select, queryName))
            {
                queryName = null;
            }
            return queryName;
        }
        /// <summary>
        /// Create SQL select clause to select valid rows
        /// </summary>
        /// <param name="table"></param>
        /// <param name="rowIDs"></param>
        /// <returns></returns>
        public static string CreateSelectClause(string table, params int[] rowIDs)
        {
            StringBuilder builder = new StringBuilder();
            // The table name is inserted as is, so it must already be a valid MapInfo table name.
            builder.AppendFormat("SELECT * FROM {0} WHERE RowID IN (", table);
            // MapInfo rowIDs are one-based!
            for (int a = 0; a < rowIDs.Length; a++)
            {
                // The first id is written without a leading comma; for example, rows {0, 4} give
                // "WHERE RowID IN (1, 5)".
                if (a == 0)
                {
                    builder.AppendFormat("{0}", rowIDs[a] + 1);
                    continue;
                }
                builder.AppendFormat(", {0}", rowIDs[a] + 1);
            }
            // An empty rowIDs array gives "IN ()", so callers check Rows.Length before building a
            // clause.
            builder.Append(")");
            return builder.ToString();
        }
        /// <summary>
        /// Escapes double quotes for use inside a quoted string literal of a query
        /// </summary>
        protected static string EscapeString(string value)
        {
            // Doubling a quote keeps a value such as a collar id containing " inside the string
            // literal, e.g. AB"1 becomes AB""1.
            return value == null ? null : value.Replace("\"", "\"\"");
        }
        /// <summary>
        /// Returns the query (window) name
        /// </summary>
        /// <returns></returns>
        public virtual string GetQueryName()
        {
            // The query is created lazily on first use and cached; a failed attempt leaves _query
            // empty, so it is retried next call.
            if (string.IsNullOrEmpty(_query) && !string.IsNullOrEmpty(_table) && _rows.Length > 0)
            {
                _query = CreateQuery(_table, _rows);
            }
            return _query;
        }
        /// <summary>
        /// Show data error in data grid or browser
        /// </summary>
        public virtual bool Show()
        {
            string name = GetQueryName();
            if (string.IsNullOrEmpty(name))
            {
                return false;
            }

            // Opens a browser window on the query; returns false if there is no query to show.
            return MIConnection.Instance.NewBrowser(name);
        }
        /// <summary>
        /// Highlight the row(s) with the error in MapInfo
        /// </summary>
        /// <remarks>
        /// MI's highlight selection doesn't scroll past top/bottom of a map window, so need to do this explicitly
        /// </remarks>
        public virtual bool Select()
        {
            bool select = false;
            // With no table or no rows nothing is selected and false is returned.
            if (!string.IsNullOrEmpty(_table) && _rows.Length > 0)
            {
                // need to explicitly select the table - alternatively can query the table, which pops up data window with grid
                // more efficient to do this instead
                string line = ValidationError.CreateSelectClause(_table, _rows);
                // Selecting through a select clause avoids creating a query table, so Close has
                // nothing to release for it.
                select = MIConnection.Instance.Select(line);
            }
            return select;
        }
        /// <summary>
        /// Close the query table created by the data validation
        /// </summary>
        public void Close()
        {
            // Note - We only close the query, not the selection table
            if (!string.IsNullOrEmpty(_query))
            {
                // Only the query created by this error is closed; the base table and any selection
                // made by Select are left open.
                MIConnection.Instance.CloseTable(_query);
            }
        }
        /// <summary>
        /// Summary description
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            return string.Format("{0} ({1})", Name, Table);
        }
        /// <summary>
        /// Returns whether or not a validation error must be fixed
        /// in order to complete a valid desurvey.
        /// </summary>
        public virtual bool IsFatalError
        {
            // Non-fatal by default; subclasses that must be resolved before desurvey override this
            // to true.
            get { return false; }
        }
        /// <summary>
        /// Clears the fixed bool flag to allow validations to be run one at a time in Desurvey
        /// </summary>
        public virtual void ClearFixed()
        {
            // Lets a validation be rerun in Desurvey without an earlier fix being counted again.
            _fixed = false;
        }
        /// <summary>
        /// Errors whose fix cannot be reversed, such as a field rename, override this to false.
        /// </summary>
        public virtual bool CanUndo()
        {
            return true;
        }
    }

    /// <summary>
    /// A collar id found in a survey or assay table but not in the collar table; it cannot be fixed
    /// automatically.
    /// </summary>
    public class ValidationErrorCollarAdded : ValidationError, IValidationError
    {
        static string _name = Properties.Resources.ValidationErrorCollarAdded;
        static string _nameSurvey = Properties.Resources.ValidationErrorSurveyCollarAdded;
        static string _nameAssay = Properties.Resources.ValidationErrorAssayCollarAdded;

        DrillholeTable.TableUsage _usuage;

        public override string Name
        {
            get
            {
                // Desurvey and Survey tables share the survey wording, Assay has its own, and any
                // other usage falls back to the generic name.
                if (_usuage == DrillholeTable.TableUsage.Desurvey ||
                    _usuage == DrillholeTable.TableUsage.Survey)
                {
                    return _nameSurvey;
                }
                else if (_usuage == DrillholeTable.TableUsage.Assay)
                {
                    return _nameAssay;
                }
                return _name;
            }
        }

        public ValidationErrorCollarAdded(string table, string collar, DrillholeTable.TableUsage usuage, params int[] rows) :
            base(table, collar, rows)
        {
            _usuage = usuage;
        }

        public override bool CanFix(double tolerance)
        {
            return false;
        }

        public override string FixDescription(double tolerance)
        {
            return string.Format(Properties.Resources.ActionLeaveUnchanged);
        }

        /// <summary>
        /// No automatic repair exists for this error, so Fix always reports failure.
        /// </summary>
        public override bool Fix(MIConnection mapInfo, IMapInfoDrillholeProject drillholeProject)
        {
            return false;
        }

        /// <summary>
        /// Overrides default version in ValidationError to query on tables and rows as opposed to just rows.
        /// Needed because col IDs here don't exist, so we need to explicitly use a collar
        /// </summary>
        /// <returns></returns>
        public override bool Select()
        {
            bool select = false;
            // Needs a collar id because the select matches on its value rather than on row ids.
            if (!string.IsNullOrEmpty(_table) && !string.IsNullOrEmpty(_collar))
            {
                // need to explicitly select the table - alternatively can query the table, which pops up data window with grid
                // more efficient to do this instead
                string line = "Select * From " + _table + " Where Col" + _rows[0] + " = \"" + EscapeString(_collar) + "\"";
                select = MIConnection.Instance.Select(line);
            }
            return select;
        }
    }

    /// <summary>
    /// Collar expected in a table but not found; there are no rows, so the base constructor creates
    /// no query.
    /// </summary>
    public class ValidationErrorCollarMissing : ValidationError, IValidationError
    {
        static string _name = Properties.Resources.ValidationErrorCollarMissing;
        static string _nameSurvey = Properties.Resources.ValidationErrorSurveyCollarMissing;
        static string _nameAssay = Properties.Resources.ValidationErrorAssayCollarMissing;

        DrillholeTable.TableUsage _usuage;

        public override string Name
        {
            get
            {
                if (_usuage == DrillholeTable.TableUsage.Desurvey ||
                    _usuage == DrillholeTable.TableUsage.Survey)
                {
                    return _nameSurvey;
                }
                else if (_usuage == DrillholeTable.TableUsage.Assay)
                {
                    return _nameAssay;
                }
                return _name;
            }
        }

        /// <summary>
        /// No rows are passed, so Rows is an empty array and the base Select returns false.
        /// </summary>
        public ValidationErrorCollarMissing(string table, string collar, DrillholeTable.TableUsage usuage) :
            base(table, collar)
        {
            _usuage = usuage;
        }

        public override bool CanFix(double tolerance)
        {
            return false;
        }

        public override string FixDescription(double tolerance)
        {
            return string.Format(Properties.Resources.ActionLeaveUnchanged);
        }

        public override bool Fix(MIConnection mapInfo, IMapInfoDrillholeProject drillholeProject)
        {
            return false;
        }
    }

    /// <summary>
    /// Collar row with no point object, or with a non-point object; fatal because the collar
    /// location is needed for desurvey.
    /// </summary>
    public class ValidationErrorCollarObject : ValidationError, IValidationError
    {
        static string _name = Properties.Resources.ValidationErrorCollarObject;

        public override string Name
        {
            get { return _name; }
        }

        public ValidationErrorCollarObject(string table, string collar, params int[] rows) :
            base(table, collar, rows)
        {
        }

        public override bool CanFix(double tolerance)
        {
            return true;
        }

        public override string FixDescription(double tolerance)
        {
            return string.Format(Properties.Resources.ActionCreateCollarPoint);
        }

        public override bool Fix(MIConnection mapInfo, IMapInfoDrillholeProject drillholeProject)
        {
            bool result = false;
            // Name of the temporary MapInfo object variable used to build the new point.
            string objectName = "_pointObj";
            string columnX = null;
            string columnY = null;
            // Picks the X/Y columns of whichever collar table this error belongs to; any other
            // table cannot be fixed.
            if (drillholeProject.DrillholeCollarTable != null && drillholeProject.DrillholeCollarTable.Name == this.Table)
            {
                columnX = drillholeProject[DrillholeCollarFields.X];
                columnY = drillholeProject[DrillholeCollarFields.Y];
            }
            else if (drillholeProject.CosteanCollarTable != null && drillholeProject.CosteanCollarTable.Name == this.Table)
            {
                columnX = drillholeProject[CosteanCollarFields.X];
                columnY = drillholeProject[CosteanCollarFields.Y];
            }
            else
            {
                return false;
            }

            double x, y;
            string symbol = null;

            // The coordinate system is set from the table so X/Y are read in the table's own
            // units.
            mapInfo.SetCoordSysTable(Table);
            // Only the first row of the error is repaired.
            mapInfo.SetTableCurrentRec(Table, Rows[0]);
            x = mapInfo.GetTableFieldDoubleValue(Table, columnX);
            y = mapInfo.GetTableFieldDoubleValue(Table, columnY);
            if (mapInfo.LoadObject(objectName, Table)
                && mapInfo.GetObjectType(objectName) == ObjectType.Point)
            {
                // The symbol of an existing point is kept so the recreated point looks the same.
                symbol = mapInfo.GetObjectSymbol(objectName);
                double testX, testY;
                mapInfo.GetPointObjectLocation(objectName, out testX, out testY);
                // An X or Y of zero (within 1e-06) is treated as unset and replaced by the
                // existing object's location.
                if (ValidationEngine.FuzzyEqual(x, 0, 1e-06))
                {
                    x = testX;
                }
                if (ValidationEngine.FuzzyEqual(y, 0, 1e-06))
                {
                    y = testY;
                }
            }
            // Set again because loading the object may have changed the current coordinate system.
            mapInfo.SetCoordSysTable(Table);
            if (mapInfo.CreatePoint(objectName, x, y))
            {
                if (symbol != null)
                {
                    mapInfo.SetObjectSymbol(objectName, symbol);
                }
                // Writing the new point into the Obj column is what makes the fix count; if
                // CreatePoint fails nothing is written.
                result = mapInfo.SetTableFieldValue(Table, "Obj", objectName, Rows[0]);
            }

            if (result)
            {
                _fixed = true;
            }
            return result;
        }

        public override bool IsFatalError
        {
            get { return true; }
        }
    }

    /// <summary>
    /// Survey dip with the wrong sign; the fix negates it, e.g. 60 becomes -60.
    /// </summary>
    public class ValidationErrorDipSign : ValidationError, IValidationError
    {
        static string _name = Properties.Resources.ValidationErrorDipSign;

        public override string Name
        {
            get { return _name; }
        }

        public ValidationErrorDipSign(string table, string collar, params int[] rows) :
            base(table, collar, rows)
        {
        }

        public override bool CanFix(double tolerance)
        {
            return true;
        }

        public override string FixDescription(double tolerance)
        {
            return string.Format(Properties.Resources.ActionDipSign);
        }

        public override bool Fix(MIConnection mapInfo, IMapInfoDrillholeProject drillholeProject)
        {
            bool result = false;
            // Only the first row is changed; the value is written with US culture so the decimal
            // separator is always a point.
            mapInfo.SetTableCurrentRec(Table, Rows[0]);
            double dip = mapInfo.GetTableFieldDoubleValue(Table, drillholeProject[DrillholeSurveyFields.Dip]);
            double newDip = -dip;
            result = mapInfo.SetTableFieldValue(Table, drillholeProject[DrillholeSurveyFields.Dip], newDip.ToString(MIConnection.US_CULTURE), Rows[0]);
            if (result)
            {
                _fixed = true;
            }
            return result;
        }
    }

    /// <summary>
    /// The same collar id appears more than once; fatal because the hole cannot be identified
    /// uniquely.
    /// </summary>
    public class ValidationErrorDuplicateCollar : ValidationError, IValidationError
    {
        static string _name = Properties.Resources.ValidationErrorDuplicateCollar;

        public override string Name
        {
            get { return _name; }
        }

        public ValidationErrorDuplicateCollar(string table, string collar, params int[] rows) :
            base(table, collar, rows)
        {
        }

        public override bool CanFix(double tolerance)
        {
            return false;
        }

        public override string FixDescription(double tolerance)
        {
            return string.Format(Properties.Resources.ActionLeaveUnchanged);
        }

        public override bool Fix(MIConnection mapInfo, IMapInfoDrillholeProject drillholeProject)
        {
            return false;
        }

        public override bool IsFatalError
        {
            get { return true; }
        }
    }

    /// <summary>
    /// Two collars at the same location; reported only, and not fatal.
    /// </summary>
    public class ValidationErrorDuplicateCollarLocation : ValidationError, IValidationError
    {
        static string _name = Properties.Resources.ValidationErrorDuplicateCollarLocation;

        public override string Name
        {
            get { return _name; }
        }

        public ValidationErrorDuplicateCollarLocation(string table, string collar, params int[] rows) :
            base(table, collar, rows)
        {
        }

        public override bool CanFix(double tolerance)
        {
            return false;
        }

        public override string FixDescription(double tolerance)
        {
            return string.Format(Properties.Resources.ActionLeaveUnchanged);
        }

        public override bool Fix(MIConnection mapInfo, IMapInfoDrillholeProject drillholeProject)
        {
            return false;
        }
    }

    /// <summary>
    /// Two intervals for one collar share a from-depth; fatal.
    /// </summary>
    public class ValidationErrorDuplicateDepthValues : ValidationError, IValidationError
    {
        static string _name = Properties.Resources.ValidationErrorDuplicateDepthValue;

        public override string Name
        {
            get { return _name; }
        }

        public ValidationErrorDuplicateDepthValues(string table, string collar, params int[] rows) :
            base(table, collar, rows)
        {
        }

        public override bool CanFix(double tolerance)
        {
            return false;
        }

        public override string FixDescription(double tolerance)
        {
            return string.Format(Properties.Resources.ActionLeaveUnchanged);
        }

        public override bool Fix(MIConnection mapInfo, IMapInfoDrillholeProject drillholeProject)
        {
            return false;
        }

        /// <summary>
        /// Overrides default version in ValidationError to query on tables ,rows, ang depth as opposed to just rows.
        /// Needed because both collar and depth must match
        /// </summary>
        /// <returns></returns>
        public override bool Select()
        {
            bool select = false;
            if (!string.IsNullOrEmpty(_table) && !string.IsNullOrEmpty(_collar))
            {
                // need to explicitly select the table - alternatively can query the table, which pops up data window with grid
                // more efficient to do this instead
                string line = "Select * From " + _table + " Where Col" + _rows[0] + " = \"" + EscapeString(_collar) + "\"" 
                    + " AND Col" + _rows[1] + " = " + ((ValueFrom)_tag).From.ToString(System.Globalization.CultureInfo.InvariantCulture);
                select = MIConnection.Instance.Select(line);
            }
            return select;
        }

        public override bool IsFatalError
        {
            get { return true; }
        }
    }

    public class ValidationErrorDuplicateSampleNumbers : ValidationError, IValidationError
    {
        static string _name = Properties.Resources.ValidationErrorDuplicateSampleNumbers;

        public override string Name
        {
            get { return _name; }
        }

        /// <summary>
        /// Sample numbers are not tied to one collar, so no collar id is passed.
        /// </summary>
        public ValidationErrorDuplicateSampleNumbers(string table, params int[] rows) :
            base(table, null, rows)
        {
        }

        public override bool CanFix(double tolerance)
        {
            return false;
        }

        public override string FixDescription(double tolerance)
        {
            return string.Format(Properties.Resources.ActionLeaveUnchanged);
        }

        public override bool Fix(MIConnection mapInfo, IMapInfoDrillholeProject drillholeProject)
        {
            return false;
        }
    }

    /// <summary>
    /// End-of-hole depth in a survey or assay table differs from the collar's end-of-hole depth;
    /// Tag must be a ValueFrom holding the difference.
    /// </summary>
    public class ValidationErrorEOHLongerThanCollar : ValidationError, IValidationError
    {
        static string _name = Properties.Resources.ValidationErrorEOHLongerThanCollar;

        public override string Name
        {
            get { return _name; }
        }

        public ValidationErrorEOHLongerThanCollar(string table, string collar, params int[] rows) :
            base(table, collar, rows)
        {
        }

        public override bool CanFix(double tolerance)
        {
            // Only small differences are fixed; e.g. with tolerance 0.5 a difference of 0.3 is
            // fixed and 1.2 is left.
            if (Math.Abs(((ValueFrom)Tag).Amount) < tolerance)
            {
                return true;
            }
            return false;
        }

        public override string FixDescription(double tolerance)
        {
            ValueFrom from = (ValueFrom)Tag;
            if (Math.Abs(from.Amount) < tolerance)
            {
                // Both messages show the same difference amount; only the action described changes
                // with tolerance.
                return string.Format(Properties.Resources.ActionEOHLongerOrShorterThanCollar_set_0, from.Amount);
            }
            else
            {
                return string.Format(Properties.Resources.ActionEOHLongerOrShorterThanCollar_leave_0, from.Amount);
            }
        }

        public override bool Fix(MIConnection mapInfo, IMapInfoDrillholeProject drillholeProject)
        {
            // Assumes the project has a collar table; the collar row is found by id through a
            // temporary query.
            bool result = true;

            string query = "_CollarRecord";
            // The collar id is escaped because it is placed inside a quoted string literal.
            mapInfo.CreateTableQuery(string.Format("SELECT * FROM {0} WHERE {1} = \"{2}\"", 
                drillholeProject.DrillholeCollarTable.Name, drillholeProject[DrillholeCollarFields.HoleID], EscapeString(Collar)), query);

            // Read from the query's current row, which is the first matching collar if duplicates
            // exist.
            double eoh = mapInfo.GetTableFieldDoubleValue(query, drillholeProject[DrillholeCollarFields.Length]);
            // For a survey table the from-depth of the row is set; any other table is treated as
            // an assay table and its to-depth is set.
            if (drillholeProject.DrillholeSurveyTable != null &&
                Table == drillholeProject.DrillholeSurveyTable.Name)
            {
                result = mapInfo.SetTableFieldValue(Table, drillholeProject[DrillholeSurveyFields.Depth], eoh.ToString(MIConnection.US_CULTURE), Rows[0]);
            }
            else
            {
                result = mapInfo.SetTableFieldValue(Table, drillholeProject[Table, AssayFields.To], eoh.ToString(MIConnection.US_CULTURE), Rows[0]);
            }
            // The temporary query is closed whatever the outcome of the write.
            mapInfo.CloseTable(query);
            if (result)
            {
                _fixed = true;
            }
            return result;
        }

        public override bool IsFatalError
        {
            get { return true; }
        }
    }

    /// <summary>
    /// Hole id containing characters that cannot be handled; fatal. Costean and Collar share the
    /// collar wording, and every unlisted usage gets the assay wording.
    /// </summary>
    class ValidationErrorFieldContainsSpecialChar : ValidationError, IValidationError
    {
        static string _nameCollar = Properties.Resources.ValidationErrorCollarHoleIdContainSpecialChar;
        static string _nameSurvey = Properties.Resources.ValidationErrorSurveyHoleIdContainSpecialChar;
        static string _nameAssay = Properties.Resources.ValidationErrorAssayHoleIdContainSpecialChar;

        DrillholeTable.TableUsage _usuage;

        public override string Name
        {
            get
            {
                if (_usuage == DrillholeTable.TableUsage.Costean || 
                    _usuage == DrillholeTable.TableUsage.Collar)
                {
                    return _nameCollar;
                }
                else if (_usuage == DrillholeTable.TableUsage.Desurvey || 
                    _usuage == DrillholeTable.TableUsage.Survey)
                {
                    return _nameSurvey;
                }
                return _nameAssay;
            }
        }

        public ValidationErrorFieldContainsSpecialChar(string table, string collar, DrillholeTable.TableUsage usuage, params int[] rows) :
            base(table, collar, rows)
        {
            _usuage = usuage;
        }

        public override bool CanFix(double tolerance)
        {
            return false;
        }

        public override string FixDescription(double tolerance)
        {
            return string.Format(Properties.Resources.ActionLeaveUnchanged);
        }

        public override bool Fix(MIConnection mapInfo, IMapInfoDrillholeProject drillholeProject)
        {
            return false;
        }

        public override bool IsFatalError
        {
            get { return true; }
        }
    }

    public class ValidationErrorFieldNotNumeric : ValidationError, IValidationError
    {
        static string _name = Properties.Resources.ValidationErrorFieldNotNumeric;

        public override string Name
        {
            get { return _name; }
        }

        public ValidationErrorFieldNotNumeric(string table, string collar, params int[] rows) :
            base(table, collar, rows)
        {
        }

        public override bool CanFix(double tolerance)
        {
            return false;
        }

        /// <summary>
        /// Returns true without selecting anything, so the caller treats the action as done.
        /// </summary>
        public override bool Select()
        {
            return true; 
        }

        public override string FixDescription(double tolerance)
        {
            return string.Format(Properties.Resources.ActionLeaveUnchanged);
        }

        public override bool Fix(MIConnection mapInfo, IMapInfoDrillholeProject drillholeProject)
        {
            return false;
        }
    }

    /// <summary>
    /// A required field is empty in the given rows; reported only.
    /// </summary>
    public class ValidationErrorFieldNull : ValidationError, IValidationError
    {
        static string _name = Properties.Resources.ValidationErrorFieldNull;

        public override string Name
        {
            get { return _name; }
        }

        public ValidationErrorFieldNull(string table, string collar, params int[] rows) :
            base(table, collar, rows)
        {
        }

        public override bool CanFix(double tolerance)
        {
            return false;
        }

        public override string FixDescription(double tolerance)
        {
            return string.Format(Properties.Resources.ActionLeaveUnchanged);
        }

        public override bool Fix(MIConnection mapInfo, IMapInfoDrillholeProject drillholeProject)
        {
            return false;
        }
    }

    /// <summary>
    /// A value lies outside its allowed range; fatal and not fixable here.
    /// </summary>
    public class ValidationErrorFieldOutsideRange : ValidationError, IValidationError
    {
        static string _name = Properties.Resources.ValidationErrorFieldOutsideRange;

        public override string Name
        {
            get { return _name; }
        }

        public ValidationErrorFieldOutsideRange(string table, string collar, params int[] rows) :
            base(table, collar, rows)
        {
        }

        public override bool CanFix(double tolerance)
        {
            return false;
        }

        public override string FixDescription(double tolerance)
        {
            return string.Format(Properties.Resources.ActionLeaveUnchanged);
        }

        public override bool Fix(MIConnection mapInfo, IMapInfoDrillholeProject drillholeProject)
        {
            return false;
        }

        public override bool IsFatalError
        {
            get { return true; }
        }
    }

    /// <summary>
    /// A field holds zero where a value is required; fatal.
    /// </summary>
    public class ValidationErrorFieldZeroValue : ValidationError, IValidationError
    {
        static string _name = Properties.Resources.ValidationErrorFieldZeroValue;

        public override string Name
        {
            get { return _name; }
        }

        public ValidationErrorFieldZeroValue(string table, string collar, params int[] rows) :
            base(table, collar, rows)
        {
        }

        public override bool CanFix(double tolerance)
        {
            return false;
        }

        public override string FixDescription(double tolerance)
        {
            return string.Format(Properties.Resources.ActionLeaveUnchanged);
        }

        public override bool Fix(MIConnection mapInfo, IMapInfoDrillholeProject drillholeProject)
        {
            return false;
        }

        public override bool IsFatalError
        {
            get { return true; }
        }
    }

    /// <summary>
    /// Change in azimuth between survey readings exceeds a limit; the limit is stored but not used
    /// by any shown member.
    /// </summary>
    public class ValidationErrorLargeAzimuthChange : ValidationError, IValidationError
    {
        static string _name = Properties.Resources.ValidationErrorLargeAzimuthChange;
        private double _maxDipChange;

        public override string Name
        {
            get { return _name; }
        }

        public ValidationErrorLargeAzimuthChange(string table, double maxDipChange, string collar, params int[] rows) :
            base(table, collar, rows)
        {
            _maxDipChange = maxDipChange;
        }

        public override bool CanFix(double tolerance)
        {
            return false;
        }

        public override string FixDescription(double tolerance)
        {
            return string.Format(Properties.Resources.ActionLeaveUnchanged);
        }

        public override bool Fix(MIConnection mapInfo, IMapInfoDrillholeProject drillholeProject)
        {
            return false;
        }
    }

    /// <summary>
    /// Change in dip between survey readings exceeds the limit passed in; the limit is stored but
    /// not used by any shown member.
    /// </summary>
    public class ValidationErrorLargeDipChange : ValidationError, IValidationError
    {
        static string _name = Properties.Resources.ValidationErrorLargeDipChange;
        private double _maxDipChange;

        public override string Name
        {
            get { return _name; }
        }

        public ValidationErrorLargeDipChange(string table, double maxDipChange, string collar, params int[] rows) :
            base(table, collar, rows)
        {
            _maxDipChange = maxDipChange;
        }

        public override bool CanFix(double tolerance)
        {
            return false;
        }

        public override string FixDescription(double tolerance)
        {
            return string.Format(Properties.Resources.ActionLeaveUnchanged);
        }

        public override bool Fix(MIConnection mapInfo, IMapInfoDrillholeProject drillholeProject)
        {
            return false;
        }
    }

    /// <summary>
    /// A required field is absent from the table; fixable only when an existing field that could be
    /// renamed to it is known.
    /// </summary>
    public class ValidationErrorMissingField : ValidationError, IValidationError
    {
        static string _name = Properties.Resources.ValidationErrorMissingField;

        private string _field;
        private string _existingPossiblefield;

        public override string Name
        {
            get { return _name; }
        }

        public string Field
        {
            get { return _field; }
        }

        public string ExistingPossibleField
        {
            get { return _existingPossiblefield; }
        }

        /// <summary>
        /// The field name is passed as the collar argument, so Collar returns the field name for
        /// this error.
        /// </summary>
        public ValidationErrorMissingField(string table, string field, string existingPossibleField) :
            base(table, field)
        {
            _field = field;
            _existingPossiblefield = existingPossibleField;
        }

        public override bool CanFix(double tolerance)
        {
            if (string.IsNullOrEmpty(_existingPossiblefield))
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// A field rename cannot be undone from here.
        /// </summary>
        public override bool CanUndo()
        {
            return false;
        }

        /// <summary>
        /// Left empty so a completed rename stays marked fixed when validations are rerun.
        /// </summary>
        public override void ClearFixed()
        {
        }

        /// <summary>
        /// Concerns a whole field rather than rows, so there is nothing to select; true is returned
        /// so callers carry on.
        /// </summary>
        public override bool Select()
        {
            // invalid action - should never exist
            return true;
        }

        public override string FixDescription(double tolerance)
        {
            if (CanFix(tolerance))
            {
                return string.Format(Properties.Resources.ActionRenameField_0_1, _existingPossiblefield, _field);
            }
            return string.Format(Properties.Resources.ActionLeaveUnchanged);
        }

        public override bool Fix(MIConnection mapInfo, IMapInfoDrillholeProject drillholeProject)
        {
            bool result = false;
            if (!string.IsNullOrEmpty(_existingPossiblefield))
            {
                // Renames the existing field to the required name; Fixed is set only when MapInfo
                // reports success.
                result = mapInfo.RenameTableField(_table, _existingPossiblefield, _field);
                if (result)
                {
                    _fixed = true;
                }
            }
            return result;
        }

        public override string ToString()
        {
            return string.Format("{0} ({1}, {2})", Name, Table, Field);
        }
    }

    /// <summary>
    /// A table's file could not be found; the path is kept for display and the error cannot be
    /// fixed.
    /// </summary>
    public class ValidationErrorMissingFile : ValidationError, IValidationError
    {
        static string _name = Properties.Resources.ValidationErrorMissingFile;

        private string _path;

        public override string Name
        {
            get { return _name; }
        }

        public string Path
        {
            get { return _path; }
        }

        /// <summary>
        /// An empty collar is passed so the base constructor gets no rows and no query.
        /// </summary>
        public ValidationErrorMissingFile(string table, string path) :
            base(table, string.Empty)
        {
            _path = path;
        }

        public override bool CanFix(double tolerance)
        {
            return false;
        }

        public override string FixDescription(double tolerance)
        {
            return string.Format(Properties.Resources.ActionLeaveUnchanged);
        }

        public override bool Fix(MIConnection mapInfo, IMapInfoDrillholeProject drillholeProject)
        {
            // can't fix
            return false;
        }

        public override string ToString()
        {
            return string.Format("{0} ({1}, {2})", Name, Table, Path);
        }
    }

    /// <summary>
    /// Overlapping or reversed samples; only a single reversed row is flipped automatically.
    /// </summary>
    public class ValidationErrorOverlappingSample : ValidationError, IValidationError
    {
        static string _name = Properties.Resources.ValidationErrorOverlappingSample;

        public override string Name
        {
            get { return _name; }
        }

        public ValidationErrorOverlappingSample(string table, string collar, params int[] rows) :
            base(table, collar, rows)
        {
        }

        public override bool CanFix(double tolerance)
        {
            // a single reversed sample can be flipped
            if (Rows.Length == 1)
            {
                return true;
            }
            return false;
        }

        public override string FixDescription(double tolerance)
        {
            if (Rows.Length == 1)
            {
                return string.Format(Properties.Resources.ActionReversedSample);
            }
            return string.Format(Properties.Resources.ActionLeaveUnchanged);
        }

        public override bool Fix(MIConnection mapInfo, IMapInfoDrillholeProject drillholeProject)
        {
            bool result = true;
            // From and to are swapped, e.g. from 12.0 to 10.0 becomes from 10.0 to 12.0.
            if (Rows.Length == 1)
            {
                mapInfo.SetTableCurrentRec(Table, Rows[0]);
                double from = mapInfo.GetTableFieldDoubleValue(Table, drillholeProject[Table, AssayFields.From]);
                double to = mapInfo.GetTableFieldDoubleValue(Table, drillholeProject[Table, AssayFields.To]);
                // The result of the first write is overwritten by the second, so success reflects
                // the to-depth write alone.
                result = mapInfo.SetTableFieldValue(Table, drillholeProject[Table, AssayFields.From], to.ToString(MIConnection.US_CULTURE), Rows[0]);
                result = mapInfo.SetTableFieldValue(Table, drillholeProject[Table, AssayFields.To], from.ToString(MIConnection.US_CULTURE), Rows[0]);
            }
            else
            {
                return false;
            }
            if (result)
            {
                _fixed = true;
            }
            return result;
        }

        public override bool IsFatalError
        {
            get { return true; }
        }
    }

    /// <summary>
    /// A gap between consecutive samples; reported only.
    /// </summary>
    public class ValidationErrorSampleGap : ValidationError, IValidationError
    {
        static string _name = Properties.Resources.ValidationErrorSampleGap;

        public override string Name
        {
            get { return _name; }
        }

        public ValidationErrorSampleGap(string table, string collar, params int[] rows) :
            base(table, collar, rows)
        {
        }

        public override bool CanFix(double tolerance)
        {
            return false;
        }

        public override string FixDescription(double tolerance)
        {
            return string.Format(Properties.Resources.ActionLeaveUnchanged);
        }

        public override bool Fix(MIConnection mapInfo, IMapInfoDrillholeProject drillholeProject)
        {
            return false;
        }
    }

    /// <summary>
    /// If the wrong type of values or fields are in a drillhole project table
    /// </summary>
    public class ValidationErrorFieldType : ValidationError, IValidationError
    {
        static string _name = Properties.Resources.ValidationErrorFieldType;

        private Type _fieldType;
        private string _field;

        public override string Name
        {
            get { return _name; }
        }

        public Type FieldType
        {
            get { return _fieldType; }
        }

        public string Field
        {
            get { return _field; }
        }

        /// <summary>
        /// The field name is passed as the collar argument, as in ValidationErrorMissingField.
        /// </summary>
        public ValidationErrorFieldType(string table, string field, Type fieldType) :
            base(table, field)
        {
            _field = field;
            _fieldType = fieldType;
        }

        public override bool CanFix(double tolerance)
        {
            return false;
        }

        public override bool CanUndo()
        {
            return false;
        }

        /// <summary>
        /// Left empty because this error is never fixed, so there is no flag to clear.
        /// </summary>
        public override void ClearFixed()
        {
        }

        public override bool Select()
        {
            // invalid action - should never exist
            return true;
        }

        public override string FixDescription(double tolerance)
        {
            return string.Format(Properties.Resources.ActionLeaveUnchanged);
        }

        public override bool Fix(MIConnection mapInfo, IMapInfoDrillholeProject drillholeProject)
        {
            return false;
        }

        public override string ToString()
        {
            return string.Format("{0} ({1}, {2})", Name, Table, Field);
        }
    }
}
