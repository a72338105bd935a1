using System;
using System.Collections;
using System.IO;
using System.Diagnostics;
using System.Drawing;

using Galrono;
using tabfile=Galrono.MiTab;
using galrono=Galrono;

namespace GridQuery
{
	internal class GridQueryEngine
	{
		public GridQueryEngine()
		{
		}

		//"Contour Tight" in map Info writes lines around areas filled with data that lies within a certain range.  
		//This modification takes that outline creation and adds it to a new filled polygon type region created with the Union 
		//command.  The ranges are determined by an array of doubles that are passed in, and the color of the 
		//regions is set by an array of colors. 
		public static bool ContourTight(MIConnection mapInfo, string strGridTablePath, string strContourTablePath, string[] strLevelName, double[] dLevelArray, Color[] cColorArray, IProgressCallback progressCallback)
		{
			bool bResult = true;            //The result of this function and indicator of whether it succeeded.
			IntPtr image = IntPtr.Zero;     //SDK uses these integer pointers to access the grid.

			try
			{
				//Initial setup.
				mapInfo.WorkerStarted();
			    int nGridWidth = 0;
				int nGridHeight = 0;
		        double dValue = 0;
				int nNull = 0;
				double dX = 0;
				double dY = 0;
				string strCoordSysBounds;
				
				//CoordSys of data.
		        string strGridTableName = mapInfo.TableNameFromFilename(strGridTablePath);
				// There is one band more than there are levels. Levels {10,20} give the bands
				// (MinValue..10], [10..20] and [20..MaxValue). strLevelName needs that many
				// entries or the run is caught as a failure. An empty level array throws at index
				// 0.
				int nNumPolyAreas = ( dLevelArray.Length + 1 );
		        MapInfoTable t = new MapInfoTable();
		        string strGridCoordSys = mapInfo.GetTableCoordSys(strGridTableName, out strCoordSysBounds);

				//Open the grid, and make sure it's at a valid point.
				image = Grid.OpenAnyGridEx( mapInfo.GetTableImageFile(strGridTableName, true), strGridTablePath );
				// Returning here still runs the finally block, so WorkerFinished is always paired
				// with WorkerStarted.
				if (image == IntPtr.Zero)
				{
					return false;
				}

				//Sets up the grid so that we can access its information quickly and easily.
				Grid.GetAnyGridSize(image, ref nGridWidth, ref nGridHeight);
				// The contour table may be open from an earlier run. It is closed before being
				// recreated at the same path.
				mapInfo.CloseTabFile(strContourTablePath);

				//Set the coordsys of the grid table.
				mapInfo.SetCoordSysTable(strGridTableName);

				//Need to decide how far to extend the image for contouring
				double Xmin = 0, Ymin = 0, Xmax = 0, Ymax = 0, XRes = 0, YRes = 0;
				Grid.GetImageRego(strGridTablePath, nGridWidth, nGridHeight, ref Xmin, ref Ymin, ref Xmax, ref Ymax, ref XRes, ref YRes);
				double XExtent =  Math.Abs(Xmax-Xmin);
				double YExtent =  Math.Abs(Ymax-Ymin);

                //Extend the bounds by twice the grid extent on each side.
				Xmin -= 2*XExtent;
				Ymin -= 2*YExtent;
				Xmax += 2*XExtent;
				Ymax += 2*YExtent;
				
				//Create the contour table.
				if (t.Create(strContourTablePath, strGridCoordSys, Xmin, Ymin, Xmax, Ymax))
				{
					t.AddField("Level", typeof(string), 50);
					t.AddField("MinValue", typeof(Double));
					t.AddField("MaxValue", typeof(Double));
					mapInfo.SetCoordSys(strGridCoordSys);
				}
				else
				{
					return false;
				}

				if (progressCallback != null)
				{
					// There is one progress tick per grid row.
					progressCallback.Begin(0, nGridHeight);
					progressCallback.SetText(String.Format(Resource.Status_Contouring_Grid_0_1,
						Path.GetFileName(strGridTablePath), Path.GetFileName(strContourTablePath)));
				}

				//Set up all our arrays for use later.
				bool [] bProcessingAreaArray = new bool[nNumPolyAreas];  //Used to determine if areas are within threshold.
				bool [] bLastAreaArray = new bool[nNumPolyAreas];        //Used to determine if areas were within threshold.
				ArrayList[] dRegionX = new ArrayList[nNumPolyAreas];     //Array of arrays with region data from certain level shells.
				ArrayList[] dRegionY = new ArrayList[nNumPolyAreas];
				double[] dAreaMinArray = new double[nNumPolyAreas];
				double[] dAreaMaxArray = new double[nNumPolyAreas];

				int i = 0;
				for (; i < nNumPolyAreas; i ++)
				{
					//Setting values for various levels.
					bProcessingAreaArray[i] = false;
					bLastAreaArray[i] = false;
					dRegionX[i] = new ArrayList();
					dRegionY[i] = new ArrayList();
					if (i == 0) 
					{
						dAreaMinArray[i] = Double.MinValue;
						dAreaMaxArray[i] = dLevelArray[0];
					} else if (i == dLevelArray.Length) 
					{
						dAreaMinArray[i] = dLevelArray[dLevelArray.Length-1];
						dAreaMaxArray[i] = Double.MaxValue;
					} else 
					{
						dAreaMinArray[i] = dLevelArray[i-1];
						dAreaMaxArray[i] = dLevelArray[i];
					}
				}

				//Main loop bounds for the Y axis of grid.
				for (int y = 0; y < nGridHeight; y ++)
				{
					if ( progressCallback != null )
					{
						// On abort the grid is still closed and the worker finished by the finally
						// block.
						if ( progressCallback.IsAborting ) { t.Close(); return false; }
				        progressCallback.Increment(1);
					}

					//Set areas to empty.
					i = 0;
					// Runs are reset at each row start so that a run never wraps from one row's
					// end into the next row. Open runs are closed after the row.
					for (; i < nNumPolyAreas; i ++)
					{
						bProcessingAreaArray[i] = false;
						bLastAreaArray[i] = false;
					}
						
					//Main loop bounds for X-axis of grid.
					for (int x = 0; x < nGridWidth; x ++)
					{
						//Get the point data.
						Grid.GetAnyGridValue(image, x, y, ref dValue, ref nNull );
            		
						//Depending on how many levels are there, check pixels for inclusion in certain levels.
						i = 0;
						for (; i < nNumPolyAreas; i ++)
						{
							//If this pixel fits in the area.
							if (nNull == 0)
							{
								// Both band ends are inclusive, so a value exactly on a level
								// falls into two neighbouring bands and is drawn in both.
								if (dValue >= dAreaMinArray[i] && dValue <= dAreaMaxArray[i])
									bProcessingAreaArray[i] = true;
								else 
									bProcessingAreaArray[i] = false;
							}
							else
							{
								// A null cell ends the open run in every band.
								bProcessingAreaArray[i] = false;
							}

							//If this area is in range.
							if (bProcessingAreaArray[i])
							{
								//If we're processing an area currently.
								if (bLastAreaArray[i] == true)
								{
									//Extend the current outline to this next pixel.
									dRegionX[i][1] = (double)dRegionX[i][1] + XRes;
								}
									//If we're not, start a new outline.
								else 
								{
									//Clear out contents of region arrays to old ones, and set up starting points.
									dRegionX[i].Clear();
									dRegionY[i].Clear();
									Grid.ImagePixel2Location(strGridTablePath, nGridHeight, nGridWidth, x, y, ref dX, ref dY);
									dRegionX[i].Add(dX);
									dRegionY[i].Add(dY);

							        dRegionX[i].Add(dX + XRes);
							        dRegionY[i].Add(dY);

									//Mark region as filled.
									bLastAreaArray[i] = true;
								}
							}
								//If the pixel is not within a certain level shell.
							else 
							{
								//If we were just processing an area, close it off to create a new polygon.
								if (bLastAreaArray[i] == true)
								{
									//Make a new polygon outline, with completed edges.
									CompleteAndSaveRegion(mapInfo, dRegionX[i], dRegionY[i], t, XRes, YRes, strLevelName[i], dAreaMinArray[i], dAreaMaxArray[i]);
									bLastAreaArray[i] = false;
								}
							}
						}
					}

					//Close off any level shell that was being created before ending its X-axis of points.
					i = 0;
					// Runs still open at the row's last cell are saved here, so each saved
					// rectangle lies within one row.
					for (; i < nNumPolyAreas; i ++)
					{
						if (bLastAreaArray[i] == true)
						{
							//Make a new polygon outline, with completed edges.
							CompleteAndSaveRegion(mapInfo, dRegionX[i], dRegionY[i], t, XRes, YRes, strLevelName[i], dAreaMinArray[i], dAreaMaxArray[i]);
							bLastAreaArray[i] = false;
						}
					}
				}

				//Close the contour file, to clean up setup and allow for combining.
				t.Close();

				if ( progressCallback != null )
				{
					progressCallback.SetText( Resource.Status_Combining );
				}

                // The union runs under Combine version 950, and 951 is set again afterwards.
                mapInfo.DoRaw("Set Combine Version 950");
				bResult = CombineRegions(mapInfo, strContourTablePath, strLevelName, cColorArray, dAreaMinArray, dAreaMaxArray, nNumPolyAreas, progressCallback);
                mapInfo.DoRaw("Set Combine Version 951");

				//Reopen the new contour file.
				mapInfo.OpenTable(strContourTablePath);
			}
			catch (Exception ex)
			{
				// Any failure reports false to the caller. Only the message goes to debug output.
				Debug.WriteLine(ex.Message);
				bResult = false;
			}
			finally
			{
				if (image != IntPtr.Zero)
				{
					Grid.CloseAnyGrid(image);
				}
		        mapInfo.WorkerFinished();
			}
			return bResult;
		}

		//This function is necessary for combining multiple outlines to fill polygon regions with various colors of the Combine function.
		private static bool CombineRegions(MIConnection mapInfo, string strContourFilename, string[] strLevelName, Color[] cColorArray, double[] dLevelLow, double[] dLevelHigh, int nNumPolyAreas, IProgressCallback progressCallback)
		{
			string strContourTableName = mapInfo.OpenTable(strContourFilename);
			string strContourQueryName = "_TempSelection";
			string strContourCombinedName = "_TempUnionObj";
			string strContourQuery;
			bool bResult = true;
			
			try
			{
			    mapInfo.SetTableFastEdit(strContourTableName, true);
				// This gives the union result a named object variable to overwrite on each band.
				mapInfo.CreatePoint(strContourCombinedName, 0, 0);

				if (progressCallback != null)
				{
			        // Progress restarts here with one tick per band.
			        progressCallback.Begin(0, nNumPolyAreas);
				}

				//Runs through all the regions to fill, each level or area.
				for (int n = 0; n < nNumPolyAreas; n ++)
				{
					if ( progressCallback != null )
					{
						if ( progressCallback.IsAborting ) { bResult = false; break; }
				        progressCallback.Increment(1);
					}

					//If the level query holds rows and their union is created, set color and create the final identifier row.
					strContourQuery = String.Format("SELECT * FROM {0} WHERE Level = \"{1}\"", strContourTableName, EscapeMapBasicString(strLevelName[n]));
					if (mapInfo.CreateTableQuery(strContourQuery, strContourQueryName)
						&& mapInfo.GetTableRowCount(strContourQueryName) > 0
						&& mapInfo.CreateObjectUnion(strContourQueryName, strContourCombinedName))
					{
						//Clear staging table, as special Combine setting erases history.
						mapInfo.ClearTable(strContourQueryName);
						// Bands beyond the end of the colour array keep the union's default
						// colour.
						if (n < cColorArray.Length)
						{
							mapInfo.SetObjectColor(strContourCombinedName, mapInfo.RGB(cColorArray[n].R, cColorArray[n].G, cColorArray[n].B));
						}
						mapInfo.InsertTableFieldValue(strContourTableName, "obj, Level, MinValue, MaxValue", 
							String.Format(MIConnection.US_CULTURE, "{0}, \"{1}\", {2}, {3}", strContourCombinedName, EscapeMapBasicString(strLevelName[n]), dLevelLow[n], dLevelHigh[n]));
					}
				}
			}
			catch
			{
				bResult = false;
			}
			//Close the table, pack it, and save it.
			mapInfo.SaveTable(strContourTableName);
			mapInfo.PackTable(strContourTableName);
			mapInfo.CloseTable(strContourTableName);
            mapInfo.CloseTable(strContourQueryName);

			return bResult;
		}

		//Doubles embedded quotes so a value can sit inside a quoted MapBasic string literal.
		private static string EscapeMapBasicString(string strValue)
		{
			// Null passes through unchanged.
			if (strValue == null)
				return strValue;
			return strValue.Replace("\"", "\"\"");
		}

		//A method that adds a TableRow to the map file with closed out edges.
		private static bool CompleteAndSaveRegion(MIConnection mapInfo, ArrayList dXArray, ArrayList dYArray, MapInfoTable table, double dCellX, double dCellY, string strLevelName, double dLevelLow, double dLevelHigh)
		{
			bool bResult = true;
			ArrayList columnValues = new ArrayList();
							
			try
			{
				//The idea behind this is to define the extra area for looking for shell bounds.
				dXArray.Add((double)dXArray[1]);                         dYArray.Add((double)dYArray[1] - dCellY);
				dXArray.Add((double)dXArray[0]);                         dYArray.Add((double)dYArray[0] - dCellY);
				dXArray.Add((double)dXArray[0]);                         dYArray.Add((double)dYArray[0]);
				columnValues.Add(strLevelName);
				columnValues.Add(dLevelLow);
				columnValues.Add(dLevelHigh);

				//Add it to the file.
				bResult = table.AddFeature(tabfile.FeatureType.TABFC_Region, columnValues, (double[])dXArray.ToArray(typeof(double)), (double[])dYArray.ToArray(typeof(double)));
			} 
			catch
			{
				bResult = false;
			}

			return bResult;
		}
	}
}
