namespace Galrono.IO {

	using System.Collections.Generic;
	using System.Data;
	using System.Data.Common;

	/// <summary>
	/// A named database reached through an ADO.NET provider factory, e.g.
	/// new DataStore(MapInfoProvider.Instance).Connect("DRILLHOLE"). The first store created
	/// becomes DefaultStore unless that is set explicitly.
	/// </summary>
	public class DataStore {

		private static DataStore _defaultStore;
		private DbProviderFactory _factory;
		private DbConnection _connection;

		public DataStore(DbProviderFactory factory) {
			_factory = factory;
			if (_defaultStore == null)
				_defaultStore = this;
		}

		/// <summary>
		/// Takes the provider by its invariant name, as registered with DbProviderFactories.
		/// </summary>
		public DataStore(string providerInvariantName)
			: this(DbProviderFactories.GetFactory(providerInvariantName)) {
		}

		public static DataStore DefaultStore {
			get { return _defaultStore; }
			set { _defaultStore = value; }
		}

		public DbConnection Connection {
			get { return _connection; }
		}

		/// <summary>
		/// Creates the provider's connection for the connection string and opens it.
		/// </summary>
		public bool Connect(string connectionString) {
			_connection = _factory.CreateConnection();
			_connection.ConnectionString = connectionString;
			_connection.Open();
			return _connection.State == ConnectionState.Open;
		}

		/// <summary>
		/// The column names of a table, in table order.
		/// </summary>
		public IEnumerable<string> TableColumns(string table) {
			List<string> columns = new List<string>();
			using (DbCommand command = _connection.CreateCommand()) {
				command.CommandText = Queries.Format("SELECT * FROM {T0}", table);
				using (IDataReader reader = command.ExecuteReader()) {
					for (int index = 0; index < reader.FieldCount; index++)
						columns.Add(reader.GetName(index));
				}
			}
			return columns;
		}
	}
}
