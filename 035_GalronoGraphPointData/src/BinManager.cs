using System;
using System.IO;
using System.Drawing;
using System.Xml;
using System.Xml.Serialization;
using System.Collections;
using System.Collections.Generic;

namespace Galrono.Graph.PointData
{
	/// <summary>
	/// Singleton class manages an array of BinDataCollections and
	/// provides methods for retrieving and saving the data bins
	/// </summary>
	public class BinManager : IEnumerable<BinDataCollection>
{
		#region fields 
		/// <summary>
		/// contains a reference to the static singleton instance of the class
		/// </summary>
		static BinManager _instance = null;
		string _lastError;
		static Color _defaultColor = Color.Blue;
		static float _defaultSize = 2.0f;
		static int _defaultTextureIndex = -1;
		static string _defaultDescription = "Default";
		#endregion

		#region Properties 
		/// <summary>
		/// get reference to BinManager singleton
		/// </summary>
		public static BinManager Instance
		{
			get 
			{
				// The single instance is created on first access.
				if (_instance == null)
				{
					_instance = new BinManager();
				}
				return _instance;
			}
		}
		/// <summary>
		/// check this public property after calling SaveTo() or 
		/// LoadFrom() for the last error if any
		/// </summary>
		public string LastError
		{
			get
			{
				return _lastError;
			}
		}
		/// <summary>
		/// return the cumulative number of ALL stored BinDataCollections
		/// </summary>
		public int Count
		{
			get
			{
				return _binsArray.Count;
			}
		}
		public static Color DefaultColor
		{
			get
			{
				return _defaultColor;
			}
			set
			{
				if (_defaultColor != value)
				{
					foreach(BinDataCollection dataC in Instance)
					{
						// Only collections that already hold bins are updated, so this setter
						// never creates bins in empty collections.
						if (dataC.Count > 0)
						{
							// GetBin(int) looks up the default bin using the current defaults, so
							// _defaultColor must be updated only after this loop. Setting it first
							// would create a new bin instead of changing the existing one.
							BinData referencedBin = GetBin(dataC.ID);
							referencedBin.Color = value;
						}
					}
				  _defaultColor = value;
				}
			}
		}
		public static float DefaultSize
		{
			get
			{
				return _defaultSize;
			}
			set
			{
				if (_defaultSize != value)
				{
					foreach(BinDataCollection dataC in Instance)
					{
						if (dataC.Count > 0)
						{
							BinData referencedBin = GetBin(dataC.ID);
							referencedBin.Size = value;
						}
					}
					_defaultSize = value;
				}
			}
		}
		public static int DefaultTextureIndex
		{
			get
			{
				return _defaultTextureIndex;
			}
			set
			{
				if (_defaultTextureIndex != value)
				{
					foreach(BinDataCollection dataC in Instance)
					{
						if (dataC.Count > 0)
						{
							BinData referencedBin = GetBin(dataC.ID);
							referencedBin.TextureIndex = value;
						}
					}
					_defaultTextureIndex = value;
				}
			}
		}
		public static string DefaultDescription
		{
			get
			{
				return _defaultDescription;
			}
			set
			{
				if (_defaultDescription != value)
				{
					foreach(BinDataCollection dataC in Instance)
					{
						if (dataC.Count > 0)
						{
							// GetBin(int) also sets the three descriptions to the old default
							// before they are overwritten here.
							BinData referencedBin = GetBin(dataC.ID);
							referencedBin.DescriptionColor = value;
							referencedBin.DescriptionSize = value;
							referencedBin.DescriptionTexture = value;
						}
					}
					_defaultDescription = value;
				}
			}
		}
		#endregion

		#region Private Constructor
		Dictionary<int, BinDataCollection> _binsArray = new Dictionary<int,BinDataCollection>();

		private BinManager()
		{
		}

		#endregion
		#region BinDataCollection
		/// <summary>
		/// retrieve the BinDataCollection for the given Point Source
		/// </summary>
		/// <param name="ID">HashCode of the Point Source data table</param>
		public BinDataCollection GetCollection(int ID)
		{
			BinDataCollection result = null;
			if (_binsArray.TryGetValue(ID, out result))
				return result;
			return null;
		}
		/// <summary>
		/// See overloads for complete documentation
		/// </summary>
		public static BinData GetBin(Color color, float size, int textureIndex,
			int tableID,
			BinData oldBin)
		{
			// A negative tableID yields a new, unshared BinData that no collection records.
			if (tableID < 0)
			{
				return new BinData(color, size, textureIndex);
			}
			BinDataCollection collection = Instance.GetCollection(tableID);
			if (collection == null)
			{
				collection = Instance.AddBinCollection(tableID);
			}
			return collection.GetBin(color, size, textureIndex, oldBin);
		}
		/// <summary>
		/// add a new BinDataCollection for the specified data source
		/// </summary>
		public BinDataCollection AddBinCollection(int tableKey)
		{
			// Adding an existing key keeps the current collection and returns it.
			if (!_binsArray.ContainsKey(tableKey))
			{
				_binsArray.Add(tableKey, new BinDataCollection(tableKey));
			}
			return GetCollection(tableKey);
		}
		/// <summary>
		/// remove a BinDataCollection
		/// </summary>
		public bool RemoveBinCollection(int tableKey)
		{
			BinDataCollection collection = GetCollection( tableKey);
			bool result = false;
			if (collection != null)
			{
				// The collection is cleared before it is dropped from the registry. Returns false
				// when no collection has that key.
				collection.Clear();
				_binsArray.Remove( tableKey);
				result = true;
			}
			return result;
		}
		#endregion
		#region GetBin
		/// <summary>
		/// retrieve a BinData from this class or create a new one
		/// when necessary, using the default size and texture index. 
		/// </summary>
		/// <param name="color">the color for the points in this bin</param>
		/// <param name="tableID">The specified table to which this bin will belong</param>
		public static BinData GetBin(Color color, int tableID)
		{
			return GetBin(color, _defaultSize, _defaultTextureIndex, tableID, null);
		}
		/// <summary>
		/// retrieve a BinData from this class or create a new one
		/// when necessary
		/// </summary>
		/// <param name="table">The table to which the bin belongs</param>
		public static BinData GetBin(ITableStore table)
		{
			// The table's hash code serves as its ID, so two tables with equal hash codes share
			// one collection.
			return GetBin(table.GetHashCode());
		}
		/// <summary>
		/// retrieve a BinData from this class or create a new one
		/// when necessary using a reference to the default 'BinDataCollection'
		/// </summary>
		/// <param name="tableID">The table to which this class belongs</param>
		public static BinData GetBin(int tableID)
		{
			BinData newBin =  GetBin(_defaultColor, _defaultSize, _defaultTextureIndex, tableID, null);
			newBin.DescriptionColor = _defaultDescription;
			newBin.DescriptionSize = _defaultDescription;
			newBin.DescriptionTexture = _defaultDescription;
			return newBin;
		}
		public static BinData GetBin(int binKey, int tableID)
		{
			return Instance.GetCollection(tableID)[binKey];
		}
		#endregion
		#region Serialization
		/// <summary>
		/// Save BinData created for other sources to a file
		/// </summary>
		/// <param name="filename">The file where the data will be saved</param>
		public bool SaveTo(string filename)
		{
			bool result = true;
			try
			{
				XmlWriterSettings settings = new XmlWriterSettings();
				settings.Indent = true;
				settings.NewLineOnAttributes = true;
				using (XmlWriter writer = XmlWriter.Create(filename, settings))
				{
					XmlSerializer serializerBin = new XmlSerializer(typeof(BinData));
					XmlSerializer serializerInt = new XmlSerializer(typeof(int));
					XmlSerializer serializerString = new XmlSerializer(typeof(string));
					XmlSerializer serializerIntArray = new XmlSerializer(typeof(int[]));

					// The element order written here is the exact order LoadFrom reads back:
					// version, source count, then per source its bin count, then per bin the
					// BinData and its point count. The key array follows only when that count is
					// above zero.
					writer.WriteStartElement("Theme");
					serializerString.Serialize(writer, "1.1");
					serializerInt.Serialize(writer, _binsArray.Count);
					// Sources are written in dictionary enumeration order, and LoadFrom maps them
					// back by position onto pointsToColor.
					foreach(BinDataCollection dataCollection in _binsArray.Values)
					{
						serializerInt.Serialize(writer, dataCollection.Count);
						foreach(BinData bin in dataCollection.Items)
						{
							serializerBin.Serialize(writer, bin); // write the BinData
							serializerInt.Serialize(writer, bin.PointCount); // write the number of indexes for the BinData
							if (bin.PointCount > 0) // write the indexes as an integer array
							{
								int i = 0;
								int[] indexes = new int[bin.PointCount];
								foreach(IPointData point in bin.Points)
								{
									indexes[i++] = point.Key;
								}
								serializerIntArray.Serialize(writer, indexes);
							}
						}
					}
					writer.WriteEndElement();
					writer.Close();
				}
			}
			catch (Exception ex)
			{
				// Failures are reported through LastError and a false result instead of an
				// exception.
				_lastError = ex.Message;
				result = false;
			}
			return result;
		}
		/// <summary>
		/// load .Bin XML file into the BinData array 
		/// automatically colors relevant points on the given Points
		/// data. 
		/// </summary>
		public bool LoadFrom(string filename, Points[] pointsToColor, int[] pointsToColorIDs, out int errorAssignments)
		{
			bool result = true;
			errorAssignments = 0;
			try
			{
				using (TextReader reader = new StreamReader(filename))
				{
					XmlReader xReader = XmlReader.Create(reader);
					
					XmlSerializer serializerBin = new XmlSerializer(typeof(BinData));
					XmlSerializer serializerInt = new XmlSerializer(typeof(int));
					XmlSerializer serializerString = new XmlSerializer(typeof(string));
					XmlSerializer serializerIntArray = new XmlSerializer(typeof(int[]));
					
					string themeVersionString;
					int dataSourcesCount, binsCount, indexesCount;
					Points loadSource = null;
					int currentPointToColor = 0;
					
					xReader.ReadStartElement();
					themeVersionString = (string)serializerString.Deserialize(xReader);
					// A version "1.0" theme has no data-source count after the version string, so
					// it is read as exactly one source; later versions store the count next.
					if (themeVersionString == "1.0")
					{
						dataSourcesCount = 1;
					}
					else
					{
						dataSourcesCount = (int)serializerInt.Deserialize(xReader);
					}
					int pointsToColorID = 0 ;
					for (int dataSource = 0; dataSource < dataSourcesCount; dataSource++)
					{
						binsCount = (int)serializerInt.Deserialize(xReader);
						// Source IDs are matched by position; once the sources outnumber the given
						// point sets, the last ID is reused for every remaining source.
						if (dataSource < pointsToColor.Length)
						{
							pointsToColorID = pointsToColorIDs[dataSource];
						}
						else
						{
							pointsToColorID = pointsToColorIDs[pointsToColor.Length -1];
						}
						if (binsCount > 0)
						{
							// When the point sets run out, loadSource keeps the last one, so the
							// bins of any extra sources are applied to those same points.
							if (pointsToColor.Length > dataSource) 
							{
								loadSource = pointsToColor[dataSource];
							}
							else
							{
								loadSource = pointsToColor[pointsToColor.Length -1];
							}
							// Only a null entry in pointsToColor stops the loop, leaving the
							// remaining sources unread.
							if (loadSource == null)
							{
								break;
							}
							currentPointToColor++;
							for (int bin = 0; bin < binsCount; bin++)
							{
								BinData newBin = (BinData)serializerBin.Deserialize(xReader);
								indexesCount = (int)serializerInt.Deserialize(xReader);
								// Bins with no stored indexes are read to advance the stream but
								// are neither registered nor applied to any point.
								if (indexesCount > 0)
								{
									int[] indexes = (int[])serializerIntArray.Deserialize(xReader);
									// automatically associate the indexes in the Theme
									// file with loadSource points if the bin has more than 0
									// indexes in the Theme file
									newBin = GetBin( newBin.Color, newBin.Size, newBin.TextureIndex, pointsToColorID, newBin);
									foreach (int key in indexes)
									{
										// A key that fails to resolve or assign only adds to
										// errorAssignments; the load continues with the next key.
										try
										{
											loadSource.GetKey(key).Bin = newBin;
										}
										catch
										{
											errorAssignments = errorAssignments + 1;
										}
									}
								}
							} // for each BinData
						} // if there are any bins
					} // for each dataSource
					xReader.ReadEndElement();
					reader.Close();
				}
			}
			catch (Exception ex)
			{
				_lastError = ex.Message;
				result = false;
			}
			return result;
		}
		#endregion

		#region IEnumerable Implementation

		IEnumerator IEnumerable.GetEnumerator()
		{
			return _binsArray.Values.GetEnumerator();
		}

		IEnumerator<BinDataCollection> IEnumerable<BinDataCollection>.GetEnumerator()
		{
			return _binsArray.Values.GetEnumerator();
		}

		#endregion
	}
}
