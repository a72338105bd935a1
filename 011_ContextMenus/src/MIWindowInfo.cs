/*
 * Describes one map window for the same info display as the table model. The constructor fetches
 * the window name at once. The coordinate system, its nice name, the EPSG code and the projection
 * details are fetched from the Galrono connection on first read and kept in fields. One
 * GetMapperCoordSys call fills both the coordinate system and the nice name, and either getter may
 * make that call. The EPSG code comes by a separate route: a fresh GetMapperCoordSys call yields
 * the name, which is then mapped to a code.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using Galrono;


namespace ContextMenus
{
    public class MIWindowInfo : BaseViewModel
    {

        /// <summary>
        /// Window id from the constructor; every lookup is keyed on it.
        /// </summary>
        private int _nWindowID;
        /// <summary>
        /// Fetched once in the constructor, so it holds the window's name as it was when the model
        /// was built.
        /// </summary>
        private string _name;
        private string _projectionCoordSys;
        private string _projectionCoordSysNiceName;
        public int? _EPSGCode; //-1 represents no epsg, but also indicates checked already
        private string[] _projectionDescription;
        public string Name
        {
            get
            {
                return _name;
            }
        }
        /// <summary>
        /// Builds a new Image element on every read, since an element can have only one parent. The
        /// bitmap is decoded at 25 by 25 pixels and shown in a 55 by 16 box.
        /// </summary>
        public Image Title
        {
            get
            {
                BitmapImage image = new BitmapImage();
                image.BeginInit();
                image.DecodePixelHeight = 25;
                image.DecodePixelWidth = 25;
                image.UriSource = new Uri("Media/MAPPER_16.png", UriKind.Relative);
                image.EndInit();
                Image mapImage = new Image();
                mapImage.Source = image;
                mapImage.Width = 55;
                mapImage.Height = 16;
                return mapImage;
            }
        }

        public string ProjectionCoordSysNiceName
        {
            get
            {
                // Unlike the table model, this getter makes the lookup itself, keyed on the
                // nice-name field. That way it works even when ProjectionCoordSys has never been
                // read.
                if (_projectionCoordSysNiceName == null)
                {
                    _projectionCoordSys = Galrono.MIConnection.Instance.GetMapperCoordSys(_nWindowID, out _projectionCoordSysNiceName);
                }

                // Same order as for tables. An empty coordinate system gives the not-mappable
                // label, an empty nice name gives the custom label, and a negative EPSG code gives
                // the bare name. Otherwise a code of 4326 gives "Name [EPSG: 4326]".
                if (String.IsNullOrEmpty(_projectionCoordSys))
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
        public string ProjectionCoordSys
        {
            get
            {
                if (_projectionCoordSys == null)
                {
                    // Because this fills both fields, a later nice-name read skips its own lookup
                    // whenever the nice name came back non-null.
                    _projectionCoordSys = Galrono.MIConnection.Instance.GetMapperCoordSys(_nWindowID, out _projectionCoordSysNiceName);
                }
                return _projectionCoordSys;
            }
        }

        public int EPSGCode
        {
            get
            {
                // Gets the name from its own GetMapperCoordSys call rather than from the cached
                // field, then maps that name to a code. The result is stored even when it is -1,
                // so neither call runs again.
                if (!_EPSGCode.HasValue)
                {
                    int epsgID;
                    string cdsysname;
                    Galrono.MIConnection.Instance.GetMapperCoordSys(_nWindowID, out cdsysname);
                    Galrono.MIConnection.Instance.GetEPSGFromProjectionCoordSysName(cdsysname, out epsgID);
                    _EPSGCode = epsgID;
                }
                return _EPSGCode.Value;
            }
        }

        /// <summary>
        /// Slot 0 of the shared array. The thirteen getters down to ProjectionRange each read one
        /// fixed slot from 0 to 12, and the first to run fetches the array from ProjectionCoordSys.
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

        public MIWindowInfo(int nWindowID)
        {
            _nWindowID = nWindowID;
            // The only connection call made at construction; every other lookup waits until its
            // property is read.
            _name = Galrono.MIConnection.Instance.GetWindowName(nWindowID);
        }
        /// <summary>
        /// Returns the window name, which list controls display when no template is applied.
        /// </summary>
        public override string ToString()
        {
            return Name;
        }
    }
}
