/*
 * Row-update event arguments whose `Command` property returns the `MapInfoCommand` held by the
 * base class, so handlers need no cast of their own.
 */
namespace Galrono.IO.MapInfoProvider {

	using System.Data;
	using System.Data.Common;

	public class MapInfoRowUpdatingEventArgs : RowUpdatingEventArgs {
		public MapInfoRowUpdatingEventArgs(DataRow row, IDbCommand command, StatementType statementType,
												DataTableMapping tableMapping) : base(row, command, statementType, tableMapping) { }

		public new MapInfoCommand Command {
			// The cast throws if the base command is some other `IDbCommand` type. The setter
			// accepts only a `MapInfoCommand`.
			get { return (MapInfoCommand)base.Command; }
			set { base.Command = value; }
		}
	}

	public class MapInfoRowUpdatedEventArgs : RowUpdatedEventArgs {
		public MapInfoRowUpdatedEventArgs(DataRow row, IDbCommand command, StatementType statementType,
											  DataTableMapping tableMapping) : base(row, command, statementType, tableMapping) { }

		/// <summary>
		/// Read-only, unlike the updating arguments, so handlers cannot replace the command after
		/// the row was processed.
		/// </summary>
		public new MapInfoCommand Command {
			get { return (MapInfoCommand)base.Command; }
		}
	}
}
