using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Text;

namespace Galrono.IO.Csv
{
    /// <summary>
    /// A forward-only reader of delimited text as an IDataReader: every field is a string. The
    /// field count comes from the header line (hasHeaders) or from the first record, which is
    /// still returned by the first Read. Lines starting with the comment character are skipped.
    /// Inside quotes the delimiter and line breaks are kept; the escape character (or a doubled
    /// quote when escape is the quote) gives a literal quote. '\0' turns a character off.
    /// </summary>
    public class CsvReader : IDataReader
    {
        /// <summary>
        /// Close sets this to null, and ReadRecord then reports the end of the text.
        /// </summary>
        private TextReader _reader;
        private readonly bool _hasHeaders;
        private readonly char _delimiter, _quote, _escape, _comment;
        private readonly bool _trimSpaces;
        private string[] _headers;
        private string[] _current;
        /// <summary>
        /// Without headers, the first record is read to count the fields and held here so that the
        /// first Read still returns it.
        /// </summary>
        private string[] _pending;
        private bool _initialized;

        public CsvReader(TextReader reader, bool hasHeaders)
            : this(reader, hasHeaders, ',', '"', '"', '#', true)
        {
        }

        public CsvReader(TextReader reader, bool hasHeaders, char delimiter, char quote, char escape, char comment, bool trimSpaces)
        {
            _reader = reader;
            _hasHeaders = hasHeaders;
            _delimiter = delimiter;
            _quote = quote;
            _escape = escape;
            _comment = comment;
            _trimSpaces = trimSpaces;
        }

        /// <summary>
        /// This runs once, on the first call that needs headers. Empty text gives zero fields.
        /// </summary>
        private void EnsureInitialized()
        {
            if (_initialized) return;
            _initialized = true;
            string[] first = ReadRecord();
            if (first == null)
            {
                _headers = new string[0];
            }
            else if (_hasHeaders)
            {
                _headers = first;
            }
            else
            {
                _headers = new string[first.Length];
                for (int i = 0; i < first.Length; i++) _headers[i] = "Column" + i;
                _pending = first;
            }
        }

        /// <summary>The next record's fields, or null at the end of the text.</summary>
        private string[] ReadRecord()
        {
            // Blank lines and comment lines never count as records. A comment is recognised only
            // at column 0, so a line with leading spaces before the comment character is read as
            // data.
            string line;
            do
            {
                if (_reader == null || (line = _reader.ReadLine()) == null) return null;
            }
            while (line.Length == 0 || (_comment != '\0' && line[0] == _comment));

            List<string> fields = new List<string>();
            StringBuilder field = new StringBuilder();
            bool quoted = false, wasQuoted = false;
            int i = 0;
            while (true)
            {
                if (i >= line.Length)
                {
                    // An open quote at the end of a line continues onto the next line, joined with
                    // '\n' whatever the original line break was. If the text ends while a quote is
                    // still open, the field ends as read.
                    if (quoted)
                    {
                        string next = _reader.ReadLine();
                        if (next != null)
                        {
                            field.Append('\n');
                            line = next;
                            i = 0;
                            continue;
                        }
                    }
                    // The last field is always added, so "a," gives two fields, the second one
                    // empty.
                    fields.Add(Finish(field, wasQuoted));
                    return fields.ToArray();
                }
                char c = line[i];
                if (quoted)
                {
                    // When the escape character is the quote itself, "" becomes ". A single quote
                    // closes the quoted part, and any text after it is still appended: "ab"c gives
                    // abc.
                    if (c == _escape && _escape != '\0' && i + 1 < line.Length && line[i + 1] == _quote)
                    {
                        field.Append(_quote);
                        i += 2;
                        continue;
                    }
                    if (c == _quote) quoted = false;
                    else field.Append(c);
                }
                else if (c == _quote && _quote != '\0' && field.ToString().Trim().Length == 0)
                {
                    field.Length = 0;
                    quoted = wasQuoted = true;
                }
                else if (c == _delimiter)
                {
                    fields.Add(Finish(field, wasQuoted));
                    field.Length = 0;
                    wasQuoted = false;
                }
                else
                {
                    field.Append(c);
                }
                i++;
            }
        }

        private string Finish(StringBuilder field, bool wasQuoted)
        {
            string s = field.ToString();
            // Quoted fields are never trimmed, so spaces inside the quotes survive.
            return _trimSpaces && !wasQuoted ? s.Trim() : s;
        }

        public string[] GetFieldHeaders()
        {
            EnsureInitialized();
            // A copy is returned so that callers cannot rename the reader's columns.
            return (string[])_headers.Clone();
        }

        public int FieldCount
        {
            get { EnsureInitialized(); return _headers.Length; }
        }

        public bool Read()
        {
            EnsureInitialized();
            if (_pending != null)
            {
                _current = _pending;
                _pending = null;
            }
            else
            {
                _current = ReadRecord();
            }
            // A record's length is never checked against FieldCount. Records may be shorter or
            // longer.
            return _current != null;
        }

        /// <summary>The field as a string; a short record gives IndexOutOfRangeException.</summary>
        public object GetValue(int i)
        {
            if (_current == null) throw new InvalidOperationException("No current record.");
            // Fields beyond the header count cannot be reached, even when the record has them.
            if (i < 0 || i >= FieldCount || i >= _current.Length) throw new IndexOutOfRangeException();
            return _current[i];
        }

        public int GetValues(object[] values)
        {
            // A short record throws partway through, leaving the earlier slots filled.
            int n = Math.Min(values.Length, FieldCount);
            for (int i = 0; i < n; i++) values[i] = GetValue(i);
            return n;
        }

        public string GetName(int i) { EnsureInitialized(); return _headers[i]; }
        /// <summary>
        /// The match is case-sensitive and returns -1 when the name is absent. The name indexer
        /// then throws IndexOutOfRangeException. With duplicate headers, the first one wins.
        /// </summary>
        public int GetOrdinal(string name) { EnsureInitialized(); return Array.IndexOf(_headers, name); }
        public Type GetFieldType(int i) { return typeof(string); }
        public string GetDataTypeName(int i) { return "String"; }
        public string GetString(int i) { return (string)GetValue(i); }
        /// <summary>
        /// An empty field is "" and never DBNull.
        /// </summary>
        public bool IsDBNull(int i) { return false; }
        public object this[int i] { get { return GetValue(i); } }
        public object this[string name] { get { return GetValue(GetOrdinal(name)); } }
        /// <summary>
        /// The Convert calls parse with the current culture, so "1,5" and "1.5" depend on the
        /// user's locale.
        /// </summary>
        public bool GetBoolean(int i) { return Convert.ToBoolean(GetValue(i)); }
        public byte GetByte(int i) { return Convert.ToByte(GetValue(i)); }
        public char GetChar(int i) { return Convert.ToChar(GetValue(i)); }
        public DateTime GetDateTime(int i) { return Convert.ToDateTime(GetValue(i)); }
        public decimal GetDecimal(int i) { return Convert.ToDecimal(GetValue(i)); }
        public double GetDouble(int i) { return Convert.ToDouble(GetValue(i)); }
        public float GetFloat(int i) { return Convert.ToSingle(GetValue(i)); }
        public Guid GetGuid(int i) { return new Guid(GetString(i)); }
        public short GetInt16(int i) { return Convert.ToInt16(GetValue(i)); }
        public int GetInt32(int i) { return Convert.ToInt32(GetValue(i)); }
        public long GetInt64(int i) { return Convert.ToInt64(GetValue(i)); }
        public long GetBytes(int i, long fieldOffset, byte[] buffer, int bufferoffset, int length) { throw new NotSupportedException(); }
        public long GetChars(int i, long fieldoffset, char[] buffer, int bufferoffset, int length) { throw new NotSupportedException(); }
        public IDataReader GetData(int i) { throw new NotSupportedException(); }
        public DataTable GetSchemaTable() { return null; }
        public bool NextResult() { return false; }
        public int Depth { get { return 0; } }
        public bool IsClosed { get { return _reader == null; } }
        public int RecordsAffected { get { return -1; } }

        /// <summary>
        /// Calling this again does nothing.
        /// </summary>
        public void Close()
        {
            if (_reader != null)
            {
                _reader.Dispose();
                _reader = null;
            }
        }

        public void Dispose()
        {
            Close();
        }
    }
}
