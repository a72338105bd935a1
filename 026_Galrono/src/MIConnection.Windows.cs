using System;
using System.IO;
using System.Collections;
using System.Drawing;
using System.Runtime.CompilerServices;
using System.Text;
using System.Windows.Forms;


namespace Galrono
{
    /// <summary>
    /// MapInfo connection class
    /// </summary>
    public partial class MIConnection
    {

        public string[] GetCoordSysProjectionDescriptions(string strCoordSys)
        {
            // The coordinate system text is inserted first and a literal "{0}" is left for the
            // second Format call below. A coordinate system string that contains braces makes the
            // second Format call throw.
            string query = String.Format("CoordSysInfo;{0};{1}", strCoordSys, "{0}");
            string[] descriptions = new string[13];
            for (int i = 0; i < descriptions.Length; i++)
            {
                // This queries items 1 through 13 in order, and slot i holds item i + 1.
                descriptions[i] = DoMBXQuery(_strMainMbx, String.Format(query, i + 1));
            }
            return descriptions;
        }


        /// <summary>
        /// Get bool for lat long from coordsys
        /// </summary>
        /// <param name="strCoordSys"></param>
        /// <returns></returns>
        public bool GetCoordSysLatLong(string strCoordSys)
        {
            // The trailing comma keeps this from also matching projection numbers such as 10 or
            // 11.
            if (strCoordSys.IndexOf("Earth Projection 1,") >= 0)
                return true;
            return false;
        }

        public string GetCoordSysUnits(string strCoordSys)
        {
            // "m" is returned when the string lacks a pair of double quotes.
            string units = "m";

            // find the first quote character
            int startIndex = strCoordSys.IndexOf('\"');
            
            if (startIndex >= 0)
            {
                startIndex++;

                // grab the second quote character
                int endIndex = strCoordSys.IndexOf('\"', startIndex);

                if (endIndex >= 0)
                {
                    // For example, CoordSys Earth Projection 8, 104, "m", ... returns m.
                    units = strCoordSys.Substring(startIndex, endIndex - startIndex);                    
                }
                
            } // <-- if we found a valid starting and ending point

            return units;
        } // <-- GetCoordSysUnits

        /// <summary>
        /// This method allows you to set the units of a specified coordinate system.
        /// </summary>
        /// <remarks>This isn't exactly re-projecting the coordinate system.  This 
        /// method just allows the user to change the units, the date and the projection
        /// will all remain the same.  Basically, this method just allows the user to 
        /// change the text between the first double quote found and the second double
        /// quote found in the string containing the coord system.</remarks>
        /// <param name="strCoordSys">The string containing the coord system you wish to change 
        /// the units of.</param>
        /// <param name="units">The new units you wish to use.  Ie: "ft".</param>
        /// <returns>The modified coord system string is returned from this method.</returns>
        public string SetCoordSysUnits(string strCoordSys, string units)
        {
            // get the portion of the string that comes "before" the first
            // quote in the coordinate system

            // Coord System (BEFORE) "units" [AFTER],

            string pretext = strCoordSys;

            // find the first quote character
            int startIndex = strCoordSys.IndexOf('\"');

            if (startIndex >= 0)
            {
                startIndex++;

                // grab the second quote character
                int endIndex = strCoordSys.IndexOf('\"', startIndex);

                if (endIndex >= 0)
                {
                    // re-build the string with the new units
                    pretext = strCoordSys.Substring(0, startIndex) + units +
                        strCoordSys.Substring(endIndex, strCoordSys.Length - endIndex);
                }

            } // <-- if we found a valid starting and ending point

            return pretext;

        } // <-- SetCoordSysUnits

        public string GetMapperCoordSys(int nWinID)
        {
            return Eval(String.Format("MapperInfo({0}, {1})", nWinID, (int)MapperInfo.CoordSysClause));
        } // <-- GetMapperCoordSys

        public string GetMapperCoordSys(int nWinID, out string strCoordSysNiceName)
        {
            string retVal = Eval(String.Format("MapperInfo({0}, {1})", nWinID, (int)MapperInfo.CoordSysClause));
            strCoordSysNiceName = Eval(String.Format("MapperInfo({0}, {1})", nWinID, (int)MapperInfo.CoordSysName));
            return retVal;
        } // <-- GetMapperCoordSys

        public string GetMapperCoordSysWithBounds(int nWinID,  out string strCoordSysNiceName)
        {
            string retVal = Eval(String.Format("MapperInfo({0}, {1})", nWinID, (int)MapperInfo.CoordSysClauseWithBounds));
            strCoordSysNiceName = Eval(String.Format("MapperInfo({0}, {1})", nWinID, (int)MapperInfo.CoordSysName));
            return retVal;
        } // <-- GetMapperCoordSysWithBounds

        public string GetMapperDistanceUnits(int nMapperID)
        {
            string retVal = Eval(String.Format("MapperInfo({0}, {1})", nMapperID, (int)MapperInfo.DistUnits));

            // clean up the string
            retVal = retVal.TrimStart(new Char[] { '"' });
            retVal = retVal.TrimEnd(new Char[] { '"' });

            return retVal;
        } // <-- GetMapperDistanceUnits

        /// <summary>
        /// enum of types in DistanceType as per MapInfo's enum of types
        /// </summary>
        /// <param name="nMapperID"></param>
        /// <returns></returns>
        public DistanceType GetMapperDistanceType(int nMapperID)
        {
            return (DistanceType)Convert.ToInt32 (Eval(String.Format("MapperInfo({0}, {1})", nMapperID, (int)MapperInfo.DistCalcType)));
        } // <-- GetMapperDistanceType

        public string GetMapperXYUnits(int nMapperID)
        {
            return Eval(String.Format("MapperInfo({0}, {1})", nMapperID, (int)MapperInfo.XYUnits));
        } // <-- GetMapperXYUnits
        
        public bool GetMapperDegrees(int nMapperID)
        {
            string xyUnits = GetMapperXYUnits(nMapperID);

            // do a quick and dirty comparison check...
            if (string.Compare(xyUnits, "degree") == 0)
                return true;

            return false;
        } // <-- GetMapperDegrees
        
        public int GetMapperWindowID(string strMapper)
        {
            // Get the number of windows that are open.
            int numberOfWindows = GetNumWindows();
            string String;

            // Loop through all of the open windows.
            for (int index = 0; index < numberOfWindows; index++)
            {
                // Get the Window ID of the current window.
                int winID = GetWindowID(System.Convert.ToInt16(index + 1));

                // Get the type of the window.
                WindowType winType = GetWindowType(winID);

                // Check to see if it is a mapper.
                if (winType == WindowType.Mapper)
                {
                    // Get the name of the Mapper.
                    String = Eval(String.Format("WindowInfo({0}, {1})", winID, (int)WindowInfo.Name));

                    // Check to see if it is the right mapper.
                    if (String == strMapper)
                    {
                        // Return the window ID.
                        return winID;
                    }
                }
            }

            // 0 means no mapper has that name.
            return 0;
        }

        public void GetMapperArray(out string[] mapWindowNames, out int[] mapWindowIDs)
        {
            int numMappers = GetNumMappers();
            int index, counter;
            // Get the number of windows that are open.
            int numberOfWindows = GetNumWindows();

            // The arrays are sized by the mapper count, and the loop below assumes it finds
            // exactly that many mapper windows.
            mapWindowNames = new string[numMappers];
            mapWindowIDs = new int[numMappers];

            counter = 0;
            // Loop through all of the open windows.
            for (index = 0; index < numberOfWindows; index++)
            {
                // Get the Window ID of the current window.
                int winID = GetWindowID(System.Convert.ToInt16(index + 1));

                // Get the type of the window.
                WindowType winType = GetWindowType(winID);

                // Check to see if it is a mapper.
                if (winType == WindowType.Mapper)
                {
                    mapWindowNames[counter] = Eval(String.Format("WindowInfo({0}, {1})", winID, (int)WindowInfo.Name));
                    mapWindowIDs[counter] = winID;
                    counter++;
                }
            }
        }

        public string[] GetMapperArray()
        {
            int numMappers = GetNumMappers();
            int index, counter;
            string[] names;

            // Get the number of windows that are open.
            int numberOfWindows = GetNumWindows();

            names = new string[numMappers];

            counter = 0;
            // Loop through all of the open windows.
            for (index = 0; index < numberOfWindows; index++)
            {
                // Get the Window ID of the current window.
                int winID = GetWindowID(System.Convert.ToInt16(index + 1));

                // Get the type of the window.
                WindowType winType = GetWindowType(winID);

                // Check to see if it is a mapper.
                if (winType == WindowType.Mapper)
                {
                    names[counter] = Eval(String.Format("WindowInfo({0}, {1})", winID, (int)WindowInfo.Name));
                    counter++;
                }
            }
            return names;
        }



        public int GetMapperNumLayers(int nMapperID)
        {
            return System.Convert.ToInt32(Eval(String.Format("MapperInfo({0}, {1})", nMapperID, (int)MapperInfo.NumLayers)));
        }

        public string[] GetMapperLayerArray(int nMapperID)
        {
            // Get the number of layers in the mapper.
            int numberOfLayers = GetMapperNumLayers(nMapperID);

            // Create the layer arrays.
            string[] layerArray = new string[numberOfLayers];

            // Loop through all of the layers of the mapper.
            for (int index = 0; index < numberOfLayers; index++)
            {
                // Get the name of the layer.
                layerArray[index] = Eval(String.Format("LayerInfo({0}, {1}, {2})", nMapperID, index + 1, (int)LayerInfo.Name));
            }


            return layerArray;
        }




        /// <summary>
        /// Gets if the given layer is visible in the mapper
        /// </summary>
        /// <param name="nMapperID">MapInfo window ID of the mapper</param>
        /// <param name="layer">Name of the layer to test</param>
        /// <returns>True if the layer is visible, false otherwise.</returns>
        public bool GetMapperLayerVisible(int nMapperID, string layer)
        {

            string[] layers = GetMapperLayerArray(nMapperID);
            // The layer is matched by exact name, and Array.IndexOf is 0-based, hence the + 1
            // below. A name that is not in the mapper returns false.
            int index = Array.IndexOf(layers, layer);

            bool visible = false;
            if (index >= 0)
            {
                if (Convert.ToInt32(Eval(String.Format("LayerInfo({0}, {1}, {2})", nMapperID, index + 1, (int)LayerInfo.Display))) != 0)
                    visible = true;
            }
            return visible;
        }




        public bool SetMapperZoomEntireLayer(int nMapperID, int nLayerID)
        {
            bool success = true;

            // Attempt the "Set Map Window" command.
            try
            {
                success = Do(String.Format("Set Map Window {0} Zoom Entire Layer {1}", nMapperID, nLayerID));
            }
            catch
            {
                success = false;
            }
            return success;
        }

        public bool SetMapperZoomEntireLayer(int nMapperID, string layerName)
        {
            bool success = true;

            // Attempt the "Set Map Window" command.
            try
            {
                success = Do(String.Format("Set Map Window {0} Zoom Entire Layer {1}", nMapperID, layerName));
            }
            catch
            {
                success = false;
            }
            return success;
        }

        public bool SetMapperZoom(int nMapperID, double dZoom)
        {
            // declared the variable to return.
            bool success = true;

            // Attempt the "Set Map Window" command.
            try
            {
                // The invariant culture format keeps '.' as the decimal separator in the command
                // text whatever the user's locale is.
                success = Do(String.Format(US_CULTURE, "Set Map Window {0} Zoom {1}", nMapperID, dZoom));
            }
            catch
            {
                success = false;
            }

            // Return the value.
            return success;
        }

        public double GetMapperZoom(int nMapperID)
        {
            return Convert.ToDouble (Eval(String.Format("Format$(MapperInfo({0}, {1}), \"0.0000000000\")", nMapperID, (int)MapperInfo.Zoom)));
        }

        
        public bool SetMapperZoom(int nMapperID, double dZoom, string units)
        {
            // declared the variable to return.
            bool success = true;

            // Attempt the "Set Map Window" command.
            try
            {
                success = Do(String.Format(US_CULTURE, "Set Map Window {0} Zoom {1} Units \"{2}\"", nMapperID, dZoom, units));
            }
            catch
            {
                success = false;
            }

            // Return the value.
            return success;
        }

        public bool SetMapperCenter(int nMapperID, double centerX, double centerY)
        {
            // declared the variable to return.
            bool success = true;

            // Attempt the "Set Map Window" command.
            try
            {
                success = Do(String.Format(US_CULTURE, "Set Map Window {0} Center({1},{2})", nMapperID, centerX, centerY));
            }
            catch
            {
                success = false;
            }

            // Return the value.
            return success;
        }

        public void GetMapperCenter(int nMapperID, out double centerX, out double centerY)
        {            
            centerX = Convert.ToDouble(Eval(String.Format("Format$(MapperInfo({0}, {1}), \"0.0000000000\")", nMapperID, (int)MapperInfo.CenterX)));
            centerY = Convert.ToDouble(Eval(String.Format("Format$(MapperInfo({0}, {1}), \"0.0000000000\")", nMapperID, (int)MapperInfo.CenterY)));
        }

        public bool GetMapperExtents(int nMapperID, out double dXMin, out double dYMin, out double dXMax, out double dYMax)
        {
            // declared the variable to return.
            bool success = true;

            // Attempt to get the bounds of the current zoom
            try
            {
                // Get the bounds coordinates.
                dXMin = Convert.ToDouble(Eval(String.Format("Format$(MapperInfo({0}, {1}), \"0.0000000000\")", nMapperID, (int)MapperInfo.MinX)));
                dYMin = Convert.ToDouble(Eval(String.Format("Format$(MapperInfo({0}, {1}), \"0.0000000000\")", nMapperID, (int)MapperInfo.MinY)));
                dXMax = Convert.ToDouble(Eval(String.Format("Format$(MapperInfo({0}, {1}), \"0.0000000000\")", nMapperID, (int)MapperInfo.MaxX)));
                dYMax = Convert.ToDouble(Eval(String.Format("Format$(MapperInfo({0}, {1}), \"0.0000000000\")", nMapperID, (int)MapperInfo.MaxY)));
            }
            catch
            {
                // If any of the four reads fails, all four outputs are zeroed, so callers never
                // get a partial extent.
                dXMin = 0.0;
                dXMax = 0.0;
                dYMin = 0.0;
                dYMax = 0.0;
                success = false;
            }

            // Return the value.
            return success;
        }

        public bool GetWindowSize(int nWinID, out double dXSize, out double dYSize)
        {
            return GetWindowSize(nWinID, out dXSize, out dYSize, "");
        }

        public double GetMapperScale(int nMapperID)
        {
            string units = GetMapperDistanceUnits(nMapperID);
            string paperUnits = Eval("SessionInfo(4)");
            // The scale is read with both distance and page units in centimetres. Both units
            // read beforehand are set back afterwards.
            Do("Set Distance units \"cm\"");
            Do("Set Page units \"cm\"");
            double scale = Convert.ToDouble(Eval(String.Format("Format$(MapperInfo({0}, {1}), \"0.0000000000\")", nMapperID, (int)MapperInfo.Scale)));

            // Restore user units
            Do("Set Distance Units \"{0}\"", units);
            Do("Set Paper Units \"{0}\"", paperUnits);
            return scale;
        }

        public bool GetWindowSize(int nWinID, out double dXSize, out double dYSize, string units)
        {
            bool success = true;

            // Attempt to get the size of the specified window
            try
            {
                // An empty units string leaves the current paper units as they are.
                if (units.Length > 0)
                    Do(String.Format("Set Paper Units \"{0}\"", units));

                // Get the size coordinates.
                dXSize = System.Convert.ToDouble(Eval(String.Format("WindowInfo({0}, {1})", nWinID, (int)WindowInfo.Width)), US_CULTURE);
                dYSize = System.Convert.ToDouble(Eval(String.Format("WindowInfo({0}, {1})", nWinID, (int)WindowInfo.Height)), US_CULTURE);
            }
            catch
            {
                dXSize = 0.0;
                dYSize = 0.0;
                success = false;
            }

            // Return the value.
            return success;
        }

        public bool GetWindowSize(int nWinID, out double dXSize, out double dYSize, out double dXPos, out double dYPos, string units)
        {
            bool success = true;

            // Attempt to get the size of the specified window
            try
            {
                if (units.Length > 0)
                    Do(String.Format("Set Paper Units \"{0}\"", units));

                // Get the size coordinates.
                dXSize = System.Convert.ToDouble(Eval(String.Format("WindowInfo({0}, {1})", nWinID, (int)WindowInfo.Width)), US_CULTURE);
                dYSize = System.Convert.ToDouble(Eval(String.Format("WindowInfo({0}, {1})", nWinID, (int)WindowInfo.Height)), US_CULTURE);
                dXPos = System.Convert.ToDouble(Eval(String.Format("WindowInfo({0}, {1})", nWinID, (int)WindowInfo.X)), US_CULTURE);
                dYPos = System.Convert.ToDouble(Eval(String.Format("WindowInfo({0}, {1})", nWinID, (int)WindowInfo.Y)), US_CULTURE);
            }
            catch
            {
                dXSize = 0.0;
                dYSize = 0.0;
                dXPos = 0.0;
                dYPos = 0.0;
                success = false;
            }

            // Return the value.
            return success;
        }

        public bool SetWindowMin(int nWinID)
        {
            // declared the variable to return.
            bool success = true;

            // Attempt the "Set Window" command.
            try
            {
                success = Do(String.Format(US_CULTURE, "Set Window {0} Min", nWinID));
            }
            catch
            {
                success = false;
            }

            // Return the value.
            return success;
        }

        public bool SetWindowFront(int nWinID)
        {
            // declared the variable to return.
            bool success = true;

            // Attempt the "Set Window" command.
            try
            {
                success = Do(String.Format(US_CULTURE, "Set Window {0} Front", nWinID));
            }
            catch
            {
                success = false;
            }

            // Return the value.
            return success;
        }

        /// <summary>
        /// This method will size a specified window and return a bool to indicate
        /// success or failure in this endeavor.
        /// </summary>
        /// <param name="nWinID">The Window ID of the window whose size you wish to
        /// set.</param>
        /// <param name="dXSize">The new width in centimeters that the window specified in <paramref name="nWinID"/>
        /// should be.</param>
        /// <param name="dYSize">The new height in centimeters that the window specified in <paramref name="nWinID"/>
        /// should be.</param>
        /// <returns>A bool is returned by this method indicating the success or failure of the operation.</returns>
        public bool SetWindowSize(int nWinID, double dXSize, double dYSize)
        {
            return SetWindowSize(nWinID, dXSize, dYSize, "cm");
        }

        public bool SetWindowSize(int nWinID, double dXSize, double dYSize, string units)
        {
            // declared the variable to return.
            bool success = true;

            // Attempt the "Set Window" command.
            try
            {
                if (units.Length > 0)
                    Do(String.Format("Set Paper Units \"{0}\"", units));

                // Change the size of the window.
                success = Do(String.Format(US_CULTURE, "Set Window {0} Width {1} Height {2}", nWinID, dXSize, dYSize));
            }
            catch
            {
                success = false;
            }

            // Return the value.
            return success;
        }

        public bool SetWindowSize(int nWinID, double dXSize, double dYSize, double dXPos, double dYPos, string units)
        {
            // declared the variable to return.
            bool success = true;

            // Attempt the "Set Window" command.
            try
            {
                // Change the size and positition of the window.
                success = Do(String.Format(US_CULTURE, "Set Window {0} Position ({1}, {2}) Units \"{3}\" Width {4} Units \"{5}\" Height {6} Units \"{7}\"", nWinID, dXPos, dYPos, units, dXSize, units, dYSize, units));
            }
            catch
            {
                success = false;
            }

            // Return the value.
            return success;
        }

        public string GetMapperCosmeticLayerName(int nMapperID)
        {

            // Get the name of the cosmetic layer from the mapper.
            return Eval(String.Format("LayerInfo({0}, {1}, {2})", nMapperID, 0, (int)LayerInfo.Name));



        }

        /// <summary>
        /// Creates a new mapper window from a linked layer
        /// </summary>
        /// <param name="strLayer">The layer to map from.</param>
        /// <returns>True if successful, false if there are any problems.</returns>
        public bool NewMapper(string strLayer)
        {
            return Do(String.Format("Map From {0}", strLayer));
        }

        public bool NewMapper(params string[] strLayers)
        {
            StringBuilder layersStr = new StringBuilder();
            layersStr.Append("Map From ");
            // Layers are joined with commas. An empty list sends "Map From " with no table.
            for (int i = 0; i < strLayers.Length; i++)
            {
                if (i > 0)
                    layersStr.Append(",");
                layersStr.Append(strLayers[i]);
            }
            return Do(layersStr.ToString());
        }


        public bool NewBrowser(string strLayer)
        {
            return Do(String.Format("Browse * From {0}", strLayer));
        }




        /// <summary>
        /// Removes the given layer from the given mapper
        /// </summary>
        /// <param name="strLayer">The layer to remove</param>
        /// <param name="nWinID">The window ID of the hosting MapInfo mapper</param>
        /// <returns>True if successful, false otherwise</returns>
        public bool RemoveLayerFromMapper(string strLayer, int nWinID)
        {
            string removeCmd = String.Format("Remove Map Window {0} Layer {1}", nWinID, strLayer);
            return Do(removeCmd);
        }

        /// <summary>
        /// Adds the given layer to the given mapper
        /// </summary>
        /// <param name="strLayer">The layer to add.</param>
        /// <param name="nWinID">The window ID of the host mapper.</param>
        /// <returns>True if successful, false otherwise.</returns>
        public bool AddLayerToMapper(string strLayer, int nWinID)
        {
            return AddLayerToMapper(strLayer, nWinID, false);
        }

        /// <summary>
        /// Adds the given layer to the given mapper
        /// </summary>
        /// <param name="strLayer">The layer to add.</param>
        /// <param name="nWinID">The window ID of the host mapper.</param>
        /// <param name="bAnimate">True to animate the new layer, false if not.</param>
        /// <returns>True if successful, false otherwise.</returns>
        public bool AddLayerToMapper(string strLayer, int nWinID, bool bAnimate)
        {
            string addCmd = String.Format("Add Map Window {0} Layer {1}", nWinID, strLayer);
            if (bAnimate) addCmd += " Animate";
            return Do(addCmd);
        }

        /// <summary>
        /// Adds the given layer to the given mapper
        /// </summary>
        /// <param name="strLayer">The layer to add.</param>
        /// <param name="nWinID">The window ID of the host mapper.</param>
        /// <returns>True if successful, false otherwise.</returns>
        public bool AddLayerToMapperAuto(string strLayer, int nWinID)
        {
            string addCmd = String.Format(US_CULTURE, "Add Map Window {0} Auto Layer {1}", nWinID, strLayer);
            return Do(addCmd);
        }

        public bool AddLayersToMapper(int nWinID, params string[] layers)
        {
            // At least one layer is required. An empty array throws IndexOutOfRangeException.
            string addCmd = String.Format("Add Map Window {0} Layer {1}", nWinID, layers[0]);
            for (int i = 1; i < layers.Length ; i++)
                addCmd += String.Format(",{0}", layers[i]);
            return Do(addCmd);
        }


        public int GetSelectionCount()
        {

            int retVal;
            string queryResult = Eval(String.Format("SelectionInfo({0})", (int)SelectionInfo.Count));
            // The engine gives an empty string when nothing is selected, and that is read as 0.
            if (queryResult.Length == 0)
                retVal = 0;
            else
                retVal = System.Convert.ToInt32(queryResult);
            return retVal;
        }

        public string GetSelectionName()
        {
            return Eval(String.Format("SelectionInfo({0})", (int)SelectionInfo.SelectionName));
        }

        public string GetSelectionBaseTable()
        {
            return Eval(String.Format("SelectionInfo({0})", (int)SelectionInfo.TableName));
        }

        public int GetTableCount()
        {
            string strRetVal = Eval("NumTables()");
            // An empty reply is read as no tables.
            if( strRetVal.Length == 0 )
                return 0;
            else
                return Convert.ToInt32( strRetVal );
        }

        public int GetTableWindowID(string strTable)
        {
            // The first mapper showing the table wins, and 0 means the table is in no mapper.
            int retVal = 0;
            // Get the number of windows that are open.
            int numberOfWindows = GetNumWindows();

            // Loop through all of the open windows.
            for (int windowIndex = 0; windowIndex < numberOfWindows; windowIndex++)
            {
                // Get the Window ID of the current window.
                int winID = GetWindowID(System.Convert.ToInt16(windowIndex + 1));

                // Get the type of the window.
                WindowType winType = GetWindowType(winID);

                // Check to see if it is a mapper.
                if (winType == WindowType.Mapper)
                {
                    // Get then nuber of layers in the mapper.
                    int numberOfLayers = GetMapperNumLayers(winID);
                    string layer;

                    // Loop through all of the layers of the mapper.
                    for (int layerIndex = 0; layerIndex < numberOfLayers; layerIndex++)
                    {
                        // Get the name of the layer.
                        layer = Eval(String.Format("LayerInfo({0}, {1}, {2})", winID, layerIndex + 1, (int)LayerInfo.Name));
                        if (layer == strTable)
                        {
                            retVal = winID;
                            return retVal;
                        }
                    }
                    
                    // Get the name of the cosmetic layer from the mapper.
                    string name = GetMapperCosmeticLayerName(winID);                    
                    // Layer 0 is the cosmetic layer. It is checked after the numbered layers,
                    // which start at 1.
                    if( name == strTable )
                    {
                        retVal = winID;
                        return retVal;
                    }

                }
            }

            return retVal;
        }







        /// <summary>
        /// Gets the MapInfo mapper window ID of the mapper in which the table is editable
        /// </summary>
        /// <param name="strTable">The table being queried.</param>
        /// <returns>The Window ID of the mapper if found, 0 if the table is not in a mapper.</returns>
        public int GetTableEditableWindowID(string strTable)
        {
            int retVal = 0;
            // Get the number of windows that are open.
            int numberOfWindows = GetNumWindows();
            bool editable = false;

            // Loop through all of the open windows.
            for (int windowIndex = 0; windowIndex < numberOfWindows; windowIndex++)
            {
                // Get the Window ID of the current window.
                int winID = GetWindowID(System.Convert.ToInt16(windowIndex + 1));

                // Get the type of the window.
                WindowType winType = GetWindowType(winID);

                // Check to see if it is a mapper.
                if (winType == WindowType.Mapper)
                {
                    // The first mapper in which the layer is editable is returned.
                    editable = GetMapperLayerEditable(winID, strTable);
                    if( editable )
                    {
                        retVal = winID;
                        return retVal;
                    }
                }
            }

            return retVal;
        }

        public int GetTableMapperID(string strTable)
        {
            return GetTableWindowID(strTable);
        }

        public bool IsTableInWindowID(string strTable, int nWinID)
        {
            string layer;
            if (GetWindowType(nWinID) == WindowType.Mapper)
            {
                // Get then nuber of layers in the mapper.
                int numberOfLayers = GetMapperNumLayers(nWinID);

                // Loop through all of the layers of the mapper.
                for (int layerIndex = 0; layerIndex < numberOfLayers; layerIndex++)
                {
                    // Get the name of the layer.
                    layer = Eval(String.Format("LayerInfo({0}, {1}, {2})", nWinID, layerIndex + 1, (int)LayerInfo.Name));
                    if (layer == strTable)
                        return true;
                }
            }
            return false;
        }

        public int GetTableMapperUsage(string strTable, out int[] winIDArray, out int[] winPosArray)
        {
            ArrayList ids = new ArrayList();
            ArrayList positions = new ArrayList();
            string layer;
            // Get the number of windows that are open.
            int numberOfWindows = GetNumWindows();

            // Loop through all of the open windows.
            for (int windowIndex = 0; windowIndex < numberOfWindows; windowIndex++)
            {
                // Get the Window ID of the current window.
                int winID = GetWindowID(System.Convert.ToInt16(windowIndex + 1));

                // Get the type of the window.
                WindowType winType = GetWindowType(winID);

                // Check to see if it is a mapper.
                if (winType == WindowType.Mapper)
                {
                    // Get then nuber of layers in the mapper.
                    int numberOfLayers = GetMapperNumLayers(winID);

                    // Loop through all of the layers of the mapper.
                    for (int layerIndex = 0; layerIndex < numberOfLayers; layerIndex++)
                    {
                        // Get the name of the layer.
                        layer = Eval(String.Format("LayerInfo({0}, {1}, {2})", winID, layerIndex + 1, (int)LayerInfo.Name));
                        if (layer == strTable)
                        {
                            ids.Add(winID);
                            // Positions are 1-based, as LayerInfo uses them and as TableReopen
                            // expects them.
                            positions.Add(layerIndex + 1);
                            // Only the first matching layer in each mapper is recorded. A table
                            // shown twice in one mapper yields one entry, with the lower position.
                            break;
                        }
                    }

                }
            }
            // The ArrayList holds boxed ints, so ToArray(typeof(int)) is needed to get an int[].
            winIDArray = (int[])ids.ToArray(typeof(int));
            winPosArray = (int[])positions.ToArray(typeof(int));
            return ids.Count;
        }


        public int PointsToPenWidth(double pointWidth)
        {
            // Types: 0 if the pixel width is invalid, 10 to 2037 for points, or 40 to 1600 for pixels.
            int width = 20;

            if (pointWidth >= 0 && pointWidth <= 203.7)
                width = System.Convert.ToInt32(Eval(String.Format(US_CULTURE, "PointsToPenWidth({0})", pointWidth)));
            return width;
        }

        /// <summary>
        /// Determines if a pen width is specified in pixels or points.
        /// </summary>
        /// <param name="penWidth">Width in points or pixels.</param>
        /// <returns>True if the width is in points, false if in pixels.</returns>
        /// <remarks>MI pen widths are not specified directly like most programs.  Points, when passed directly to
        /// mapinfo will be > 9.  Pixels are expressed as numbers > 39.  A result of false indicates that the pen
        /// width is in pixels and a result of true indicates that it is in points.</remarks>
        public bool IsPenWidthPixels(int penWidth)
        {
            // Determine if the pen width is points or pixels.  True indicates points, in our case we want false
            string retVal = Eval(String.Format("IsPenWidthPixels({0})", penWidth));
            if (retVal == "T")
                return true;
            else
                return false;
        }

        public double PenWidthToPoints(int penWidth)
        {
            double width = 1d;
            bool isPixels = IsPenWidthPixels(penWidth);
            // Widths below 10, or ones the engine does not flag as points, return 1.
            if (!isPixels && penWidth >= 10)
                width = Convert.ToDouble(Eval(String.Format("PenWidthToPoints({0})", penWidth)));
            return width;
        }

        public void TableCloseAndReopen(string strTable)
        {
            int[] winIDArray, winPosArray;
            if (GetTableMapperUsage(strTable, out winIDArray, out winPosArray) > 0)
            {
                string strPath = GetTablePath(strTable);
                CloseTable(strTable);
                // The layer positions must be captured before CloseTable, because closing removes
                // the layer from every mapper. OpenTableAs may return a different alias, and that
                // alias is the one added back.
                strTable = OpenTableAs(strPath, strTable);
                for (int i = 0; i < winIDArray.Length; i++)
                {
                    if (IsValidWindow(winIDArray[i]))
                    {
                        AddLayerToMapper(strTable, winIDArray[i]);
                        // Position 1 needs no reorder. A recorded position beyond the current
                        // layer count is skipped as well, which leaves the layer wherever it was
                        // added.
                        if (winPosArray[i] != 1)
                        {
                            // This rebuilds the layer order so that the reopened layer returns to
                            // its old 1-based slot. For example, with 4 layers and an old position
                            // of 3, the order is {2, 3, 1, 4}.
                            int[] layerOrder = new int[GetMapperNumLayers(winIDArray[i])];
                            if (winPosArray[i] <= layerOrder.Length)
                            {
                                layerOrder[winPosArray[i] - 1] = 1;
                                int ctr = 2;
                                for (int j = 0; j < layerOrder.Length; j++)
                                    if (j != winPosArray[i] - 1) layerOrder[j] = ctr++;
                                SetMapperLayerOrder(winIDArray[i], layerOrder);
                            }
                        }
                    }
                    else
                    {
                        // If the recorded window has since closed, the table is shown in a new
                        // mapper instead.
                        NewMapper(strTable);
                    }
                }
            }
            else
            {
                string strPath = GetTablePath(strTable);
                CloseTable(strTable);
                OpenTableAs(strPath, strTable);
            }
        }

        /// <summary>
        /// After a table is closed and reopened, adds it back to the mappers it was shown in
        /// </summary>
        /// <param name="strTable"></param>
        /// <param name="winIDArray"></param>
        /// <param name="winPosArray"></param>
        public void TableReopen(string strTable, int[] winIDArray, int[] winPosArray)
        {
            // The two arrays are parallel, as produced by GetTableMapperUsage. winPosArray must be
            // at least as long as winIDArray.
            for (int i = 0; i < winIDArray.Length; i++)
            {
                if (IsValidWindow(winIDArray[i]))
                {
                    AddLayerToMapper(strTable, winIDArray[i]);
                    if (winPosArray[i] != 1)
                    {
                        int[] layerOrder = new int[GetMapperNumLayers(winIDArray[i])];
                        if (winPosArray[i] <= layerOrder.Length)
                        {
                            layerOrder[winPosArray[i] - 1] = 1;
                            int ctr = 2;
                            for (int j = 0; j < layerOrder.Length; j++)
                                if (j != winPosArray[i] - 1) layerOrder[j] = ctr++;
                            SetMapperLayerOrder(winIDArray[i], layerOrder);
                        }
                    }
                }
                else
                {
                    NewMapper(strTable);
                }
            }
        }

        public bool GetTableUsed(string strTable)
        {
            // A table counts as used if any mapper or browser shows it.
            if (GetTableWindowID(strTable) > 0)
                return true;
            else if (GetTableBrowserID(strTable) > 0)
                return true;
            return false;
        }
        public int GetTableBrowserID(string strTable)
        {
            // Get the number of windows that are open.
            int numberOfWindows = GetNumWindows();

            // Loop through all of the open windows.
            for (int windowIndex = 0; windowIndex < numberOfWindows; windowIndex++)
            {
                // Get the Window ID of the current window.
                int winID = GetWindowID(System.Convert.ToInt16(windowIndex + 1));

                // Get the type of the window.
                WindowType winType = GetWindowType(winID);

                // Check to see if it is a browser.
                if (winType == WindowType.Browser)
                {
                    // Check the table shown in the browser.
                    if (GetWindowTable(winID) == strTable)
                        return winID;
                }
            }

            return 0;
        }

        public bool IsGridTable(string strTable)
        {
            // Make sure its an MI table
            string path = GetTablePath(strTable);
            // Only image tables are checked on disk. Any other table type returns false without
            // opening a file.
            if (GetTableType(strTable) != TableType.Image)
                return false;
            return IsGridTab(path);
        }

        private bool IsGridTab(string strTabPath)
        {
            bool ret = false;
            try
            {
                // The file is read line by line, trimmed and upper-cased. A RasterStyle 6 1 line
                // makes the result true and stops all further checks. Otherwise the last FILE line
                // whose quoted name ends the line decides the result by its extension.
                StreamReader fc = new StreamReader(File.Open(strTabPath, FileMode.Open, FileAccess.Read), Encoding.Default);
                string line = null;
                string line2 = null;
                while ((line = fc.ReadLine()) != null)
                {
                    // Once the result is true, the remaining lines are skipped, so a later FILE
                    // line cannot turn it back to false.
                    if ( ret )
                        continue;
                    line2 = line.ToUpper().Trim();
                    if (line2.IndexOf("RASTERSTYLE 6 1") >= 0)
                    {
                        ret = true;
                        continue;
                    }
                    if (line2.StartsWith("FILE"))
                    {
                        string line3 = line2;
                        int startIdx = line3.IndexOf('"');
                        int extIdx = line3.LastIndexOf('.');
                        int endIdx = line3.LastIndexOf('"');
                        // The opening quote must sit after the keyword (index 4 or more) and
                        // before the last dot, and the closing quote must be the final character.
                        // For example, FILE "A.B.GRD" yields the extension GRD. A FILE line
                        // without this shape leaves the earlier result unchanged.
                        if (startIdx >= 4 && startIdx < extIdx && endIdx == line3.Length - 1)
                        {
                            int len = (endIdx - extIdx) - 1;
                            string ext = line3.Substring(extIdx + 1, len);
                            if (ext == "GRD" || ext == "ERS" || ext == "USG" ||
                                ext == "GXF" || ext == "DEM" || ext == "GRC" ||
                                ext == "TAR" || ext == "BIL" || ext == "ADF" ||
                                ext == "ASC" || ext == "MIG" || ext == "XYZ" ||
                                ext == "FLT" || ext == "DIR" || ext == "DTO" ||
                                ext == "DT1" || ext == "DT2")
                                ret = true;
                            else
                                ret = false;
                        }
                    }
                }
                fc.Close();
            }
            catch
            {
            }
            return ret;
        }

        public bool IsImageTable(string strTable)
        {
            string path = GetTablePath(strTable);
            // An empty path returns false before the table type is looked up.
            if (String.IsNullOrEmpty(path))
                return false;
            if (GetTableType(strTable) != TableType.Image)
                return false;
            return IsImageTab(path);
        }

        private bool IsImageTab(string strTabPath)
        {
            bool ret = false;
            try
            {
                StreamReader fc = new StreamReader(File.Open(strTabPath, FileMode.Open, FileAccess.Read), Encoding.Default);
                string line = null;
                string line2 = null;
                while ((line = fc.ReadLine()) != null)
                {
                    if (ret)
                        continue;
                    line2 = line.ToUpper().Trim();
                    // A RasterStyle 6 1 line rules the table out as an image and stops reading.
                    // This only happens if no image FILE line has already set the result, because
                    // after that every line is skipped.
                    if (line2.IndexOf("RASTERSTYLE 6 1") >= 0)
                    {
                        ret = false;
                        break;
                    }
                    if (line2.StartsWith("FILE"))
                    {
                        string line3 = line2;
                        int startIdx = line3.IndexOf('"');
                        int extIdx = line3.LastIndexOf('.');
                        int endIdx = line3.LastIndexOf('"');
                        // The same FILE line shape applies as in IsGridTab. For example, FILE
                        // "photo.jpeg" yields JPEG.
                        if (startIdx >= 4 && startIdx < extIdx && endIdx == line3.Length - 1)
                        {
                            int len = (endIdx - extIdx) - 1;
                            string ext = line3.Substring(extIdx + 1, len);
                            if (ext == "PNG" || ext == "JPG" || ext == "JPEG" ||
                                ext == "GIF" || ext == "TIF" || ext == "TIFF" ||
                                ext == "BMP" || ext == "ECW" || ext == "JP2")
                                ret = true;
                            else
                                ret = false;
                        }
                    }
                }
                fc.Close();
            }
            catch
            {
            }
            return ret;
        }


        public bool IsMIRasterTable(string strTable)
        {
            string path = GetTablePath(strTable);
            if (String.IsNullOrEmpty(path))
                return false;
            if (GetTableType(strTable) != TableType.Image)
                return false;
            return IsMIRasterTab(path);
        }

        private bool IsMIRasterTab(string strTabPath)
        {
            bool ret = false;
            try
            {
                StreamReader fc = new StreamReader(File.Open(strTabPath, FileMode.Open, FileAccess.Read), Encoding.Default);
                string line = null;
                string line2 = null;
                while ((line = fc.ReadLine()) != null)
                {
                    if( ret == true )
                        continue;
                    // Unlike the other table-file readers, lines here are not trimmed. IndexOf
                    // still finds the style text anywhere on the line.
                    line2 = line.ToUpper();
                    if (line2.IndexOf("RASTERSTYLE 4 1") >= 0)
                    {
                        ret = true;
                        continue;
                    }
                    if (line2.IndexOf("RASTERSTYLE 9 1") >= 0)
                    {
                        ret = true;
                        continue;
                    }
                }
                fc.Close();
            }
            catch
            {
            }
            return ret;
        }

        public Color GetImageTabTransparentColor(string strPath)
        {
            // Color.Transparent is returned when the file has no RASTERSTYLE 7 line or cannot be
            // read. Callers can use it to mean "no transparent colour set".
            Color color = Color.Transparent;
            bool found = false;
            try
            {
                StreamReader fc = new StreamReader(File.Open(strPath, FileMode.Open, FileAccess.Read), Encoding.Default);
                string line = null;
                string line2 = null;
                while ((line = fc.ReadLine()) != null)
                {
                    // Only the first RASTERSTYLE 7 line counts. The loop still reads to the end of
                    // the file.
                    if (found)
                        continue;
                    line2 = line.ToUpper();
                    if (line2.IndexOf("RASTERSTYLE 7 ") >= 0)
                    {
                        string[] split = line2.Trim().Split(' ');
                        // The third space-separated token of the trimmed "RASTERSTYLE 7 n" line is
                        // the packed colour. Alpha is forced to 255 so the result is opaque. A
                        // line with fewer than three tokens or a non-numeric token throws, and the
                        // catch below then returns whatever colour had been set so far.
                        color = Color.FromArgb(255, Color.FromArgb(Convert.ToInt32(split[2])));
                        // Color.FromArgb(int) reads the low byte as blue, but the stored value
                        // puts red in the low byte, so blue and red are swapped back here.
                        // SetImageTransparentColor passes B, G, R to RGB for the same reason, so a
                        // colour written there reads back unchanged here.
                        color = Color.FromArgb(color.B, color.G, color.R);
                        found = true;
                        continue;
                    }
                }
                fc.Close();
            }
            catch
            {
            }
            return color;
        }
        public Color GetImageTransparentColor(string strTable)
        {
            // Make sure its an MI table
            string path = GetTablePath(strTable);            
            return GetImageTabTransparentColor(path);
        }

        public void SetImageTransparentColor(string strTable, Color color)
        {
            string path = GetTablePath(strTable);
            string strLine = string.Format("   RasterStyle 7 {0}", RGB(color.B, color.G, color.R));
            int changes = 0;

            // Set transparency style first so MIQT can read and set itself up
            this.RewriteTabWithChangedLine(path, "RASTERSTYLE 4 ", "   RasterStyle 4 1", false, true);

            // Try to update the existing RASTERSTYLE 7 line
            changes = this.RewriteTabWithChangedLine(path, "RASTERSTYLE 7 ", strLine, false, false);
            if (changes == 0)
            {
                // No existing RASTERSTYLE 7 line found, need to write one.
                // If we had to add a style 7 line, make sure 4 is 1!
                // Some MI writes (Selection tables) don't include RASTERSTYLE 7 (alpha) line by default so we need to add them
                this.RewriteTabWithChangedLine(path, "RASTERSTYLE 4 ", "   RasterStyle 4 1", false, true);
                // This adds the colour line before a "ReadOnly" or "begin_metadata" line when one
                // exists, otherwise at the end of the file.
                changes = this.RewriteTabWithChangedLine(path, "RASTERSTYLE 7 ", strLine, false, true);
            }

            // The table is closed and reopened only when the file actually changed, so the engine
            // picks up the new style. Its layer positions are restored by TableCloseAndReopen.
            if (changes > 0)
                TableCloseAndReopen(strTable);
        }

        /// <summary>
        /// This edits the table file the same way as SetImageTransparentColor, but it does not
        /// reopen the table. A table that is already open keeps its old style until it is reopened.
        /// </summary>
        public void SetImageTabTransparentColor(string strTablePath, Color color)
        {
            string strLine = string.Format("   RasterStyle 7 {0}", RGB(color.B, color.G, color.R));
            int changes = 0;

            // Set transparency style first so MIQT can read and set itself up
            this.RewriteTabWithChangedLine(strTablePath, "RASTERSTYLE 4 ", "   RasterStyle 4 1", false, true);

            // Try to update the existing RASTERSTYLE 7 line
            changes = this.RewriteTabWithChangedLine(strTablePath, "RASTERSTYLE 7 ", strLine, false, false);
            if (changes == 0)
            {
                // No existing RASTERSTYLE 7 line found, need to write one.
                // If we had to add a style 7 line, make sure 4 is 1!
                // Some MI writes (Selection tables) don't include RASTERSTYLE 7 (alpha) line by default so we need to add them
                this.RewriteTabWithChangedLine(strTablePath, "RASTERSTYLE 4 ", "   RasterStyle 4 1", false, true);
                changes = this.RewriteTabWithChangedLine(strTablePath, "RASTERSTYLE 7 ", strLine, false, true);
            }
        }

        public bool SetImageTabTransparentPercent(string strTablePath, int transparencyPercent)
        {
            // This maps a percentage to the inverted 0..255 value stored in RasterStyle 8. For
            // example, 40% gives alpha 102 and writes 153, and 100% writes 0. Values above 100%
            // are capped at 255 before inverting.
            double alpha = (transparencyPercent / 100.0) * 255.0;
            if (alpha > 255.0) alpha = 255.0;
            // The cast truncates toward zero. For example, 33% gives alpha 84.15, which writes
            // 170.
            int value2Write = (int)(255.0 - alpha);

            // If the table file has no RASTERSTYLE 8 line, one is added, so this returns true
            // whenever the rewrite succeeds.
            int changes = this.RewriteTabWithChangedLine(strTablePath, "RASTERSTYLE 8 ", String.Format("   RasterStyle 8 {0}", value2Write), false, true);
            if (changes > 0)
                return true;

            return false;

        }

        public bool SetImageTransparentPercent(string strTable, int transparencyPercent)
        {
            // Make sure its an MI table
            string path = GetTablePath(strTable);
            
           // The table is reopened only after a successful rewrite.
           if (SetImageTabTransparentPercent(path, transparencyPercent))
            {
                TableCloseAndReopen(strTable);
                return true;
            }
            return false;
        }


        public int GetImageTabTransparentPercent(string strTablePath)
        {
            // 0 is returned when there is no parsable RASTERSTYLE 8 line or the file cannot be
            // read.
            int transPer = 0;
            bool found = false;
            try
            {
                StreamReader fc = new StreamReader(File.Open(strTablePath, FileMode.Open, FileAccess.Read), Encoding.Default);
                string line = null;
                string line2 = null;
                while ((line = fc.ReadLine()) != null)
                {
                    if (found)
                        continue;
                    line2 = line.ToUpper();
                    if (line2.IndexOf("RASTERSTYLE 8 ") >= 0)
                    {
                        string[] split = line2.Trim().Split(' ');
                        // If the third token does not parse, found stays false and a later
                        // RASTERSTYLE 8 line still gets a chance. TryParse sets transPer to 0 on
                        // failure.
                        if (int.TryParse(split[2], out transPer))
                        {
                            // This is the inverse of SetImageTabTransparentPercent. A stored 153
                            // gives 102, which gives 40%. Because both directions truncate, a
                            // round trip can come back lower by one percent.
                            transPer = 255 - transPer;
                            transPer = (int)((transPer / 255.0) * 100.0);
                            found = true;
                        }
                    }
                }
                fc.Close();
            }
            catch
            {
            }
            return transPer;
        }

        /// <summary>
        /// This rewrites a table file so that every line containing strMatch is replaced by
        /// strNewLine, or dropped when strNewLine is null. It returns how many lines were replaced
        /// or added. It returns 0 when nothing changed or any I/O step failed, and the file is only
        /// written when that count is above zero.
        /// </summary>
        private int RewriteTabWithChangedLine
            (
            string strTablePath,
            string strMatch,
            string strNewLine,
            bool bCaseSensitive,
            bool bAddIfNoMatch
            )
        {
            int ret = 0;
            try
            {
                // The file is read fully into memory and closed before any write, so reading and
                // writing never hold the same path at once.
                StreamReader fc = new StreamReader(File.Open(strTablePath, FileMode.Open, FileAccess.Read), Encoding.Default);
                string line, search;
                if (bCaseSensitive)
                    search = strMatch;
                else
                    search = strMatch.ToUpper();

                ArrayList lines = new ArrayList();
                bool bMatch = false;
                while ((line = fc.ReadLine()) != null)
                {
                    if (bCaseSensitive)
                        bMatch = line.IndexOf(search) >= 0;
                    else
                        bMatch = line.ToUpper().IndexOf(search) >= 0;
                    if (bMatch)
                    {
                        ret++;
                        if (strNewLine != null)
                            lines.Add(strNewLine);
                    }
                    else
                        lines.Add(line);
                }
                fc.Close();
                // The new line is added only when nothing matched and bAddIfNoMatch is set. The
                // count is then bumped so the file gets written.
                if (bAddIfNoMatch && ret == 0)
                {
                    // Look for sentinel and insert before it rather than appending
                    int i = lines.IndexOf("ReadOnly");
                    if (i >= 0)
                        lines.Insert(i, strNewLine);
                    else
                    {
                        i = lines.IndexOf("begin_metadata");
                        if (i >= 0)
                            lines.Insert(i, strNewLine);
                        else
                            lines.Add(strNewLine);
                    }
                    ret++;
                }

                if (ret > 0)
                {
                    // The new text is written to a side file first and then swapped in, so a
                    // failed write leaves the original file as it was.
                    string strTempPath = strTablePath + ".tmp";
                    StreamWriter fc2 = CreateText(strTempPath);
                    for (int i = 0; i < lines.Count; i++)
                    {
                        line = (string)lines[i];
                        fc2.WriteLine(line);
                    }
                    fc2.Close();
                    File.Replace(strTempPath, strTablePath, null);
                }
            }
            catch
            {
                ret = 0;
            }
            return ret;
        }







     
    }
  

}
