using System;
using System.IO;
using System.Data.OleDb;
using System.Windows.Forms;
using System.Threading;
using System.Drawing.Text;

using MapInfo;

namespace Galrono
{
	/// <summary>
	/// Disc3DScenery class is used to create disc3d scenery objects in MapInfo.
	/// </summary>
	public class Disc3DScenery
	{
		// Shapes of drawn objects.
		public enum Shape
		{
			Plane = 0,
			Cross = 1,
			Box = 2
		}
		private MIConnection mapInfo;
		// Private data members
		private Result m_nLastResult;
		private bool m_bProcessing;
		private string _strNameField;
		private string _strXField;
		private string _strYField;
		private string _strZFieldOrGrid;
		private string _strHeightField;
		private string _strWidthField;
		private string _strAngleField;
		private string _strShapeField;
		private string _strInputTable;
		private string _strOutputTablePath;
		private string _strSceneryDir;

		/// <summary>
		/// Load 3D character properties and commands into memory from an external .egb file.
		/// For more information, see Discover3D help for PERMGEOSET(filepath) command.
		/// </summary>
		/// <param name="strEGBPath">Full path to the .EGB file</param>
		/// <param name="bPermSave">Asks for ‘permanent’ saving of the tables.
		/// If the value of this flag is not the same as what was called in the
		/// last call, the library will recreate the tables. Present implementation
		/// always keeps character properties in memory, so this flag has no effect.</param>
		/// <returns>1 for a successful load and 0 for failed load.</returns>
		[System.Runtime.InteropServices.DllImport("dialogs.dll", CharSet = System.Runtime.InteropServices.CharSet.Ansi, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
		public static extern int LoadPermEGBFile(string strEGBPath, int bPermSave);

		/// <summary>
		/// Execute the 3D visualization command over a given linear feature.
		/// The visualization is created by placing 3D characters over the linear
		/// feature at predefined distance.
		/// </summary>
		/// <returns>1 for a successful execution and 0 for failure.</returns>
		[System.Runtime.InteropServices.DllImport("dialogs.dll", CharSet = System.Runtime.InteropServices.CharSet.Ansi, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
		public static extern int ExecuteDiscover3D();
		
		public Disc3DScenery(MIConnection mapInfoData)
		{
			mapInfo = mapInfoData;
		}

		/// <summary>
		/// Gets whether the Create3DScenery is currently executing.
		/// </summary>
		public bool Processing
		{
			get { return( m_bProcessing ); }
		}

		/// <summary>
		/// Get the last result of Create3DScenery
		/// </summary>
		public Result ErrorCode
		{
			get { return( m_nLastResult ); }
		}

		/// <summary>
		/// Gets or sets the scenery directory to be used.
		/// 
		/// Files that have a non-blank and not null value for ImageFile column in the
		/// input table are not check for existence in the scenery directory.
		/// </summary>
		public string SceneryDir
		{
			get { return( _strSceneryDir ); }
			set { _strSceneryDir = value; }
		}

		/// <summary>
		/// Get or set the preset input table name.
		/// </summary>
		public string InputTable
		{
			get { return( _strInputTable ); }
			set { _strInputTable = value; }
		}

		/// <summary>
		/// Get the output table path.
		/// </summary>
		public string OutputTablePath
		{
			get { return( _strOutputTablePath ); }
			set { _strOutputTablePath = value; }
		}

		/// <summary>
		/// Get or set a constant height of the objects to be created. 
		/// This value is used when the input table has no column for height.
		/// The value to be returned is the last value that was used to query the 
		/// table or string containing a number. If this value is not available, 
		/// this returns 0.
		/// </summary>
		public double ObjectHeight
		{
			get { return( Statistics.ToDouble( _strHeightField ) ); }
			set { _strHeightField = value.ToString(); }
		}

		/// <summary>
		/// Get or set a constant width of the objects to be created. 
		/// This value is used when the input table has no column for width. 
		/// The value to be returned is the last value that was used to query the 
		/// table or string containing a number. If this value is not available, 
		/// this returns 0.
		/// </summary>
		public double ObjectWidth
		{
			get { return( Statistics.ToDouble( _strWidthField ) ); }
			set { _strWidthField = value.ToString(); }
		}

		/// <summary>
		/// Get or set a constant object height field name. ObjectHeight is the inverse of this.
		/// </summary>
		public string ObjectHeightField
		{
			get { return( _strHeightField ); }
			set { _strHeightField = value; }
		}

		/// <summary>
		/// Get or set a constant object width field name. ObjectWidth is the inverse of this.
		/// </summary>
		public string ObjectWidthField
		{
			get { return( _strWidthField ); }
			set { _strWidthField = value; }
		}

		/// <summary>
		/// Get or set a object angle (degree angle from 0 grid) field or constant value name.
		/// </summary>
		public string AngleField
		{
			get { return( _strAngleField ); }
			set { _strAngleField = value; }
		}

		/// <summary>
		/// Get or set a object shapes field or constant value name.
		/// The field can contain values “Plane”, “Box” or “Cross”.
		/// </summary>
		public string ShapeField
		{
			get { return( _strShapeField ); }
			set { _strShapeField = value; }
		}

		/// <summary>
		/// Get or set the preset name field. In place of the field may be a directory
		/// if the preset input table is e without a field for image filenames.
		/// A constant image filename can be used if only one scenery object is 
		/// to be created.
		/// </summary>
		public string NameField
		{
			get { return( _strNameField ); }
			set { _strNameField = value; }
		}

		/// <summary>
		/// Get or set the preset X field. May also be a constant X coordinate.
		/// </summary>
		public string XField
		{
			get { return( _strXField ); }
			set { _strXField = value; }
		}

		/// <summary>
		/// Get or set the preset Y field. May also be a constant Y coordinate.
		/// </summary>
		public string YField
		{
			get { return( _strYField ); }
			set { _strYField = value; }
		}

		/// <summary>
		/// Get or set the preset Z field or grid file name.
		/// The grid should be in the same coordinate system as the input table or 
		/// the coordinates may be used without accounting for the difference in 
		/// coordinate systems. May also be a constant Z coordinate.
		/// </summary>
		public string ZFieldOrGrid
		{
			get { return( _strZFieldOrGrid ); }
			set { _strZFieldOrGrid = value; }
		}

		/// <summary>
		/// Create the 3D scenery. (Disc3D extension must be in effect.)
		/// </summary>
		/// <param name="status">Pass the IProgressCallback instance
		/// if you want to see the progress of the operation, otherwise pass null.</param>
		public void Create3DScenery( Object status )
		{
			try
			{
				mapInfo.WorkerStarted();

				int nIndex;

				// Get the IProgressCallback.
				IProgressCallback iStatus = status as IProgressCallback;

				// Get the table's row count
				int nRow = mapInfo.GetTableRowCount( _strInputTable );

				// Create a temp object
				double[] pX = null;
				double[] pY = null;
				string strTempName = "_DiscTempObj";
				string strImageFilename;

				string strImageFormat = "PNG";
				string outputPath;
				string strCoordSys;

				TextWriter sw = null;

				double dZ = 0;
				double X = 0;
				double Y = 0;
				string strGridFilename;
				string strObjectID;
				string strImageExt = ".png";

				bool bZGrid = false;
				bool bXLine = false;
				bool bYLine = false;
				bool bXField = false;
				bool bYField = false;
				bool bNameField = false;
				bool bHeightField = false;
				bool bWidthField = false;
				bool bAngleField = false;
				bool bShapeField = false;
				bool bXConst = false;
				bool bYConst = false;
				bool bWidthLine = false;
				bool bAngleLine = false;
				bool bZField = false;
				IntPtr ptrGridFile = IntPtr.Zero;
				long lGridFileType = 0;
				double dWidthDiv2 = 10d;
				double dHeightDiv2 = 20d;
				double dAngleDeg = 0d;
				Shape shapeObject = Shape.Cross;
				int nVertCount;
				int nVertIndex;
				int nLineObjectID = 0;

				strCoordSys = mapInfo.GetTableCoordSys( _strInputTable, out strGridFilename );

				// The Z source is tried in order: a field of the input table, then a grid opened
				// by name, then a number. bZField stays false only for the constant case, so the
				// loop reads nothing per row.
				if( mapInfo.GetTableFieldExist( _strInputTable, _strZFieldOrGrid ) )
				{
					bZGrid = false;
					bZField = true;
				}
				else
				{
					ptrGridFile = Grid.OpenAnyGrid( mapInfo.GetTableImageFile( _strZFieldOrGrid, true ) );
					if( ptrGridFile != IntPtr.Zero )
					{
						bZGrid = true;
						bZField = true;
					}
					else
					{
						// Interpret as a number.
						dZ = Statistics.ToDouble( _strZFieldOrGrid );
						bZField = false;
					}
				}

				if( mapInfo.GetTableFieldExist( _strInputTable, _strXField ) )
				{
					bXField = true;
					bXConst = false;
					bXLine = false;
				}
				else
				{
					// Anything that does not parse as a number is treated as a field-like name; a
					// numeric string instead becomes the constant X and both bXConst and bXLine
					// stay false.
					bXField = !double.TryParse( _strXField, System.Globalization.NumberStyles.Any, null, out X );
					if( bXField )
					{
						// See if the field is a line structure.
						if( _strXField.ToLower().IndexOf( "line" ) >= 0 )
						{
							bXLine = true;
							bXConst = false;
						}
						else
						{
							bXLine = false;
							bXConst = true;
						}
					}
				}

				if( mapInfo.GetTableFieldExist( _strInputTable, _strYField ) )
				{
					bYField = true;
					bYConst = false;
					bYLine = false;
				}
				else
				{
					// Same rule as for X: a numeric string is a constant Y, a name containing
					// "line" takes segment midpoints, and any other name takes the object's first
					// point.
					bYField = !double.TryParse( _strYField, System.Globalization.NumberStyles.Any, null, out Y );
					if( bYField )
					{
						// See if the field is a line structure.
						if( _strYField.ToLower().IndexOf( "line" ) >= 0 )
						{
							bYLine = true;
							bYConst = false;
						}
						else
						{
							bYLine = false;
							bYConst = true;
						}
					}
				}

				if( mapInfo.GetTableFieldExist( _strInputTable, _strNameField ) )
					bNameField = true;
				else
					bNameField = false;

				if( mapInfo.GetTableFieldExist( _strInputTable, _strHeightField ) )
					bHeightField = true;
				else
				{
					bHeightField = false;
					// The constant height is used as given even though the variable is named as a
					// half value; the writers add it in full to dZ for the top edge.
					dHeightDiv2 = Statistics.ToDouble( _strHeightField );
				}

				if( mapInfo.GetTableFieldExist( _strInputTable, _strWidthField ) )
					bWidthField = true;
				else
				{
					// The "line" test only runs when no width field exists, and bWidthField stays
					// false in that case.
					if( _strWidthField.ToLower().IndexOf( "line" ) >= 0 )
						bWidthLine = true;
					else
					{
						bWidthField = false;
						// The constant width is halved here, so "20" gives a half width of 10 and
						// panels 20 units wide.
						dWidthDiv2 = Statistics.ToDouble( _strWidthField ) / 2;
					}
				}

				if( mapInfo.GetTableFieldExist( _strInputTable, _strAngleField ) )
					bAngleField = true;
				else if( _strAngleField.ToLower().IndexOf( "line" ) >= 0 )
					bAngleLine = true;
				else
				{
					bAngleField = false;
					dAngleDeg = Statistics.ToDouble( _strAngleField );
				}

				if( mapInfo.GetTableFieldExist( _strInputTable, _strShapeField ) )
					bShapeField = true;
				else
				{
					bShapeField = false;
					// Unknown or empty shape text falls back to Cross, as ShapeStringToValue
					// defaults to it.
					shapeObject = ShapeStringToValue( _strShapeField );
				}


				outputPath = Path.GetDirectoryName( _strOutputTablePath );

				try
				{
					// Set before the output is opened so Processing reports true for the whole
					// write; every exit path below resets it.
					m_bProcessing = true;
					string fullpath;
					// We will use a tab data file as the temp storage
					fullpath = _strOutputTablePath;
					sw = MIConnection.CreateText( fullpath );

					if( iStatus != null )
					{
						iStatus.Begin( 0, nRow );
						iStatus.SetText( string.Format( "Creating Objects from {0}\nTo {1}", _strInputTable, _strOutputTablePath ) );
					}

					for( nIndex = 0; nIndex < nRow; nIndex++ )
					{
						if( iStatus != null )
						{
							if( iStatus.IsAborting == true )
							{
								// Cancelling returns straight from the loop. The output is closed
								// here, and the finally blocks still end the progress display and
								// signal the worker as finished.
								m_nLastResult = Result.AbortedByUser;
								m_bProcessing = false;
								if( sw != null )
								{
									sw.Close();
									sw = null;
								}
								return;

							}

							iStatus.StepTo( nIndex );
						}

						// The current record must be set before LoadObject and before the field
						// reads that take no row index.
						mapInfo.SetTableCurrentRec( _strInputTable, nIndex );

						// Get the image filename
						if( bNameField )
						{
							strImageFilename = mapInfo.GetTableFieldValue( _strInputTable, _strNameField );
							// Fix case in which the image file may not have an extension.
							if( Path.GetExtension( strImageFilename ) == "" )
								strImageFilename += strImageExt;

						}
						else
							strImageFilename = Path.Combine( _strSceneryDir, _strNameField );

						// If the file is in a different directory
						// copy it to the output directory.
						if( !File.Exists( outputPath + Path.DirectorySeparatorChar + Path.GetFileName( strImageFilename ) ) )
						{
							if( !File.Exists( strImageFilename ) )
							{
								// A missing image stops the whole run and reports it as a user
								// abort; rows written so far stay in the output.
								MessageBox.Show( string.Format( "Aborting! File {0} cannot be found",strImageFilename ) );
								m_nLastResult = Result.AbortedByUser;
								m_bProcessing = false;
								return;
							}
							File.Copy( strImageFilename,
												 outputPath + Path.DirectorySeparatorChar + Path.GetFileName( strImageFilename ) );
							// From here on only the bare name is used, so the output refers to the
							// copy next to it.
							strImageFilename = Path.GetFileName( strImageFilename );
						}
						else
						{
							strImageFilename = Path.GetFileName( strImageFilename );
						}
						if( bXConst || bYConst )
						{
							// Take the coordinates from the first point of the row's object.
							mapInfo.LoadObject( strTempName, _strInputTable );
							// Rows whose object has no points are skipped and write nothing.
							if( mapInfo.GetObjectPoints( strTempName, out pX, out pY ) <= 0 )
								continue;
							if( bXConst )
								X = pX[0];
							if( bYConst )
								Y = pY[0];
						}

						if( bXField && !bXConst && !bXLine )
							X = Statistics.ToDouble( mapInfo.GetTableFieldValue( _strInputTable, _strXField, nIndex ) );

						if( bYField && !bYConst && !bYLine )
							Y = Statistics.ToDouble( mapInfo.GetTableFieldValue( _strInputTable, _strYField, nIndex ) );

						//*** Height of the object. ***
						if( bHeightField )
							dHeightDiv2 = Statistics.ToDouble( mapInfo.GetTableFieldValue( _strInputTable, _strHeightField, nIndex ) );

						//*** Width of the object. ***
						if( bWidthField && !bWidthLine )
							dWidthDiv2 = Statistics.ToDouble( mapInfo.GetTableFieldValue( _strInputTable, _strWidthField, nIndex ) ) / 2;

						//*** Angle of the object. ***
						if( bAngleField )
							dAngleDeg = Statistics.ToDouble( mapInfo.GetTableFieldValue( _strInputTable, _strAngleField, nIndex ) );

						//## See if the shape of the object is defined in the table.
						if( bShapeField )
							shapeObject = ShapeStringToValue( mapInfo.GetTableFieldValue( _strInputTable, _strShapeField, nIndex ) );

						//*** Z of the object in the input table. ***
						if( bZField && !(bZGrid && (bXLine || bYLine)) )
						{
							if( bZGrid )
							{
								// A failed lookup is forced to the out-of-bounds code so the row
								// is skipped below instead of keeping the previous Z.
								if( Grid.GetAnyGridLocationValue( ptrGridFile, X, Y, ref dZ, ref lGridFileType ) == 0 )
									lGridFileType = 1;

								//lGridFileType = 0 for valid value at X, Y and 1 for outside of grid bounds or invalid.
								if( lGridFileType != 0 )
									continue;
							}
							else
								dZ = Statistics.ToDouble( mapInfo.GetTableFieldValue( _strInputTable, _strZFieldOrGrid, nIndex ) );

						}

						// Get the image type
						strImageFormat = ImageFilenameToType( strImageFilename );

						if( bXLine || bYLine || bAngleLine || bWidthLine )
						{
							mapInfo.LoadObject( strTempName, _strInputTable );
							if( mapInfo.GetObjectPoints( strTempName, out pX, out pY ) <= 0 )
								continue;
							// One object per segment: an object of n points gives n-1 segments,
							// e.g. 4 vertices give 3 objects.
							nVertCount = pX.Length - 1;
						}
						else
							nVertCount = 1;

						for( nVertIndex = 0; nVertIndex < nVertCount; nVertIndex++ )
						{
							if( bXLine )
								X = pX[nVertIndex] + (pX[nVertIndex + 1] - pX[nVertIndex]) / 2;
							if( bYLine )
								Y = pY[nVertIndex] + (pY[nVertIndex + 1] - pY[nVertIndex]) / 2;
							if( bAngleLine )
								dAngleDeg = Transform2D.GetRotation( pX[nVertIndex], pY[nVertIndex], pX[nVertIndex + 1], pY[nVertIndex + 1] );
							if( bWidthLine )
								dWidthDiv2 = (Math.Sqrt( Math.Pow( pX[nVertIndex + 1] - pX[nVertIndex], 2 ) + Math.Pow( pY[nVertIndex + 1] - pY[nVertIndex], 2 ) )) / 2;
							if( bZGrid && (bXLine || bYLine) )
							{
								if( Grid.GetAnyGridLocationValue( ptrGridFile, X, Y, ref dZ, ref lGridFileType ) == 0 )
									lGridFileType = 1;
								if( lGridFileType != 0 )
									continue;
							}

							// Line objects are numbered in the order written, so each has its own
							// ID; other rows use the row index plus one.
							strObjectID = string.Format( "{0}", (bXLine || bYLine || bAngleLine || bWidthLine) ? ++nLineObjectID : nIndex + 1 );

							// Write the row.
							switch( shapeObject )
							{
								case Shape.Cross:
									WriteStar( sw, strImageFilename, strImageFormat, X, Y, dZ, dWidthDiv2, dHeightDiv2, dAngleDeg, strObjectID, strCoordSys );
									break;
								case Shape.Box:
									WriteBox( sw, strImageFilename, strImageFormat, X, Y, dZ, dWidthDiv2, dHeightDiv2, dAngleDeg, strObjectID, strCoordSys );
									break;
								case Shape.Plane:
									WritePlane( sw, strImageFilename, strImageFormat, X, Y, dZ, dWidthDiv2, dHeightDiv2, dAngleDeg, strObjectID, strCoordSys );
									break;
							}
						}
					} // end FOR

					if( sw != null )
					{
						sw.Close();
						sw = null;
					}
					m_nLastResult = Result.Success;
					// The grid is only closed on the success path; early returns and exceptions
					// leave it open.
					if( ptrGridFile != IntPtr.Zero )
						Grid.CloseAnyGrid( ptrGridFile );
				}
				catch( System.Threading.ThreadAbortException ) // ThreadAbortException is now thrown when the thread is Aborted.
				{ }

				catch( System.Threading.ThreadInterruptedException  )
				{ }

				catch( Exception er )
				{
					m_nLastResult = Result.ErrorSavingTable;
					MessageBox.Show( string.Format( "Error. {0}", er.Message ) );
				}
				finally
				{
					if( sw != null )
					{
						sw.Close();
						sw = null;
					}
					if( iStatus != null )
						iStatus.End();
					m_bProcessing = false;
				}
			}
			finally
			{
				// Runs on every exit, including early returns, so WorkerStarted is always paired
				// with WorkerFinished.
				mapInfo.WorkerFinished();
			}
		}
		#region File Processing Functions

		/// <summary>
		/// Maps an extension to the image format name written to the output; both ".jpg" and
		/// ".jpeg" give "JPEG", and unknown extensions pass through without the dot and in upper
		/// case.
		/// </summary>
		private string ImageFilenameToType( string strImageFilename )
		{
			string strImageExt = Path.GetExtension( strImageFilename ).ToUpper();

			if( strImageExt == ".BMP" )
				return "BMP";
			else if( strImageExt == ".PNG" )
				return "PNG";
			else if( strImageExt == ".JPG" )
				return "JPEG";
			else if( strImageExt == ".JPEG" )
				return "JPEG";
			else
				return strImageExt.TrimStart( '.' ); // Assume correct string here.
		}

		#endregion

		/// <summary>
		/// Convert object shape into appropriate value.
		/// </summary>
		private Shape ShapeStringToValue( string strShape )
		{
			// Names are matched without regard to case, and the digits match the Shape enum
			// values; anything else becomes Cross.
			if( String.Compare( strShape, "Cross", true ) == 0 )
				return Shape.Cross;
			else if( String.Compare( strShape, "Box", true ) == 0 )
				return Shape.Box;
			else if( String.Compare( strShape, "Plane", true ) == 0 )
				return Shape.Plane;
			else if( String.Compare( strShape, "0", true ) == 0 )
				return Shape.Plane;
			else if( String.Compare( strShape, "1", true ) == 0 )
				return Shape.Cross;
			else if( String.Compare( strShape, "2", true ) == 0 )
				return Shape.Box;
			else // Default
				return Shape.Cross;
		}

		/// <summary>
		/// Writes a box shaped object as four image planes,
		/// shifted and rotated about dX, dY.
		/// </summary>
		/// <param name="stm">File to write to.</param>
		/// <param name="strImageFile">Filename containing image data.</param>
		/// <param name="strImageFormat">Format of the image data.</param>
		/// <param name="dX">X coordinate of object in strCoordSys.</param>
		/// <param name="dY">Y coordinate of object in strCoordSys.</param>
		/// <param name="dZ">Z Value to use.</param>
		/// <param name="dWidthDiv2">Width/2 to use.</param>
		/// <param name="dHeight">Height to use.</param>
		/// <param name="dAngleDeg">Angle in degrees that the object should rotate about dX, dY.</param>
		/// <param name="objID">ID to auto-set for each object for managing.</param>
		/// <param name="strCoordSys">The coordinate system of the objects to create. In MapInfo coordinate syntax.</param>
		/// <returns>True for sucess. False for failure.</returns>
		private bool WriteBox( TextWriter stm, string strImageFile, string strImageFormat, double dX, double dY, double dZ, double dWidthDiv2,
												double dHeight, double dAngleDeg, string objID, string strCoordSys )
		{
			// Each face gets the row's ID with a suffix 1 to 4, e.g. "7_1" to "7_4".
			double X1, Y1, X2, Y2;
			string[] strObjectID = new string[4];
			for( int nID = 0; nID < strObjectID.Length; nID++ )
			{
				strObjectID[nID] = string.Format( "{0}_{1}", objID, nID + 1 );
			}

			//V1
			X1 = -dWidthDiv2;	//Start at 0
			Y1 = -dWidthDiv2;	//Start at 0
			X2 = dWidthDiv2;	//Start at 0
			Y2 = -dWidthDiv2;	//Start at 0
			Transform2D.Project( ref X1, ref Y1, dAngleDeg, dX, dY );
			Transform2D.Project( ref X2, ref Y2, dAngleDeg, dX, dY );
			// Every face spans dZ at the bottom to dZ + dHeight at the top.
			Disc3D.WriteImage( stm, strImageFile, strImageFormat, X1, Y1, dZ, X2, Y2, dZ + dHeight, strObjectID[0], strObjectID[0], strCoordSys );
			//V2
			X1 = dWidthDiv2;	//Start at 0
			Y1 = -dWidthDiv2;	//Start at 0
			X2 = dWidthDiv2;	//Start at 0
			Y2 = dWidthDiv2;	//Start at 0

			Transform2D.Project( ref X1, ref Y1, dAngleDeg, dX, dY );
			Transform2D.Project( ref X2, ref Y2, dAngleDeg, dX, dY );
			Disc3D.WriteImage( stm, strImageFile, strImageFormat, X1, Y1, dZ, X2, Y2, dZ + dHeight, strObjectID[1], strObjectID[1], strCoordSys );

			//V3
			X1 = dWidthDiv2;	//Start at 0
			Y1 = dWidthDiv2;	//Start at 0
			X2 = -dWidthDiv2;	//Start at 0
			Y2 = dWidthDiv2;	//Start at 0

			Transform2D.Project( ref X1, ref Y1, dAngleDeg, dX, dY );
			Transform2D.Project( ref X2, ref Y2, dAngleDeg, dX, dY );
			Disc3D.WriteImage( stm, strImageFile, strImageFormat, X1, Y1, dZ, X2, Y2, dZ + dHeight, strObjectID[2], strObjectID[2], strCoordSys );

			//V4
			X1 = -dWidthDiv2;	//Start at 0
			Y1 = dWidthDiv2;	//Start at 0
			X2 = -dWidthDiv2;	//Start at 0
			Y2 = -dWidthDiv2;	//Start at 0

			Transform2D.Project( ref X1, ref Y1, dAngleDeg, dX, dY );
			Transform2D.Project( ref X2, ref Y2, dAngleDeg, dX, dY );
			Disc3D.WriteImage( stm, strImageFile, strImageFormat, X1, Y1, dZ, X2, Y2, dZ + dHeight, strObjectID[3], strObjectID[3], strCoordSys );


			return true;
		}

		/// <summary>
		/// Writes a cross/star shaped object as two crossing image planes,
		/// shifted and rotated about dX, dY.
		/// </summary>
		/// <param name="stm">File to write to.</param>
		/// <param name="strImageFile">Filename containing image data.</param>
		/// <param name="strImageFormat">Format of the image data.</param>
		/// <param name="dX">X coordinate of object in strCoordSys.</param>
		/// <param name="dY">Y coordinate of object in strCoordSys.</param>
		/// <param name="dZ">Z Value to use.</param>
		/// <param name="dWidthDiv2">Width/2 to use.</param>
		/// <param name="dHeight">Height to use.</param>
		/// <param name="dAngleDeg">Angle in degrees that the object should rotate about dX, dY.</param>
		/// <param name="objID">ID to auto-set for each object for managing.</param>
		/// <param name="strCoordSys">The coordinate system of the objects to create. In MapInfo coordinate syntax.</param>
		/// <returns>True for sucess. False for failure.</returns>
		private bool WriteStar( TextWriter stm, string strImageFile, string strImageFormat, double dX, double dY, double dZ, double dWidthDiv2,
												 double dHeight, double dAngleDeg, string objID, string strCoordSys )
		{
			double X1, Y1, X2, Y2;
			// Two panels with suffixes _1 and _2, crossing at right angles through dX, dY.
			string[] strObjectID = new string[2];
			for( int nID = 0; nID < strObjectID.Length; nID++ )
			{
				strObjectID[nID] = string.Format( "{0}_{1}", objID, nID + 1 );
			}

			//Want to use the vector.
			X1 = - dWidthDiv2;	//Start at 0
			Y1 = 0d;		//Start at 0
			X2 = dWidthDiv2;	//Start at 0
			Y2 = 0d;		//Start at 0

			Transform2D.Project( ref X1, ref Y1, dAngleDeg, dX, dY );
			Transform2D.Project( ref X2, ref Y2, dAngleDeg, dX, dY );

			Disc3D.WriteImage( stm, strImageFile, strImageFormat, X1, Y1, dZ, X2, Y2, dZ + dHeight, strObjectID[0], strObjectID[0], strCoordSys );

			//Want to use the vector.
			X1 = 0d;		//Start at 0
			Y1 = -dWidthDiv2;	//Start at 0
			X2 = 0d;		//Start at 0
			Y2 = dWidthDiv2;	//Start at 0

			Transform2D.Project( ref X1, ref Y1, dAngleDeg, dX, dY );
			Transform2D.Project( ref X2, ref Y2, dAngleDeg, dX, dY );

			Disc3D.WriteImage( stm, strImageFile, strImageFormat, X1, Y1, dZ, X2, Y2, dZ + dHeight, strObjectID[1], strObjectID[1], strCoordSys );

			return true;
		}
		/// <summary>
		/// Writes a single image plane, shifted and rotated about dX, dY.
		/// </summary>
		/// <param name="stm">File to write to.</param>
		/// <param name="strImageFile">Filename containing image data.</param>
		/// <param name="strImageFormat">Format of the image data.</param>
		/// <param name="dX">X coordinate of object in strCoordSys.</param>
		/// <param name="dY">Y coordinate of object in strCoordSys.</param>
		/// <param name="dZ">Z Value to use.</param>
		/// <param name="dWidthDiv2">Width/2 to use.</param>
		/// <param name="dHeight">Height to use.</param>
		/// <param name="dAngleDeg">Angle in degrees that the object should rotate about dX, dY.</param>
		/// <param name="objID">ID to auto-set for each object for managing.</param>
		/// <param name="strCoordSys">The coordinate system of the objects to create. In MapInfo coordinate syntax.</param>
		/// <returns>True for sucess. False for failure.</returns>
		private bool WritePlane( TextWriter stm, string strImageFile, string strImageFormat, double dX, double dY, double dZ, double dWidthDiv2,
												 double dHeight, double dAngleDeg, string objID, string strCoordSys )
		{
			double X1, Y1, X2, Y2;

			//Want to use the vector.
			X1 = 0d;	//Start at 0
			Y1 = -dWidthDiv2;	//Start at 0
			X2 = 0d;	//Start at 0
			Y2 = dWidthDiv2;	//Start at 0

			Transform2D.Project( ref X1, ref Y1, dAngleDeg, dX, dY );
			Transform2D.Project( ref X2, ref Y2, dAngleDeg, dX, dY );

			Disc3D.WriteImage( stm, strImageFile, strImageFormat, X1, Y1, dZ, X2, Y2, dZ + dHeight, objID, objID, strCoordSys );
			return true;
		}
	}
}
