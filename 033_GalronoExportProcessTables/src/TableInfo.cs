/*
 * Holds the metadata for tables and their fields that are being prepared for export, and checks it
 * against column-type, width, naming and column-count rules. A table owns a FieldInfoCollection,
 * and the table's DoublePrecision flag is pushed down through the collection to every field. Field
 * rules are checked by FieldInfo.GetValidStatus, and the table check sums a column cost over the
 * selected fields. FieldInfoCollection builds fields from parallel name/type/width arrays and
 * gives any name longer than eight characters a generated alias of at most eight characters. A
 * drillhole subtype also deletes the temporary files written next to its output path.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using Galrono.Export.ProcessTables.Properties;
using System.ComponentModel;
using System.Reflection;
using System.Linq;
using System.Text.RegularExpressions;
using System.IO;

namespace Galrono.Export.ProcessTables
{
    #region Base Class
    /// <summary>
    /// Plain table description: a name, a field collection, path and coordinate strings, and
    /// selection and required flags. Validation is added by the derived classes.
    /// </summary>
    public class TableInfo
    {
        private FieldInfoCollection _fieldsInfo;

        private string sTableName;
        private string sPathFileTAB;
        private string sCoordSysTAB;
        private string sProjNiceTAB;

        private bool bDoublePrecision;

        public TableInfo()
        {
            // The collection must exist before DoublePrecision is set on the next line, because
            // that setter writes through to _fieldsInfo.
            _fieldsInfo = new FieldInfoCollection();

            // force double precision pass to columns
            DoublePrecision = true;
        }
        /// <summary>
        /// Assigning a new collection does not re-push this table's DoublePrecision into it. The
        /// new collection keeps its own flag until DoublePrecision is set again.
        /// </summary>
        public FieldInfoCollection FieldsInfo
        {
            get { return _fieldsInfo; }
            set { _fieldsInfo = value; }
        }
        public string TableName
        {
            get { return sTableName; }
            set { sTableName = value; }
        }
        public bool Selected
        {
            get;
            set;
        }
        [Browsable(false)]
        public string OutputTAB
        {
            get;
            set;
        }
        [Browsable(false)]
        public bool Required
        {
            get; set;
        }
        public string PathFileTAB
        {
            get
            {
                return sPathFileTAB;
            }
            set
            {
                sPathFileTAB = value;
            }
        }
        public string CoordSysTAB
        {
            get
            {
                return sCoordSysTAB;
            }
            set
            {
                sCoordSysTAB = value;
            }
        }
        public string ProjNiceTAB
        {
            get
            {
                return sProjNiceTAB;
            }
            set
            {
                sProjNiceTAB = value;
            }
        }

        [Browsable(false)]
        public bool DoublePrecision
        {
            get { return bDoublePrecision; }
            // Setting the flag cascades: the collection stores it and stamps it onto each field it
            // already holds. Fields added later get it through AddFieldInfo or Load.
            set
            {
                bDoublePrecision = value;
                _fieldsInfo.DoublePrecision = bDoublePrecision;
            }
        }

        public override string ToString()
        {
            return sTableName;
        }
    }
    /// <summary>
    /// Table that can be validated for export. IDataErrorInfo is implemented, but its members
    /// report no errors. Results come from GetValidStatus and the _validProperties map instead.
    /// </summary>
    public class TableInfoBaseExport : TableInfo, IDataErrorInfo
    {
        /// <summary>
        /// Maps a property name to whether it is valid. The constructor leaves it empty, so
        /// DataError is null and IsDataError is false until entries are added.
        /// </summary>
        internal Dictionary<string, bool> _validProperties { get; set; }

        [Browsable(false)]
        public string DataError
        {
            // Returns the key of the first invalid entry in dictionary enumeration order, or null
            // when every entry is valid or the map is empty.
            get
            {
                return _validProperties
                    .Where(k => !k.Value)
                    .Select(k => k.Key)
                    .FirstOrDefault();
            }
        }
        [Browsable(false)]
        public bool IsDataError
        {
            get
            {
                return _validProperties.Values.Where(s => !s).Any();
            }
        }

        /// <summary>
        /// Column slots held back from the table limit. The default of 5 turns the 256/64 limits
        /// into 251/59.
        /// </summary>
        private int nReservedSlots = 5;
        [Browsable(false)]
        public int ReservedSlots
        {
            get { return nReservedSlots; }
            set { nReservedSlots = value; }
        }

        public TableInfoBaseExport()
        {
            Selected = true;

            _validProperties = new Dictionary<string, bool>()
            {
            };
        }

        /// <summary>
        /// Validates every selected field and then checks the total column cost against the
        /// precision limit. When no field is selected, the initial TABLE_VALID status is returned.
        /// </summary>
        public virtual ValidStatus GetValidStatus()
        {
            ValidStatus vs = new ValidStatus()
            {
                bValid = true,
                bWarn = false,
                sError = Resources.TABLE_VALID
            };

            int nColumnCounter = 0;
            // vs is replaced by each selected field's status, so a valid result carries the last
            // selected field's warning and message. The first invalid field stops the loop and
            // skips the column-count check.
            foreach (FieldInfo field in FieldsInfo)
            {
                if (field.Selected)
                {
                    vs = field.GetValidStatus();
                    if (!vs.bValid)
                    {
                        // update message
                        vs.sError = Resources.TABLE_INVALID_FIELDS_ERROR;
                        break;
                    }
                    else
                    {
                        // Cost per type: Char costs width/4, Date and Decimal cost 4, Float costs
                        // 8, and all others cost 1. For example, Char(40) + Char(16) + Float +
                        // Integer = 10 + 4 + 8 + 1 = 23. A Char with no width fails field
                        // validation first, so the cast never sees null here.
                        if (field.ColType == ColumnType.Char)
                        {
                            nColumnCounter += ((int)field.Width / 4);
                        }
                        else if (field.ColType == ColumnType.Date || field.ColType == ColumnType.Decimal)
                        {
                            nColumnCounter += 4;
                        }
                        else if (field.ColType == ColumnType.Float)
                        {
                            nColumnCounter += 8;
                        }
                        else if (field.ColType == ColumnType.Integer)
                        {
                            nColumnCounter += 1;
                        }
                        else
                        {
                            // Float | LongInt
                            nColumnCounter += 1;
                        }
                    }
                }
            }

            // Double precision allows 256 columns and single allows 64, each reduced by the
            // reserved slots. With the default of 5 that gives 251 or 59, and 252 counted columns
            // in double precision fails.
            int nAllowableColumns =
                this.DoublePrecision ? 256 : 64;
            nAllowableColumns -= nReservedSlots;

            if (vs.bValid && nColumnCounter > nAllowableColumns)
            {
                vs.bValid = false;
                vs.bWarn = false;
                // The verbose text reports the total including the reserved slots. A count of 60
                // in single precision is reported as 65.
                vs.ErrorVerbose = string.Format(
                    Resources.TABLE_EXPORT_TOO_MANY_COLUMNS,
                    this.TableName,
                    nColumnCounter + nReservedSlots,
                    nReservedSlots);

                vs.sError = this.DoublePrecision ?
                    Resources.TABLE_INVALID_MAX_TABLE_EXCEEDED_DOUBLE :
                    Resources.TABLE_INVALID_MAX_TABLE_EXCEEDED_SINGLE;
            }
            return vs;
        }

        /// <summary>
        /// These IDataErrorInfo members always return empty strings, so bindings that use them show
        /// no errors.
        /// </summary>
        [Browsable(false)]
        public virtual string Error
        {
            get { return String.Empty; }
        }
        public virtual string this[string columnName]
        {
            get { return String.Empty; }
        }
    }
    #endregion

    /// <summary>
    /// Result of a check. bValid false means an error. bValid true with bWarn true means usable
    /// with a warning. sError is the short message. ErrorVerbose is set in the shown code only when
    /// the table exceeds its column limit.
    /// </summary>
    public class ValidStatus
    {
        public bool bValid { get; set; }
        public bool bWarn { get; set; }
        public string sError { get; set; }
        public string ErrorVerbose { get; set; }
    }

    #region TableInfoDrillhole
    /// <summary>
    /// Export table for drillhole data. Type decides which temporary sibling files are removed on
    /// cleanup.
    /// </summary>
    public class TableInfoDrillhole : TableInfoBaseExport
    {
        public enum TableType
        {
            Downhole,
            Collar,
            Survey
        };

        public enum Source
        {
            CollarToNewSurveyTable,
            SurveyAndCollarTable,
            SurveyTableOnly
        }

        public TableInfoDrillhole()
        {
        }

        [Browsable(false)]
        public bool TempExportOK
        {
            get;
            set;
        }

        public TableType Type
        {
            get;
            set;
        }
        [Browsable(false)]
        public Source SourceTo
        {
            get;
            set;
        }

        /// <summary>
        /// Deletes OutputTAB and its DAT sibling, plus the ID and MAP siblings for Collar tables.
        /// Any exception is swallowed, and a throw from one delete skips the deletes after it. A
        /// null OutputTAB ends up in that swallowed exception.
        /// </summary>
        public void CleanUpTemporaryFiles()
        {
            try
            {
                // delete DAT, ID, and MAP
                File.Delete(OutputTAB);
                File.Delete(Path.ChangeExtension(OutputTAB, "DAT"));
                if (Type == TableType.Collar)
                {
                    File.Delete(Path.ChangeExtension(OutputTAB, "ID"));
                    File.Delete(Path.ChangeExtension(OutputTAB, "MAP"));
                }
            }
            catch
            {

            }
        }
    }
    #endregion

    #region FieldCollection
    /// <summary>
    /// Bindable list of fields that stamps its DoublePrecision flag onto fields added via Load or
    /// AddFieldInfo. Calling the inherited Add directly does not stamp it.
    /// </summary>
    public class FieldInfoCollection : BindingList<FieldInfo>
    {
        [Browsable(false)]
        public bool DoublePrecision
        {
            get
            {
                return bDoublePrecision;
            }
            set
            {
                bDoublePrecision = value;
                foreach (FieldInfo fi in this)
                {
                    fi.DoublePrecision = bDoublePrecision;
                }
            }
        }

        /// <summary>
        /// Defaults to true, matching the value TableInfo forces in its constructor.
        /// </summary>
        private bool bDoublePrecision = true;

        public FieldInfoCollection()
        {
        }

        public FieldInfoCollection(FieldInfoCollection copy)
        {
            this.copy(copy);
        }

        /// <summary>
        /// Empties this list first, so a null source leaves it empty. The flag is copied into the
        /// backing field without being pushed to items, but each cloned FieldInfo brings its own
        /// DoublePrecision.
        /// </summary>
        public void copy(FieldInfoCollection copy)
        {
            Clear();

            if (copy == null)
                return;

            // copy other settings
            this.bDoublePrecision = copy.bDoublePrecision;

            FieldInfo fi;
            foreach (FieldInfo f in copy)
            {
                fi = new FieldInfo(f);
                Add(fi);
            }
        }

        /// <summary>
        /// fieldTypes and fieldWidths are indexed in step with fieldNames and must be at least as
        /// long. When bIgnoreID is set, a column named ID in any letter case is skipped.
        /// </summary>
        public void Load(string[] fieldNames, ColumnType[] fieldTypes, string[] fieldWidths, bool bIgnoreID = false)
        {
            // being able to use "ID" is bitching up alot of stuff as reserved keyword...
            // safer to ignore it for now..
            for (int i = 0; i < fieldNames.Length; i++)
            {
                if (bIgnoreID && String.Equals("ID", fieldNames[i], StringComparison.OrdinalIgnoreCase))
                    continue;

                var field = new FieldInfo();

                field.Name = fieldNames[i];
                field.ColType = fieldTypes[i];
                field.SetDisplayType(fieldTypes[i], fieldWidths[i]);

                bool bForceReal;
                field.Alias = GetAliasName(fieldNames[i], out bForceReal);
                field.ForceAliasRename = bForceReal;
                field.DoublePrecision = this.bDoublePrecision;

                // AddFieldInfo recomputes Alias and ForceAliasRename for non-required fields
                // against the same list contents. The values assigned above are therefore replaced
                // by an identical result.
                AddFieldInfo(field);
            }
        }

        /// <summary>
        /// True when another entry shares this field's alias, ignoring case, under a different
        /// name, ignoring case. The field's own entry never counts, because its name matches
        /// itself.
        /// </summary>
        public bool IsDuplicate(FieldInfo field)
        {
            if (field == null)
                return false;

            return (from FieldInfo x in this
                    where String.Compare(x.Alias, field.Alias, true) == 0 && String.Compare(x.Name, field.Name, true) != 0
                    select x).Any();
        }

        /// <summary>
        /// Joins the "name,alias,type" triples of selected, non-required fields with commas, giving
        /// a flat list such as "GRADE,GRADE,Float,ROCK,ROCK,Char(8)".
        /// </summary>
        public string GetColumnsStringified(bool useAliasAsInOutFieldName = false)
        {
            if (this == null)
                return null;

            return String.Join(",", (from FieldInfo x in this
                                     where x.Selected && !x.Required
                                     select x.GetFieldNameStringified(useAliasAsInOutFieldName)));
        }

        /// <summary>
        /// Returns raw names, not aliases, of Float, SmallInt and Integer fields, whether or not
        /// they are selected. Decimal fields are not included.
        /// </summary>
        public List<string> GetNumericFieldNames()
        {
            if (this == null)
                return null;

            var fieldNames = from FieldInfo x in this
                             where x.ColType == ColumnType.Float || x.ColType == ColumnType.SmallInt || x.ColType == ColumnType.Integer
                             select x.Name;

            return fieldNames.ToList();
        }

        /// <summary>
        /// Names of eight characters or fewer are kept with forceRename false. Longer names become
        /// their first six characters plus "_" and a counter, with forceRename true. Collisions are
        /// checked case-sensitively against existing aliases only.
        /// </summary>
        private string GetAliasName(string fieldName, out bool forceRename)
        {
            string aliasFieldName = fieldName;
            forceRename = false;
            if (fieldName.Length > 8 && this != null)
            {
                int i = 1;

                aliasFieldName = fieldName.Substring(0, 6) + "_" + i;
                // i++ is post-increment, so the first collision retries "_1" once before moving to
                // "_2". For example, "SAMPLE_GRADE" gets "SAMPLE_1", or "SAMPLE_2" if that alias
                // is taken. From "_10" on the alias is nine characters and fails the length rule.
                while ((from FieldInfo x in this
                        where string.Compare(x.Alias, aliasFieldName) == 0
                        select x).Any())
                {
                    // form a new name
                    aliasFieldName = fieldName.Substring(0, 6) + "_" + i++;
                }
                forceRename = true;
            }

            return aliasFieldName;
        }
        /// <summary>
        /// Required fields keep the alias the caller set and are exempt from the reserved-word
        /// warning in GetValidStatus.
        /// </summary>
        public void AddFieldInfo(FieldInfo fi, bool isRequiredField = false)
        {
            if (!isRequiredField)
            {
                bool bForceReal;
                fi.Alias = GetAliasName(fi.Name, out bForceReal);
                fi.ForceAliasRename = bForceReal;
            }

            fi.Required = isRequiredField;
            fi.DoublePrecision = this.bDoublePrecision;

            Add(fi);
        }
    }
    #endregion

    #region FieldInfo
    /// <summary>
    /// One column: source Name, output Alias, display Type text, ColType, optional Width, and flags
    /// driving validation and output.
    /// </summary>
    public class FieldInfo
    {

        public bool Required
        {
            get;
            set;
        }
        public bool Selected
        {
            get;
            set;
        }
        public string Name
        {
            get;
            set;
        }
        public string Type
        {
            get;
            internal set;
        }
        [Browsable(false)]
        public ColumnType ColType
        {
            get;
            internal set;
        }
        [Browsable(false)]
        public bool DoublePrecision
        {
            get;
            set;
        }
        public int? Width
        {
            get;
            set;
        }
        public string Alias
        {
            get;
            set;
        }
        [Browsable(false)]
        public bool ForceAliasRename
        {
            get;
            set;
        }

        /// <summary>
        /// Each instance holds its own copy of this list. Matches are case-insensitive and produce
        /// only a warning.
        /// </summary>
        List<string> _reservedWord = new List<string>()
        {
            "BHID",
            "AT",
            "BRG",
            "DIP",
            "FROM",
            "TO",
            "XCOLLAR",
            "YCOLLAR",
            "ZCOLLAR",
            "XP",
            "YP",
            "ZP",
            "PTN",
            "PVALUE",
            "XPT",
            "YPT",
            "ZPT"
        };

        /// <summary>
        /// For Char fields, width is checked first, then alias rules in order: blank, space, length
        /// over 8, leading digit, characters outside letters/digits/underscore. Warnings for
        /// reserved words and generated eight-character aliases come last. The first rule that
        /// matches returns.
        /// </summary>
        public ValidStatus GetValidStatus()
        {
            ValidStatus vs = new ValidStatus()
            {
                bValid = true,
                bWarn = false,
                sError = "Field Valid"
            };

            // TYPE
            if (this.ColType == ColumnType.Char && this.Width.HasValue)
            {
                // Width must be a nonzero multiple of 4 and at most 1024 in double precision or
                // 256 in single. For example, 10 fails because 10 % 4 = 2, while 12 passes.
                var val = Width.Value;
                if (val == 0 || (val % 4) != 0)
                {
                    vs.bValid = false;
                    vs.sError = Resources.RULE_FIELD_WIDTH_DIVISIBLE_4;

                    return vs;
                }
                else if (DoublePrecision && val > 1024)
                {
                    vs.bValid = false;
                    vs.sError = Resources.RULE_FIELD_WIDTH_EXCEED_1024;

                    return vs;
                }
                else if (!DoublePrecision && val > 256)
                {
                    vs.bValid = false;
                    vs.sError = Resources.RULE_FIELD_WIDTH_EXCEED_256;

                    return vs;
                }
            }
            else if (this.ColType == ColumnType.Char && !this.Width.HasValue)
            {
                vs.bValid = false;
                vs.sError = Resources.RULE_FIELD_WITH_BLANK;

                return vs;
            }

            // FIELD
            if (string.IsNullOrEmpty(Alias))
            {
                vs.bValid = false;
                vs.sError = Resources.RULE_FIELD_BLANK;
                return vs;
            }
            else if (Alias.Contains(" "))
            {
                vs.bValid = false;
                vs.sError = Resources.RULE_FIELD_SPACE;
                return vs;
            }
            else if (Alias.Length > 8)
            {
                vs.bValid = false;
                vs.sError = Resources.RULE_FIELD_WIDTH_EXCEED_8;
                return vs;
            }
            else if (new Regex("^[0-9]").IsMatch(Alias))
            {
                vs.bValid = false;
                vs.sError = Resources.RULE_FIELD_BEGIN_INVALID;
                return vs;
            }
            else if (new Regex("[^a-zA-Z0-9_]").IsMatch(Alias))
            {
                vs.bValid = false;
                vs.sError = Resources.RULE_FIELD_INVALID;
                return vs;
            }
            else if (!Required && this._reservedWord.Any(s => string.Compare(Alias, s, StringComparison.OrdinalIgnoreCase) == 0))
            {
                // Still valid, so the table check treats it as passing but may return this warning
                // if it is the last selected field.
                vs.bValid = true;
                vs.bWarn = true;
                vs.sError = Resources.RULE_FIELD_RESTRICTED;
                return vs;
            }
            else if (ForceAliasRename && Alias.Length == 8 && Name.Length > 8)
            {
                // Flags a long name whose generated alias reaches the full eight characters, such
                // as "SAMPLE_GRADE" becoming "SAMPLE_1".
                vs.bValid = true;
                vs.bWarn = true;
                vs.sError = Resources.RULE_FIELD_NAME_MAX_LENGTH;
                return vs;
            }


            return vs;
        }

        /// <summary>
        /// Float always emits "Float" without a width. Char builds "Char(n)" from Width.Value,
        /// which throws when Width is null. Other types use Type. With useAliasAsInOutFieldName
        /// set, the alias replaces the source name, giving "SAMPLE_1,SAMPLE_1,Char(16)".
        /// </summary>
        public string GetFieldNameStringified(bool useAliasAsInOutFieldName = false)
        {
            var type = Type;
            if (this.ColType == ColumnType.Float)
                type = "Float";
            else if (this.ColType == ColumnType.Char)
                type = "Char(" + this.Width.Value + ")";

            if (!useAliasAsInOutFieldName)
                return Name + "," + Alias + "," + type;
            else
                return Alias + "," + Alias + "," + type;
        }

        public FieldInfo()
        {
            Selected = true;
        }
        /// <summary>
        /// Does not chain to the default constructor, so a null source leaves Selected false rather
        /// than true.
        /// </summary>
        public FieldInfo(FieldInfo copy)
        {
            this.copy(copy);
        }
        /// <summary>
        /// Copies every property. Null leaves this instance unchanged.
        /// </summary>
        public void copy(FieldInfo copy)
        {
            if (copy == null)
                return;

            this.Required = copy.Required;
            this.Selected = copy.Selected;
            this.Name = copy.Name;
            this.Type = copy.Type;
            this.ColType = copy.ColType;
            this.Width = copy.Width;
            this.Alias = copy.Alias;
            this.ForceAliasRename = copy.ForceAliasRename;
            this.DoublePrecision = copy.DoublePrecision;
        }

        public void SetDisplayType(ColumnType fieldType)
        {
            SetDisplayType(fieldType, string.Empty);
        }
        /// <summary>
        /// A null width becomes the empty string, which gives Type text such as "Char()" and leaves
        /// Width unchanged.
        /// </summary>
        public void SetDisplayType(ColumnType fieldType, int? width)
        {
            if (width.HasValue)
                SetDisplayType(fieldType, width.Value.ToString());
            else
                SetDisplayType(fieldType, string.Empty);
        }
        /// <summary>
        /// Only Char and Float get a width in Type and a parsed Width. Other types get the bare
        /// enum name, and their Width is left as it was.
        /// </summary>
        public void SetDisplayType(ColumnType fieldType, string width, bool bRoundUpWidth4 = false)
        {
            ColType = fieldType;
            if (ColType == ColumnType.Char || ColType == ColumnType.Float)
            {
                Type = string.Format("{0}({1})", ColType.ToString(), width);
                int varWidth;
                if (Int32.TryParse(width, out varWidth))
                {
                    if (bRoundUpWidth4)
                    {
                        // Rounds up to the next multiple of 4: "10" gives 10 % 4 = 2, so Width
                        // becomes 12. Type still reads "Char(10)", because it was formatted from
                        // the unrounded text.
                        int round = varWidth % 4;
                        if (round != 0)
                        {
                            varWidth += (4 - round);
                        }
                    }
                    Width = varWidth;
                }
            }
            else
            {
                Type = ColType.ToString();
            }
        }

        public override string ToString()
        {
            return Name;
        }
    }
    #endregion
}
