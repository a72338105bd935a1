using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Threading;
using System.IO;
using System.Collections.Generic;
using System.Globalization;

namespace Galrono
{
	/// <summary>
	/// Class for calling Discover3D Dialogs.
	/// </summary>
	public class Disc3D
	{
		#region PInvoke Dialog Calls
		/// <summary>
		/// dialogs.dll:LoadPermEGBFile Call the Discover dialog to Load a custom EGB file
		/// </summary>
		/// <param name="strEGBPath">EGB file path</param>
		/// <param name="bPermSave">Whether to preserve or remove the file after use</param>
		/// <returns>1 on success, 0 if user cancelled the dialog</returns>
		[DllImport("dialogs.dll", CharSet=CharSet.Ansi, CallingConvention=CallingConvention.Cdecl)]
		public static extern int LoadPermEGBFile (string strEGBPath , int bPermSave);

		/// <summary>
		/// dialogs.dll:ExecuteDiscover3D Function to start and launch Discover 3D
		/// </summary>
		[DllImport("dialogs.dll", CharSet=CharSet.Ansi, CallingConvention=CallingConvention.Cdecl)]
		public static extern int ExecuteDiscover3D ();
		#endregion

		#region Constructors
		/// <summary>
		/// Constructor for Discover3D class
		/// </summary>
		/// <param name="mapInfoData">MapInfo connection</param>
		public Disc3D ( MIConnection mapInfoData )
		{
			_mapInfo = mapInfoData;
		}
		#endregion

		#region Fields
		/// <summary>
		/// MIConnection
		/// </summary>
		private MIConnection _mapInfo;
		/// <summary>
		/// The last result code
		/// </summary>
		private Result _nLastResult;
		/// <summary>
		/// Indicates that process is active
		/// </summary>
		private bool _bProcessing;
		/// <summary>
		/// The name field to start with.
		/// </summary>
		private string _strNameField;
		private string _strTopHeightField;
		private string _strBottomHeightField;
		/// <summary>
		/// The grouping field
		/// </summary>
		private string _strGroupField;
		/// <summary>
		/// The input data table
		/// </summary>
		private string _strInputTable;
		/// <summary>
		/// The output file destination.
		/// </summary>
		private string _strOutputTablePath;
		/// <summary>
		/// The last error message
		/// </summary>
		private string _strLastError;
		/// <summary>
		/// The output image format
		/// </summary>
		private string _strOutputImageFormat;
		/// <summary>
		/// The output file creation type.
		/// </summary>
		private FileCreationType _eOutputType;
		#endregion

		#region Properties

		/// <summary>
		/// Indicates that the process is alive.
		/// </summary>
		public bool Processing
		{
			get	{ return _bProcessing; }
		}
		/// <summary>
		/// Retrieves the last result code
		/// </summary>
		public Result ErrorCode
		{
			get { return _nLastResult; }
		}
		/// <summary>
		/// Input data table
		/// </summary>
		public string InputTable
		{
			set { _strInputTable = value; }
			get { return _strInputTable; }
		}
		/// <summary>
		/// The output file destination.
		/// </summary>
		public string OutputTablePath
		{
			set { _strOutputTablePath = value; }
			get { return _strOutputTablePath; }
		}
		/// <summary>
		/// The output file creation type.
		/// </summary>
		public FileCreationType OutputType
		{
			set { _eOutputType = value; }
			get { return _eOutputType; }
		}
		/// <summary>
		/// The output image format type
		/// </summary>
		public string OutputImageFormat
		{
			set { _strOutputImageFormat = value; }
			get { return _strOutputImageFormat; }
		}

		/// <summary>
		/// Grid column to start with for name
		/// </summary>
		public string NameField
		{
			set { _strNameField = value; }
			get { return _strNameField; }
		}
		/// <summary>
		/// Grid column to start with for top height
		/// </summary>
		public string TopHeightField
		{
			set { _strTopHeightField = value; }
			get { return _strTopHeightField; }
		}
		/// <summary>
		/// Grid column to start with for bottom height
		/// </summary>
		public string BottomHeightField
		{
			set { _strBottomHeightField = value; }
			get { return _strBottomHeightField; }
		}
		/// <summary>
		/// Grid column to start with for grouping
		/// </summary>
		public string GroupField
		{
			set { _strGroupField = value; }
			get { return _strGroupField; }
		}
		#endregion Properties

		#region Methods
		/// <summary>
		/// Writes an EGB file with marked up quad stripes using the pre-settings
		/// of this class instance.
		/// </summary>
		/// <param name="status">Progress callback (IProgressCallback) or null</param>
		public void CreateMultiEGB ( object status )
		{
			try
			{
				_mapInfo.WorkerStarted();
				IProgressCallback progressCallback = status as IProgressCallback;

				int nIndex;
				int nRecordCount = _mapInfo.GetTableRowCount(_strInputTable);
				double [] xCoords;
				double [] yCoords;

				string strTempObjectName = "_DiscTempObj";

				// Image file extensions
				string strOtherImgType, strDefaultEGBImg;

				// Previous name
				string prev = "";
				string curr = "";
				List<string> strGroup = new List<string>(); // Object IDs of the current image group
				string strPrevGroup = "";            // Previous image group
				string strPath;						 // Path of new file to write
				string strFolder;					 // Folder/directory containing EGB's.
				string strFilePrefix = "";			 // Common section of new EGB name.
				System.IO.TextWriter wr = null;		 // Stream writer for writing the EGB
				double topHeight = 0.0;				 // Constant Top height (of a specific field)
				double bottomHeight = 0.0;			 // Constant Bottom height (of a specific field)
				bool hasTopHeight	= false;		 // Constant Top height used
				bool hasBottomHeight = false;		 // Constant Bottom height  used
				string h2 = "";						 // Group value of the current record
				bool bHasOpenTag = false;			 // Indicates that an object definition is open.
				bool bGrouped = false;				 // Indicates that the records are read from the grouped query.
				int nDim;							 // Holds the indexer for XY geometry

				string sys = null;                   // Projection of new file to write
				// strFolder is filled here but then overwritten in both output modes below.
				sys = _mapInfo.GetTableCoordSys(_strInputTable, out strFolder);
				
				try
				{
					// If the field setting parses as a number it is used as a constant height for
					// every record; otherwise it is read from that column for each record.
					hasTopHeight = double.TryParse(_strTopHeightField, NumberStyles.Float, CultureInfo.InvariantCulture, out topHeight);
				}
				catch
				{
					hasTopHeight = false;
				}

				try
				{
					hasBottomHeight = double.TryParse(_strBottomHeightField, NumberStyles.Float, CultureInfo.InvariantCulture, out bottomHeight);
				}
				catch
				{
					hasBottomHeight = false;
				}

				// JPEG is shortened to JPG both for the image file extension and for the
				// ImageFormat value.
				strOtherImgType = _strOutputImageFormat;
				strDefaultEGBImg = _strOutputImageFormat;
				if(strOtherImgType=="JPEG") strOtherImgType = "JPG";
				if(strDefaultEGBImg=="JPEG") strDefaultEGBImg = "JPG";

				// No group query in multi file scenario
				string readtab;
				// Grouping needs the records sorted by the group field so each group is
				// contiguous; it is only done for a single output file, so group blocks never span
				// several files.
				if ( _strGroupField != null && _strGroupField.Length > 0 && _eOutputType == FileCreationType.SingleFile )
				{
					readtab = "_GroupedQuery";
					if ( !_mapInfo.CreateTableQuery(String.Format("SELECT * FROM {0} ORDER BY {1}",_strInputTable,_strGroupField), readtab) )
					{
						_nLastResult = Result.ErrorCreatingField;
						_bProcessing = false;
						return;
					}
					bGrouped = true;
				}
				else
				{
					readtab = _strInputTable;
					bGrouped = false;
				}

				try
				{
					_bProcessing = true;
					if ( _eOutputType == FileCreationType.SingleFile )
					{
						strPath = _strOutputTablePath; // Default to the output path
						strFolder = "";
						wr = MIConnection.CreateText(strPath);						
					}
					else
					{
						strFolder = Path.GetDirectoryName(_strOutputTablePath);
						strFilePrefix = Path.GetFileNameWithoutExtension(_strOutputTablePath);
					}

					if ( progressCallback != null )
					{
						progressCallback.Begin(0,nRecordCount);
						progressCallback.SetText(String.Format("Creating sections from {0}\nTo {1}",_strInputTable,_strOutputTablePath));
					}

					for (nIndex = 0; nIndex < nRecordCount; nIndex++)
					{
						if ( progressCallback != null )
						{
							if ( progressCallback.IsAborting )
							{
								_nLastResult = Result.AbortedByUser;
								_bProcessing = false;
								return;
							}

							progressCallback.StepTo(nIndex);
						}

						_mapInfo.SetTableCurrentRec(readtab,nIndex);

						curr = _mapInfo.GetTableFieldValue(readtab,_strNameField);

						_mapInfo.LoadObject(strTempObjectName,readtab);

						// Group managment
						if ( bGrouped )
						{
							h2 = _mapInfo.GetTableFieldValue(readtab,_strGroupField);
							// A group block is written only when the group value changes, so it
							// lists the IDs collected since the previous change; the last group is
							// written after the loop.
							if ( nIndex < 1 || strPrevGroup == h2 )
							{
								strGroup.Add(_strOutputImageFormat == "*" ? Path.GetFileNameWithoutExtension(curr) : curr);
							}
							else
							{
								WriteDisplayGroup(wr,strPrevGroup,sys,strGroup.ToArray());
								strGroup.Clear();
								strGroup.Add(_strOutputImageFormat == "*" ? Path.GetFileNameWithoutExtension(curr) : curr);
							}
						}

						// With format "*" the image type comes from each record's name extension,
						// and the name without its extension becomes the object and image ID.
						if ( _strOutputImageFormat == "*" )
						{
							strOtherImgType = Path.GetExtension(curr).ToUpper().Replace( ".", "");
							strDefaultEGBImg = strOtherImgType;
							if(strOtherImgType=="JPEG") strOtherImgType = "JPG";
							if(strDefaultEGBImg=="JPEG") strDefaultEGBImg = "JPG";
							// The name without its extension is used as the ID
							curr = Path.GetFileNameWithoutExtension(curr);
						}
						//
						// Point objects: records with the same name form one quad strip
						if ( _mapInfo.GetObjectType(strTempObjectName) == ObjectType.Point )
						{
							if ( _mapInfo.GetObjectPoints(strTempObjectName, out xCoords, out yCoords) > 0 )
							{
								// Consecutive point records with the same name add vertices to one
								// open quad strip; a new name closes the open definition and
								// starts another, so records must be ordered by name to form one
								// strip per name.
								if ( curr != prev )
								{
									if ( bHasOpenTag )
									{
										WriteObjectDefinitionEnd(wr,prev,sys,bGrouped);
										bHasOpenTag = false;
										// If multi-file mode, then writer needs to be reset.
										if ( _eOutputType == FileCreationType.MultipleFile )
										{
											// In multi-file mode each point strip gets its own
											// file, so the writer is closed before the next is
											// created.
											wr.Close();
										}
									}
									// New file
									if ( _eOutputType == FileCreationType.MultipleFile )
									{
										if ( wr != null )
											wr.Close();
										strPath = String.Format(@"{0}\{1}_{2}.egb",strFolder,strFilePrefix,curr);
										wr = MIConnection.CreateText(strPath);										
									}
									wr.WriteLine("ImageDefinition Begin");
									wr.WriteLine("   ID = \"{0}\"",curr);
									wr.WriteLine("   Image = \"{0}.{1}\"",curr,strOtherImgType);
									wr.WriteLine("   Line = \"{0}\"",curr);
									wr.WriteLine("   ImageFormat = \"{0}\"",strDefaultEGBImg);
									wr.WriteLine("   ImageSizeCap = Source,16384,16384");
									wr.WriteLine("   TransparentColour = {0}", "DEFINED,WHITE" );
									wr.WriteLine("   ImageStretch = {0}", "HALFTONE,NONE" );
									wr.WriteLine("ImageDefinition End");
									wr.WriteLine("");
									wr.WriteLine("ObjectDefinition Begin");
									wr.WriteLine("   ID = \"{0}\"",curr);
									wr.WriteLine("   ImageID = \"{0}\"",curr);
									wr.WriteLine("   Geometry = {0}", "QUAD_STRIP_H" );
									wr.WriteLine("   Registration Begin");
									bHasOpenTag = true;
								}

								// Heights are re-read per record only when no constant was parsed;
								// a missing, unparsable or NaN value becomes 0.0.
								if ( !hasTopHeight )
								{
									try
									{
										topHeight = Statistics.ToDouble(_mapInfo.GetTableFieldValue(readtab,_strTopHeightField));
										if ( double.IsNaN(topHeight) )
											topHeight = 0.0;
									}
									catch
									{
										topHeight = 0.0;
									}
								}

								if ( !hasBottomHeight )
								{
									try
									{
										bottomHeight = Statistics.ToDouble(_mapInfo.GetTableFieldValue(readtab,_strBottomHeightField));
										if ( double.IsNaN(bottomHeight) )
											bottomHeight = 0.0;
									}
									catch
									{
										bottomHeight = 0.0;
									}
								}

								// Every vertex is written twice, first at the top height and then
								// at the bottom height, always with US culture formatting so
								// decimals use a point.
								for (nDim = 0; nDim < xCoords.Length; nDim++)
								{
									wr.WriteLine(String.Format(MIConnection.US_CULTURE,"\t\tTopVertex = {0}, {1}, {2}",xCoords[nDim],yCoords[nDim],topHeight));
								}
								for (nDim = 0; nDim < xCoords.Length; nDim++)
								{
									wr.WriteLine(String.Format(MIConnection.US_CULTURE,"\t\tBottomVertex = {0}, {1}, {2}",xCoords[nDim],yCoords[nDim],bottomHeight));
								}							
							}
						}
						// Other objects: one complete definition per record
						else
						{
							if ( bHasOpenTag )
							{
								WriteObjectDefinitionEnd(wr,prev,sys,bGrouped);
								bHasOpenTag = false;
							}
							// If multi-file mode, then writer needs to be reset.
							if ( _eOutputType == FileCreationType.MultipleFile )
							{
								// Each non-point record starts a new file in multi-file mode, and
								// any writer left from a previous record is closed first.
								if ( wr != null )
								{
									wr.Close();
									wr = null;
								}
								strPath = String.Format(@"{0}/{1}_{2}.egb",strFolder,strFilePrefix,curr);
								wr = MIConnection.CreateText(strPath);								
							}
							try
							{
								// A non-point object writes one complete self-contained
								// definition, so nothing stays open for the next record.
								if ( _mapInfo.GetObjectPoints(strTempObjectName, out xCoords, out yCoords) > 0 )
								{
									try  // catches thrown exceptions
									{
										wr.WriteLine("ImageDefinition Begin");
										wr.WriteLine("   ID = \"{0}\"",curr);
										wr.WriteLine("   Image = \"{0}.{1}\"",curr,strOtherImgType);
										wr.WriteLine("   Line = \"{0}\"",curr);
										wr.WriteLine("   ImageFormat = \"{0}\"",strDefaultEGBImg);
										wr.WriteLine("   ImageSizeCap = Source,16384,16384");
										wr.WriteLine("   TransparentColour = {0}", "DEFINED,WHITE" );
										wr.WriteLine("   ImageStretch = {0}", "HALFTONE,NONE" );
										wr.WriteLine("ImageDefinition End");
										wr.WriteLine("");
										wr.WriteLine("ObjectDefinition Begin");
										wr.WriteLine("   ID = \"{0}\"",curr);
										wr.WriteLine("   ImageID = \"{0}\"",curr);
										wr.WriteLine("   Geometry = {0}", "QUAD_STRIP_H" );
										wr.WriteLine("   Registration Begin");

										if ( !hasTopHeight )
										{
											try
											{
												topHeight = Statistics.ToDouble(_mapInfo.GetTableFieldValue(readtab,_strTopHeightField));
												if ( double.IsNaN(topHeight) )
													topHeight = 0.0;
											}
											catch
											{
												topHeight = 0.0;
											}
										}

										if ( !hasBottomHeight )
										{
											try
											{
												bottomHeight = Statistics.ToDouble(_mapInfo.GetTableFieldValue(readtab,_strBottomHeightField));
												if ( double.IsNaN(bottomHeight) )
													bottomHeight = 0.0;
											}
											catch
											{
												bottomHeight = 0.0;
											}
										}

										for (nDim = 0; nDim < xCoords.Length; nDim++)
										{
											wr.WriteLine(String.Format(MIConnection.US_CULTURE,"\t\tTopVertex = {0}, {1}, {2}",xCoords[nDim],yCoords[nDim],topHeight));
										}
										for (nDim = 0; nDim < xCoords.Length; nDim++)
										{
											wr.WriteLine(String.Format(MIConnection.US_CULTURE,"\t\tBottomVertex = {0}, {1}, {2}",xCoords[nDim],yCoords[nDim],bottomHeight));
										}
										WriteObjectDefinitionEnd(wr,curr,sys,bGrouped);
									}
									catch (Exception Ex3) // Writing failed
									{
										_strLastError = Ex3.Message;
										MessageBox.Show(Ex3.Message);
									}
								}
							}
							catch (Exception Ex2) // Reading the object points failed
							{
								_strLastError = Ex2.Message;
							}
						}
						// prev and strPrevGroup hold the values of the record just processed for
						// the name and group comparisons on the next one.
						prev = curr;
						strPrevGroup = h2;
					}

					// A point strip still open after the last record must be closed here or the
					// file ends inside an object definition.
					if ( bHasOpenTag )
					{
						WriteObjectDefinitionEnd(wr,prev,sys,bGrouped);
					}

					if ( bGrouped )
					{
						WriteDisplayGroup(wr,strPrevGroup,sys,strGroup.ToArray());
					}

					if ( wr != null )
					{
						wr.Close();
						wr = null;
					}

					_nLastResult = Result.Success;

					// Only the temporary sorted query is closed; the caller's input table stays
					// open.
					if ( readtab != _strInputTable )
					{
						_mapInfo.CloseTable(readtab);
					}
				}
				catch (ThreadAbortException) {}
				catch (ThreadInterruptedException) {}
				finally
				{
					// End and clearing the processing flag run on every exit path, including abort
					// and thread interruption.
					if ( progressCallback != null )
						progressCallback.End();
					_bProcessing = false;
				}
			}
			finally
			{
				// WorkerFinished always pairs with the WorkerStarted call at the start, even after
				// an early return.
				_mapInfo.WorkerFinished();
			}
		}

		/// <summary>
		/// Writes a flat image quad standing vertically between dMinZ and dMaxZ along the line from
		/// (dMinX, dMinY) to (dMaxX, dMaxY); the image ID is the file name without extension, and a
		/// group block is only written when displayGroupID is not null.
		/// </summary>
		public static bool WriteImage ( TextWriter stm, string strImageFile, string strImageFormat, double dMinX, double dMinY, double dMinZ, double dMaxX, double dMaxY, double dMaxZ, string objID, string displayGroupID, string strCoordSys )
		{
			string strImageID = Path.GetFileNameWithoutExtension(strImageFile);
			stm.WriteLine("ImageDefinition Begin");
			stm.WriteLine("   ID = \"{0}\"",strImageID);
			stm.WriteLine("   Image = \"{0}\"",strImageFile);
			stm.WriteLine("   ImageFormat = \"{0}\"",strImageFormat);
			stm.WriteLine("   ImageSizeCap = Source,16384,16384");
			stm.WriteLine("   TransparentColour = {0}", "DEFINED,WHITE" );
			stm.WriteLine("   ImageStretch = {0}", "HALFTONE,NONE" );
			stm.WriteLine("ImageDefinition End");
			stm.WriteLine("");
			stm.WriteLine("ObjectDefinition Begin");
			stm.WriteLine("   ID = \"{0}\"",objID);
			stm.WriteLine("   ImageID = \"{0}\"",strImageID);
			stm.WriteLine("   Geometry = {0}", "QUAD" );
			stm.WriteLine("   Registration Begin");
			stm.WriteLine(String.Format(MIConnection.US_CULTURE,"      TopLeft = {0}, {1}, {2}", dMinX, dMinY, dMaxZ));
			stm.WriteLine(String.Format(MIConnection.US_CULTURE,"      TopRight = {0}, {1}, {2}", dMaxX, dMaxY, dMaxZ));
			stm.WriteLine(String.Format(MIConnection.US_CULTURE,"      BottomLeft = {0}, {1}, {2}", dMinX, dMinY, dMinZ));
			stm.WriteLine(String.Format(MIConnection.US_CULTURE,"      BottomRight = {0}, {1}, {2}", dMaxX, dMaxY, dMinZ));
			stm.WriteLine("   Registration End");
			stm.WriteLine("ObjectDefinition End");
			stm.WriteLine("");
			if ( displayGroupID != null )
			{
				WriteDisplayGroup(stm,displayGroupID,strCoordSys,objID);
			}
			return true;
		}

		/// <summary>
		/// Closes the open object definition. In grouped mode the object is listed in its group
		/// block instead of getting its own group.
		/// </summary>
		private static void WriteObjectDefinitionEnd ( TextWriter stm, string objID, string strCoordSys, bool bGrouped )
		{
			stm.WriteLine("   Registration End");
			stm.WriteLine("ObjectDefinition End");
			stm.WriteLine("");
			if ( !bGrouped )
				WriteDisplayGroup(stm,objID,strCoordSys,objID);
		}

		/// <summary>
		/// Writes one object group listing every given object ID; with a null coordinate system the
		/// CoordinateSpace section is left out.
		/// </summary>
		public static bool WriteDisplayGroup ( TextWriter stm, string displayGroupID, string strCoordSys, params string [] objIDs )
		{
			stm.WriteLine("ObjectGroup Begin");
			stm.WriteLine("   Name = \"{0}\"",displayGroupID);
			stm.WriteLine("   Lighting = {0}", "PER_VERTEX" );
			stm.WriteLine("   SurfaceColourMode = {0}", "IMAGE,USER" );
			stm.WriteLine("   SurfaceFragmentStyle = {0}", "FILL" );
			if ( strCoordSys != null )
			{
				stm.WriteLine("   CoordinateSpace Begin");
				stm.WriteLine("      CoordinateSystem = \"{0}\"",strCoordSys);
				stm.WriteLine("   CoordinateSpace End");
			}
			foreach ( string objid in objIDs )
			{
				stm.WriteLine("   Object Begin");
				stm.WriteLine("      ObjectID = \"{0}\"",objid);
				stm.WriteLine("   Object End");
			}
			stm.WriteLine("ObjectGroup End");
			stm.WriteLine("");
			return true;
		}

		/// <summary>
		/// Drapes an image over a grid surface file; the image name without extension serves as
		/// image ID, object ID and group name.
		/// </summary>
		public static bool WriteImageOnGrid ( TextWriter stm, string strImageFile, string strImageFormat, string strGridFile, double dMinX, double dMinY, double dMaxX, double dMaxY, string strCoordSys )
		{
			string strImageID = Path.GetFileNameWithoutExtension(strImageFile);
			stm.WriteLine("ImageDefinition Begin");
			stm.WriteLine("   ID = \"{0}\"",strImageID);
			stm.WriteLine("   Image = \"{0}\"",strImageFile);
			stm.WriteLine("   ImageFormat = \"{0}\"",strImageFormat);
			stm.WriteLine("   ImageSizeCap = Source,16384,16384");
			stm.WriteLine("   TransparentColour = {0}", "DEFINED,WHITE" );
			stm.WriteLine("   ImageStretch = {0}", "HALFTONE,NONE" );
			stm.WriteLine("ImageDefinition End");
			stm.WriteLine("");
			stm.WriteLine("ObjectDefinition Begin");
			stm.WriteLine("   ID = \"{0}\"",strImageID);
			stm.WriteLine("   ImageID = \"{0}\"",strImageID);
			stm.WriteLine("   Geometry = {0}", "TRIANGLE_MESH" );
			stm.WriteLine("   ClipToImage = {0}", "CLIP, CLIP_RANGE" );
			stm.WriteLine("   Registration Begin");
			stm.WriteLine(String.Format(MIConnection.US_CULTURE,"      BitmapOrigin = {0}, {1}",dMinX,dMinY));
			stm.WriteLine(String.Format(MIConnection.US_CULTURE,"      BitmapExtremity = {0}, {1}",dMaxX,dMaxY));
			stm.WriteLine("      GeometryFormat = {0}","GRID");
			stm.WriteLine("      GeometryFile = \"{0}\"",strGridFile);
			stm.WriteLine("      GridBand = {0}",0);
			stm.WriteLine("      GridCompressionMode = {0}","Constant");
			stm.WriteLine("      GridCompressionConstant = {0}","System");
			stm.WriteLine("   Registration End");
			stm.WriteLine("ObjectDefinition End");
			stm.WriteLine("");

			WriteDisplayGroup(stm,strImageID,strCoordSys,strImageID);
			return true;
		}
		#endregion

		public enum FileCreationType
		{
			SingleFile,		// Writes all GEG results in an EGB file using the output path name
			MultipleFile	// Writes each GEG result in an individual EGB based on the source names
							// of the regions, etc.  These will be stored to a directory/folder path.
		}
	}
}
