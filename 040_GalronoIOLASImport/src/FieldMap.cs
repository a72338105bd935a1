using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Galrono.IO.LASImport.Properties;

namespace Galrono.IO.LASImport
{
    /// <summary>
    /// One downhole column and where its value comes from: a LAS curve (Process), the hole ID
    /// (IsWell), or nothing (DBNull).
    /// </summary>
    public class LASToDownholeFieldMap
    {
        public LASToDownholeFieldMap(string fromField, string toField, bool process, bool isWell)
        {
            FromField = fromField;
            ToField = toField;
            Process = process;
            IsWell = isWell;
        }

        public string FromField { get; private set; }
        public string ToField { get; private set; }
        public bool Process { get; private set; }
        public bool IsWell { get; private set; }
        public int LASColumnIndex { get; set; }
    }

    public class LASToDownholeFieldMapCollection : List<LASToDownholeFieldMap>
    {
    }

    /// <summary>
    /// Maps the template onto the downhole data store's columns. The first three maps are hole ID,
    /// depth from and depth to (at requiredDestinationFields); the other columns come from the
    /// template's from fields: by the same name in New mode, through ToFields in Append mode, where
    /// a column the template doesn't name is left null.
    /// </summary>
    public class FieldMap
    {
        private readonly LASToDownholeFieldMapCollection _fieldMapCollection = new LASToDownholeFieldMapCollection();

        public FieldMap(ITemplate template, string[] LASColumnNames, int[] requiredDestinationFields)
        {
            if (template == null || LASColumnNames == null || requiredDestinationFields == null || requiredDestinationFields.Length != 3
                || requiredDestinationFields.Any(x => x < 0 || x >= LASColumnNames.Length))
                throw new ImportException(Resources.UNABLE_TO_MAP_TEMPLATE_TO_DOWNHOLE_FIELDS);

            string[] required = template.GetRequiredFields();
            _fieldMapCollection.Add(new LASToDownholeFieldMap(required[0], LASColumnNames[requiredDestinationFields[0]], false, true));
            _fieldMapCollection.Add(new LASToDownholeFieldMap(required[1], LASColumnNames[requiredDestinationFields[1]], true, false));
            _fieldMapCollection.Add(new LASToDownholeFieldMap(required[2], LASColumnNames[requiredDestinationFields[2]], true, false));

            List<string> fromFields = template.FromFields.Select(x => x.Name).ToList();
            List<string> toFields = template.ToFields.Select(x => x.Name).ToList();
            if (template.ModeType == TemplateType.Append)
            {
                if (fromFields.Count != toFields.Count)
                    throw new ImportException(Resources.TEMPLATE_FROM_TO_FIELD_COUNT_MISMATCH);
                if (toFields.Except(LASColumnNames, StringComparer.OrdinalIgnoreCase).Any())
                    throw new ImportException(Resources.TEMPLATE_TO_FIELDS_NOT_EXIST_DOWNHOLE_TABLE);
            }

            for (int i = 0; i < LASColumnNames.Length; i++)
            {
                if (requiredDestinationFields.Contains(i))
                    continue;
                string column = LASColumnNames[i];
                if (template.ModeType == TemplateType.New)
                {
                    _fieldMapCollection.Add(new LASToDownholeFieldMap(column, column, true, false));
                }
                else
                {
                    int j = toFields.FindIndex(x => string.Compare(x, column, true) == 0);
                    _fieldMapCollection.Add(j < 0
                        ? new LASToDownholeFieldMap(column, column, false, false)
                        : new LASToDownholeFieldMap(fromFields[j], column, true, false));
                }
            }
        }

        public LASToDownholeFieldMapCollection FieldMapCollection
        {
            get { return _fieldMapCollection; }
        }

        /// <summary>
        /// Finds each processed map's curve in the LAS file's curve names (ignoring case, first
        /// match). Returns false with the missing curve's name in error at the first one not found.
        /// </summary>
        public bool UpdateFieldMapForLAS(string[] LASFieldNames, out string error)
        {
            error = string.Empty;
            if (LASFieldNames == null)
                return false;
            foreach (var map in _fieldMapCollection.Where(x => x.Process))
            {
                int index = Array.FindIndex(LASFieldNames, x => string.Compare(x, map.FromField, true) == 0);
                if (index < 0)
                {
                    error = string.Format(Resources.FIELDS_NOT_FOUND, map.FromField);
                    return false;
                }
                map.LASColumnIndex = index;
            }
            return true;
        }

        /// <summary>
        /// One line per map: "FROM -> TO", with the hole ID and unmapped columns marked.
        /// </summary>
        public string GetFormattedFieldMappings()
        {
            var text = new StringBuilder();
            foreach (var map in _fieldMapCollection)
            {
                text.AppendLine(string.Format("{0} -> {1}", map.IsWell ? "[" + map.FromField + "]" : map.Process ? map.FromField : "(None)", map.ToField));
            }
            return text.ToString();
        }
    }
}
