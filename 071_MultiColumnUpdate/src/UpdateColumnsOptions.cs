/*
 * Carries source and destination table, key and field names for a column update, plus an undo
 * flag.
 */
using System.Windows.Forms;
using Galrono.Windows.Forms;

namespace MultiColumnUpdate
{
	class UpdateColumnsOptions
	{
		public string sourceTable;
		public string destTable;
		public string sourceKey;
		public string destKey;

		public string[] sourceFields;
		public string[] destFields;

		public bool allowUndo;
	}
}
