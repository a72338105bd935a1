/*
 * Exposes `MapInfoCommand` objects to the ADO.NET `DbDataAdapter` machinery and raises row-update
 * events with MapInfo-typed arguments. The typed command properties and the explicit
 * `IDbDataAdapter` ones read and write the same four fields, so a command set through either view
 * is seen by both. During an update the base class calls the `Create*Event` overrides to build the
 * event arguments, then hands them to `OnRowUpdating`/`OnRowUpdated`. Those look up subscribers in
 * the base component's `Events` list under the two static keys that the public events register
 * with.
 */
namespace Galrono.IO.MapInfoProvider {
	using System.Data;
	using System.Data.Common;

	internal delegate void MapInfoRowUpdatedEventHandler(object sender, MapInfoRowUpdatedEventArgs e);
	internal delegate void MapInfoRowUpdatingEventHandler(object sender, MapInfoRowUpdatingEventArgs e);

	internal class MapInfoDataAdapter : DbDataAdapter, IDbDataAdapter, IDataAdapter {

		private MapInfoCommand _selectCommand;
		private MapInfoCommand _insertCommand;
		private MapInfoCommand _updateCommand;
		private MapInfoCommand _deleteCommand;

		/// <summary>
		/// Identity-only keys into the inherited `Events` list; each event's add, remove and raise
		/// code must use the same key object.
		/// </summary>
		private static readonly object EventRowUpdated = new object();
		private static readonly object EventRowUpdating = new object();

		public MapInfoDataAdapter() { }

		public MapInfoCommand SelectCommand {
			get { return _selectCommand; }
			set { _selectCommand = value; }
		}

		IDbCommand IDbDataAdapter.SelectCommand {
			get { return _selectCommand; }
			// The cast throws `InvalidCastException` for any `IDbCommand` that is not a
			// `MapInfoCommand`, but a null value is stored as null.
			set { _selectCommand = (MapInfoCommand)value; }
		}

		public MapInfoCommand InsertCommand {
			get { return _insertCommand; }
			set { _insertCommand = value; }
		}

		IDbCommand IDbDataAdapter.InsertCommand {
			get { return _insertCommand; }
			set { _insertCommand = (MapInfoCommand)value; }
		}

		public MapInfoCommand UpdateCommand {
			get { return _updateCommand; }
			set { _updateCommand = value; }
		}

		IDbCommand IDbDataAdapter.UpdateCommand {
			get { return _updateCommand; }
			set { _updateCommand = (MapInfoCommand)value; }
		}

		public MapInfoCommand DeleteCommand {
			get { return _deleteCommand; }
			set { _deleteCommand = value; }
		}

		IDbCommand IDbDataAdapter.DeleteCommand {
			get { return _deleteCommand; }
			set { _deleteCommand = (MapInfoCommand)value; }
		}

		protected override RowUpdatedEventArgs CreateRowUpdatedEvent(DataRow dataRow, IDbCommand command,
																		 StatementType statementType, DataTableMapping tableMapping) {
			return new MapInfoRowUpdatedEventArgs(dataRow, command, statementType, tableMapping);
		}

		protected override RowUpdatingEventArgs CreateRowUpdatingEvent(DataRow dataRow, IDbCommand command,
																		   StatementType statementType, DataTableMapping tableMapping) {
			return new MapInfoRowUpdatingEventArgs(dataRow, command, statementType, tableMapping);
		}

		protected override void OnRowUpdating(RowUpdatingEventArgs value) {
			MapInfoRowUpdatingEventHandler handler = (MapInfoRowUpdatingEventHandler)Events[EventRowUpdating];
			// The type test only guards against arguments built elsewhere, because the
			// `Create*Event` overrides above always produce the MapInfo subclasses. With no
			// subscriber, nothing is raised.
			if ((null != handler) && (value is MapInfoRowUpdatingEventArgs)) {
				handler(this, (MapInfoRowUpdatingEventArgs)value);
			}
		}

		protected override void OnRowUpdated(RowUpdatedEventArgs value) {
			MapInfoRowUpdatedEventHandler handler = (MapInfoRowUpdatedEventHandler)Events[EventRowUpdated];
			if ((null != handler) && (value is MapInfoRowUpdatedEventArgs)) {
				handler(this, (MapInfoRowUpdatedEventArgs)value);
			}
		}

		/// <summary>
		/// Stored in the component's `Events` list rather than in a delegate field, so removing a
		/// handler that was never added does nothing.
		/// </summary>
		public event MapInfoRowUpdatingEventHandler RowUpdating {
			add { Events.AddHandler(EventRowUpdating, value); }
			remove { Events.RemoveHandler(EventRowUpdating, value); }
		}

		public event MapInfoRowUpdatedEventHandler RowUpdated {
			add { Events.AddHandler(EventRowUpdated, value); }
			remove { Events.RemoveHandler(EventRowUpdated, value); }
		}
	}
}
