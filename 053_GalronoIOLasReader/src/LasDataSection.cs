using System;
using System.Linq;
using System.Text;
using System.Data;
using Galrono.IO.LasReader.Properties;

namespace Galrono.IO.LasReader
{
    /// <summary>
    /// Holds the curve names and the data rows of the ~A section; every column is typed as string,
    /// so values are kept exactly as written in the file.
    /// </summary>
    public class LasDataSection
    {
        private string[] _fieldNames;
        private DataTable _asciiData;

        public string[] FieldNames
        {
            get { return _fieldNames; }
        }

        public DataTable AsciiData
        {
            get { return _asciiData; }
        }

        /// <summary>
        /// Builds a fresh table on every call, so rows from an earlier read are dropped. Curve
        /// names must be unique under DataTable's column-name comparison, which ignores case by
        /// default, so "GR" and "gr" count as duplicates.
        /// </summary>
        internal void SetFieldNames(string[] fieldNames)
        {
            _asciiData = new DataTable("Ascii");
            for (int i = 0; i < fieldNames.Length; i++)
            {
                if (!_asciiData.Columns.Contains(fieldNames[i]))
                {
                    _asciiData.Columns.Add(fieldNames[i], typeof(string));
                }
                else
                {
                    throw new LasReaderException(
                        string.Format(Resources.DUP_FIELD_NAME, fieldNames[i]));
                }
            }
            _fieldNames = fieldNames;
        }

        /// <summary>
        /// Expects index to point at the ~A line and leaves it at lasLines.Length, so the caller's
        /// loop ends here; the data section must come last. SetFieldNames must be called first.
        /// </summary>
        internal DataTable GetRecords(string[] lasLines, ref int index, bool wrap, char[] delimiter)
        {
            int loop = 0;
            string[] wrapline = null;

            /* record to be read */
            string[] currentRecord = null;

            /* number of fields as defined by curve section*/
            int fieldCount = _fieldNames.Length;

            /* increment to point to first record */
            ++index;

            /* loop until end of ascii data */
            while (index < lasLines.Length)
            {
                /* seperate mode */
                if (!wrap)
                {
                    /* split line into string array containing values */
                    currentRecord = lasLines[index].Split(delimiter, StringSplitOptions.RemoveEmptyEntries);

                    /* validate if the number of field values matches field count */
                    if (currentRecord.Length != fieldCount)
                    {
                        throw new LasReaderException(string.Format(Resources.INVALID_FIELDVALUECOUNT, fieldCount));
                    }
                }
                else
                {
                    /* wrap mode */
                    /* a record can span multiple lines, so first allocate fieldCount number of strings */
                    currentRecord = new string[fieldCount];

                    /* start loop at 1 and index at current index (example length -1 in a 3 field record )
                     * as first field is already determined above */
                    currentRecord[0] = lasLines[index];
                    // In wrap mode the first line holds only the first field, and each further
                    // line fills the next slots. For example, with 5 fields, a 1-value line
                    // followed by lines of 2 and 2 values fills the record exactly.
                    for (loop = 1; loop < fieldCount; )
                    {
                        // If the file ends partway through a wrapped record, this indexing runs
                        // past the array and throws IndexOutOfRangeException instead of
                        // LasReaderException.
                        wrapline = lasLines[++index].Split(delimiter, StringSplitOptions.RemoveEmptyEntries);

                        /* copy array */
                        try
                        {
                            // A line with more values than the remaining slots makes Array.Copy
                            // throw, and that error is reported as a column-count mismatch.
                            Array.Copy(wrapline, 0, currentRecord, loop, wrapline.Length);
                        }
                        catch (Exception)
                        {
                            throw new LasReaderException(
                                string.Format(Resources.INVALID_FIELDVALUECOUNT, fieldCount));
                        }

                        loop += wrapline.Length;
                    }
                }

                /* add the record if atleast 1 field is not null */
                if (currentRecord != null && currentRecord.Length > 0)
                {
                    // LoadDataRow with no primary key always appends a row; a record with fewer
                    // values than columns leaves the remaining cells null.
                    _asciiData.LoadDataRow(currentRecord, false);
                }

                /* increment to point next record */
                ++index;
            }

            return _asciiData;
        }
    }
}
