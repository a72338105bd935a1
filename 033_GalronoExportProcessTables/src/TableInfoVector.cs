/*
 * Holds the settings for exporting a vector table with Z values: how Z is obtained (constant,
 * field or surface), the Z source and a fallback default. It also carries geometry counts and a Z
 * source path and coordinate system, which are hidden from property browsers. Its IDataErrorInfo
 * indexer checks Method, ZValue and DefaultZValue and records each result in _validProperties.
 */
using System;
namespace Galrono.Export.ProcessTables {
    using System.ComponentModel;
	
	using Galrono.Export.ProcessTables.Properties;
	
    public class TableInfoVector : TableInfoBaseExport, IDataErrorInfo
    {
        private const string METHOD = "Method";
        private const string ZVALUE = "ZValue";
        private const string DEFAULTZVALUE = "DefaultZValue";

        /// <summary>
        /// Null until the user chooses a method, which the validator reports as an error.
        /// </summary>
        public enum METHOD_TYPE { Constant, Field, Surface };
        private METHOD_TYPE? _method;

        public TableInfoVector()
        {
           
        }

        public METHOD_TYPE? Method
        {
            get { return _method; }
            set { _method = value; }
        }

        public string ZValue
        {
            get;
            set;
        }

        public override ValidStatus GetValidStatus()
        {
            return base.GetValidStatus();
        }

        public double? DefaultZValue
        {
            get;
            set;
        }


        /// <summary>
        /// Browsable(false) hides these from property grids, so they are set in code rather than
        /// edited by the user.
        /// </summary>
        [Browsable(false)]
        public string ZValuePath
        {
            get;
            set;
        }

        [Browsable(false)]
        public string ZValueCoordSys
        {
            get;
            set;
        }

        [Browsable(false)]
        public int GeometryPointCount
        {
            get;
            set;
        }

        [Browsable(false)]
        public int GeometryPolylineCount
        {
            get;
            set;
        }

        [Browsable(false)]
        public int GeometryPolygonCount
        {
            get;
            set;
        }
		
		

        /// <summary>
        /// Returns an empty string when the named property is valid, or a resource message
        /// otherwise, and stores the validity under that name in _validProperties; any other name
        /// counts as valid. For example, Method Surface with DefaultZValue null gives
        /// DEFAULT_Z_VALUE_NULL for "DefaultZValue".
        /// </summary>
        public override string this[string columnName]
        {
            get 
            {
                string error = string.Empty;
                switch (columnName)
                {
                    case "Method":
                        if (_method == null)
                            error = Resources.METHOD_NULL;
                        break;
                    // A Z value is required only once a method has been chosen.
                    case "ZValue":
                        if (_method != null && String.IsNullOrEmpty(ZValue))
                            error = Resources.Z_VALUE_NULL;
                        break;
                    case "DefaultZValue":
                        // A default Z is required only for the Surface method.
                        if (_method != null)
                        {
                            if (_method.Value == METHOD_TYPE.Surface)
                            {
                                if (DefaultZValue == null)
                                    error = Resources.DEFAULT_Z_VALUE_NULL;
                            }
                        }
                        break;
                }
                _validProperties[columnName] = String.IsNullOrEmpty(error);
                return error;
            }
        }
    }
}
