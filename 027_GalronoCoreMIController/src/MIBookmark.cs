/*
 * Wraps a row id so that equality and hash code depend on the id alone. Two bookmarks created
 * separately for the same row therefore match under Equals, == and hash-based collections. Only
 * code in the same assembly can create one or read its id.
 */
using System;

namespace Galrono.Core.MIController
{
    public class MIBookmark
    {
        private int _rowId;

        internal int RowId
        {
            get { return _rowId; }
        }

        internal MIBookmark(int rowId)
        {
            _rowId = rowId;
        }

        public override int GetHashCode()
        {
            return _rowId;
        }

        public override bool Equals(object obj)
        {
            // The exact type check means an instance of a derived type falls through to object's
            // reference equality.
            if (obj != null && typeof(MIBookmark) == obj.GetType())
            {
                return _rowId == (obj as MIBookmark).RowId;
            }
            return base.Equals(obj);
        }

        public static bool operator ==(MIBookmark booMark1, MIBookmark booMark2)
        {
            // Two nulls compare equal and a single null compares unequal, without touching a
            // null's fields.
            if (ReferenceEquals(booMark1, null) || ReferenceEquals(booMark2, null))
            {
                return ReferenceEquals(booMark1, booMark2);
            }
            return booMark1._rowId == booMark2._rowId;
        }

        public static bool operator !=(MIBookmark booMark1, MIBookmark booMark2)
        {
            return !(booMark1 == booMark2);
        }
    }
}
