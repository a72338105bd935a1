/*
 * Draws one series of data points as Direct3D 9 point lists, built from a Points collection or
 * regenerated from a point creator. The DataSource setter binds the public accessor delegates to
 * the private Points-based readers, and SetupXYZDelegates picks the position reader from the axis
 * transform and the Z column. Property setters and point events raise four change flags, which
 * also fire OnGraphChanged. Update reads those flags to rebuild the main and selection vertex
 * buffers, and then clears them. Render draws the buffers per texture group, using the vertex
 * counts Update recorded. Display must be set before Update runs, and Render draws nothing until
 * Update has built a buffer. Bounds caching, 2D/3D selection and export to a graphics stream all
 * read positions and bins through the same delegates.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using SlimDX;
using SlimDX.Direct3D9;
using Galrono.Graph.PointData;
using Galrono.Core.Geometry;
using Galrono.GraphicsStream;
using PointData = Galrono.Graph.PointData;

namespace Graphing
{
    /// <summary>
    /// One plotted series: its point source, axis transform, styling, selection look, change flags
    /// and the GPU buffers built from them.
    /// </summary>
    [Serializable]
    public class Graph : IDisposable, ICloneable, IDXDisplayGraph, IGraph, IDXDisplayHosted
    {
        /// <summary>
        /// Raised from the change-flag setters when a flag is set to true, and from Visible.
        /// Handlers receive this graph in the event args.
        /// </summary>
        public event GraphChangedHandler OnGraphChanged;
        /// <summary>
        /// Raised only by Update, after the main buffer has been rebuilt while ChangedPosition was
        /// set.
        /// </summary>
        public event GraphChangedHandler OnGraphPositionsChanged;
        /// <summary>
        /// Marks the selection override's TextureIndex as "keep each point's own texture". The
        /// SelectionTexture setter also uses it as the lowest value it accepts.
        /// </summary>
        protected const int NO_TEXTURE_OVERRIDE = -2;
        /// <summary>
        /// Editor type names handed to PropertySpec so the property grid can load the track-bar
        /// editors by name. The constructor uses FLOAT_EDITOR_100 for offsets and scales and
        /// INT_EDITOR_10 for the selection weight.
        /// </summary>
        protected const string FLOAT_EDITOR_100 = "Graphing.TrackBarEditor_100f, Graphing, Version=1.0.0.0, Culture=neutral, PublicKeyToken=e02b989d30a8a560";
        protected const string FLOAT_EDITOR_10 = "Graphing.TrackBarEditor_10f, Graphing, Version=1.0.0.0, Culture=neutral, PublicKeyToken=e02b989d30a8a560";
        protected const string INT_EDITOR_10 = "Graphing.TrackBarEditor_10, Graphing, Version=1.0.0.0, Culture=neutral, PublicKeyToken=e02b989d30a8a560";
        protected const string INT_EDITOR_100 = "Graphing.TrackBarEditor_100, Graphing, Version=1.0.0.0, Culture=neutral, PublicKeyToken=e02b989d30a8a560";
        /// <summary>
        /// Key in the texture-count dictionaries for plain, untextured points. These are written
        /// first in each buffer and drawn from vertex 0.
        /// </summary>
        protected const int NON_TEXTURED_POINT_INDEX = -1;
        /// <summary>
        /// Key for zero-alpha points. Their vertices are written into the buffer and counted, but
        /// RenderMixedPoints only skips past them. The value is the same as NO_TEXTURE_OVERRIDE,
        /// but the two are compared in different places.
        /// </summary>
        protected const int TRANSPARENT_POINT_INDEX = -2;

        /// <summary>
        /// Sentinel for "no cached bound". IsCacheBoundsSet works because NaN is the only float
        /// that float.IsNaN accepts.
        /// </summary>
        private const float _nullValue = float.NaN;

        /// <summary>
        /// Texture key mapped to the number of main-buffer vertices written for it.
        /// RenderMixedPoints walks the keys in enumeration order and adds each count to its start
        /// offset, so that order must match the order the vertices were written.
        /// </summary>
        Dictionary<int, int> _mainTextureVertexCount = new Dictionary<int, int>();
        /// <summary>
        /// The same per-texture counts for the selection buffer, filled by
        /// OnCreateSelectionVertexBuffer and read by RenderSelection.
        /// </summary>
        Dictionary<int, int> _selectionTextureVertexCount = new Dictionary<int, int>();

        /// <summary>
        /// Holds one vertex per point, sized from Count when created. It is disposed and recreated
        /// whenever the data source changes or ChangedOther is set before an Update.
        /// </summary>
        protected VertexBuffer _vertexBufferMain;
        /// <summary>
        /// Holds one vertex per selected point. It stays null while nothing is selected, and
        /// RenderSelection then draws nothing.
        /// </summary>
        protected VertexBuffer _vertexBufferSelection;
        /// <summary>
        /// The point collection that every Points_* and GroupedPoints_* reader indexes. Its change
        /// events are hooked while it is assigned, and it is disposed along with the graph.
        /// </summary>
        protected Points _dataSourcePointOrCache;
        /// <summary>
        /// When set, Update replaces DataSource with the creator's CreatePoints result whenever
        /// ChangedPosition is raised. LogX and LogY are then forwarded to it.
        /// </summary>
        protected IDerrivedPoints _autoGeneratePointClass = null;

        /// <summary>
        /// Column indexes passed to the point indexer for X, Y and Z. A negative Z makes
        /// SetupXYZDelegates choose the readers that put OffsetZ into Z instead of reading a
        /// column.
        /// </summary>
        protected short _nDataMemberX = -1;
        protected short _nDataMemberY = -1;
        protected short _nDataMemberZ = -1;
        protected short _nDataMemberGroup = -1;
        protected short _nDataMemberSelection;
        protected short _nDataMemberColor;
        protected short _nDataMemberKey;

        /// <summary>
        /// Transparent means "use each point's own bin colour". Any other colour replaces the
        /// colour of every unselected point.
        /// </summary>
        protected Color _defaultColor = Color.Transparent;

        /// <summary>
        /// The half width is kept in step only through the PenWidth setter, by integer division.
        /// </summary>
        protected int _penWidth = 2;
        protected int _halfPenWidth = 1;
        /// <summary>
        /// Axis transform applied by the Calced readers: log10 when the log flag is set, then
        /// multiply by scale, then add offset. Offsets 0, scales 1 and no log flags select the
        /// readers that skip the arithmetic.
        /// </summary>
        protected float _offsetX = 0;
        protected float _offsetY = 0;
        protected float _offsetZ = 0;
        protected float _scaleX = 1;
        protected float _scaleY = 1;
        protected float _scaleZ = 1;
        protected bool _logX = false;
        protected bool _logY = false;
        protected bool _logZ = false;

        /// <summary>
        /// Cached data bounds, NaN until DataBounds computes them. ClearCacheDataBounds resets them
        /// when positions change.
        /// </summary>
        protected float _minDataX = _nullValue;
        protected float _minDataY = _nullValue;
        protected float _minDataZ = _nullValue;
        protected float _maxDataX = _nullValue;
        protected float _maxDataY = _nullValue;
        protected float _maxDataZ = _nullValue;

        /// <summary>
        /// Plain switches exposed as properties. Only Visible raises a change flag when set.
        /// </summary>
        protected bool _bSelectable = true;
        protected bool _bVisible = true;
        protected bool _bEditable = true;
        protected bool _bSystem = false;

        /// <summary>
        /// Each flag makes Update rebuild part of the GPU data: bin and position changes rebuild
        /// the main buffer, and any of the four rebuilds the selection buffer. _changedOther starts
        /// true so the first Update creates the buffers.
        /// </summary>
        protected bool _changedSelection = false;
        protected bool _changedBin = false;
        protected bool _changedPosition = false;
        protected bool _changedOther = true;

        /// <summary>
        /// Both bags are wired to the same GetValue/SetValue handlers, so a property name behaves
        /// the same whichever bag it is read through.
        /// </summary>
        protected PropertyBag _userProperties = new PropertyBag();
        protected PropertyBag _systemProperties = new PropertyBag();
        protected string _userName = "";
        protected string _userGroup = "";

        protected bool _cacheDataTableAsPoints = false;

        /// <summary>
        /// Reused as scratch by the bin readers when a default colour or selection override
        /// applies, so no new BinData is made per point.
        /// </summary>
        protected BinData _pointBinData = new BinData();
        protected BinData _pointSelectedBinData = new BinData();
        /// <summary>
        /// Selection look: a transparent colour keeps the point colour, the size 2 is added to the
        /// point size, and NO_TEXTURE_OVERRIDE keeps the point texture.
        /// </summary>
        protected BinData _selectionOverride = new BinData(Color.Transparent, 2, NO_TEXTURE_OVERRIDE);

        protected bool _bAllowBorderOnGraphRect = false;

        protected object _tag;

        /// <summary>
        /// Vertex layout for both buffers. Fields are in the fixed-function order for Position,
        /// PointSize and Diffuse, which is what FVF_Flags declares. The buffers are read and
        /// written as raw copies of this struct, so the field order must not change.
        /// </summary>
        public struct SizedPointVertex
        {
            public const VertexFormat FVF_Flags = VertexFormat.Position | VertexFormat.Diffuse | VertexFormat.PointSize;
            public float X, Y, Z;
            public float Size;
            /// <summary>
            /// ARGB colour packed by Color.ToArgb, read back with Color.FromArgb in
            /// ExportMixedPoints.
            /// </summary>
            public Int32 Color;

            public SizedPointVertex(float _x, float _y, float _z, float _size, Int32 _color)
            {
                X = _x;
                Y = _y;
                Z = _z;
                Size = _size;
                Color = _color;
            }
        };

        /// <summary>
        /// Bit flags with the values 2, 4, 16 and 32, so hints combine with bitwise OR.
        /// </summary>
        [Flags]
        public enum DrawHintFlags : int
        {
            NOXAxis = (1 << 1),
            NOYAxis = (1 << 2),
            FixedAspect = (1 << 4),
            PositionBasedOnPrevious = (1 << 5)
        };

        #region Public Properties
        /// <summary>
        /// Abort request, written under lock(this) by the setter. The getter reads it without
        /// locking.
        /// </summary>
        bool _isAborting;
        /// <summary>
        /// Reading this property polls the Escape key and latches the flag to true once the key is
        /// seen. It then stays true until something sets it false; Update does that at its start.
        /// The main buffer fill checks it every 10000 points.
        /// </summary>
        public bool IsAborting
        {
            get
            {
                if (Galrono.NativeWIN32.IsKeyDown(Keys.Escape))
                {
                    IsAborting = true;
                }

                return  _isAborting;
            }
            set 
            {
                lock (this)
                {
                    _isAborting = value;
                }
            }
        }
        protected DrawHintFlags _drawingHints;
        /// <summary>
        /// Stored and returned as given. Nothing here reads the hints.
        /// </summary>
        public DrawHintFlags DrawingHints
        {
            get
            {
                return _drawingHints;
            }
            set
            {
                _drawingHints = value;
            }
        }
        public object Tag
        {
            get
            {
                return _tag;
            }
            set
            {
                _tag = value;
            }
        }
        public PropertyBag UserProperties
        {
            get
            {
                return _userProperties;
            }
        }
        public PropertyBag SystemProperties
        {
            get
            {
                return _systemProperties;
            }
        }
        /// <summary>
        /// An empty user name falls back to the type's full name with "Graphing.Graph" removed. For
        /// example, a subclass Graphing.GraphScatter reports "Scatter", and the base type reports
        /// an empty string. The constructor sets "Graph", so the fallback applies only after Name
        /// is cleared.
        /// </summary>
        public string Name
        {
            get
            {
                if (_userName.Length < 1)
                    return GetType().FullName.Replace("Graphing.Graph", "");
                else
                    return _userName;
            }
            set
            {
                _userName = value;
            }
        }
        /// <summary>
        /// Always derived from the runtime type in the same way as the Name fallback, whatever user
        /// name is set.
        /// </summary>
        public string UserType
        {
            get
            {
                return GetType().FullName.Replace("Graphing.Graph", "");
            }
        }
        public string Group
        {
            get
            {
                return _userGroup;
            }
            set
            {
                _userGroup = value;
            }
        }

        /// <summary>
        /// The host display, used for the device when creating buffers, for axes and camera in
        /// Update, and for projection in selection and export. It must be set before those calls.
        /// </summary>
        protected IDXGraphDisplay _graphDisplay;
        public virtual IDXGraphDisplay Display
        {
            get
            {
                return _graphDisplay;
            }
            set
            {
                _graphDisplay = value;
            }
        }
        /// <summary>
        /// Hidden from data binding. Reading gives true when any of the four flags is set.
        /// </summary>
        [Bindable(false)]
        public bool Changed
        {
            get
            {
                return _changedSelection || _changedBin || _changedPosition || _changedOther;
            }
            // Setting true raises only _changedOther and fires OnGraphChanged if it was clear.
            // Setting false clears all four flags directly, without events and without going
            // through ChangedPosition, so the cached bounds are left as they are.
            set
            {
                if (value)
                {
                    if (_changedOther == value) { return; }
                    _changedOther = true;
                    if (OnGraphChanged != null) { OnGraphChanged(this, new GraphChangedEventArgs(this)); }
                }
                else
                {
                    _changedSelection = value;
                    _changedBin = value;
                    _changedPosition = value;
                    _changedOther = value;
                }
            }
        }
        /// <summary>
        /// Fires OnGraphChanged only on a clear-to-set transition. Repeated true assignments are
        /// ignored.
        /// </summary>
        public bool ChangedSelection
        {
            get
            {
                return _changedSelection;
            }
            set
            {
                if (_changedSelection == value) { return; }
                _changedSelection = value;
                if (value && OnGraphChanged != null) { OnGraphChanged(this, new GraphChangedEventArgs(this)); }
            }
        }
        /// <summary>
        /// Has no equality check, so every true assignment fires OnGraphChanged again, even when
        /// the flag was already set.
        /// </summary>
        public bool ChangedBin
        {
            get
            {
                return _changedBin;
            }
            set
            {
                _changedBin = value;
                if (value && OnGraphChanged != null) { OnGraphChanged(this, new GraphChangedEventArgs(this)); }
            }
        }
        /// <summary>
        /// Clears the cached bounds on every assignment, including false and unchanged values,
        /// before the equality check. The next DataBounds call then rescans the points.
        /// </summary>
        public bool ChangedPosition
        {
            get
            {
                return _changedPosition;
            }
            set
            {
                ClearCacheDataBounds();
                if (_changedPosition == value) { return; }
                _changedPosition = value;
                if (value && OnGraphChanged != null) { OnGraphChanged(this, new GraphChangedEventArgs(this)); }
            }
        }
        /// <summary>
        /// Fires OnGraphChanged only on a clear-to-set transition. In OnCreateMainVertexBuffer it
        /// forces the main buffer to be disposed and recreated.
        /// </summary>
        public bool ChangedOther
        {
            get
            {
                return _changedOther;
            }
            set
            {
                if (_changedOther == value) { return; }
                _changedOther = value;
                if (value && OnGraphChanged != null) { OnGraphChanged(this, new GraphChangedEventArgs(this)); }
            }
        }
        /// <summary>
        /// Routed through GetCount so a replaced delegate also changes the count used by buffers,
        /// selection and export. It is 0 while the delegate is null.
        /// </summary>
        public int Count
        {
            get 
            {
                if (GetCount != null) { return GetCount(); }
                else { return 0; }
            }
        }
        public IDerrivedPoints PointCreator
        {
            get
            {
                return _autoGeneratePointClass;
            }
            set
            {
                _autoGeneratePointClass = value;
            }
        }
        /// <summary>
        /// Assigning a source, even null, rebinds every accessor delegate to the Points-based
        /// readers, raises position, bin and selection changes, and discards both vertex buffers.
        /// The next Update therefore recreates them with the new size.
        /// </summary>
        public Points DataSource
        {
            get
            {
                return _dataSourcePointOrCache;
            }
            set
            {
                // Handlers are moved from the old collection to the new one. The old collection is
                // not disposed here.
                UnhookPointCache();
                _dataSourcePointOrCache = value;
                HookPointCache();
                // Must run before any XYZ read, because Points_GetPointXYZ and the grouped readers
                // call GetPointDataXYZ.
                SetupXYZDelegates();
                GetCount = Points_GetCount;
                GetPointXY = Points_GetPointXY;
                GetPointXYZ = Points_GetPointXYZ;
                GetPointXYZByKey = Points_GetPointXYZ_ByKey;
                GetGroupedPointXYZ = GroupedPoints_GetPointXYZ;
                GetGroupedPointXYZByKey = GroupedPoints_GetPointXYZ_ByKey;
                GetPointSelection = Points_GetPointSelection;
                GetPointSelectionByKey = Points_GetPointSelection_ByKey;
                SetPointSelection = Points_SetPointSelection;
                SetPointSelectionByKey = Points_SetPointSelection_ByKey;
                GetPointBin = Points_GetPointBin;
                GetPointBinByKey = Points_GetPointBin_ByKey;
                GetPointSelectionBin = Points_GetPointSelectionBin;
                GetPointSelectionBinByKey = Points_GetPointSelectionBin_ByKey;
                GetPointSelectionColor = Points_GetPointSelectionColor;
                GetPointSelectionColorByKey = Points_GetPointSelectionColor_ByKey;
                GetGroupedPointColor = GroupedPoints_GetPointColor;
                GetGroupedPointColorByKey = GroupedPoints_GetPointColor_ByKey;
                GetGroupedPointSelectionBin = GroupedPoints_GetPointSelectionBin;
                GetGroupedPointSelectionBinByKey = GroupedPoints_GetPointSelectionBin_ByKey;
                // Each of these fires OnGraphChanged when it goes from clear to set, so
                // subscribers see up to three events.
                ChangedPosition = true;
                ChangedBin = true;
                ChangedSelection = true;
                // The old buffers were sized for the previous Count, so they cannot be refilled in
                // place.
                if (_vertexBufferMain != null)
                {
                    _vertexBufferMain.Dispose();
                    _vertexBufferMain = null;
                }
                if (_vertexBufferSelection != null)
                {
                    _vertexBufferSelection.Dispose();
                    _vertexBufferSelection = null;
                }
            }
        }
        /// <summary>
        /// Only an actual change raises ChangedPosition. X and Y do not touch the delegates,
        /// because the reader choice depends only on Z.
        /// </summary>
        public short DataMemberX
        {
            get
            {
                return _nDataMemberX;
            }
            set
            {
                if (_nDataMemberX != value)
                {
                    _nDataMemberX = value;
                    ChangedPosition = true;
                }
            }
        }
        public short DataMemberY
        {
            get
            {
                return _nDataMemberY;
            }
            set
            {
                if (_nDataMemberY != value)
                {
                    _nDataMemberY = value;
                    ChangedPosition = true;
                }
            }
        }
        /// <summary>
        /// The sign of the Z column decides between column readers and fixed readers, so the
        /// delegate choice is redone here.
        /// </summary>
        public short DataMemberZ
        {
            get
            {
                return _nDataMemberZ;
            }
            set
            {
                if (_nDataMemberZ != value)
                {
                    _nDataMemberZ = value;
                    SetupXYZDelegates();
                    ChangedPosition = true;
                }
            }
        }
        /// <summary>
        /// Each transform setter reselects the reader and raises ChangedPosition even when the
        /// value is unchanged. For example, setting OffsetX to 0 again still triggers a buffer
        /// rebuild.
        /// </summary>
        public virtual float OffsetX
        {
            get
            {
                return _offsetX;
            }
            set
            {
                _offsetX = value;
                SetupXYZDelegates();
                ChangedPosition = true;
            }
        }
        public virtual float OffsetY
        {
            get
            {
                return _offsetY;
            }
            set
            {
                _offsetY = value;
                SetupXYZDelegates();
                ChangedPosition = true;
            }
        }
        public virtual float OffsetZ
        {
            get
            {
                return _offsetZ;
            }
            set
            {
                _offsetZ = value;
                SetupXYZDelegates();
                ChangedPosition = true;
            }
        }
        public virtual float ScaleX
        {
            get
            {
                return _scaleX;
            }
            set
            {
                _scaleX = value;
                SetupXYZDelegates();
                ChangedPosition = true;
            }
        }
        public virtual float ScaleY
        {
            get
            {
                return _scaleY;
            }
            set
            {
                _scaleY = value;
                SetupXYZDelegates();
                ChangedPosition = true;
            }
        }
        public virtual float ScaleZ
        {
            get
            {
                return _scaleZ;
            }
            set
            {
                _scaleZ = value;
                SetupXYZDelegates();
                ChangedPosition = true;
            }
        }
        /// <summary>
        /// When a point creator exists, the flag lives in the creator and _logX is left alone. The
        /// Calced reader then does not apply log a second time, and the next Update regenerates the
        /// points because ChangedPosition is raised.
        /// </summary>
        public virtual bool LogX
        {
            get
            {
                if (_autoGeneratePointClass != null)
                    return _autoGeneratePointClass.LogX;

                return _logX;
            }
            set
            {

                if (_autoGeneratePointClass != null)
                {
                    _autoGeneratePointClass.LogX = value;
                }
                else
                {
                    _logX = value;
                    SetupXYZDelegates();
                }
                ChangedPosition = true;
            }
        }
        /// <summary>
        /// Same forwarding rule as LogX: with a creator, the creator applies the Y log and _logY
        /// stays as it was.
        /// </summary>
        public virtual bool LogY
        {
            get
            {
                if (_autoGeneratePointClass != null)
                    return _autoGeneratePointClass.LogY;

                return _logY;
            }
            set
            {
                if (_autoGeneratePointClass != null)
                {
                    _autoGeneratePointClass.LogY = value;
                }
                else
                {
                    _logY = value;
                    SetupXYZDelegates();
                }
                ChangedPosition = true;
            }
        }
        /// <summary>
        /// Z has no creator forwarding; the log is always applied by the Calced readers here.
        /// </summary>
        public virtual bool LogZ
        {
            get
            {
                return _logZ;
            }
            set
            {
                _logZ = value;
                SetupXYZDelegates();
                ChangedPosition = true;
            }
        }
        /// <summary>
        /// Changing the colour alters every unselected bin, so it raises ChangedBin rather than a
        /// position change.
        /// </summary>
        public Color Color
        {
            get
            {
                return _defaultColor;
            }
            set
            {
                _defaultColor = value;
                ChangedBin = true;
            }
        }
        public Color SelectionColor
        {
            get
            {
                return _selectionOverride.Color;
            }
            set
            {
                _selectionOverride.Color = value;
                ChangedBin = true;
            }
        }
        /// <summary>
        /// Values from -2 up to TextureCount - 1 are accepted and anything else is dropped
        /// silently. With -2 each selected point keeps its own texture. With -1 the selection bin
        /// has a negative texture index, so selected points are drawn as plain points.
        /// </summary>
        public int SelectionTexture
        {
            get
            {
                return _selectionOverride.TextureIndex;
            }
            set
            {
                if (value >= NO_TEXTURE_OVERRIDE && value < ResourceManager.Instance.TextureCount)
                {
                    _selectionOverride.TextureIndex = value;
                    ChangedBin = true;
                }
            }
        }
        /// <summary>
        /// Raises no change flag. For example, 5 gives a half width of 2.
        /// </summary>
        public int PenWidth
        {
            get
            {
                return _penWidth;
            }
            set
            {
                _penWidth = value;
                _halfPenWidth = _penWidth / 2;
            }
        }
        public bool Selectable
        {
            get
            {
                return _bSelectable;
            }
            set
            {
                _bSelectable = value;
            }
        }
        /// <summary>
        /// Setting true raises ChangedOther, which may fire OnGraphChanged, and then fires it once
        /// more explicitly. Setting false fires it only through ChangedOther.
        /// </summary>
        public bool Visible
        {
            get
            {
                return _bVisible;
            }
            set
            {
                _bVisible = value;
                ChangedOther = true;
                if (_bVisible && OnGraphChanged != null) { OnGraphChanged(this, new GraphChangedEventArgs(this)); }
            }
        }
        /// <summary>
        /// Added to each selected point's own size in the selection bin. For example, weight 2 on a
        /// size-3 point gives 5.
        /// </summary>
        public float SelectionWeight
        {
            get
            {
                return _selectionOverride.Size;
            }
            set
            {
                _selectionOverride.Size = value;
                ChangedBin = true;
            }
        }
        public bool Editable
        {
            get
            {
                return _bEditable;
            }
            set
            {
                _bEditable = value;
            }
        }
        public bool System
        {
            get
            {
                return _bSystem;
            }
            set
            {
                _bSystem = value;
            }
        }
        #endregion

        #region Public delegates
        /// <summary>
        /// Public, replaceable accessors. Buffers, bounds, selection and export all read points
        /// through these, so a caller or subclass can replace one to change how points are read.
        /// The DataSource setter rebinds them to the built-in readers.
        /// </summary>
        public GetCountDelegate GetCount;
        public GetPointXYDelegate GetPointXY;
        public GetPointXYZDelegate GetPointXYZ;
        public GetPointXYZDelegate GetPointXYZByKey;
        public GetGroupedPointXYZDelegate GetGroupedPointXYZ;
        public GetGroupedPointXYZDelegate GetGroupedPointXYZByKey;
        public GetPointDataXYZDelegate GetPointDataXYZ;
        public GetPointSelectionDelegate GetPointSelection;
        public GetPointSelectionDelegate GetPointSelectionByKey;
        public SetPointSelectionDelegate SetPointSelection;
        public SetPointSelectionDelegate SetPointSelectionByKey;
        public GetPointBinDelegate GetPointBin;
        public GetPointBinDelegate GetPointBinByKey;
        public GetPointBinDelegate GetPointSelectionBin;
        public GetPointBinDelegate GetPointSelectionBinByKey;
        public GetPointColorDelegate GetPointSelectionColor;
        public GetPointColorDelegate GetPointSelectionColorByKey;
        public GetGroupedPointColorDelegate GetGroupedPointColor;
        public GetGroupedPointColorDelegate GetGroupedPointColorByKey;
        public GetGroupedPointBinDelegate GetGroupedPointBin;
        public GetGroupedPointBinDelegate GetGroupedPointBinByKey;
        public GetGroupedPointBinDelegate GetGroupedPointSelectionBin;
        public GetGroupedPointBinDelegate GetGroupedPointSelectionBinByKey;

        /// <summary>
        /// The out parameters carry transformed coordinates, and the return value is the source
        /// point, so callers can reach its key, colour and selection.
        /// </summary>
        public delegate int GetCountDelegate();
        public delegate PointData.IPointData GetPointXYDelegate(int nKey, out float dX, out float dY);
        public delegate PointData.IPointData GetPointXYZDelegate(int nKey, out float dX, out float dY, out float dZ);
        public delegate PointData.IPointData GetGroupedPointXYZDelegate(int nGroupKey, int nPointKey, out float dX, out float dY, out float dZ);
        /// <summary>
        /// Maps an already-fetched point to coordinates. This is the slot SetupXYZDelegates fills.
        /// </summary>
        public delegate void GetPointDataXYZDelegate(PointData.IPointData point, out float dX, out float dY, out float dZ);
        public delegate bool GetPointSelectionDelegate(int nIndex);
        public delegate void SetPointSelectionDelegate(int nIndex, bool bSelected);
        public delegate Color GetPointColorDelegate(int nIndex);
        public delegate Color GetGroupedPointColorDelegate(int nGroupIndex, int nPointIndex);
        public delegate BinData GetPointBinDelegate(int nIndex);
        public delegate BinData GetGroupedPointBinDelegate(int nGroupIndex, int nPointIndex);
        #endregion
        #region Constructor
        /// <summary>
        /// Assigning DataSource = null first binds all accessors and raises the change flags; no
        /// handlers are attached yet. The column fields are then set directly, so the setters' flag
        /// and delegate work is skipped. SetupXYZDelegates has already chosen the fixed reader,
        /// because the Z field was -1.
        /// </summary>
        public Graph()
        {
            DataSource = null;
            _nDataMemberX = 0;
            _nDataMemberY = 1;
            _nDataMemberZ = -1;
            _changedOther = true;
            _userName = "Graph";
            // Both bags feed GetProperty and SetProperty, so subclasses extend both bags by
            // overriding those two methods.
            _userProperties.GetValue += new PropertySpecEventHandler(UserProperties_GetValue);
            _userProperties.SetValue += new PropertySpecEventHandler(UserProperties_SetValue);
            _systemProperties.GetValue += new PropertySpecEventHandler(UserProperties_GetValue);
            _systemProperties.SetValue += new PropertySpecEventHandler(UserProperties_SetValue);
            
            // Add user properties
            _userProperties.Properties.Add(new PropertySpec("Name", typeof(string), "Identification", "Name of Graph", Name));
            // Each spec stores the current value as its default. A read still goes through
            // GetProperty, so the live value wins whenever GetProperty knows the name.
            _userProperties.Properties.Add(new PropertySpec("Group", typeof(string), "Identification", "Group of Graph", Group));
            
            _userProperties.Properties.Add(new PropertySpec("Offset X", typeof(float), "Offset", "Amount to offset in X axis", OffsetX, FLOAT_EDITOR_100, null));
            _userProperties.Properties.Add(new PropertySpec("Offset Y", typeof(float), "Offset", "Amount to offset in Y axis", OffsetY, FLOAT_EDITOR_100, null));
            _userProperties.Properties.Add(new PropertySpec("Offset Z", typeof(float), "Offset", "Amount to offset in Z axis", OffsetZ, FLOAT_EDITOR_100, null));
            
            _userProperties.Properties.Add(new PropertySpec("Scale X", typeof(float), "Scaling", "Amount to scale in X axis", ScaleX, FLOAT_EDITOR_100, null));
            _userProperties.Properties.Add(new PropertySpec("Scale Y", typeof(float), "Scaling", "Amount to scale in Y axis", ScaleY, FLOAT_EDITOR_100, null));
            _userProperties.Properties.Add(new PropertySpec("Scale Z", typeof(float), "Scaling", "Amount to scale in Z axis", ScaleZ, FLOAT_EDITOR_100, null));

            _userProperties.Properties.Add(new PropertySpec("Log X", typeof(bool), "Log", "Log transform X axis (if possible)", LogX));
            _userProperties.Properties.Add(new PropertySpec("Log Y", typeof(bool), "Log", "Log transform Y axis (if possible)", LogY));
            _userProperties.Properties.Add(new PropertySpec("Log Z", typeof(bool), "Log", "Log transform Z axis (if possible)", LogZ));

            _userProperties.Properties.Add(new PropertySpec("Visible", typeof(bool), "General", "Show or hide this graph", Visible));
            _userProperties.Properties.Add(new PropertySpec("Data Colour", typeof(Color), "General", "Colour to use when no coloring is applied", this.Color));

            _userProperties.Properties.Add(new PropertySpec("Selectable", typeof(bool), "Selection", "Set graph items to be selectable", Selectable));
            // The texture index is wrapped in a UIPointSymbol, and SetProperty unwraps its
            // SymbolIndex.
            _userProperties.Properties.Add(new PropertySpec("Selection Symbol", typeof(UIPointSymbol), "Selection", "Override Symbol to show selections with", new UIPointSymbol(SelectionTexture)));
            _userProperties.Properties.Add(new PropertySpec("Selection Weight", typeof(int), "Selection", "Extra weight to draw selections", SelectionWeight, INT_EDITOR_10, null));
            _userProperties.Properties.Add(new PropertySpec("Selection Color", typeof(Color), "Selection", "Set colour to draw graph selections. When transparent the point color is used.", SelectionColor));
        }
        /// <summary>
        /// Both selection events route to one handler, so starting a new selection and changing it
        /// both raise ChangedSelection.
        /// </summary>
        private void HookPointCache()
        {
            if (_dataSourcePointOrCache == null) { return; }
            _dataSourcePointOrCache.OnLocationChanged += new PointChangedHandler(OnPointLocationChangedHandler);
            _dataSourcePointOrCache.OnBinChanged += new PointChangedHandler(OnPointBinChangedHandler);
            _dataSourcePointOrCache.OnNewSelectionStarted += new PointChangedHandler(OnPointSelectionChangedHandler);
            _dataSourcePointOrCache.OnSelectionChanged += new PointChangedHandler(OnPointSelectionChangedHandler);
        }

        /// <summary>
        /// Removing a freshly created delegate works because delegates compare equal when they
        /// share target and method.
        /// </summary>
        private void UnhookPointCache()
        {
            if (_dataSourcePointOrCache == null) { return; }
            _dataSourcePointOrCache.OnLocationChanged -= new PointChangedHandler(OnPointLocationChangedHandler);
            _dataSourcePointOrCache.OnBinChanged -= new PointChangedHandler(OnPointBinChangedHandler);
            _dataSourcePointOrCache.OnNewSelectionStarted -= new PointChangedHandler(OnPointSelectionChangedHandler);
            _dataSourcePointOrCache.OnSelectionChanged -= new PointChangedHandler(OnPointSelectionChangedHandler);
        }

        /// <summary>
        /// Chooses one of four readers: a transform plus a Z column gives Calced, a transform
        /// without Z gives Calced_Fixed, and the same split without a transform gives the plain
        /// readers. For example, scale 1, offset 0, no log and Z column 2 gives
        /// PointData_GetPointXYZ, while ScaleX 2 with Z -1 gives
        /// PointData_GetPointXYZ_Calced_Fixed.
        /// </summary>
        private void SetupXYZDelegates()
        {
            bool bCalced = false;

            if (_scaleX != 1 || _scaleY != 1 || _scaleZ != 1 ||
                _offsetX != 0 || _offsetY != 0 || _offsetZ != 0 ||
                _logX || _logY || _logZ)
            {
                bCalced = true;
            }

            if (bCalced)
            {
                if (DataMemberZ >= 0)
                {
                    GetPointDataXYZ = PointData_GetPointXYZ_Calced;
                }
                else
                {
                    GetPointDataXYZ = PointData_GetPointXYZ_Calced_Fixed;
                }
            }
            else
            {
                if (DataMemberZ >= 0)
                {
                    GetPointDataXYZ = PointData_GetPointXYZ;
                }
                else
                {
                    GetPointDataXYZ = PointData_GetPointXYZ_Fixed;
                }
            }
        }
        #endregion

        /// <summary>
        /// Writes semicolon-terminated fields: a GRAPH tag, type, name, the three columns and
        /// optionally the creator. For example, a default graph gives
        /// "GRAPH;Graphing.Graph;Graph;0;1;-1;".
        /// </summary>
        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            sb.AppendFormat("GRAPH;");
            sb.AppendFormat("{0};", GetType().ToString());
            sb.AppendFormat("{0};", Name);
            sb.AppendFormat("{0};", DataMemberX);
            sb.AppendFormat("{0};", DataMemberY);
            sb.AppendFormat("{0};", DataMemberZ);
            if (PointCreator != null)
            {
                sb.AppendFormat("{0};", PointCreator.ToString());
            }
            return sb.ToString();
        }
        #region ICloneable Members
        /// <summary>
        /// Builds the copy through the parameterless constructor of the runtime type. It copies
        /// user properties through the bag, which routes to SetProperty, and then sets the core
        /// fields. Tag is shared by reference. The copy gets a cloned creator if one exists,
        /// otherwise a cloned DataSource, never both.
        /// </summary>
        public virtual object Clone()
        {
            Graph g = Activator.CreateInstance(GetType()) as Graph;

            g.Tag = Tag;

            foreach (PropertySpec ps in UserProperties.Properties)
            {
                // The copy's spec is looked up by name, so any property a subclass adds must exist
                // under the same name in the new instance.
                g.UserProperties.SetPropertyValue(g.UserProperties.Properties[ps.Name], UserProperties.GetPropertyValue(ps));
            }

            g.Name = Name;
            g.Group = Group;
            g.DataMemberX = DataMemberX;
            g.DataMemberY = DataMemberY;
            g.DataMemberZ = DataMemberZ;
            g.Color = Color;
            g.PenWidth = PenWidth;
            g.Selectable = Selectable;
            g.Visible = Visible;
            g.ScaleX = ScaleX;
            g.ScaleY = ScaleY;
            g.ScaleZ = ScaleZ;
            g.OffsetX = OffsetX;
            g.OffsetY = OffsetY;
            g.OffsetZ = OffsetZ;
            if (PointCreator != null)
            {
                g.PointCreator = (IDerrivedPoints)PointCreator.Clone();
            }
            else if (DataSource != null)
            {
                g.DataSource = (Points)DataSource.Clone();
            }

            return g;
        }
        #endregion

        /// <summary>
        /// Finds the table behind the points. A creator gives its own table. Otherwise the decision
        /// is made from the first point only: for groups, the table of the first group's first
        /// member; otherwise that point's own source table. A GraphOfGraphs without points asks its
        /// first child.
        /// </summary>
        public ITableStore GetPointBackingStore()
        {
            Points points = DataSource;
            ITableStore table = null;
            if (PointCreator != null)
            {
                table = PointCreator.DataTable;
            }
            else if (points != null)
            {
                if (points[0].GetType() == typeof(GroupPointData))
                {
                    table = ((GroupPointData)points[0]).GroupPoints[0].DataSource.Table;
                }
                else if (points[0].DataSource != null)
                {
                    table = points[0].DataSource.Table;
                }
            }
            else if (this is GraphOfGraphs)
            {
                return ((GraphOfGraphs)this).Graphs[0].GetPointBackingStore();
            }


            return table;
        }

        /// <summary>
        /// The finalizer path runs the same cleanup, including the GPU buffers and the point
        /// collection.
        /// </summary>
        ~Graph()
        {
            Dispose(false);
        }
        #region Disposal
        /// <summary>
        /// Releases the creator, the point collection and both buffers whatever the disposing
        /// argument. The graph therefore owns the Points assigned to it, and a second call does
        /// nothing.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!_isDisposed)
            {
                if (_autoGeneratePointClass != null)
                {
                    _autoGeneratePointClass.Dispose();
                    _autoGeneratePointClass = null;
                }
                if (_dataSourcePointOrCache != null)
                {
                    _dataSourcePointOrCache.Dispose();
                    _dataSourcePointOrCache = null;
                }
                if (_vertexBufferMain != null)
                {
                    _vertexBufferMain.Dispose();
                    _vertexBufferMain = null;
                }
                if (_vertexBufferSelection != null)
                {
                    _vertexBufferSelection.Dispose();
                    _vertexBufferSelection = null;
                }

                _isDisposed = true;
            }
        }
        protected bool _isDisposed = false;
        /// <summary>
        /// The finalizer is suppressed because everything was already released.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        #endregion
        #region Properties
        /// <summary>
        /// Only a known name replaces e.Value, so unknown names keep the value stored in the bag's
        /// spec.
        /// </summary>
        protected virtual void UserProperties_GetValue(Object sender, PropertySpecEventArgs e)
        {
            object propValue = GetProperty(e.Property.Name);
            if (propValue != null)
            {
                e.Value = propValue;
            }
        }
        protected virtual void UserProperties_SetValue(Object sender, PropertySpecEventArgs e)
        {
            this.SetProperty(e.Property.Name, e.Value);
        }
        /// <summary>
        /// Returns false for a null value, an unknown name, or any exception from a cast or setter.
        /// Unboxing needs the exact type: for example, "Offset X" with a boxed double throws
        /// InvalidCastException and gives false.
        /// </summary>
        public virtual bool SetProperty(string strProperty, object propValue)
        {
            bool result = true;
            try
            {
                if (propValue == null) { return false; }
                switch (strProperty)
                {
                    case "Selection Weight": SelectionWeight = (int)propValue; break;
                    case "Offset X": OffsetX = (float)propValue; break;
                    case "Offset Y": OffsetY = (float)propValue; break;
                    case "Offset Z": OffsetZ = (float)propValue; break;
                    case "Scale X": ScaleX = (float)propValue; break;
                    case "Scale Y": ScaleY = (float)propValue; break;
                    case "Scale Z": ScaleZ = (float)propValue; break;
                    case "Log X": LogX = (bool)propValue; break;
                    case "Log Y": LogY = (bool)propValue; break;
                    case "Log Z": LogZ = (bool)propValue; break;
                    case "Selectable": this.Selectable = (bool)propValue; break;
                    case "Visible": Visible = (bool)propValue; break;
                    case "Data Colour": Color = (Color)propValue; break;
                    case "Selection Color": SelectionColor = (Color)propValue; break;
                    case "Selection Symbol": SelectionTexture = ((UIPointSymbol)propValue).SymbolIndex; break;
                    case "Name": Name = (string)propValue; break;
                    case "Group": Group = (string)propValue; break;
                    default: result = false; break;
                }
            }
            catch
            {
                result = false;
            }

            return result;
        }
        /// <summary>
        /// Returns null for unknown names, which UserProperties_GetValue treats as "leave the
        /// stored value". "Selection Symbol" returns a new wrapper on each call.
        /// </summary>
        public virtual object GetProperty(string strProperty)
        {
            object propValue;
            switch (strProperty)
            {
                case "Selection Weight": propValue = SelectionWeight; break;
                case "Offset X": propValue = OffsetX; break;
                case "Offset Y": propValue = OffsetY; break;
                case "Offset Z": propValue = OffsetZ; break;
                case "Scale X": propValue = ScaleX; break;
                case "Scale Y": propValue = ScaleY; break;
                case "Scale Z": propValue = ScaleZ; break;
                case "Log X": propValue = LogX; break;
                case "Log Y": propValue = LogY; break;
                case "Log Z": propValue = LogZ; break;
                case "Selectable": propValue = Selectable; break;
                case "Visible": propValue = Visible; break;
                case "Data Colour": propValue = Color; break;
                case "Selection Color": propValue = SelectionColor; break;
                case "Selection Symbol": propValue = new UIPointSymbol(SelectionTexture); break;
                case "Name": propValue = Name; break;
                case "Group": propValue = Group; break;
                default: propValue = null; break;
            }
            return propValue;
        }
        #endregion
        #region Position Methods

        /// <summary>
        /// Centres the display on the X/Y data bounds and sizes the view to their ranges; Z is
        /// ignored. For example, X from 10 to 30 gives range 20 and centre 20. It returns false
        /// without a display or without points.
        /// </summary>
        public bool ZoomToExtents()
        {
            bool result = false;
            IGraphDisplay display = this.Display;
            double dMinX, dMinY, dMinZ;
            double dMaxX, dMaxY, dMaxZ;
            if (display != null && DataBounds(out dMinX, out dMinY, out dMinZ, out dMaxX, out dMaxY, out dMaxZ))
            {
                float dCX, dCY;
                float dRangeX = (float)(dMaxX - dMinX);
                float dRangeY = (float)(dMaxY - dMinY);
                dCX = (float)(dMinX) + dRangeX / 2f;
                dCY = (float)(dMinY) + dRangeY / 2f;
                display.Zoom(dCX, dCY, dRangeX, dRangeY);
                display.InvalidateDisplay(true, true);
                result = true;
            }
            return result;
        }

        #endregion
        #region Points
        /// <summary>
        /// Point event handlers just raise the matching flag. The work is done at the next Update.
        /// </summary>
        public virtual void OnPointLocationChangedHandler(object obj, PointChangedEventArgs args)
        {
            ChangedPosition = true;
        }
        public virtual void OnPointSelectionChangedHandler(object obj, PointChangedEventArgs args)
        {
            ChangedSelection = true;
        }
        public virtual void OnPointBinChangedHandler(object obj, PointChangedEventArgs args)
        {
            ChangedBin = true;
        }
        /// <summary>
        /// Zero without a source, so a graph built with no data draws nothing.
        /// </summary>
        private int Points_GetCount()
        {
            if (_dataSourcePointOrCache == null) { return 0; }
            return _dataSourcePointOrCache.Count;
        }
        /// <summary>
        /// Reads the raw X and Y columns, with no log, scale or offset applied.
        /// </summary>
        private PointData.IPointData Points_GetPointXY(int nIndex, out float dX, out float dY)
        {
            PointData.IPointData point = _dataSourcePointOrCache[nIndex];

            dX = point[_nDataMemberX];
            dY = point[_nDataMemberY];
            return point;
        }
        /// <summary>
        /// Index-based read: it fetches the point, then maps it with the reader SetupXYZDelegates
        /// chose.
        /// </summary>
        private PointData.IPointData Points_GetPointXYZ(int nIndex, out float dX, out float dY, out float dZ)
        {
            PointData.IPointData point = _dataSourcePointOrCache[nIndex];

            GetPointDataXYZ(point, out dX, out dY, out dZ);
            return point;
        }
        /// <summary>
        /// Same as the index read, but the point is found by its key through GetKey.
        /// </summary>
        private PointData.IPointData Points_GetPointXYZ_ByKey(int nKey, out float dX, out float dY, out float dZ)
        {
            PointData.IPointData point = _dataSourcePointOrCache.GetKey(nKey);

            GetPointDataXYZ(point, out dX, out dY, out dZ);
            return point;
        }
        /// <summary>
        /// Reads the raw columns, applies log10 per flagged axis, then scale and offset. Values
        /// that are zero or negative become NaN, and NaN stays NaN through the arithmetic. For
        /// example, X 100 with scale 2 and offset 1 gives log 2, then 2 * 2 + 1 = 5.
        /// </summary>
        private void PointData_GetPointXYZ_Calced(PointData.IPointData pointObj, out float dX, out float dY, out float dZ)
        {
            PointData_GetPointXYZ(pointObj, out dX, out dY, out dZ);
            if (_logX)
            {
                if (dX > 0)
                {
                    dX = (float)Math.Log10(dX);
                }
                else if (!float.IsNaN(dX))
                {
                    dX = float.NaN;
                }
            }
            if (_logY)
            {
                if (dY > 0)
                {
                    dY = (float)Math.Log10(dY);
                }
                else if (!double.IsNaN(dY))
                {
                    dY = float.NaN;
                }
            }
            if (_logZ)
            {
                if (dZ > 0)
                {
                    dZ = (float)Math.Log10(dZ);
                }
                else if (!double.IsNaN(dZ))
                {
                    dZ = float.NaN;
                }
            }

            dX = (dX * _scaleX) + _offsetX;
            dY = (dY * _scaleY) + _offsetY;
            dZ = (dZ * _scaleZ) + _offsetZ;
        }
        /// <summary>
        /// Raw column reads with no transform. Used when every axis is at identity.
        /// </summary>
        private void PointData_GetPointXYZ(PointData.IPointData pointObj, out float dX, out float dY, out float dZ)
        {
            dX = pointObj[_nDataMemberX];
            dY = pointObj[_nDataMemberY];
            dZ = pointObj[_nDataMemberZ];
        }
        /// <summary>
        /// Z starts as OffsetZ from the fixed reader, is logged if flagged, and is then scaled and
        /// offset again. For example, OffsetZ 1 and ScaleZ 2 with no log give 1 * 2 + 1 = 3.
        /// </summary>
        private void PointData_GetPointXYZ_Calced_Fixed(PointData.IPointData pointObj, out float dX, out float dY, out float dZ)
        {
            PointData_GetPointXYZ_Fixed(pointObj, out dX, out dY, out dZ);
            if (_logX)
            {
                if (dX > 0)
                {
                    dX = (float)Math.Log10(dX);
                }
                else if (!float.IsNaN(dX))
                {
                    dX = float.NaN;
                }
            }
            if (_logY)
            {
                if (dY > 0)
                {
                    dY = (float)Math.Log10(dY);
                }
                else if (!float.IsNaN(dY))
                {
                    dY = float.NaN;
                }
            }
            if (_logZ)
            {
                if (dZ > 0)
                {
                    dZ = (float)Math.Log10(dZ);
                }
                else if (!double.IsNaN(dZ))
                {
                    dZ = float.NaN;
                }
            }

            dX = (dX * _scaleX) + _offsetX;
            dY = (dY * _scaleY) + _offsetY;
            dZ = (dZ * _scaleZ) + _offsetZ;
        }
        /// <summary>
        /// Puts OffsetZ into Z instead of reading a column, for graphs with no Z member. It is
        /// protected so subclasses can use it.
        /// </summary>
        protected void PointData_GetPointXYZ_Fixed(PointData.IPointData pointObj, out float dX, out float dY, out float dZ)
        {
            dX = pointObj[_nDataMemberX];
            dY = pointObj[_nDataMemberY];
            dZ = _offsetZ;
        }
        /// <summary>
        /// Indexes the outer collection and casts the entry to GroupPointData, so a non-group entry
        /// throws here. The member is then found by position inside the group.
        /// </summary>
        private PointData.IPointData GroupedPoints_GetPointXYZ(int nGroupIndex, int nPointIndex, out float dX, out float dY, out float dZ)
        {
            GroupPointData group = (GroupPointData)_dataSourcePointOrCache[nGroupIndex];
            PointData.IPointData point = (PointData.IPointData)group.GroupPoints[nPointIndex];
            GetPointDataXYZ(point, out dX, out dY, out dZ);
            return point;
        }
        /// <summary>
        /// As above, but the member is found by key within the group.
        /// </summary>
        private PointData.IPointData GroupedPoints_GetPointXYZ_ByKey(int nGroupIndex, int nPointKey, out float dX, out float dY, out float dZ)
        {
            GroupPointData group = (GroupPointData)_dataSourcePointOrCache[nGroupIndex];
            PointData.IPointData point = group.GroupPoints.GetKey(nPointKey);
            GetPointDataXYZ(point, out dX, out dY, out dZ);
            return point;
        }
        #endregion
        #region Point Bins
        /// <summary>
        /// With a transparent default the point's own bin is returned. Otherwise the scratch bin
        /// takes the default colour and the point's size and texture. For example, a red size-4
        /// point with default blue gives blue, size 4.
        /// </summary>
        private BinData Points_GetPointBin(int nIndex)
        {
            if (_defaultColor == Color.Transparent)
            {
                return _dataSourcePointOrCache[nIndex].Bin;
            }
            BinData b = _dataSourcePointOrCache[nIndex].Bin;
            _pointBinData.Color = _defaultColor;
            _pointBinData.Size = b.Size;
            _pointBinData.TextureIndex = b.TextureIndex;
            return _pointBinData;
        }
        /// <summary>
        /// Same rule as Points_GetPointBin, with the point found by key.
        /// </summary>
        private BinData Points_GetPointBin_ByKey(int nKey)
        {
            if (_defaultColor == Color.Transparent)
            {
                return _dataSourcePointOrCache.GetKey(nKey).Bin;
            }
            BinData b = _dataSourcePointOrCache.GetKey(nKey).Bin;
            _pointBinData.Color = _defaultColor;
            _pointBinData.Size = b.Size;
            _pointBinData.TextureIndex = b.TextureIndex;
            return _pointBinData;
        }
        /// <summary>
        /// Builds the selected look from the point bin and the override. For example, a red point
        /// of size 3 with texture 4, under an override that is transparent, size 2 and -2, gives
        /// red, size 5, texture 4.
        /// </summary>
        private BinData Points_GetPointSelectionBin(int nIndex)
        {
            BinData b = _dataSourcePointOrCache[nIndex].Bin;
            if (_selectionOverride.Color == Color.Transparent)
            {
                _pointSelectedBinData.Color = b.Color;
            }
            else
            {
                _pointSelectedBinData.Color = _selectionOverride.Color;
            }
            if (_selectionOverride.TextureIndex == NO_TEXTURE_OVERRIDE)
            {
                _pointSelectedBinData.TextureIndex = b.TextureIndex;
            }
            else
            {
                _pointSelectedBinData.TextureIndex = _selectionOverride.TextureIndex;
            }
            _pointSelectedBinData.Size = b.Size + _selectionOverride.Size;
            return _pointSelectedBinData;
        }
        /// <summary>
        /// Same merge as Points_GetPointSelectionBin, with the point found by key.
        /// </summary>
        private BinData Points_GetPointSelectionBin_ByKey(int nKey)
        {
            BinData b = _dataSourcePointOrCache.GetKey(nKey).Bin;
            if (_selectionOverride.Color == Color.Transparent)
            {
                _pointSelectedBinData.Color = b.Color;
            }
            else
            {
                _pointSelectedBinData.Color = _selectionOverride.Color;
            }
            if (_selectionOverride.TextureIndex == NO_TEXTURE_OVERRIDE)
            {
                _pointSelectedBinData.TextureIndex = b.TextureIndex;
            }
            else
            {
                _pointSelectedBinData.TextureIndex = _selectionOverride.TextureIndex;
            }
            _pointSelectedBinData.Size = b.Size + _selectionOverride.Size;
            return _pointSelectedBinData;
        }

        /// <summary>
        /// Colour-only form of the bin rule: the point colour when the default is transparent,
        /// otherwise the default.
        /// </summary>
        private Color Points_GetPointColor(int nIndex)
        {
            if (_defaultColor == Color.Transparent)
            {
                return _dataSourcePointOrCache[nIndex].Bin.Color;
            }
            return _defaultColor;
        }
        /// <summary>
        /// The point's own colour when the selection colour is transparent, otherwise the selection
        /// colour.
        /// </summary>
        private Color Points_GetPointSelectionColor(int nIndex)
        {
            if (_selectionOverride.Color == Color.Transparent)
                return _dataSourcePointOrCache[nIndex].Bin.Color;
            return _selectionOverride.Color;
        }
        private Color Points_GetPointSelectionColor_ByKey(int nKey)
        {
            if (_selectionOverride.Color == Color.Transparent)
                return _dataSourcePointOrCache.GetKey(nKey).Bin.Color;
            return _selectionOverride.Color;
        }
        /// <summary>
        /// Same logic as the Points_* colour readers, reading the same collection.
        /// </summary>
        private Color PointCache_GetPointColor(int nIndex)
        {
            if (_defaultColor == Color.Transparent)
            {
                return _dataSourcePointOrCache[nIndex].Bin.Color;
            }
            return _defaultColor;
        }
        private Color PointCache_GetPointSelectionColor(int nIndex)
        {
            if (_selectionOverride.Color == Color.Transparent)
                return _dataSourcePointOrCache[nIndex].Bin.Color;
            return _selectionOverride.Color;
        }
        /// <summary>
        /// Same default-colour rule for a member of a group, located by position.
        /// </summary>
        private Color GroupedPoints_GetPointColor(int nGroupIndex, int nPointIndex)
        {
            if (_defaultColor == Color.Transparent)
            {
                GroupPointData group = (GroupPointData)_dataSourcePointOrCache[nGroupIndex];
                return group.GroupPoints[nPointIndex].Bin.Color;
            }
            return _defaultColor;
        }
        private Color GroupedPoints_GetPointColor_ByKey(int nGroupIndex, int nKey)
        {
            if (_defaultColor == Color.Transparent)
            {
                GroupPointData group = (GroupPointData)_dataSourcePointOrCache[nGroupIndex];
                return group.GroupPoints.GetKey(nKey).Bin.Color;
            }
            return _defaultColor;
        }
        /// <summary>
        /// Selection colour rule for a group member located by position.
        /// </summary>
        private Color GroupedPoints_GetPointSelectionColor(int nGroupIndex, int nPointIndex)
        {
            if (_selectionOverride.Color == Color.Transparent)
            {
                GroupPointData group = (GroupPointData)_dataSourcePointOrCache[nGroupIndex];
                return group.GroupPoints[nPointIndex].Bin.Color;
            }
            return _selectionOverride.Color;
        }
        /// <summary>
        /// Same bin merge as the flat selection bin, for a member found by group index and
        /// position.
        /// </summary>
        private BinData GroupedPoints_GetPointSelectionBin(int nGroupIndex, int nPointIndex)
        {
            GroupPointData group = (GroupPointData)_dataSourcePointOrCache[nGroupIndex];
            BinData b = group.GroupPoints[nPointIndex].Bin;
            if (_selectionOverride.Color == Color.Transparent)
            {
                _pointSelectedBinData.Color = b.Color;
            }
            else
            {
                _pointSelectedBinData.Color = _selectionOverride.Color;
            }
            if (_selectionOverride.TextureIndex == NO_TEXTURE_OVERRIDE)
            {
                _pointSelectedBinData.TextureIndex = b.TextureIndex;
            }
            else
            {
                _pointSelectedBinData.TextureIndex = _selectionOverride.TextureIndex;
            }
            _pointSelectedBinData.Size = b.Size + _selectionOverride.Size;
            return _pointSelectedBinData;
        }
        /// <summary>
        /// Same bin merge again, with the group member found by key.
        /// </summary>
        private BinData GroupedPoints_GetPointSelectionBin_ByKey(int nGroupIndex, int nKey)
        {
            GroupPointData group = (GroupPointData)_dataSourcePointOrCache[nGroupIndex];
            BinData b = group.GroupPoints.GetKey(nKey).Bin;
            if (_selectionOverride.Color == Color.Transparent)
            {
                _pointSelectedBinData.Color = b.Color;
            }
            else
            {
                _pointSelectedBinData.Color = _selectionOverride.Color;
            }
            if (_selectionOverride.TextureIndex == NO_TEXTURE_OVERRIDE)
            {
                _pointSelectedBinData.TextureIndex = b.TextureIndex;
            }
            else
            {
                _pointSelectedBinData.TextureIndex = _selectionOverride.TextureIndex;
            }
            _pointSelectedBinData.Size = b.Size + _selectionOverride.Size;
            return _pointSelectedBinData;
        }
        #endregion
        #region Point Selections
        /// <summary>
        /// Reads the selection state straight from the point. These readers apply no transform or
        /// colour rule.
        /// </summary>
        private bool Points_GetPointSelection(int nIndex)
        {
            return _dataSourcePointOrCache[nIndex].Selected;
        }
        private bool Points_GetPointSelection_ByKey(int nKey)
        {
            return _dataSourcePointOrCache.GetKey(nKey).Selected;
        }
        /// <summary>
        /// Writes only when the state differs, so an already-selected point is left untouched.
        /// </summary>
        private void Points_SetPointSelection(int nIndex, bool bSelected)
        {
            if (_dataSourcePointOrCache[nIndex].Selected != bSelected)
            {
                _dataSourcePointOrCache[nIndex].Selected = bSelected;
            }
        }
        private void Points_SetPointSelection_ByKey(int nKey, bool bSelected)
        {
            if (_dataSourcePointOrCache.GetKey(nKey).Selected != bSelected)
            {
                _dataSourcePointOrCache.GetKey(nKey).Selected = bSelected;
            }
        }
        #endregion
        #region Data Cache
        /// <summary>
        /// Any NaN among the checked fields counts as "not cached".
        /// </summary>
        protected bool IsCacheBoundsSet()
        {
            if (float.IsNaN(_minDataX) || float.IsNaN(_minDataY) || float.IsNaN(_minDataZ)
                 || float.IsNaN(_maxDataZ) || float.IsNaN(_maxDataY) || float.IsNaN(_maxDataZ))
            {
                return false;
            }
            return true;
        }
        /// <summary>
        /// Stores bounds, making IsCacheBoundsSet true as long as none is NaN.
        /// </summary>
        protected void CacheDataBounds(float minX, float minY, float minZ, float maxX, float maxY, float maxZ)
        {
            _minDataX = minX;
            _minDataY = minY;
            _minDataZ = minZ;
            _maxDataX = maxX;
            _maxDataY = maxY;
            _maxDataZ = maxZ;
        }
        /// <summary>
        /// The double inputs are narrowed to float when stored.
        /// </summary>
        protected void CacheDataBounds(double minX, double minY, double minZ, double maxX, double maxY, double maxZ)
        {
            _minDataX = (float)minX;
            _minDataY = (float)minY;
            _minDataZ = (float)minZ;
            _maxDataX = (float)maxX;
            _maxDataY = (float)maxY;
            _maxDataZ = (float)maxZ;
        }
        protected void GetCacheDataBounds(out double minX, out double minY, out double minZ, out double maxX, out double maxY, out double maxZ)
        {
            minX = _minDataX;
            minY = _minDataY;
            minZ = _minDataZ;
            maxX = _maxDataX;
            maxY = _maxDataY;
            maxZ = _maxDataZ;
        }
        protected void GetCacheDataBounds(out float minX, out float minY, out float minZ, out float maxX, out float maxY, out float maxZ)
        {
            minX = _minDataX;
            minY = _minDataY;
            minZ = _minDataZ;
            maxX = _maxDataX;
            maxY = _maxDataY;
            maxZ = _maxDataZ;
        }
        /// <summary>
        /// Resets every bound to NaN so the next DataBounds call rescans.
        /// </summary>
        protected void ClearCacheDataBounds()
        {
            _minDataX = _nullValue;
            _minDataY = _nullValue;
            _minDataZ = _nullValue;
            _maxDataX = _nullValue;
            _maxDataY = _nullValue;
            _maxDataZ = _nullValue;
        }
        /// <summary>
        /// Only acts when the first point is a DirectDBPointData whose table implements
        /// IDatabaseCacheProvider. With no arguments it asks for the X, Y and Z columns, passing Z
        /// as is even when it is -1.
        /// </summary>
        protected void CacheColumns(params int[] columns)
        {
            if (_dataSourcePointOrCache != null &&
                _dataSourcePointOrCache.Count > 0 &&
                _dataSourcePointOrCache[0] is DirectDBPointData)
            {
                DirectDBPointData sample = _dataSourcePointOrCache[0] as DirectDBPointData;
                if (sample.DataSource.Table is IDatabaseCacheProvider)
                {
                    IDatabaseCacheProvider cacheController = sample.DataSource.Table as IDatabaseCacheProvider;
                    if (columns.Length > 0)
                    {
                        foreach (int c in columns)
                        {
                            cacheController.Cache.SetColumnCacheWanted(c);
                        }
                    }
                    else
                    {
                        cacheController.Cache.SetColumnCacheWanted(_nDataMemberX);
                        cacheController.Cache.SetColumnCacheWanted(_nDataMemberY);
                        cacheController.Cache.SetColumnCacheWanted(_nDataMemberZ);
                    }
                }
            }
        }
        #endregion
        /// <summary>
        /// With a null sender, called from Update, this decides whether to recreate the main
        /// buffer; a new buffer is filled by calling back in with it as sender. With a buffer as
        /// sender, it locks with Discard and rewrites bin and position for every point. Plain
        /// points are written first in point order, then each deferred texture group. The counts go
        /// into _mainTextureVertexCount.
        /// </summary>
        protected virtual void OnCreateMainVertexBuffer(object sender, System.EventArgs e)
        {
            VertexBuffer vertexBuffer = (VertexBuffer)sender;
            bool bLock = true;

            if (vertexBuffer == null)
            {
                // ChangedOther forces a fresh buffer, sized from the current Count.
                if (_vertexBufferMain != null && ChangedOther)
                {
                    _vertexBufferMain.Dispose();
                    _vertexBufferMain = null;
                }
                if (_vertexBufferMain == null)
                {
                    // An empty source leaves no buffer, and Render then returns early.
                    if (Count < 1) { return; }
                    if (_vertexBufferMain != null)
                    {
                        _vertexBufferMain.Dispose();
                        _vertexBufferMain = null;
                    }

                    // Sized for one vertex per point. Dynamic, points-only usage in the default
                    // pool, on the display's device.
                    _vertexBufferMain = new VertexBuffer(_graphDisplay.DrawArgs._device,
                        Utility.SizeOf(typeof(SizedPointVertex), Count), Usage.Dynamic | Usage.Points,
                       SizedPointVertex.FVF_Flags, Pool.Default);
                    // The recursive call does the fill. Returning right after it keeps the fill
                    // from running twice.
                    OnCreateMainVertexBuffer(_vertexBufferMain, null);
                    
                    return;
                }
                else
                {
                    bLock = true;
                    vertexBuffer = _vertexBufferMain;
                }
            }

            // Discard is used because every vertex is rewritten below.
            LockFlags flags = bLock ? LockFlags.Discard : LockFlags.None;
            DataStream dataStream = vertexBuffer.Lock(0, 0, flags);
            try
            {
                int nPointCount = Count;
                float dX, dY, dZ;
                // bLock is always true on the paths above, so both updates run for every point.
                bool bUpdateXYZ = bLock || ChangedPosition;
                bool bUpdateBin = bLock || ChangedBin;

                BinData bin;
                int nVertexCount = 0;
                int nTexture;
                // Texture key mapped to the point indices held back until all plain points are
                // written.
                Dictionary<int, List<int>> textureMapOverPoints = new Dictionary<int, List<int>>();
                SizedPointVertex point = new SizedPointVertex();
                int nVertexStride = Utility.SizeOf(typeof(SizedPointVertex), 1);

                // Counts are rebuilt from scratch, so Render never mixes old and new layouts.
                _mainTextureVertexCount.Clear();

                for (int n = 0; n < nPointCount; n++)
                {
                    // The Escape poll runs only at n = 0, 10000, 20000 and so on. Breaking stops
                    // the fill, and the counts record only the vertices written so far.
                    if (n % 10000 == 0 && IsAborting) { break; }

                    if (bUpdateBin)
                    {
                        bin = GetPointBin(n);
                        // Zero-alpha points go into the transparent group: written later and
                        // counted, but never drawn.
                        if (bin.Color.A == 0)
                        {
                            nTexture = TRANSPARENT_POINT_INDEX;
                            if (!textureMapOverPoints.ContainsKey(nTexture))
                            {
                                textureMapOverPoints.Add(nTexture, new List<int>());
                                bUpdateXYZ = true;
                            }
                            textureMapOverPoints[nTexture].Add(n);
                            continue;
                        }
                        else if (bin.TextureIndex >= 0)
                        {
                            nTexture = bin.TextureIndex;
                            if (!textureMapOverPoints.ContainsKey(nTexture))
                            {
                                textureMapOverPoints.Add(nTexture, new List<int>());
                                bUpdateXYZ = true;
                            }
                            textureMapOverPoints[nTexture].Add(n);
                            continue;
                        }
                        // Read-modify-write of the slot: only colour and size change here, and the
                        // position is filled in the next step.
                        dataStream.Position = nVertexStride * nVertexCount;
                        point = dataStream.Read<SizedPointVertex>();
                        point.Color = bin.Color.ToArgb();
                        point.Size = bin.Size;
                        dataStream.Position = nVertexStride * nVertexCount;
                        dataStream.Write(point);
                    }

                    if (bUpdateXYZ)
                    {
                        // GetPointXYZ gives the transformed position, so the buffer holds plotted
                        // coordinates, not raw data.
                        GetPointXYZ(n, out dX, out dY, out dZ);
                        dataStream.Position = nVertexStride * nVertexCount;
                        point = dataStream.Read<SizedPointVertex>();
                        point.X = (float)dX;
                        point.Y = (float)dY;
                        point.Z = (float)dZ;
                        dataStream.Position = nVertexStride * nVertexCount;
                        dataStream.Write<SizedPointVertex>(point);
                    }
                    // Only plain points reach this line, because deferred points skip it with
                    // continue. For example, points plain, textured(3), plain give slots 0 and 1
                    // for the plain points, and slot 2 for texture 3.
                    nVertexCount++;
                }
                // The plain count is added first, so RenderMixedPoints draws the plain run from
                // vertex 0.
                _mainTextureVertexCount.Add(NON_TEXTURED_POINT_INDEX, nVertexCount);

                if (textureMapOverPoints.Count > 0)
                {
                    // Each group is appended after the plain run, and its bin and position are
                    // fetched again per point.
                    foreach (int t in textureMapOverPoints.Keys)
                    {
                        List<int> vList = textureMapOverPoints[t];
                        _mainTextureVertexCount.Add(t, vList.Count);
                        foreach (int n in vList)
                        {
                            bin = GetPointBin(n);
                            dataStream.Position = nVertexStride * nVertexCount;
                            point = dataStream.Read<SizedPointVertex>();
                            point.Color = bin.Color.ToArgb();
                            point.Size = bin.Size;
                            GetPointXYZ(n, out dX, out dY, out dZ);
                            point.X = (float)dX;
                            point.Y = (float)dY;
                            point.Z = (float)dZ;
                            dataStream.Position = nVertexStride * nVertexCount;
                            dataStream.Write<SizedPointVertex>(point);
                            ++nVertexCount;
                        }
                    }
                }
            }
            finally
            {
                vertexBuffer.Unlock();
            }

            // Positions may have changed, so the cached bounds are dropped and DataBounds rescans
            // on its next call.
            ClearCacheDataBounds();
        }

        /// <summary>
        /// Mirrors the main-buffer fill for DataSource.Selected, using key-based readers and the
        /// selection bins. A null sender recreates the buffer on a selection or other change and
        /// only when something is selected. With nothing selected, or with a selection change and
        /// no new buffer, it returns without filling.
        /// </summary>
        protected virtual void OnCreateSelectionVertexBuffer(object sender, System.EventArgs e)
        {
            VertexBuffer vertexBuffer = (VertexBuffer)sender;
            bool bLock = true;

            if (_dataSourcePointOrCache == null)
            {
                return;
            }
            if (vertexBuffer == null)
            {
                if (_vertexBufferSelection != null)
                {
                    if (ChangedSelection || ChangedOther)
                    {
                        _vertexBufferSelection.Dispose();
                        _vertexBufferSelection = null;
                    }
                }
                if (_vertexBufferSelection == null && _dataSourcePointOrCache.Selected.Count > 0)
                {
                    _vertexBufferSelection = new VertexBuffer(_graphDisplay.DrawArgs._device,
                        Utility.SizeOf(typeof(SizedPointVertex), _dataSourcePointOrCache.Selected.Count), Usage.Dynamic | Usage.Points,
                       SizedPointVertex.FVF_Flags, Pool.Default);
                    OnCreateSelectionVertexBuffer(_vertexBufferSelection, null);
                    return;
                }
                else if (ChangedSelection || _dataSourcePointOrCache.Selected.Count < 1)
                {
                    return;
                }
                else
                {
                    vertexBuffer = _vertexBufferSelection;
                    bLock = true;
                }
            }

            int nPointCount = _dataSourcePointOrCache.Selected.Count;
            // bLock is true on every path, so the buffer is always locked with Discard and fully
            // rewritten.
            LockFlags flags = bLock ? LockFlags.Discard : LockFlags.NoOverwrite;
            DataStream dataStream = vertexBuffer.Lock(0, 0, flags);

            try
            {
                float dX, dY, dZ;
                bool bUpdateXYZ = bLock || ChangedPosition;
                bool bUpdateBin = bLock || ChangedBin;
                
                BinData bin;
                int nVertexCount = 0;
                int nTexture;
                Dictionary<int, List<int>> textureMapOverPoints = new Dictionary<int, List<int>>();
                SizedPointVertex point = new SizedPointVertex();
                // The stride comes from the buffer's own FVF rather than the struct size.
                int nVertexStride = SlimDX.Direct3D9.D3DX.GetFVFVertexSize(vertexBuffer.Description.FVF);
                long nBase;
                _selectionTextureVertexCount.Clear();

                foreach (PointData.IPointData ptData in _dataSourcePointOrCache.Selected)
                {
                    // Keeps writes within the buffer, which was sized from Selected.Count.
                    if (nVertexCount < nPointCount)
                    {
                        nBase = nVertexCount * nVertexStride;
                        dataStream.Position = nBase;
                        if (bUpdateBin)
                        {
                            // Lookups use the point's key, because Selected is walked by content,
                            // not by index.
                            bin = GetPointSelectionBinByKey(ptData.Key);
                            if (bin.Color.A == 0)
                            {
                                nTexture = TRANSPARENT_POINT_INDEX;
                                if (!textureMapOverPoints.ContainsKey(nTexture))
                                {
                                    textureMapOverPoints.Add(nTexture, new List<int>());
                                    bUpdateXYZ = true;
                                }
                                // Deferred entries store keys, matching the ByKey readers used
                                // below.
                                textureMapOverPoints[nTexture].Add(ptData.Key);
                                continue;
                            }
                            else if (bin.TextureIndex >= 0)
                            {
                                nTexture = bin.TextureIndex;
                                if (!textureMapOverPoints.ContainsKey(nTexture))
                                {
                                    textureMapOverPoints.Add(nTexture, new List<int>());
                                    bUpdateXYZ = true;
                                }
                                textureMapOverPoints[nTexture].Add(ptData.Key);
                                continue;
                            }

                            // The read advances the stream, so the position is reset to nBase
                            // before the write and again before the XYZ read.
                            point = dataStream.Read<SizedPointVertex>();
                            point.Color = bin.Color.ToArgb();
                            point.Size = bin.Size;
                            dataStream.Position = nBase;
                            dataStream.Write<SizedPointVertex>(point);
                            dataStream.Position = nBase;
                        }
                        if (bUpdateXYZ)
                        {
                            GetPointXYZByKey(ptData.Key, out dX, out dY, out dZ);
                            point = dataStream.Read<SizedPointVertex>();
                            point.X = (float)dX;
                            point.Y = (float)dY;
                            point.Z = (float)dZ;
                            dataStream.Position = nBase;
                            dataStream.Write<SizedPointVertex>(point);
                        }
                    }
                    // Only plain points and writes beyond capacity reach here; deferred points
                    // skip it with continue.
                    ++nVertexCount;
                }
                _selectionTextureVertexCount.Add(NON_TEXTURED_POINT_INDEX, nVertexCount);

                if (textureMapOverPoints.Count > 0)
                {
                    foreach (int t in textureMapOverPoints.Keys)
                    {
                        List<int> vList = textureMapOverPoints[t];
                        _selectionTextureVertexCount.Add(t, vList.Count);
                        foreach (int n in vList)
                        {
                            nBase = nVertexCount * nVertexStride;
                            dataStream.Position = nBase;
                            // The point variable is reused without a read, because every field is
                            // overwritten before the write.
                            bin = GetPointSelectionBinByKey(n);
                            point.Color = bin.Color.ToArgb();
                            point.Size = bin.Size;
                            GetPointXYZByKey(n, out dX, out dY, out dZ);
                            point.X = (float)dX;
                            point.Y = (float)dY;
                            point.Z = (float)dZ;
                            dataStream.Write<SizedPointVertex>(point);
                            ++nVertexCount;
                        }
                    }
                }
            }
            finally
            {
                vertexBuffer.Unlock();
            }
        }

        #region Update
        /// <summary>
        /// The order matters. The creator regenerates points when positions changed, and assigning
        /// DataSource raises further flags. The main buffer is rebuilt next, then the selection
        /// buffer, and only then are the flags cleared, because the buffer builders read them.
        /// </summary>
        public virtual void Update(DrawArgs drawArgs)
        {
            // An abort stops only the update it was asked in; this one starts afresh.
            IsAborting = false;
            if (ChangedPosition && PointCreator != null)
            {
                // The DataSource setter disposes both buffers and raises the change flags, so the
                // blocks below rebuild everything.
                DataSource = PointCreator.CreatePoints();
                // Axis labels are replaced only for text-type axes and only when the creator
                // returns labels.
                if (Display.XAxis.Type == AxisType.Text)
                {
                    string[] xLabels = PointCreator.AxisXLabels(this);
                    if (xLabels != null)
                    {
                        Display.XAxis.TextLabels = xLabels;
                    }
                }
                if (Display.YAxis.Type == AxisType.Text)
                {
                    string[] yLabels = PointCreator.AxisYLabels(this);
                    if (yLabels != null)
                    {
                        Display.YAxis.TextLabels = yLabels;
                    }
                }
                // The camera is reset because regenerated points may cover a new range.
                Display.ResetCamera();
                ChangedBin = true;
                ChangedOther = true;
                ChangedSelection = true;
            }
            if (ChangedBin || ChangedPosition || ChangedOther)
            {
                // With no arguments this asks a supporting cache for the X, Y and Z columns before
                // every point is read.
                CacheColumns();
                OnCreateMainVertexBuffer(null, null);
                if (ChangedPosition)
                {
                    // Position changes alone invalidate the display and notify position listeners.
                    Display.InvalidateDisplay(false, true);
                    if (OnGraphPositionsChanged != null)
                    {
                        OnGraphPositionsChanged(this, new GraphChangedEventArgs(this));
                    }
                }
            }
            if (ChangedSelection || ChangedBin || ChangedPosition || ChangedOther)
            {
                CacheColumns();
                OnCreateSelectionVertexBuffer(null, null);
            }
            // Clears all four flags without firing events. The cached bounds stay cleared from the
            // main-buffer fill.
            Changed = false;
        }
        #endregion
        #region Render
        /// <summary>
        /// Draws nothing until Update has built the main buffer. The selection is drawn second, so
        /// it appears over the plain points.
        /// </summary>
        public virtual void Render(DrawArgs drawArgs)
        {
            Device device = drawArgs._device;
            if (_vertexBufferMain == null) { return; }

            RenderMixedPoints(device, _vertexBufferMain, _mainTextureVertexCount);
            RenderSelection(device);
        }

        /// <summary>
        /// Walks the count map in order, keeping a running start vertex. Plain vertices are drawn
        /// as points and transparent ones are skipped. Every other key is drawn as a textured
        /// sprite run, and every non-empty group advances the start.
        /// </summary>
        protected virtual void RenderMixedPoints(Device device, VertexBuffer vertexBuffer, Dictionary<int, int> textureMapOverPoints)
        {
            int nStartVertex = 0;
            int nVertexCount;
            device.VertexFormat = vertexBuffer.Description.FVF;
            device.SetStreamSource(0, vertexBuffer, 0, SlimDX.Direct3D9.D3DX.GetFVFVertexSize(device.VertexFormat));

            foreach (int t in textureMapOverPoints.Keys)
            {
                nVertexCount = textureMapOverPoints[t];
                if (nVertexCount > 0)
                {
                    switch (t)
                    {
                        case NON_TEXTURED_POINT_INDEX:
                            // Large runs are drawn in chunks of 500000 vertices. For example,
                            // 1,200,000 vertices from 0 give draws of 500000, 500000 and 200000,
                            // after which the count becomes 0 and the loop ends.
                            int nMaxVertsPerDraw = 500000;
                            if (nVertexCount > nMaxVertsPerDraw)
                            {
                                int nTempVerts = nVertexCount;
                                int nTempStart = nStartVertex;
                                int nTempVertCount = nMaxVertsPerDraw;
                                while (nTempVertCount > 0 && nTempStart + nTempVertCount <= nTempVerts)
                                {
                                    device.DrawPrimitives(PrimitiveType.PointList, nTempStart, nTempVertCount);

                                    nTempStart += nTempVertCount;
                                    if (nTempStart + nTempVertCount >= nTempVerts)
                                    {
                                        nTempVertCount = nTempVerts - nTempStart;
                                    }
                                }
                            }
                            else
                            {
                                device.DrawPrimitives(PrimitiveType.PointList, nStartVertex, nVertexCount);
                            }
                            break;
                        // Transparent vertices are not drawn, but the start offset still moves
                        // past them below.
                        case TRANSPARENT_POINT_INDEX:
                            // Do nothing
                            break;
                        default:
                            RenderSprite(device, nStartVertex, nVertexCount, ResourceManager.Instance.GetTextureNode(t).Texture);
                            break;
                    }
                    // Empty groups never reach this line, which is fine because they hold no
                    // vertices.
                    nStartVertex+=nVertexCount;
                }
            }
        }

        /// <summary>
        /// Uses the same layout rules on the selection buffer and its own count map.
        /// </summary>
        protected virtual void RenderSelection(Device device)
        {
            if (_vertexBufferSelection == null) { return; }
            RenderMixedPoints(device, _vertexBufferSelection, _selectionTextureVertexCount);
        }

        /// <summary>
        /// Binds the texture to stage 0 and turns point sprites on for the draw, then restores
        /// both. Here nTempVerts is the end vertex, so chunking works from any start. For example,
        /// start 100 with 600000 vertices draws 500000, then 100000.
        /// </summary>
        protected virtual void RenderSprite(Device device, int vertexStart, int vertexCount, SlimDX.Direct3D9.Texture texture)
        {
            if (vertexCount < 1) { return; }
            device.SetTexture(0, texture);
            device.SetRenderState(RenderState.PointSpriteEnable, true);
            int nMaxVertsPerDraw = 500000;
            if (vertexCount > nMaxVertsPerDraw)
            {
                int nTempVerts = vertexStart + vertexCount;
                int nTempStart = vertexStart;
                int nTempVertCount = nMaxVertsPerDraw;
                while (nTempVertCount > 0 && nTempStart + nTempVertCount <= nTempVerts)
                {
                    device.DrawPrimitives(PrimitiveType.PointList, nTempStart, nTempVertCount);

                    nTempStart += nTempVertCount;
                    if (nTempStart + nTempVertCount >= nTempVerts)
                    {
                        nTempVertCount = nTempVerts - nTempStart;
                    }
                }
            }
            else
            {
                device.DrawPrimitives(PrimitiveType.PointList, vertexStart, vertexCount);
            }

            device.SetRenderState(RenderState.PointSpriteEnable, false);
            device.SetTexture(0, null);
        }
        #endregion

        #region Export
        /// <summary>
        /// Declares ID, X, Y and optionally Z fields, then writes each point whose projected
        /// position lies inside the graph area. Plain points go first with the default symbol, then
        /// each texture group with a font and symbol taken from the texture file name. Unlike the
        /// vertex buffers, zero-alpha points are not set aside here.
        /// </summary>
        public virtual void Export(Galrono.GraphicsStream.IGraphicsStream exporter)
        {
            if (exporter == null) { return; }
            ArrayList metaData = new ArrayList();

            // The stream's symbol size is changed per point and restored at the end.
            float fOldSymbolSize = exporter.SymbolSize;
            RectangleF graphSize = new RectangleF(Display.GraphArea.X, Display.GraphArea.Y, Display.GraphArea.Width, Display.GraphArea.Height);
            bool bAddZ = false;

            // Add metadata
            exporter.NewField("ID", typeof(int), 0);
                // The metadata list holds one value per declared field in the same order, and is
                // overwritten for each point.
                metaData.Add((int)0);
            exporter.NewField("X", typeof(double), 0);
                metaData.Add((double)0);
            exporter.NewField("Y", typeof(double), 0);
                metaData.Add((double)0);
            // A Z field is only added when the graph has a Z column, which also sets the list to
            // four entries.
            if (DataMemberZ >= 0)
            {
                exporter.NewField("Z", typeof(double), 0);
                metaData.Add((double)0);
                bAddZ = true;
            }
            exporter.Start();

            // Symbol settings for the plain points that follow.
            exporter.SymbolSize = PenWidth;
            exporter.SymbolUseFont = true;
            int nPointCount = Count;
            Dictionary<int, List<int>> textureMapOverPoints = new Dictionary<int, List<int>>();
            exporter.SymbolID = 33;
            exporter.FontFamily = "MapInfo Symbols";
            for (int n = 0; n < nPointCount; n++)
            {
                BinData bin = GetPointBin(n);
                if (bin.TextureIndex >= 0)
                {
                    int t = bin.TextureIndex;

                    if (!textureMapOverPoints.ContainsKey(t))
                    {
                        textureMapOverPoints.Add(t, new List<int>());
                    }
                    textureMapOverPoints[t].Add(n);
                    continue;
                }
                float fX, fY, fZ;
                PointData.IPointData point = GetPointXYZ(n, out fX, out fY, out fZ);
                // Converts the plotted position to graph-area pixel coordinates for the in-area
                // test and for the point.
                GSPoint pt = Export3DPoint(fX, fY, fZ, graphSize);
                
                if (OnGraphArea(graphSize, (float)pt.X, (float)pt.Y))
                {
                    // The exported ID is the point's key, and X, Y, Z are the transformed plotted
                    // values.
                    metaData[0] = point.Key;
                    metaData[1] = (double)fX;
                    metaData[2] = (double)fY;
                    if (bAddZ)
                    {
                        metaData[3] = (double)fZ;
                    }
                    exporter.SymbolColor = bin.Color;
                    exporter.SymbolSize = bin.Size;
                    exporter.Point(pt, metaData);
                }
            }

            if (textureMapOverPoints.Count > 0)
            {
                foreach (int t in textureMapOverPoints.Keys)
                {
                    // A file name whose last space is followed by an integer gives the font family
                    // and the symbol id; for example "Arrows 12" gives font "Arrows" and id 12.
                    // TryParse accepts the leading space. A name with a space but no numeric tail
                    // gets id 0 from the failed TryParse and keeps the default font.
                    string textureName = global::System.IO.Path.GetFileNameWithoutExtension(ResourceManager.Instance.GetTextureNode(t).Filename);
                    int iSym = 33;
                    string fontname = "MapInfo Symbols";
                    int nSpace = textureName.LastIndexOf(' ');
                    if (nSpace > 0 && int.TryParse(textureName.Substring(nSpace, textureName.Length - nSpace), out iSym))
                    {
                        fontname = textureName.Substring(0, nSpace);
                    }
                    exporter.SymbolID = iSym;
                    exporter.FontFamily = fontname;

                    List<int> vList = textureMapOverPoints[t];

                    foreach (int n in vList)
                    {
                        BinData bin = GetPointBin(n);
                        float fX, fY, fZ;
                        PointData.IPointData point = GetPointXYZ(n, out fX, out fY, out fZ);
                        GSPoint pt = Export3DPoint(fX, fY, fZ, graphSize);

                        if (OnGraphArea(graphSize, (float)pt.X, (float)pt.Y))
                        {
                            metaData[0] = point.Key;
                            metaData[1] = (double)fX;
                            metaData[2] = (double)fY;
                            if (bAddZ)
                            {
                                metaData[3] = (double)fZ;
                            }
                            exporter.SymbolColor = bin.Color;
                            exporter.SymbolSize = bin.Size;
                            exporter.Point(pt, metaData);
                        }
                    }
                }
            }
            // The symbol size is restored before Finish closes the stream.
            exporter.SymbolSize = fOldSymbolSize;
            exporter.Finish();
        }
        /// <summary>
        /// Exports from a vertex array laid out like the GPU buffers, walking the count map the
        /// same way RenderMixedPoints does. Negative keys, both plain and transparent, use the
        /// default symbol. The ID written is the vertex index, not a point key.
        /// </summary>
        protected virtual void ExportMixedPoints(Galrono.GraphicsStream.IGraphicsStream exporter, SizedPointVertex[] vertArray, Dictionary<int, int> textureMapOverPoints, ArrayList metaData)
        {
            int nStartVertex = 0;
            int nVertexCount;
            Viewport vp = Display.Camera.Viewport;
            RectangleF graphSize = new RectangleF(Display.GraphArea.X, Display.GraphArea.Y, Display.GraphArea.Width, Display.GraphArea.Height);
            int n;
            Vector3 vert = new Vector3();
            GSPoint exportPoint = new GSPoint();
            bool bAddZ = false;
            Matrix mx = Display.WorldViewProjection;
            // A four-entry metadata list means a Z field was declared.
            if (metaData.Count == 4) { bAddZ = true; }

            foreach (int t in textureMapOverPoints.Keys)
            {
                nVertexCount = textureMapOverPoints[t];
                if (t < 0)
                {
                    exporter.SymbolID = 33;
                    exporter.FontFamily = "MapInfo Symbols";
                }
                else
                {
                    string textureName = global::System.IO.Path.GetFileNameWithoutExtension(ResourceManager.Instance.GetTextureNode(t).Filename);
                    int iSym = 33;
                    string fontname = "MapInfo Symbols";
                    int nSpace = textureName.LastIndexOf(' ');
                    if (nSpace > 0 && int.TryParse(textureName.Substring(nSpace, textureName.Length - nSpace), out iSym))
                    {
                        fontname = textureName.Substring(0, nSpace);
                    }
                    exporter.SymbolID = iSym;
                    exporter.FontFamily = fontname;
                }

                for (n = nStartVertex; n < nStartVertex + nVertexCount; n++)
                {
                    vert.X = (float) vertArray[n].X;
                    vert.Y = (float)vertArray[n].Y;
                    vert.Z = (float)vertArray[n].Z;
                    // Projects through the current viewport and world-view-projection to screen
                    // pixels, then tests against the graph area before flipping Y.
                    vert = Vector3.Project(vert, vp.X, vp.Y, vp.Width, vp.Height, vp.MinZ, vp.MaxZ, mx);

                    if (OnGraphArea(graphSize, vert.X, vert.Y))
                    {
                        metaData[0] = (int)n;
                        metaData[1] = (double)vertArray[n].X;
                        metaData[2] = (double)vertArray[n].Y;
                        if (bAddZ)
                        {
                            metaData[3] = (double)vertArray[n].Z;
                        }
                        exportPoint.X = vert.X;
                        // Y is flipped against the graph height to match the stream's coordinates.
                        exportPoint.Y = graphSize.Height - vert.Y;
                        exporter.SymbolColor = Color.FromArgb(vertArray[n].Color);
                        exporter.SymbolSize = vertArray[n].Size;
                        exporter.Point(exportPoint, metaData);
                    }
                }
                nStartVertex += nVertexCount;
            }
        }
        /// <summary>
        /// Projects one plotted point to screen pixels and flips Y against the rectangle's height.
        /// For example, height 400 and projected y 100 give 300. X is passed through unchanged.
        /// </summary>
        protected GSPoint Export3DPoint(float x, float y, float z, RectangleF graphRect)
        {
            Vector3 vert = new Vector3();
            GSPoint result = new GSPoint();
            Viewport vp = Display.Camera.Viewport;
            Matrix mx = Display.WorldViewProjection;

            vert.X = x;
            vert.Y = y;
            vert.Z = z;
            vert = Vector3.Project(vert, vp.X, vp.Y, vp.Width, vp.Height, vp.MinZ, vp.MaxZ, mx);

            result.X = (double)vert.X;
            result.Y = (double)(graphRect.Height - vert.Y);

            return result;
        }
        #endregion
        #region Helper Methods
        /// <summary>
        /// True when the point lies inside the graph area or on its edge.
        /// </summary>
        private static bool OnGraphArea(RectangleF area, float x, float y)
        {
            return x >= area.Left && x <= area.Right && y >= area.Top && y <= area.Bottom;
        }
        /// <summary>
        /// Returns cached bounds when all are set. Otherwise it scans every point, or every group
        /// member for non-drawable groups, and caches the result. NaN fails every comparison and
        /// infinities are rejected, so neither enters. For example, X values 3, NaN, 7 and
        /// -Infinity give 3 to 7. With no points it returns false, leaving the outs at MaxValue and
        /// MinValue.
        /// </summary>
        public virtual bool DataBounds(out double dMinX, out double dMinY, out double dMinZ, out double dMaxX, out double dMaxY, out double dMaxZ)
        {
            if (IsCacheBoundsSet())
            {
                GetCacheDataBounds(out dMinX, out dMinY, out dMinZ, out dMaxX, out dMaxY, out dMaxZ);
                return true;
            }

            Points points = DataSource;
            dMinX = double.MaxValue;
            dMinY = double.MaxValue;
            dMinZ = double.MaxValue;
            dMaxX = double.MinValue;
            dMaxY = double.MinValue;
            dMaxZ = double.MinValue;
            float dX, dY, dZ;
            if (points == null || points.Count < 1) { return false; }

            // Only the first entry is checked to decide between the grouped scan and the flat
            // scan.
            if (points[0].GetType() == typeof(GroupPointData) && !((GroupPointData)points[0]).Drawable)
            {
                GroupPointData group;
                for (int i = 0; i < points.Count; i++)
                {
                    group = (GroupPointData)points[i];
                    for (int c = 0; c < group.GroupPoints.Count; c++)
                    {
                        // Get Point
                        GetGroupedPointXYZ(i, c, out dX, out dY, out dZ);
                        if (dX < dMinX && !(float.IsNegativeInfinity(dX))) { dMinX = dX; }
                        if (dX > dMaxX && !(float.IsPositiveInfinity(dX))) { dMaxX = dX; }
                        if (dY < dMinY && !(float.IsNegativeInfinity(dY))) { dMinY = dY; }
                        if (dY > dMaxY && !(float.IsPositiveInfinity(dY))) { dMaxY = dY; }
                        if (dZ < dMinZ && !(float.IsNegativeInfinity(dZ))) { dMinZ = dZ; }
                        if (dZ > dMaxZ && !(float.IsPositiveInfinity(dZ))) { dMaxZ = dZ; }
                    }
                }
            }
            else
            {
                for (int i = 0; i < points.Count; i++)
                {
                    GetPointXYZ(i, out dX, out dY, out dZ);
                    if (dX < dMinX && !(float.IsNegativeInfinity(dX))) { dMinX = dX; }
                    if (dX > dMaxX && !(float.IsPositiveInfinity(dX))) { dMaxX = dX; }
                    if (dY < dMinY && !(float.IsNegativeInfinity(dY))) { dMinY = dY; }
                    if (dY > dMaxY && !(float.IsPositiveInfinity(dY))) { dMaxY = dY; }
                    if (dZ < dMinZ && !(float.IsNegativeInfinity(dZ))) { dMinZ = dZ; }
                    if (dZ > dMaxZ && !(float.IsPositiveInfinity(dZ))) { dMaxZ = dZ; }
                }
            }
            // The scan result is cached so ZoomToExtents and later calls skip the rescan until
            // positions change.
            CacheDataBounds(dMinX, dMinY, dMinZ, dMaxX, dMaxY, dMaxZ);

            return true;
        }
        #endregion
        #region Selection
        #region Select All
        /// <summary>
        /// Raises ChangedSelection only when the collection reports that something was cleared.
        /// </summary>
        public virtual void SelectClear()
        {
            Points pointCache = DataSource;
            if (pointCache != null)
            {
                if (pointCache.SelectClear())
                {
                    ChangedSelection = true;
                }
            }
        }
        /// <summary>
        /// Sets no change flag here, unlike SelectClear.
        /// </summary>
        public virtual void SelectAll()
        {
            Points pointCache = DataSource;
            if (pointCache != null)
            {
                pointCache.SelectAll();
            }
        }
        #endregion
        #region SelectWithinRegion
        /// <summary>
        /// First gathers the points inside the region's bounding box without selecting them. Each
        /// scan rectangle of the region is then tested against those candidates, and the counts are
        /// summed. Display must be a GraphDisplay for the bounds call.
        /// </summary>
        public virtual int SelectWithin3D(Region regionInScreenCoords, List<PointData.IPointData> pointsArray, bool bSetSelection, bool bSelected)
        {
            int nCount = 0;
            List<PointData.IPointData> pointsInRect = new List<PointData.IPointData>();
            SelectWithin3D(regionInScreenCoords.GetBounds(((GraphDisplay)Display).CreateGraphics()), pointsInRect, false, false);
            System.Drawing.Drawing2D.Matrix transMatrix = new System.Drawing.Drawing2D.Matrix();
            RectangleF[] scans = regionInScreenCoords.GetRegionScans(transMatrix);
            for (int i = 0; i < scans.Length; i++)
            {
                nCount += GetPointsInRect(pointsInRect, scans[i], pointsArray, bSetSelection, bSelected);
            }

            return nCount;
        }
        /// <summary>
        /// Empty graphs and zero-width or zero-height rectangles select nothing. The first point
        /// decides whether to walk the members of non-drawable groups or the top-level points.
        /// </summary>
        public virtual int SelectWithin3D(RectangleF rectInScreenCoords, List<PointData.IPointData> pointsArray, bool bSetSelection, bool bSelected)
        {
            if (Count < 1) { return 0; }

            // Check for zero size rect
            if (rectInScreenCoords.Width == 0 || rectInScreenCoords.Height == 0) { return 0; }
            float dX, dY, dZ;
            int nCount = 0;
            PointData.IPointData point = GetPointXYZ(0, out dX, out dY, out dZ);
            if (point.GetType() == typeof(GroupPointData))
            {
                if (!((GroupPointData)point).Drawable)
                {
                    GroupPointData group;
                    Points pointCache = DataSource;
                    for (int i = 0; i < pointCache.Count; i++)
                    {
                        group = (GroupPointData)pointCache[i];
                        nCount += GetPointsInRect(group.GroupPoints, rectInScreenCoords, pointsArray, bSetSelection, bSelected);
                    }
                }
                else
                {
                    nCount = GetPointsInRect(_dataSourcePointOrCache, rectInScreenCoords, pointsArray, bSetSelection, bSelected);
                }
            }
            else
            {
                nCount = GetPointsInRect(_dataSourcePointOrCache, rectInScreenCoords, pointsArray, bSetSelection, bSelected);
            }
            return nCount;

     
        }
        /// <summary>
        /// Turns the rectangle corners into clip coordinates, orders them so min is no larger than
        /// max, and builds a frustum spanning depth 0 to 1. Each point's transformed position is
        /// tested against it. Only points with non-zero alpha are counted, optionally selected and
        /// optionally collected.
        /// </summary>
        private int GetPointsInRect(IEnumerable<PointData.IPointData> points,
            RectangleF rectInScreenCoords, List<PointData.IPointData> pointsArray, bool bSetSelection, bool bSelected)
        {
            Vector3 vClipMin = new Vector3(0, 0, 0);
            Vector3 vClipMax = new Vector3(0, 0, 1);
            float dX, dY;
            Frustum fs;
            float vX, vY, vZ;
            int nCount = 0;
            Display.ViewToClip((int)rectInScreenCoords.Left, (int)rectInScreenCoords.Top, out dX, out dY);
            vClipMin.X = dX;
            vClipMin.Y = dY;
            Display.ViewToClip((int)rectInScreenCoords.Right, (int)rectInScreenCoords.Bottom, out dX, out dY);
            vClipMax.X = dX;
            vClipMax.Y = dY;
            // The order of screen corners does not always match clip order, so each axis is
            // swapped into min/max order before the frustum is built.
            if (vClipMin.X > vClipMax.X)
            {
                float temp = vClipMin.X;
                vClipMin.X = vClipMax.X;
                vClipMax.X = temp;
            }
            if (vClipMin.Y > vClipMax.Y)
            {
                float temp = vClipMin.Y;
                vClipMin.Y = vClipMax.Y;
                vClipMax.Y = temp;
            }
            fs = new Frustum(vClipMin, vClipMax, Display.Camera);
            foreach (PointData.IPointData point in points)
            {
                // Get Point
                GetPointDataXYZ(point, out vX, out vY, out vZ);
                if (fs.ContainsPoint(vX, vY, vZ))
                {
                    if (point.Color.A > 0)
                    {
                        nCount++;
                        if (bSetSelection)
                        {
                            point.Selected = bSelected;
                        }
                        if (pointsArray != null)
                        {
                            pointsArray.Add(point);
                        }
                    }
                }
            }
            return nCount;
        }

        /// <summary>
        /// Tests each point's plotted X and Y against a polygon in world coordinates, counting only
        /// points with non-zero alpha. PolygonBounds is called once before the per-point tests.
        /// </summary>
        public virtual int SelectWithin2D(PointF[] regionInWorldCoords, List<PointData.IPointData> pointsArray, bool bSetSelection, bool bSelected)
        {
            float dX, dY, dZ;
            PointData.IPointData point;
            int nCount = 0;
            GraphDisplay.PolygonBounds(regionInWorldCoords.Length, regionInWorldCoords);
            for (int n = 0; n < Count; n++)
            {
                point = GetPointXYZ(n, out dX, out dY, out dZ);
                if (GraphDisplay.PointInPolygon(regionInWorldCoords.Length, regionInWorldCoords, dX, dY))
                {
                    if (point.Color.A > 0)
                    {
                        nCount++;
                        if (bSetSelection)
                        {
                            point.Selected = bSelected;
                        }

                        if (pointsArray != null)
                        {
                            pointsArray.Add(point);
                        }
                    }
                }
            }
            return nCount;
        }
        /// <summary>
        /// Inclusive world-coordinate box test with three paths: members of non-drawable groups; a
        /// selection-only pass when no list is given; and an index walk that counts, optionally
        /// selects and collects. Only points with non-zero alpha count.
        /// </summary>
        public virtual int SelectWithin2D(PointF minWorldCoords, PointF maxWorldCoords, List<PointData.IPointData> pointsArray, bool bSetSelection, bool bSelected)
        {
            int nCount = 0;
            if (Count < 1) { return 0; }
            float dX, dY, dZ;
            PointData.IPointData point = GetPointXYZ(0, out dX, out dY, out dZ);
            if (point.GetType() == typeof(GroupPointData) && !((GroupPointData)point).Drawable)
            {
                GroupPointData group;
                Points pointCache = DataSource;
                for (int i = 0; i < pointCache.Count; i++)
                {
                    group = (GroupPointData)pointCache[i];
                    for (int c = 0; c < group.GroupPoints.Count; c++)
                    {
                        // Get Point
                        point = GetGroupedPointXYZ(i, c, out dX, out dY, out dZ);
                        if (dX >= minWorldCoords.X && dX <= maxWorldCoords.X && dY >= minWorldCoords.Y && dY <= maxWorldCoords.Y)
                        {
                            {
                                Color vertColor = point.Color;
                                if (vertColor.A > 0)
                                {
                                    nCount++;
                                    if (bSetSelection)
                                    {
                                        point.Selected = bSelected;
                                    }
                                    if (pointsArray != null)
                                    {
                                        pointsArray.Add(point);
                                    }
                                }
                            }
                        }
                    }
                }
            }
            else if (pointsArray == null)
            {
                // Without a list and without setting selection there is nothing to do, so the
                // result is 0.
                if (bSetSelection == false) { return 0; }
                foreach (PointData.IPointData p in _dataSourcePointOrCache)
                {
                    // Points already in the target state are skipped, so this path counts only
                    // points whose selection changes.
                    if (p.Selected != bSelected)
                    {
                        point = GetPointXYZByKey(p.Key, out dX, out dY, out dZ);
                        if (dX >= minWorldCoords.X && dX <= maxWorldCoords.X && dY >= minWorldCoords.Y && dY <= maxWorldCoords.Y)
                        {
                            Color vertColor = point.Color;
                            if (vertColor.A > 0)
                            {
                                nCount++;
                                point.Selected = bSelected;
                            }
                        }
                    }
                }
            }
            else
            {
                for (int n = 0; n < Count; n++)
                {
                    point = GetPointXYZ(n, out dX, out dY, out dZ);
                    if (dX >= minWorldCoords.X && dX <= maxWorldCoords.X && dY >= minWorldCoords.Y && dY <= maxWorldCoords.Y)
                    {
                        {
                            Color vertColor = point.Color;
                            if (vertColor.A > 0)
                            {
                                nCount++;
                                if (bSetSelection)
                                {
                                    point.Selected = bSelected;
                                }

                                if (pointsArray != null)
                                {
                                    pointsArray.Add(point);
                                }
                            }
                        }
                    }
                }
            }
            return nCount;
        }

        /// <summary>
        /// Reads vertex positions straight from a buffer of either supported layout and returns the
        /// indices of the vertices inside the box. With project set it compares screen pixels,
        /// otherwise raw plotted X/Y. Other formats throw ArgumentException.
        /// </summary>
        protected virtual int[] SelectWithin(PointF minCoords, PointF maxCoords, VertexBuffer vertexBuffer, bool project)
        {
            List<int> selection = new List<int>();
            switch (vertexBuffer.Description.FVF)
            {
                case VertexFormat.Position | VertexFormat.Diffuse:
                    {
                        DataStream dataStream = vertexBuffer.Lock(0, 0, LockFlags.NoOverwrite);
                        try
                        {
                            PositionColored point = new PositionColored();
                            // The vertex count is derived from the locked stream's length divided
                            // by the vertex size.
                            long nVertexCount = dataStream.Length / Utility.SizeOf(typeof(PositionColored), 1);
                            if (project)
                            {
                                Viewport vp = Display.Camera.Viewport;
                                Vector3 vert = new Vector3();
                                Matrix mx = Display.WorldViewProjection;
                                for (int n = 0; n < nVertexCount; n++)
                                {
                                    point = dataStream.Read<PositionColored>();
                                    vert.X = point.X;
                                    vert.Y = point.Y;
                                    vert.Z = point.Z;
                                    vert = Vector3.Project(vert, vp.X, vp.Y, vp.Width, vp.Height, vp.MinZ, vp.MaxZ, mx);

                                    if (vert.X >= minCoords.X && vert.X <= maxCoords.X && vert.Y >= minCoords.Y && vert.Y <= maxCoords.Y)
                                    {
                                        selection.Add(n);
                                    }
                                }
                            }
                            else
                            {
                                for (int n = 0; n < nVertexCount; n++)
                                {
                                    point = dataStream.Read<PositionColored>();

                                    if (point.X >= minCoords.X && point.X <= maxCoords.X && point.Y >= minCoords.Y && point.Y <= maxCoords.Y)
                                    {
                                        selection.Add(n);
                                    }
                                }
                            }
                        }
                        finally
                        {
                            vertexBuffer.Unlock();
                        }
                    }
                    break;
                case SizedPointVertex.FVF_Flags:
                    {
                        DataStream dataStream = vertexBuffer.Lock(0, 0, LockFlags.NoOverwrite);
                        try
                        {
                            SizedPointVertex point = new SizedPointVertex();
                            long nVertexCount = dataStream.Length / Utility.SizeOf(typeof(SizedPointVertex), 1);

                            if (project)
                            {
                                Viewport vp = Display.Camera.Viewport;
                                Vector3 vert = new Vector3();
                                Matrix mx = Display.WorldViewProjection;
                            for (int n = 0; n < nVertexCount; n++)
                                {
                                    point = dataStream.Read<SizedPointVertex>();
                                    vert.X = point.X;
                                    vert.Y = point.Y;
                                    vert.Z = point.Z;
                                    vert = Vector3.Project(vert, vp.X, vp.Y, vp.Width, vp.Height, vp.MinZ, vp.MaxZ, mx);

                                    if (vert.X >= minCoords.X && vert.X <= maxCoords.X && vert.Y >= minCoords.Y && vert.Y <= maxCoords.Y)
                                    {
                                        selection.Add(n);
                                    }
                                }
                            }
                            else
                            {
                                for (int n = 0; n < nVertexCount; n++)
                                {
                                    point = dataStream.Read<SizedPointVertex>();

                                    if (point.X >= minCoords.X && point.X <= maxCoords.X && point.Y >= minCoords.Y && point.Y <= maxCoords.Y)
                                    {
                                        selection.Add(n);
                                    }
                                }
                            }
                        }
                        finally
                        {
                            vertexBuffer.Unlock();
                        }
                    }
                    break;
                default:
                    throw new ArgumentException("Unsupported Vertex Buffer format");
            }

            return selection.ToArray();
        }

        /// <summary>
        /// Scans every vertex in the buffer, including transparent and textured groups, for min and
        /// max per axis, and caches the result as float. An unsupported format returns false,
        /// caches nothing and leaves the outs at MaxValue and MinValue.
        /// </summary>
        protected virtual bool DataBounds(VertexBuffer vertexBuffer, out double dMinX, out double dMinY, out double dMinZ, out double dMaxX, out double dMaxY, out double dMaxZ)
        {
            bool result = false;
            dMinX = double.MaxValue;
            dMinY = double.MaxValue;
            dMinZ = double.MaxValue;
            dMaxX = double.MinValue;
            dMaxY = double.MinValue;
            dMaxZ = double.MinValue;
            switch (vertexBuffer.Description.FVF)
            {
                case VertexFormat.Position | VertexFormat.Diffuse:
                    {
                        DataStream dataStream = vertexBuffer.Lock(0, 0, LockFlags.NoOverwrite);
                        try
                        {
                            PositionColored point = new PositionColored();
                            long nVertexCount = dataStream.Length / Utility.SizeOf(typeof(PositionColored), 1);

                            for (int n = 0; n < nVertexCount; n++)
                            {
                                point = dataStream.Read<PositionColored>();
                                if (point.X < dMinX) { dMinX = point.X; }
                                if (point.X > dMaxX) { dMaxX = point.X; }
                                if (point.Y < dMinY) { dMinY = point.Y; }
                                if (point.Y > dMaxY) { dMaxY = point.Y; }
                                if (point.Z < dMinZ) { dMinZ = point.Z; }
                                if (point.Z > dMaxZ) { dMaxZ = point.Z; }
                            }
                        }
                        finally
                        {
                            vertexBuffer.Unlock();
                        }
                        result = true;
                    }
                    break;
                case SizedPointVertex.FVF_Flags:
                    {
                        DataStream dataStream = vertexBuffer.Lock(0, 0, LockFlags.NoOverwrite);
                        try
                        {
                            SizedPointVertex point = new SizedPointVertex();
                            long nVertexCount = dataStream.Length / Utility.SizeOf(typeof(SizedPointVertex), 1);

                            for (int n = 0; n < nVertexCount; n++)
                            {
                                point = dataStream.Read<SizedPointVertex>();
                                if (point.X < dMinX) { dMinX = point.X; }
                                if (point.X > dMaxX) { dMaxX = point.X; }
                                if (point.Y < dMinY) { dMinY = point.Y; }
                                if (point.Y > dMaxY) { dMaxY = point.Y; }
                                if (point.Z < dMinZ) { dMinZ = point.Z; }
                                if (point.Z > dMaxZ) { dMaxZ = point.Z; }
                            }
                        }
                        finally
                        {
                            vertexBuffer.Unlock();
                        }
                        result = true;
                    }
                    break;
                default:
                    result = false;
                    break;
            }

            if (result)
            {
                CacheDataBounds((float)dMinX, (float)dMinY, (float)dMinZ, (float)dMaxX, (float)dMaxY, (float)dMaxZ);
            }
            return result;
        }

        #endregion
        #endregion
    }
}
