/*
 * Holds column-update settings as public mutable fields with no logic; unset strings default to
 * null, ints to zero and flags to false.
 */
using System;
using System.Windows.Forms;

namespace UniqueIdentifier
{
    class UpdateColumnsOptions
    {
        public String   sourceTable;
        public String   columnName;
        public bool     addNewColumn;
        public bool     numericColumn;
        public String   prefixUID;
        public String   suffixUID;
        /// <summary>
        /// These int fields have no range checks here.
        /// </summary>
        public int      startNumberUID;
        public int      increment;
        public int      positionIndex;
        public bool     browseTable;
        public String   newFileName;
    }
}
