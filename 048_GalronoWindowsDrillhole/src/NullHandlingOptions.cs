/*
 * Holds user-chosen rules for replacing unwanted values in a numeric series, and applies them in
 * ProcessArrayForNulls. The rules run in a fixed order: NaN replacement, negative replacement,
 * negative multiplication, zero replacement, then a custom lookup of old/new value pairs read from
 * a project database table. Each stage works on the output of the stages before it. The caller's
 * array is left untouched, and a separate copy is returned only when at least one value changed.
 */
using System;
using System.Xml.Serialization;
using Galrono.IO;
using Galrono.IO.Drillholes;
using System.Data.Common;

namespace Galrono.Windows.Drillhole
{
    [Serializable]
    public class NullHandlingOptions
    {
        public bool SetNegatives;
        public bool MultNegatives;
        public bool SetNonNumeric;
        public bool SetZeros;
        public bool SetCustom;
        public double SetNegativesToValue;
        public double MultNegativesByValue;
        public double SetNonNumericToValue;
        public double SetZerosToValue;
        public string SetCustomTable;
        public string SetCustomFieldField;
        public string SetCustomReplaceField;
        public string SetCustomReplaceWithField;

        /// <summary>
        /// An enabled rule whose value was never set writes NaN, or multiplies by NaN.
        /// </summary>
        public NullHandlingOptions()
        {
            SetNegativesToValue = double.NaN;
            MultNegativesByValue = double.NaN;
            SetNonNumericToValue = double.NaN;
            SetZerosToValue = double.NaN;
        }

        public double[] ProcessArrayForNulls(double[] values, string field)
        {
            int i;
            int valuesChanged = 0;

            // With no rule enabled, the same array reference is returned without copying.
            if (!SetNonNumeric && !SetNegatives && !MultNegatives && !SetZeros && !SetCustom)
                return values;

            double[] returnValues = new double[values.Length];
            Array.Copy(values, returnValues, values.Length);

            if (SetNonNumeric)
            {
                for (i = 0; i < values.Length; i++)
                {
                    if (double.IsNaN(returnValues[i]))
                    {
                        returnValues[i] = SetNonNumericToValue;
                        valuesChanged++;
                    }
                }
            }

            // Negative replacement runs before multiplication, so a value the multiply step sees
            // is one that is still negative. For example, -5 with SetNegativesToValue 0 becomes 0
            // and is not multiplied, but with SetNegativesToValue -1 and MultNegativesByValue 0.5
            // it ends as -0.5.
            if (SetNegatives)
            {
                for (i = 0; i < values.Length; i++)
                {
                    if (returnValues[i] < 0.0)
                    {
                        returnValues[i] = SetNegativesToValue;
                        valuesChanged++;
                    }
                }
            }

            if (MultNegatives)
            {
                for (i = 0; i < values.Length; i++)
                {
                    if (returnValues[i] < 0.0)
                    {
                        returnValues[i] *= MultNegativesByValue;
                        valuesChanged++;
                    }
                }
            }

            if (SetZeros)
            {
                for (i = 0; i < values.Length; i++)
                {
                    // Exact equality is used, and -0.0 also compares equal to 0.0.
                    if (returnValues[i] == 0.0)
                    {
                        returnValues[i] = SetZerosToValue;
                        valuesChanged++;
                    }
                }
            }

            if (SetCustom)
            {
                // The lookup runs on the default project's database connection.
                DrillholeProject project = DrillholeProject.DefaultProject;
                try
                {
                    double oldV, newV;
                    using (DbCommand c = project.ProjectDatabase.Connection.CreateCommand())
                    {
                        // Doubling embedded quotes keeps the field name intact inside the
                        // double-quoted literal in the query.
                        string replaceValue = field == null ? null : field.Replace("\"", "\"\"");
                        c.CommandText = Queries.Format("SELECT * FROM {T0} WHERE {F1} = \"{2}\"",
                                                       SetCustomTable, SetCustomFieldField, replaceValue);
                        using (DbDataReader rdr = c.ExecuteReader())
                        {
                            while (rdr.Read())
                            {
                                // Rows whose old or new value does not parse as a number are
                                // skipped, including empty or DBNull cells, which become empty
                                // strings.
                                if (double.TryParse(rdr[SetCustomReplaceField].ToString(), out oldV)
                                    && double.TryParse(rdr[SetCustomReplaceWithField].ToString(), out newV))
                                {
                                    for (i = 0; i < values.Length; i++)
                                    {
                                        // Rows are applied in turn, so a later row can match a
                                        // value an earlier row produced. For example, rows 1→2
                                        // then 2→3 turn 1 into 3.
                                        if (returnValues[i] == oldV)
                                        {
                                            returnValues[i] = newV;
                                            valuesChanged++;
                                        }
                                    }
                                }
                            }
                            rdr.Close();
                        }
                    }
                }
                catch (Exception e) { Util.AlertUser(e.Message); }
            }


            // Every individual replacement increments the counter, so a copy is returned only if
            // something changed.
            if (valuesChanged > 0)
                return returnValues;
            else
                return values;
        }
    }
}
