/*
 * Describes one host table for the info display. It holds only the table name and fetches the
 * path, coordinate system, EPSG code and projection details from the Galrono connection the first
 * time each is read, then keeps them in fields. The getters depend on one another: the nice name
 * reads ProjectionCoordSys, whose lookup also fills the nice-name field through an out parameter.
 * Every projection detail getter shares one description array fetched for that coordinate system
 * string.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Shapes;
using Galrono;
using System.IO;

namespace ContextMenus
{
    public class MITableInfo : BaseViewModel
    {
        /// <summary>
        /// Set once by the constructor; every lazy lookup passes it to the connection.
        /// </summary>
        private string _name;
        private FileInfo _fileInformation;
        private string _path;
        /// <summary>
        /// Null means not fetched yet. An empty string after fetching means the table has no
        /// coordinate system, which IsMappable reports as false.
        /// </summary>
        private string _projectionCoordSys;
        /// <summary>
        /// Filled only as a side effect of the ProjectionCoordSys lookup, so that property must be
        /// read before this field is used.
        /// </summary>
        private string _projectionCoordSysNiceName;
        public int? _EPSGCode; //-1 represents no epsg, but also indicates checked already
        /// <summary>
        /// Shared by all thirteen projection getters, fetched once from ProjectionCoordSys and read
        /// by fixed index.
        /// </summary>
        private string[] _projectionDescription;
        public string Name
        {
            get
            {
                return _name;
            }
        }
        /// <summary>
        /// Builds a new TextBlock on every read because a WPF element can have only one parent, so
        /// each binding needs its own.
        /// </summary>
        public TextBlock Title
        {
            get
            {
                TextBlock textBlock = new TextBlock();
                textBlock.HorizontalAlignment = HorizontalAlignment.Center;
                textBlock.Text = Name; //without maptable specific image
                return textBlock;
            }
        }


        public FileInfo FileInformation
        {
            get
            {
                // Built from Path on first read, which in turn triggers the path lookup if it has
                // not run.
                if (_fileInformation == null)
                {
                    _fileInformation = new FileInfo(Path);
                }
                return _fileInformation;
            }
        }

        public string Path
        {
            get
            {
                if (_path == null)
                {
                    _path = Galrono.MIConnection.Instance.GetTablePath(_name);
                }
                return _path;
            }
        }

        public bool IsMappable
        {
            get
            {
                // Reading ProjectionCoordSys here triggers its lookup, so this also fills the
                // nice-name field.
                return !String.IsNullOrEmpty(ProjectionCoordSys);
            }
        }

        public string ProjectionCoordSys
        {
            get
            {
                if (_projectionCoordSys == null)
                {
                    // The same call returns the nice name through its out parameter, so both
                    // fields are filled together.
                    _projectionCoordSys = Galrono.MIConnection.Instance.GetTableCoordSys(_name, out _projectionCoordSysNiceName);
                }
                return _projectionCoordSys;
            }
        }
        public string ProjectionCoordSysNiceName
        {
            get
            {
                // Checks run in order. With no coordinate system, it gives the not-mappable label.
                // With a coordinate system but an empty nice name, it gives the custom label. With
                // an EPSG code of -1, it gives the bare nice name. Otherwise a code of 4326 gives
                // "Name [EPSG: 4326]".
                if (String.IsNullOrEmpty(ProjectionCoordSys))
                {
                    return Properties.Resources.LabelNotMappable;
                }
                else if (String.IsNullOrEmpty(_projectionCoordSysNiceName))
                {
                    return Properties.Resources.CustomCoordinateSystem;
                }
                else if (EPSGCode < 0)
                {
                    return _projectionCoordSysNiceName;
                }
                else
                {
                    return _projectionCoordSysNiceName + String.Format(" [EPSG: {0}]", EPSGCode);
                }

             }
        }

        public int EPSGCode
        {
            get
            {
                // Looks up by table name once and stores whatever out value comes back, so a -1
                // result is cached too. The call's return value is not used.
                if(!_EPSGCode.HasValue)
                {
                    int epsgID;
                    Galrono.MIConnection.Instance.GetEPSGFromTableName(_name, out epsgID);
                    _EPSGCode = epsgID;
                }
                return _EPSGCode.Value;
            }
        }
        /// <summary>
        /// Slot 0 of the shared array. The thirteen getters down to ProjectionRange each read one
        /// fixed slot from 0 to 12, and whichever runs first fetches the array.
        /// </summary>
        public string ProjectionName
        {
            get
            {
                if (_projectionDescription == null)
                {
                    _projectionDescription = Galrono.MIConnection.Instance.GetCoordSysProjectionDescriptions(ProjectionCoordSys);
                }
                return _projectionDescription[0];
            }
        }
        public string ProjectionDatum
        {
            get
            {
                if (_projectionDescription == null)
                {
                    _projectionDescription = Galrono.MIConnection.Instance.GetCoordSysProjectionDescriptions(ProjectionCoordSys);
                }
                return _projectionDescription[1];
            }
        }
        public string ProjectionEllipsiod
        {
            get
            {
                if (_projectionDescription == null)
                {
                    _projectionDescription = Galrono.MIConnection.Instance.GetCoordSysProjectionDescriptions(ProjectionCoordSys);
                }
                return _projectionDescription[2];
            }
        }
        public string ProjectionUnits
        {
            get
            {
                if (_projectionDescription == null)
                {
                    _projectionDescription = Galrono.MIConnection.Instance.GetCoordSysProjectionDescriptions(ProjectionCoordSys);
                }
                return _projectionDescription[3];
            }
        }
        public string ProjectionOriginLonitude
        {
            get
            {
                if (_projectionDescription == null)
                {
                    _projectionDescription = Galrono.MIConnection.Instance.GetCoordSysProjectionDescriptions(ProjectionCoordSys);
                }
                return _projectionDescription[4];
            }
        }
        public string ProjectionOriginLatitude
        {
            get
            {
                if (_projectionDescription == null)
                {
                    _projectionDescription = Galrono.MIConnection.Instance.GetCoordSysProjectionDescriptions(ProjectionCoordSys);
                }
                return _projectionDescription[5];
            }
        }
        public string ProjectionStandardParallel1
        {
            get
            {
                if (_projectionDescription == null)
                {
                    _projectionDescription = Galrono.MIConnection.Instance.GetCoordSysProjectionDescriptions(ProjectionCoordSys);
                }
                return _projectionDescription[6];
            }
        }
        public string ProjectionStandardParallel2
        {
            get
            {
                if (_projectionDescription == null)
                {
                    _projectionDescription = Galrono.MIConnection.Instance.GetCoordSysProjectionDescriptions(ProjectionCoordSys);
                }
                return _projectionDescription[7];
            }
        }
        public string ProjectionAzimuth
        {
            get
            {
                if (_projectionDescription == null)
                {
                    _projectionDescription = Galrono.MIConnection.Instance.GetCoordSysProjectionDescriptions(ProjectionCoordSys);
                }
                return _projectionDescription[8];
            }
        }
        public string ProjectionScaleFactor
        {
            get
            {
                if (_projectionDescription == null)
                {
                    _projectionDescription = Galrono.MIConnection.Instance.GetCoordSysProjectionDescriptions(ProjectionCoordSys);
                }
                return _projectionDescription[9];
            }
        }
        public string ProjectionFalseEasting
        {
            get
            {
                if (_projectionDescription == null)
                {
                    _projectionDescription = Galrono.MIConnection.Instance.GetCoordSysProjectionDescriptions(ProjectionCoordSys);
                }
                return _projectionDescription[10];
            }
        }
        public string ProjectionFalseNorthing
        {
            get
            {
                if (_projectionDescription == null)
                {
                    _projectionDescription = Galrono.MIConnection.Instance.GetCoordSysProjectionDescriptions(ProjectionCoordSys);
                }
                return _projectionDescription[11];
            }
        }
        /// <summary>
        /// Slot 12 is the highest read, so every getter works only when the connection returns at
        /// least 13 entries.
        /// </summary>
        public string ProjectionRange
        {
            get
            {
                if (_projectionDescription == null)
                {
                    _projectionDescription = Galrono.MIConnection.Instance.GetCoordSysProjectionDescriptions(ProjectionCoordSys);
                }
                return _projectionDescription[12];
            }
        }

        /// <summary>
        /// Only stores the name; no connection call is made until a property is read.
        /// </summary>
        public MITableInfo(string table)
        {
            _name = table;
        }
        /// <summary>
        /// Returns the table name, which list controls display when no template is applied.
        /// </summary>
        public override string ToString()
        {
            return Name;
        }
    }
}
