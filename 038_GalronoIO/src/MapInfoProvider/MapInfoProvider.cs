/*
 * Factory that hands out the MapInfo command, connection and data adapter through the generic
 * `DbProviderFactory` interface. A command builder is not available, and connection strings use
 * the generic builder. A single shared `Instance` is provided.
 */
namespace Galrono.IO.MapInfoProvider {
	using System;
	using System.Data.Common;

	public class MapInfoProvider : DbProviderFactory {
		
		/// <summary>
		/// `DbProviderFactories` locates a registered factory through a public static field named
		/// `Instance`. This field is not readonly, so code can replace it.
		/// </summary>
		public static MapInfoProvider Instance = new MapInfoProvider();
		
		#region "Overriden methods"
		
		public override bool CanCreateDataSourceEnumerator {
			get { return false; }
		}
		
		public override DbCommand CreateCommand() {
			return new MapInfoCommand();
		}

		public override DbCommandBuilder CreateCommandBuilder() {
			// Any attempt to create a command builder through this factory throws.
			throw new Exception("The method or operation is not implemented."); 
			}

		public override DbConnection CreateConnection() {
			return new MapInfoConnection();
		}

		public override DbConnectionStringBuilder CreateConnectionStringBuilder() {
			return new DbConnectionStringBuilder();
		}

		public override DbDataAdapter CreateDataAdapter() {
			return new MapInfoDataAdapter();
		}
		#endregion

	}
}
