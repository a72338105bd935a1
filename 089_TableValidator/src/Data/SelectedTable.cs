/*
 * Holds one table's name, path, projection, image and status flags, all set through the
 * constructor; the selection, enabled, live, read-only, native and image values can still be
 * changed afterwards.
 */
using System;
using System.Drawing;

namespace TableValidator.Data
{
    public class SelectedTable
    {
        public SelectedTable(string tableName, bool isValidated, bool isMappable, string path, string projection, Bitmap image, bool isNative,bool isReadOnly,bool isTableLive)
        {
            TableName = tableName;
            IsValidated = isValidated;
            IsMappable = isMappable;
            Path = path;
            // A null or empty projection is replaced by the NotMappable resource text, whatever
            // isMappable says.
            TableProjection = String.IsNullOrEmpty(projection)
                                ? Properties.Resources.NotMappable
                                : projection;
            // Every new entry starts unselected and, at the end of the constructor, enabled,
            // whatever arguments are passed.
            IsSelected = false;
            Image = image;
            Native = isNative;
            IsReadOnly = isReadOnly;
            IsTableLive = isTableLive;
            IsEnabled = true;
        }

        public bool IsTableLive { get; set; }

        public bool IsReadOnly { get; set; }

        public string TableName { get; private set; }

        public string TableProjection { get; private set; }

        public bool IsValidated { get; private set; }

        public bool IsMappable { get; private set; }

        public string Path { get; private set; }

        public bool IsSelected { get; set; }

        public Bitmap Image { get; set; }

        public bool Native { get; set; }

        public bool IsEnabled { get; set; }

    }
}
