using System;
using System.Collections;
using System.Globalization;
using Galrono.Core.Enum;
using Galrono.Core.Geometry;

namespace Galrono.Core.MIController
{
    /// <summary>
    /// MapInfo mapview control
    /// </summary>
    public class MIMapper : MIWindow 
    {
        /// <summary>
        /// This holds the same connection that is passed to the base class.
        /// </summary>
        private MIProConnection _connection;

        /// <summary>
        /// default constructor
        /// </summary>
        /// <param name="connection">a connection to MapInfo pro</param>
        /// <param name="id">window id</param>
        public MIMapper(MIProConnection connection, int id) : base(connection, id)
        {
            _connection = connection;
        }

        /// <summary>
        /// get/set the coordinate system of the mapper
        /// </summary>
        public MICoordSys CoordSys
        {
            get
            {
                // The CoordSys clause and its bounds are queried separately and combined into one
                // MICoordSys.
                string coordSys = _connection.EvalRaw(String.Format(CultureInfo.InvariantCulture,
                    "MapperInfo({0}, {1})", WindowId, (int)MAPPER_INFO.MAPPER_INFO_COORDSYS_CLAUSE));
                string bounds = _connection.EvalRaw(String.Format(CultureInfo.InvariantCulture,
                    "MapperInfo({0}, {1})", WindowId, (int) MAPPER_INFO.MAPPER_INFO_COORDSYS_BOUNDS ));

                return new MICoordSys(coordSys, bounds);

            }
            set
            {
                // value.ToString() must produce a complete CoordSys clause that MapInfo accepts
                // after the window id.
                string cmd = String.Format(CultureInfo.InvariantCulture, "Set Map Window {0} {1}", WindowId, value.ToString());

                _connection.DoRaw(cmd);
            }

        }

        /// <summary>
        /// returns the coordinate system, but with bounds clauses
        /// </summary>
        public MICoordSys CoordSysWithBounds
        {
            get
            {
 		        // This is the same as CoordSys, except the clause is requested with its bounds
 		        // included.
 		        string coordSys = _connection.EvalRaw(String.Format(CultureInfo.InvariantCulture,
                    "MapperInfo({0}, {1})", WindowId, (int)MAPPER_INFO.MAPPER_INFO_COORDSYS_CLAUSE_WITH_BOUNDS));
                string bounds = _connection.EvalRaw(String.Format(CultureInfo.InvariantCulture,
                    "MapperInfo({0}, {1})", WindowId, (int) MAPPER_INFO.MAPPER_INFO_COORDSYS_BOUNDS ));

                return new MICoordSys(coordSys, bounds);
            }
        
        }

        /// <summary>
        /// get/set the reprojection setting
        /// </summary>
        public MapperReprojection ImageReprojection
        {
            get
            {
                string result = _connection.EvalRaw(String.Format(CultureInfo.InvariantCulture,
                    "MapperInfo({0}, {1})", WindowId, (int)MAPPER_INFO.MAPPER_INFO_IMAGE_REPROJECTION ));

                // The comparison ignores case. Any text other than Always or Auto is treated as
                // None.
                if (String.Compare(result , "Always" , StringComparison.OrdinalIgnoreCase) == 0)
                    return MapperReprojection.MAPPER_REPROJECT_ALWAYS;
                else if (String.Compare(result, "Auto", StringComparison.OrdinalIgnoreCase) == 0)
                    return MapperReprojection.MAPPER_REPROJECT_AUTO;

                return MapperReprojection.MAPPER_REPROJECT_NONE;
            }
            set
            {
                string result;

                if (value == MapperReprojection.MAPPER_REPROJECT_NONE)
                    result = "None";
                else if (value == MapperReprojection.MAPPER_REPROJECT_AUTO)
                    result = "Auto";
                else
                    result = "Always";

                _connection.DoRaw(String.Format(CultureInfo.InvariantCulture,
                     "Set Map Window {0} Image Reprojection {1}", WindowId, result));
            }

        }

        /// <summary>
        /// get/set the image resampling setting
        /// </summary>
        public MapperResampling ImageResampling
        {
            get
            {
                string result = _connection.EvalRaw(String.Format(CultureInfo.InvariantCulture,
                    "MapperInfo({0}, {1})", WindowId, (int) MAPPER_INFO.MAPPER_INFO_IMAGE_RESAMPLING ));

                // Any text other than CubicConvolution is reported as nearest neighbour.
                if (String.Compare(result, "CubicConvolution", StringComparison.OrdinalIgnoreCase) == 0)
                    return MapperResampling.MAPPER_RESAMPLE_CUBIC_CONVOLUTION;

                return MapperResampling.MAPPER_RESAMPLE_NEAREST_NEIGHBOUR;

            }
            set
            {
                string result;

                // The spelling sent to MapInfo is "NearestNeighbor", which differs from the enum
                // member name.
                if (value == MapperResampling.MAPPER_RESAMPLE_NEAREST_NEIGHBOUR)
                    result = "NearestNeighbor";
                else
                    result = "CubicConvolution";

                _connection.DoRaw(String.Format(CultureInfo.InvariantCulture,
                    "Set Map Window {0} Image Resampling {1}", WindowId, result));
            }
        }

        /// <summary>
        /// get/set the distance type used in the mapper
        /// </summary>
        public DistanceType DistanceType
        {
            get
            {
                return (DistanceType)Convert.ToInt32(_connection.EvalRaw(
                    String.Format(CultureInfo.InvariantCulture, "MapperInfo({0}, {1})",
                    WindowId, (int) MAPPER_INFO.MAPPER_INFO_DISTTYPE)), CultureInfo.InvariantCulture);
            }
            set
            {
                string result;
                // Only Cartesian is mapped explicitly; every other value is sent as Spherical.
                if (value == DistanceType.DISTANCE_TYPE_CARTESIAN)
                    result = "Cartesian";
                else
                    result = "Spherical";

                _connection.DoRaw(String.Format(CultureInfo.InvariantCulture, 
                    "Set Map Window {0} Distance Type {1}", WindowId, result));
            }
        }

        /// <summary>
        /// get/set the distance units used in the mapper
        /// </summary>
        public DistanceUnit DistanceUnits
        {
            get
            {
                string dist = _connection.EvalRaw(String.Format(CultureInfo.InvariantCulture, "MapperInfo({0}, {1})",
                    WindowId, (int)MAPPER_INFO.MAPPER_INFO_DISTUNIT));

                // MapInfo returns the unit name wrapped in double quotes. They are trimmed before
                // the name is mapped to the enum.
                return GalronoUtilities.StringToDistanceUnit(dist.Trim(new char[] { '"' }));
            }
            set
            {
                _connection.DoRaw(String.Format(CultureInfo.InvariantCulture, "Set Map Window {0} Distance Units \"{1}\"",
                    WindowId ,GalronoUtilities.DistanceUnitToString(value)));
            }
        }

        /// <summary>
        /// get/set the units used for the XY Read Out display
        /// </summary>
        public XYUnit XYUnits
        {
            get
            {
                string xy = _connection.EvalRaw(String.Format(CultureInfo.InvariantCulture, "MapperInfo({0}, {1})",
                    WindowId, (int)MAPPER_INFO.MAPPER_INFO_XYUNIT));

                // The quotes are trimmed here for the same reason as in DistanceUnits.
                return GalronoUtilities.StringToXYUnit(xy.Trim(new char[] { '"' }));
            }
            set
            {
                _connection.DoRaw(String.Format(CultureInfo.InvariantCulture, "Set Map Window {0} XY Units \"{1}\"",
                    WindowId, GalronoUtilities.XYUnitToString(value)));
            }
        }

        /// <summary>
        /// get/set the area units
        /// </summary>
        public AreaUnit AreaUnits
        {
            get
            {
                string a = _connection.EvalRaw(String.Format(CultureInfo.InvariantCulture, "MapperInfo({0}, {1})", 
                    WindowId, (int)MAPPER_INFO.MAPPER_INFO_AREAUNIT));

                return GalronoUtilities.StringToAreaUnit(a.Trim(new char[] { '"' }));
            }
            set
            {
                _connection.DoRaw(String.Format(CultureInfo.InvariantCulture, "Set Map Window {0} Area Units \"{1}\"", 
                    WindowId, GalronoUtilities.AreaUnitToString(value)));
            }
        }

        /// <summary>
        /// get/set the current zoom
        /// </summary>
        public double Zoom
        {
            get
            {
                // Format$ with ten decimals fixes the text to plain decimal notation before
                // parsing. For example, a zoom of 0.00001 is read as "0.0000100000".
                return Convert.ToDouble(_connection.EvalRaw(String.Format(CultureInfo.InvariantCulture, 
                    "Format$(MapperInfo({0}, {1}), \"0.0000000000\")", WindowId, (int)MAPPER_INFO.MAPPER_INFO_ZOOM)), CultureInfo.InvariantCulture);
            }
            set
            {
                // The value is formatted with the invariant culture, so the decimal separator is
                // always a point. No Units clause is given, so MapInfo uses its current distance
                // units.
                _connection.DoRaw(String.Format(CultureInfo.InvariantCulture, "Set Map Window {0} Zoom {1}", WindowId, value));
            }
        }

        /// <summary>
        /// gets/set the current center of the mapper
        /// </summary>
        public IPoint2D Center
        {
            get
            {
                double x = Convert.ToDouble(_connection.EvalRaw(String.Format(CultureInfo.InvariantCulture, 
                    "Format$(MapperInfo({0}, {1}), \"0.0000000000\")", WindowId, (int)MAPPER_INFO.MAPPER_INFO_CENTERX)), CultureInfo.InvariantCulture);
                double y = Convert.ToDouble(_connection.EvalRaw(String.Format(CultureInfo.InvariantCulture, 
                    "Format$(MapperInfo({0}, {1}), \"0.0000000000\")", WindowId, (int)MAPPER_INFO.MAPPER_INFO_CENTERY)), CultureInfo.InvariantCulture);

                return new DPoint(x, y);
            }

            set
            {
                // X and Y are written with invariant formatting, for example "Center(12.5,-3.25)".
                _connection.DoRaw(String.Format(CultureInfo.InvariantCulture, "Set Map Window {0} Center({1},{2})", 
                    WindowId, value.X, value.Y));            
            }
        }

        /// <summary>
        /// gets the current extents of the mapper
        /// </summary>
        public IRectangle2D Extents
        {
            get 
            {                 
                // Each edge is read with its own query, using the same ten-decimal formatting as
                // Zoom.
                double xLeft = Convert.ToDouble(_connection.EvalRaw(String.Format(CultureInfo.InvariantCulture, 
                    "Format$(MapperInfo({0}, {1}), \"0.0000000000\")", WindowId, (int)MAPPER_INFO.MAPPER_INFO_LEFT)), CultureInfo.InvariantCulture);
                double yTop = Convert.ToDouble(_connection.EvalRaw(String.Format(CultureInfo.InvariantCulture,  
                    "Format$(MapperInfo({0}, {1}), \"0.0000000000\")", WindowId, (int)MAPPER_INFO.MAPPER_INFO_TOP)), CultureInfo.InvariantCulture);
                double xRight = Convert.ToDouble(_connection.EvalRaw(String.Format(CultureInfo.InvariantCulture,  
                    "Format$(MapperInfo({0}, {1}), \"0.0000000000\")", WindowId, (int)MAPPER_INFO.MAPPER_INFO_RIGHT)), CultureInfo.InvariantCulture);
                double yBottom = Convert.ToDouble(_connection.EvalRaw(String.Format(CultureInfo.InvariantCulture,  
                    "Format$(MapperInfo({0}, {1}), \"0.0000000000\")", WindowId, (int)MAPPER_INFO.MAPPER_INFO_BOTTOM)), CultureInfo.InvariantCulture);

                // The arguments are passed as left, top, right, bottom.
                return new DRect(xLeft, yTop, xRight, yBottom);
            }
        }

        /// <summary>
        /// gets/set the current scale of the mapper
        /// </summary>
        public double Scale
        {
            get
            {
                // The scale value depends on both the session distance units and the session paper
                // units. Both are set to centimetres, so the result is a plain ratio, and both are
                // restored afterwards.
                DistanceUnit oldDistanceUnit = _connection.DistanceUnits;
                PaperUnit oldPaperUnit = _connection.PaperUnits;
                _connection.DistanceUnits = DistanceUnit.DISTANCE_UNIT_CENTIMETER;
                _connection.PaperUnits = PaperUnit.PAPER_UNIT_CENTIMETER;

                // With both units in centimetres, a result of 25000 means 1 cm on paper equals
                // 25000 cm on the ground.
                double s = Convert.ToDouble(_connection.EvalRaw(String.Format(CultureInfo.InvariantCulture,  
                    "Format$(MapperInfo({0}, {1}), \"0.0000000000\")", WindowId, (int)MAPPER_INFO.MAPPER_INFO_SCALE)), CultureInfo.InvariantCulture);
                
                _connection.DistanceUnits = oldDistanceUnit;
                _connection.PaperUnits = oldPaperUnit;

                return s;
            }
            set
            {
                // The setter uses the same cm-for-cm form as the getter, so a value of 25000 sets
                // "Scale 1 Units cm For 25000 Units cm".
                _connection.DoRaw(String.Format(CultureInfo.InvariantCulture, 
                    "Set Map Window {0} Scale 1 Units \"cm\" For {1} Units\"cm\"", WindowId, value));
            }
        }

        /// <summary>
        /// gets the number of layers in the mapper
        /// </summary>
        public int LayerCount
        {
            get 
            {                 
                return Convert.ToInt32(_connection.EvalRaw(String.Format(CultureInfo.InvariantCulture, 
                    "MapperInfo({0}, {1})", WindowId, (int)MAPPER_INFO.MAPPER_INFO_LAYERS )), CultureInfo.InvariantCulture);
            }
        }

        /// <summary>
        /// get an array of all the layers
        /// </summary>
        /// <returns>array of MILayer</returns>
        public MILayer[] GetLayerArray()
        {
            // The layer count is read once. Each MILayer receives its zero-based position i.
            int count = LayerCount;
            MILayer[] layers = new MILayer[count];
            for (int i = 0; i < count; i++)
            {
                layers[i] = new MILayer(this, i);
            }

            return layers;
        }

        /// <summary>
        /// enumerate all layers in the mapper window
        /// </summary>
        public IEnumerable Layers
        {
            get
            {
                // The layer count is queried when enumeration starts, not when the property is
                // read.
                int count = LayerCount;
                for (int i = 0; i < count; i++)
                {
                    yield return new MILayer(this, i);
                }
            }
        }

        /// <summary>
        /// zooms to the extents of the given table
        /// </summary>
        /// <param name="layer">the MILayer object</param>
        /// <returns>true if successful</returns>
        public bool ZoomEntireLayer(MILayer layer)
        {
            // layer.Id is zero-based, so Id + 1 gives MapInfo's one-based layer number.
            return _connection.DoRaw(String.Format(CultureInfo.InvariantCulture, "Set Map Window {0} Zoom Entire Layer {1}", 
                WindowId, layer.Id + 1));
        }

        /// <summary>
        /// zooms to the extents of the given table
        /// </summary>
        /// <param name="layerName">name of the layer to zoom to</param>
        /// <returns>true if successful</returns>
        public bool ZoomEntireLayer(string layerName)
        {
            // The layer name is inserted into the command unquoted.
            return _connection.DoRaw(String.Format(CultureInfo.InvariantCulture, "Set Map Window {0} Zoom Entire Layer {1}", 
                WindowId, layerName));
        }

        /// <summary>
        /// sets the zoom level
        /// </summary>
        /// <param name="zoom">zoom value</param>
        /// <param name="units">distance unit the zoom level should be set to</param>
        /// <returns>true if successful</returns>
        public bool SetZoom(double zoom, DistanceUnit units)
        {
            return _connection.DoRaw(String.Format(CultureInfo.InvariantCulture, 
                "Set Map Window {0} Zoom {1} Units \"{2}\"", WindowId, zoom, 
                GalronoUtilities.DistanceUnitToString(units)));
        }

        /// <summary>
        /// name of the cosmetic layer
        /// </summary>
        public string CosmeticLayerName
        {
            get
            {
                // This reads the name of the layer at position LAYER_INFO_FIRST of this mapper.
                return _connection.EvalRaw(String.Format(CultureInfo.InvariantCulture, "LayerInfo({0}, {1}, {2})",
                    WindowId, (int)LAYER_INFO.LAYER_INFO_FIRST, (int)LAYER_INFO_PARAMS.LAYER_INFO_NAME));
            }
        }

        /// <summary>
        /// adds a layer on top of all layers
        /// </summary>
        /// <param name="table">table to add</param>
        /// <returns>true if successful</returns>
        public bool AddLayerOnTop(MITable table)
        {
            // Passing false for auto adds the layer with the plain "Layer" clause rather than
            // "Auto Layer".
            return AddLayer(table, false, false);
        }

        /// <summary>
        /// adds a layer to the mapper window
        /// </summary>
        /// <param name="table">tablename to add</param>
        /// <param name="auto">true to add to top of layers, false to add by sequence</param>
        /// <param name="animate">true for animation layer</param>
        /// <returns>true if successful</returns>
        public bool AddLayer(MITable table, bool auto, bool animate)
        {
            string cmd;
            // With auto set, the "Auto Layer" form is used; otherwise the plain "Layer" form.
            if (auto)
                cmd = String.Format(CultureInfo.InvariantCulture, "Add Map Window {0} Auto Layer {1}", WindowId, table.Name);
            else
                cmd = String.Format(CultureInfo.InvariantCulture, "Add Map Window {0} Layer {1}", WindowId, table.Name);
            
            // The Animate keyword is appended at the end of whichever form was built above.
            if(animate == true)
                cmd += " Animate";

            return _connection.DoRaw(cmd);
        }

        /// <summary>
        /// adds multiple layers to the mapper window
        /// </summary>
        /// <param name="tables">table names to add</param>
        /// <returns>true if successful</returns>
        public bool AddLayers(params MITable[] tables)
        {
			// tables[0] is read without a check, so at least one table is required; an empty array
			// throws. The remaining names are joined with commas, for example "Layer A,B,C".
			string cmd = String.Format(CultureInfo.InvariantCulture, "Add Map Window {0} Layer {1}", WindowId, tables[0].Name);
			for (int i = 1; i < tables.Length; i++)
			{
				cmd += String.Format(CultureInfo.InvariantCulture, ",{0}", tables[i].Name);
			}

            return _connection.DoRaw(cmd);
        }
	
        /// <summary>
        /// removes the given layer from the mapper window
        /// </summary>
        /// <param name="table">tablename to add</param>
        /// <returns>true if successful</returns>
        public bool RemoveLayer(MITable table)
        {
            // The table name is inserted into the command unquoted.
            string cmd = String.Format(CultureInfo.InvariantCulture, "Remove Map Window {0} Layer {1}", WindowId, table.Name);
            return _connection.DoRaw(cmd);
        }

        /// <summary>
        /// removes the given layer from the mapper window
        /// </summary>
        /// <param name="layer">infirmation on the layer to remove</param>
        /// <returns>true if successful</returns>
        public bool RemoveLayer(MILayer layer)
        {
            // Id + 1 turns the zero-based layer index into MapInfo's one-based layer number. For
            // example, Id 0 removes layer 1.
            string cmd = String.Format(CultureInfo.InvariantCulture, "Remove Map Window {0} Layer {1}", WindowId, layer.Id + 1);
            return _connection.DoRaw(cmd);
        }

        /// <summary>
        /// removes any animation layer from the mapper
        /// </summary>
        /// <returns>true if successful</returns>
        public bool RemoveAnimateLayer()
        {
            // This removes only the animation layer and leaves the ordinary layers in place.
            string cmd = String.Format(CultureInfo.InvariantCulture, "Remove Map Window {0} Layer Animate", WindowId);
            return _connection.DoRaw(cmd);
        }

        /// <summary>
        /// gets the layer id from the given table in the mapper window
        /// </summary>
        /// <param name="table">tablename</param>
        /// <returns>layer id from the table name</returns>
        public int GetTableLayerId(MITable table)
        {
            // Names are compared with ==, so the match is case-sensitive. The first matching layer
            // wins, and -1 is returned if none matches.
            foreach (MILayer layer in Layers)
            {
                if (layer.Name == table.Name)
                    return layer.Id;
            }

            return -1;
        }

        /// <summary>
        /// enables/disables map update in the mapper window
        /// </summary>
        /// <param name="enabled">true to enable the mapper window refresh</param>
        /// <returns>true if successful</returns>
        public bool SetMapRedraw(bool enabled)
        {
            string redraw;
            // true sends On and false sends Off.
            if (enabled == true)
                redraw = "On";
            else
                redraw = "Off";

            return _connection.DoRaw(String.Format(CultureInfo.InvariantCulture, "Set Map Window {0} Redraw {1}",
                WindowId, redraw));
        }

        /// <summary>
        /// sets the layer order.
        /// </summary>
        /// <param name="layerOrder">int array of the user id of the layers that will be ordered</param>
        /// <returns>returns false if the layer order coult not be set</returns>
        /// <remarks>
        /// Layers not included in the layerOrder parameter will be moved to the bottom of the list in
        /// its current relative order.
        /// </remarks>
        public bool SetLayerOrder(int[] layerOrder)
        {
            string cmd;
            bool ok = true;

            cmd = String.Format(CultureInfo.InvariantCulture, "Set Map Window {0} Order ", WindowId);

            // The numbers are joined with commas and no spaces, so {3,1,2} gives "Order 3,1,2". An
            // empty array leaves the command ending in "Order ".
            for (int i = 0; i < layerOrder.Length; i++)
            {
                cmd += layerOrder[i].ToString(CultureInfo.InvariantCulture);
                
                if (i != layerOrder.Length - 1)
                    cmd += ",";
            }

            ok = _connection.DoRaw(cmd);
            return ok;
        }

        /// <summary>
        /// creates a legend followind the mapper layer order
        /// </summary>
        /// <returns>the created legend object if successful, null otherwise</returns>
        public MIWindow CreateLegend()
        {
            string cmd = String.Format(CultureInfo.InvariantCulture, "Create Legend From Window {0} Show", WindowId);

            // On success, the legend is taken to be the last window the connection opened.
            if (_connection.DoRaw(cmd))
                return _connection.LastOpenedWindow;

            return null;
        }
    }
}
