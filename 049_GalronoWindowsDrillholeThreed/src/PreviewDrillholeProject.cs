/*
 * Shows drillhole and costean survey traces from a MapInfo drillhole project in an interactive 3D
 * view and keeps that view in step with MapInfo. CreateTraces reads desurveyed coordinates from
 * the project's SQL Compact cache into a per-collar cache of line graphs and computes the project
 * bounds and centre. RefreshView rebuilds the display from that cache, the section envelopes, the
 * downhole graph, extra DXF layers and a draped image of the MapInfo map window. InitGraph must
 * run before CreateTraces, and CreateTraces before RefreshView, because traces take their colour
 * bins and the axis at creation. Three timers poll MapInfo's selection, poll its map window, and
 * ease the camera toward a target, while mouse and key handlers rotate, pan, zoom and pick traces.
 */
#region Using directives

using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Data.Common;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Threading;
using System.Xml.Serialization;
using System.IO;

using Galrono.GraphicsStream;
using Galrono.Graph.PointData;
using Galrono.Core.Geometry;
using Galrono.Core.Geometry.ThreeD;
using Galrono.Drillholes.Desurvey;
using Galrono.Drillholes.Downhole;
using Galrono.Drillholes.Downhole.Engine;
using Galrono.IO.Drillholes;
using Galrono.IO.MapInfoProvider;

using Graphing;
using Galrono.Windows.Drillhole.Threed;

#endregion

namespace Galrono.Windows.Drillhole.Threed
{
	using Graph = Graphing.Graph;

	public class PreviewDrillholeProject : System.Windows.Forms.UserControl
	{
		/// <summary>
		/// Counter incremented for every SurveyPointData created, in full traces and in clipped
		/// segments alike, so each point gets a distinct key for the life of the control.
		/// </summary>
		int _tracePointKey;

		#region Query Link

		/// <summary>
		/// Connection used to read MapInfo's current selection and to push a selection back;
		/// LoadMapInfoSelection and SaveSelectionInMapInfo both need it set first.
		/// </summary>
		MIConnection _mapInfo;

		[Category("Misc")]
		[Browsable(false)]
		public MIConnection MapInfo
		{
			get { return _mapInfo; }
			set { _mapInfo = value; }
		}

		#endregion

		#region Project settings

		/// <summary>
		/// Supplies the collar table names, hole ID field names, cache file path, MapInfo
		/// connection and topography table that loading, selection sync and the surface all read.
		/// </summary>
		MapInfoDrillholeProject _project;

		public MapInfoDrillholeProject DrillholeProject
		{
			get { return _project; }
			set { _project = value; }
		}

		/// <summary>
		/// Every envelope gets a box in RefreshView, but clipping of focused traces uses only the
		/// first one.
		/// </summary>
		List<SectionEnvelope> _sectionLines = new List<SectionEnvelope>();

		/// <summary>
		/// The getter hands out a new array, so editing it leaves the list alone; the setter
		/// replaces the whole list with the given items.
		/// </summary>
		public SectionEnvelope[] SectionLines
		{
			get { return _sectionLines.ToArray(); }
			set 
			{
				_sectionLines.Clear();
				_sectionLines.AddRange(value);
			}
		}

		#endregion

		#region Graph settings

		/// <summary>
		/// Colour bins created in InitGraph. A trace's look is changed by giving each of its points
		/// a different bin through SetDataSourceBin, not by rebuilding its graph.
		/// </summary>
		BinData _traceBinClipped;
		BinData _traceBinHighlighted;
		BinData _traceBinHighlightedWithClip;
		BinData _traceBinBackground;
		BinData _traceBinSelected;
		BinData _sectionLineBin;
		Color _sectionEnvelopeColor;

		/// <summary>
		/// Current vertical scale: applied to every graph but the focus point, and used for the eye
		/// height in ResetView and the target Z in SetTarget.
		/// </summary>
		float _scaleZ = 1.0f;

		DeviceManager _deviceManager;
		/// <summary>
		/// Drag mode flags, set by the mouse-down handlers and cleared on mouse-up; mouse move
		/// picks rotation or panning from them.
		/// </summary>
		bool _b3DNavigation;
		bool _bPanning;
		GraphImage _topoSurface;
		GraphAxis _axis;
		GraphLinework _focusPoint;
		/// <summary>
		/// View basis, starting as world Y, X and Z; replaced from the camera when a rotation drag
		/// ends, and _forward becomes the plane normal for the downhole display.
		/// </summary>
		Vector3 _forward = new Vector3(0, 1, 0);
		Vector3 _sideways = new Vector3(1, 0, 0);
		Vector3 _up = new Vector3(0, 0, 1);

		/// <summary>
		/// Only element 0 is used: the last mouse position, so each move handler works on the
		/// change since the previous event.
		/// </summary>
		List<PointF> _mouseMovement = new List<PointF>();

		/// <summary>
		/// Animation state: ticks left, which of target and eye are moving, and where they are
		/// heading.
		/// </summary>
		int _nAnimationSteps;
		bool _animateToTarget;
		bool _animateEye;
		float _targetX, _targetY, _targetZ;
		float _eyeX, _eyeY, _eyeZ;
		/// <summary>
		/// Set once the user picks a point by double-click; from then on RefreshView stops aiming
		/// the camera at section envelope centres.
		/// </summary>
		bool _isUserTargetSet;
		
		/// <summary>
		/// Map window ID and extents the current surface image was built from; IsSurfaceChanged
		/// compares against them and IsCollarInWindow filters background holes by them.
		/// </summary>
		int _surfaceWinID;
		double _surfaceMinX;
		double _surfaceMinY;
		double _surfaceMaxX;
		double _surfaceMaxY;

		/// <summary>
		/// Maps a collar ID to the line graph of its desurveyed trace; its key set is the set of
		/// holes CreateTraces has loaded.
		/// </summary>
		Hashtable _desuveyCache = new Hashtable();
		/// <summary>
		/// Union of the bounds of all loaded traces; its midpoint, in _centerProject, is subtracted
		/// from X and Y of most graphs so the project is drawn around the origin.
		/// </summary>
		BoundingBox _projectBounds = new BoundingBox();
		DPoint3D _centerProject = new DPoint3D();

		GraphLinework _downholeGraph;
		/// <summary>
		/// Non-null while a background downhole build is running, which also blocks a second build
		/// from starting.
		/// </summary>
		Func<GraphLinework> _updateDownholeDelegate;
		/// <summary>
		/// Extra linework loaded from DXF files, added to the display on every refresh.
		/// </summary>
		List<IGraph> _otherLayers = new List<IGraph>();
		/// <summary>
		/// Collar IDs currently shown as selected; an ID stays in the list even when no trace for
		/// it is loaded.
		/// </summary>
		List<string> _selectedTraces = new List<string>();
		/// <summary>
		/// Guards RefreshView against re-entry while it is rebuilding the graph list.
		/// </summary>
		bool _updating3DView;
		/// <summary>
		/// Context menu taken off the control during a right-button pan and put back by PanEnd.
		/// </summary>
		ContextMenuStrip _tempContextMenu;

		#endregion

		#region Startup

		/// <summary>
		/// The device is set up before InitializeComponent from the three driver fields, which at
		/// this point still hold their initial values; the matching property setters only change
		/// the fields afterwards.
		/// </summary>
		public PreviewDrillholeProject()
		{
			_deviceManager = DeviceManager.Instance;
			_deviceManager.HardwareAccelerate = _hardwareAccelerate;
			_deviceManager.UsePureDeviceIfAvailable = _usePureIfAvailable;
			_deviceManager.ForceSoftwareDrivers = _forceSoftwareDrivers;
			_deviceManager.Viewport = this;
			_deviceManager.StartDirect3D();
			InitializeComponent();
		}


		private void PreviewDrillholeProject_Load(object sender, System.EventArgs e)
		{
		}

		#endregion

		#region Visual and Graph initialization

		/// <summary>
		/// Creates the colour bins and hides the X and Y axes; the Z axis line is hidden but its
		/// title stays on. Call before CreateTraces, because new trace points take
		/// _traceBinHighlighted when they are made.
		/// </summary>
		public void InitGraph()
		{
			_traceBinClipped = BinManager.GetBin(Color.Red, 1f, BinManager.DefaultTextureIndex, 2, null);
			_traceBinHighlighted = BinManager.GetBin(Color.FromArgb(150, Color.Black), 1f, BinManager.DefaultTextureIndex, 0, null);
			_traceBinHighlightedWithClip = BinManager.GetBin(Color.FromArgb(150, Color.DarkGray), 1f, BinManager.DefaultTextureIndex, 0, null);
			_traceBinBackground = BinManager.GetBin(Color.LightGray, 1f, BinManager.DefaultTextureIndex, 1, null);
			_traceBinSelected = BinManager.GetBin(Color.Blue, 1f, BinManager.DefaultTextureIndex, 1, null);
			_sectionLineBin = BinManager.GetBin(Color.DarkRed, 1f, BinManager.DefaultTextureIndex, 1, null);
			_sectionEnvelopeColor = Color.LightPink;

			graphDisplay.XAxis.IsVisible = false;
			graphDisplay.XAxis.IsShowTitle = false;
			graphDisplay.XAxis.IsTic = false;
			graphDisplay.YAxis.IsVisible = false;
			graphDisplay.YAxis.IsShowTitle = false;
			graphDisplay.YAxis.IsTic = false;
			graphDisplay.ZAxis.Title = Properties.Resources.LabelUp;
			graphDisplay.ZAxis.IsVisible = false;
			graphDisplay.ZAxis.IsShowTitle = true;
			graphDisplay.ZAxis.IsTic = false;

			// One-to-one scaling keeps world units equal on all axes, and preserving the view
			// keeps the camera still when RefreshView swaps the graph list.
			graphDisplay.ScaleMode = GraphScaleMode.OneToOne;
			graphDisplay.PreserveViewWhenDataChanges = true;
		}

		#region Refresh

		/// <summary>
		/// Rebuilds the whole graph list in a fixed order: axis, focus point, focused traces,
		/// background traces, envelope boxes, downhole graph, DXF layers, then the surface. Any
		/// exception is swallowed, leaving whatever part of the list was built by then.
		/// </summary>
		public void RefreshView()
		{
			if (_updating3DView)
				return;

			try
			{
				_updating3DView = true;
				// Read before the list is cleared: on the first refresh it is empty, so
				// PositionView sets a default camera; on later ones the camera is kept.
				bool dataPresent = (graphDisplay.Graphs.Count > 0);

				List<DPoint3D> targets = new List<DPoint3D>();

				graphDisplay.Graphs.Clear();

				graphDisplay.Graphs.Add(_axis);
				if (_showFocusPoint)
					graphDisplay.Graphs.Add(_focusPoint);


				// Clipped mode adds the parts of each focused trace inside the first envelope as
				// red segments, then the whole trace in dark gray.
				if (_showClippedSurveyTraces)
				{
					AddClippedSurveyTraces(_focusedTraces, _sectionLines, _traceBinClipped);
					AddSurveyTraces(_focusedTraces, _traceBinHighlightedWithClip);
				}
				else
				{
					AddSurveyTraces(_focusedTraces, _traceBinHighlighted);
				}

				if (_showCompleteProject)
				{
					List<string> nonFocusTraces = new List<string>();
					// Background holes are limited to collars inside the map window only when a
					// surface exists, is shown and its window is known; otherwise every loaded
					// hole that is not focused is added.
					if (_topoSurface != null && _showWindowSurface && _surfaceWinID != 0)
					{
						foreach (string collarID in _desuveyCache.Keys)
						{
							if (!_focusedTraces.Contains(collarID) && IsCollarInWindow(collarID))
								nonFocusTraces.Add(collarID);
						}
					}
					else
					{
						foreach (string collarID in _desuveyCache.Keys)
						{
							if (!_focusedTraces.Contains(collarID))
								nonFocusTraces.Add(collarID);
						}
					}

					AddSurveyTraces(nonFocusTraces.ToArray(), _traceBinBackground);
				}

				if (_sectionLines != null && _sectionLines.Count > 0)
				{
					DPoint3D center;

					foreach (SectionEnvelope line in _sectionLines)
					{
						// Each box spans the full project height, from the lowest to the highest
						// loaded survey point.
						Graph envelopeBoxGraph = CreateSectionEnvelopeBox(line, true, _projectBounds.Min.Z, _projectBounds.Max.Z, _sectionEnvelopeColor, out center);
						graphDisplay.Graphs.Add(envelopeBoxGraph);
						// Envelope centres become the camera target only until the user has picked
						// a point.
						if(!_isUserTargetSet)
							targets.Add(center);
					}
				}

				if (_downholeSettings != null)
				{
					graphDisplay.Graphs.Add(_downholeGraph);
				}

				foreach (IGraph layerGraph in _otherLayers)
				{
					graphDisplay.Graphs.Add(layerGraph);
				}

				if (_topoSurface != null && _showWindowSurface)
				{
					graphDisplay.Graphs.Add(_topoSurface);
				}
				// Reapplied after the rebuild so every graph just added gets the current ScaleZ.
				SetVerticalExaggeration((float)_verticalExaggeration);
				PositionView(dataPresent, targets.ToArray());

				// When RefreshView is called from EndUpdateDownholeGraph the delegate is still
				// set, so this call returns without starting another build and the two do not
				// loop.
				if (_downholeSettings != null)
				{
					BeginUpdateDownholeGraph();
				}
			}
			catch { }
			finally
			{
				_updating3DView = false;
			}
		}

		/// <summary>
		/// Tests the trace's first point, the collar, against the stored window extents with strict
		/// comparisons. With extents 0..100 in X, a collar at X = 100 is outside, one at 99.9
		/// inside.
		/// </summary>
		bool IsCollarInWindow(string collarID)
		{
			Graph lw = _desuveyCache[collarID] as Graph;
			Survey3D part = ((SurveyPointData)lw.DataSource[0]).Survey;

			if (part.X > _surfaceMinX && part.X < _surfaceMaxX
				&& part.Y > _surfaceMinY && part.Y < _surfaceMaxY)
				return true;

			return false;
		}

		#endregion

		#region MapInfo selection

		/// <summary>
		/// Acts only when MapInfo's selection comes from a collar table. The selection is read
		/// through a named table, which is closed as soon as its IDs are read. The camera is aimed
		/// only at a selection that differs from the one shown, so a poll leaves the user's view alone.
		/// </summary>
		public void LoadMapInfoSelection()
		{
			int selectionCount = _mapInfo.GetSelectionCount();
			if (selectionCount > 0)
			{
				string baseTableName = _mapInfo.GetSelectionBaseTable();

				if (_project.DrillholeCollarTable != null && baseTableName == _project.DrillholeCollarTable.Name)
				{
					string selNameD = _mapInfo.GetSelectionName();
					// Reads the hole ID column, named through the project's field mapping, from
					// the selection; the temporary selection table is closed right after.
					string[] collars = _mapInfo.GetTableFieldValueArray(selNameD, _project[DrillholeCollarFields.HoleID]);

					_mapInfo.CloseTable(selNameD);

					// Must be compared before ShowSelection, which rewrites _selectedTraces. The
					// comparison is order-sensitive, so the same IDs in a new order count as a
					// change.
					bool unchanged = collars.SequenceEqual(_selectedTraces);
					IPointData[] points = ShowSelection(collars);
					if (points.Length > 0 && !unchanged)
					{
						SetTarget(points);
					}

				}
				else if (_project.CosteanCollarTable != null && baseTableName == _project.CosteanCollarTable.Name)
				{
					string selNameC = _mapInfo.GetSelectionName();
					string[] collars = _mapInfo.GetTableFieldValueArray(selNameC, _project[CosteanCollarFields.HoleID]);

					_mapInfo.CloseTable(selNameC);
					bool unchanged = collars.SequenceEqual(_selectedTraces);
					IPointData[] points = ShowSelection(collars);
					if (points.Length > 0 && !unchanged)
					{
						SetTarget(points);
					}
				}
			}
		}

		/// <summary>
		/// Builds a MapInfo SELECT with an IN list of the selected IDs, using the drillhole collar
		/// table when present and the costean table otherwise. For IDs A1 and B"2 the list reads IN
		/// ("A1","B""2").
		/// </summary>
		public void SaveSelectionInMapInfo()
		{
			if (_selectedTraces.Count < 1)
				return;

			StringBuilder sqlExp = new StringBuilder();
			if (_project.DrillholeCollarTable != null)
			{
				sqlExp.AppendFormat("SELECT * FROM {0} WHERE {1} IN (",
					_project.DrillholeCollarTable.Name,
					_project[DrillholeCollarFields.HoleID]);
			}
			else if (_project.CosteanCollarTable != null)
			{
				sqlExp.AppendFormat("SELECT * FROM {0} WHERE {1} IN (",
					_project.CosteanCollarTable.Name,
					_project[CosteanCollarFields.HoleID]);
			}
			else
			{
				return;
			}

			sqlExp.AppendFormat("\"{0}\"", EscapeMapInfoString(_selectedTraces[0]));
			for (int i = 1; i < _selectedTraces.Count; i++)
			{
				sqlExp.AppendFormat(",\"{0}\"", EscapeMapInfoString(_selectedTraces[i]));
			}
			sqlExp.Append(")");

			_mapInfo.Select(sqlExp.ToString());
		}

		/// <summary>
		/// Doubles each double quote so the value stays a single quoted literal in the IN list;
		/// null passes through.
		/// </summary>
		static string EscapeMapInfoString(string value)
		{
			if (value == null)
				return null;

			return value.Replace("\"", "\"\"");
		}

		#endregion

		/// <summary>
		/// With data, aims at the centre of the display bounds and puts the eye over the minimum
		/// X,Y corner at twice the scaled top. Bounds X 0..100, Y 0..50, Z -20..10 with scale 2
		/// give target (50, 25, -5) and eye (0, 0, 40). Without data it falls back to the project
		/// bounds in offset coordinates.
		/// </summary>
		public void ResetView()
		{
			double minX, minY, minZ;
			double maxX, maxY, maxZ;

			if (graphDisplay.ComputeDataBounds(out minX, out minY, out minZ, out maxX, out maxY, out maxZ))
			{
				double centerX = minX + (maxX - minX) / 2.0;
				double centerY = minY + (maxY - minY) / 2.0;
				double centerZ = minZ + (maxZ - minZ) / 2.0;
				AnimateToTarget((float)(centerX), (float)(centerY), (float)(centerZ));
				AnimateEye((float)(minX), (float)(minY), (float)(maxZ * _scaleZ * 2));
			}
			else
			{
				AnimateToTarget(0, 0, (float)_centerProject.Z);
				AnimateEye((float)(_projectBounds.Min.X - _centerProject.X),
						   (float)(_projectBounds.Min.Y - _centerProject.Y),
						   (float)(_projectBounds.Max.Z * _scaleZ * 2));
			}
		}

		/// <summary>
		/// Replaces the selection with the given IDs and returns the collar point of each one that
		/// is loaded; unknown IDs are still recorded as selected but add no point.
		/// </summary>
		public IPointData[] ShowSelection(string[] selectedtrace)
		{
			List<IPointData> list = new List<IPointData>();

			ClearTraceSelection();
			foreach (string mapInfoID in selectedtrace)
			{
				IPointData point = AddTraceSelection(mapInfoID);
				if (point != null)
					list.Add(point);
			}

			return list.ToArray();
		}

		/// <summary>
		/// The focus point is left unscaled because UpdateFocus draws it at the camera target as
		/// is.
		/// </summary>
		public void SetVerticalExaggeration(float verticalExaggeration)
		{
			_scaleZ = verticalExaggeration;
			foreach (IGraph graph in graphDisplay.Graphs)
			{
				if (graph != _focusPoint)
					graph.ScaleZ = _scaleZ;
			}
		}

		/// <summary>
		/// Only X and Y are shifted, so heights stay in project units.
		/// </summary>
		public void SetGraphOffset(params IGraph[] graphs)
		{
			foreach (IGraph graph in graphs)
			{
				graph.OffsetX = (float)(-_centerProject.X);
				graph.OffsetY = (float)(-_centerProject.Y);
			}
		}

		/// <summary>
		/// Reports a change when there is no surface yet, when the window extents cannot be read,
		/// or when any extent differs exactly from the stored one.
		/// </summary>
		bool IsSurfaceChanged()
		{
			if (_topoSurface == null)
				return true;

			double minX, minY;
			double maxX, maxY;

			MIConnection mic = MIConnection.Instance;
			if (!mic.GetMapperExtents(_surfaceWinID, out minX, out minY, out maxX, out maxY))
				return true;

			if (minX != _surfaceMinX || minY != _surfaceMinY || maxX != _surfaceMaxX || maxY != _surfaceMaxY)
				return true;

			return false;
		}

		/// <summary>
		/// Finds the map window that shows the collar table, takes its image and drapes it over the
		/// topography grid, or lays it flat at the project top. Returns true only when an image was
		/// obtained; the old surface is removed and disposed before the image is fetched, so a
		/// missing image leaves no surface.
		/// </summary>
		public bool RefreshWindowSurface()
		{
			bool changed = false;

			int win = 0;
			if (_project.DrillholeCollarTable != null)
			{
				win = _project.MapInfoConnection.MapperContainingTables(_project.DrillholeCollarTable.Name);
			}
			else if (_project.CosteanCollarTable != null)
			{
				win = _project.MapInfoConnection.MapperContainingTables(_project.CosteanCollarTable.Name);
			}
			else
			{
				// No collar table means no window to look for, so the surface is left as it is and
				// false is returned.
				return changed;
			}

			MIConnection mic = MIConnection.Instance;

			double minX, minY;
			double maxX, maxY;
			mic.GetMapperExtents(win, out minX, out minY, out maxX, out maxY);

			if (_topoSurface != null)
			{
				int index = graphDisplay.Graphs.IndexOf(_topoSurface);
				if (index >= 0)
					graphDisplay.Graphs.Remove(_topoSurface);

				_topoSurface.Dispose();
				_topoSurface = null;
			}
			Image img = _project.MapInfoConnection.WindowImage(win, 1.0);
			if (img != null)
			{
				if (_topoSurface != null)
				{
					int index = graphDisplay.Graphs.IndexOf(_topoSurface);
					if (index >= 0)
						graphDisplay.Graphs.RemoveAt(index);

					_topoSurface.Dispose();
					_topoSurface = null;
				}

				_topoSurface = new GraphImage();
				_topoSurface.Name = string.Format("Window {0}", win);
				_topoSurface.TextureBitmap = (Bitmap)img;
				_topoSurface.MinX = (float)minX;
				_topoSurface.MinY = (float)minY;
				_topoSurface.MaxX = (float)maxX;
				_topoSurface.MaxY = (float)maxY;
				SetGraphOffset(_topoSurface);
				// Drawn half transparent, with white map background pixels made fully transparent.
				_topoSurface.Alpha = 0.5f;
				_topoSurface.TransparentColor = Color.White;

				if (_project.TopographyTable == null)
				{
					_topoSurface.ConstantZ = (float)_projectBounds.Max.Z;
				}
				else
				{
					double gridminX = 0.0;
					double gridminY = 0.0;

					// Force the load of the grid file
					mic.GetTableImageFile(_project.TopographyTable.Name, true);
					IntPtr grid = Galrono.Drillholes.Desurvey.Utilities.OpenGridTable(mic, _project.TopographyTable.Name, ref gridminX, ref gridminY);

					float[,] zValues = null;
					if (grid != IntPtr.Zero)
					{
						// Grid spacing is ten map units per pixel, raised to the value
						// OpenGridTable wrote to gridminX when that is larger. Extents 0..2000 on
						// a 1000-pixel image give 2 per pixel, so 20; a written value of 25 makes
						// it 25.
						double gridStep = (maxX - minX) / img.Width;
						gridStep = Math.Max(gridStep * 10.0, gridminX);

						zValues = Galrono.Drillholes.Desurvey.Utilities.GetGridValues(grid, 
							minX, maxX, minY, maxY, 
							gridStep, gridStep,
							(float)_projectBounds.Max.Z);
						_topoSurface.ZValues = zValues;

						Grid.CloseAnyGrid(grid);
					}
					else
					{
						_topoSurface.ConstantZ = (float)_projectBounds.Max.Z;
					}


				}

				changed = true;

				// Extents are stored only after a surface is built, so IsSurfaceChanged and
				// IsCollarInWindow use the window that is actually shown.
				_surfaceWinID = win;
				_surfaceMinX = minX;
				_surfaceMinY = minY;
				_surfaceMaxX = maxX;
				_surfaceMaxY = maxY;
			}

			return changed;
		}

		void UpdateFocus()
		{
			float targetX, targetY, targetZ;
			graphDisplay.Camera.GetTarget(out targetX, out targetY, out targetZ);
			UpdateFocus(targetX, targetY, targetZ);
		}

		/// <summary>
		/// Draws a translucent gray crosshair of three axis-parallel lines, each 2000 units long,
		/// crossing at the given point; the old lines are cleared first.
		/// </summary>
		void UpdateFocus(float x, float y, float z)
		{
			float length = 1000;
			Color c = Color.FromArgb(40, Color.Gray);
			List<GSPoint3D> pt3 = new List<GSPoint3D>();
			_focusPoint.Clear();

			pt3.Clear();
			pt3.Add(new GSPoint3D(x - length, y, z));
			pt3.Add(new GSPoint3D(x + length, y, z));
			_focusPoint.AddLine("X", "Focus", c, pt3);

			pt3.Clear();
			pt3.Add(new GSPoint3D(x, y - length, z));
			pt3.Add(new GSPoint3D(x, y + length, z));
			_focusPoint.AddLine("Y", "Focus", c, pt3);

			pt3.Clear();
			pt3.Add(new GSPoint3D(x, y, z - length));
			pt3.Add(new GSPoint3D(x, y, z + length));
			_focusPoint.AddLine("Z", "Focus", c, pt3);
		}

		/// <summary>
		/// Box spanning the given bounds, shifted like the traces so it lines up with them.
		/// </summary>
		GraphAxis Create3DAxis(BoundingBox bounds)
		{
			GraphAxis axis = new GraphAxis();
			axis.MinX = (float)bounds.Min.X;
			axis.MinY = (float)bounds.Min.Y;
			axis.MinZ = (float)bounds.Min.Z;
			axis.MaxX = (float)bounds.Max.X;
			axis.MaxY = (float)bounds.Max.Y;
			axis.MaxZ = (float)bounds.Max.Z;
			SetGraphOffset(axis);
			return axis;
		}

		/// <summary>
		/// The downhole linework is selectable and shifted like the traces.
		/// </summary>
		GraphLinework CreateDownholeGraph()
		{
			GraphLinework graph = new GraphLinework();
			graph.Selectable = true;
			SetGraphOffset(graph);
			return graph;
		}

		GraphLinework CreateFocusPoint()
		{
			return new GraphLinework();
		}

		/// <summary>
		/// Loads each collar not yet cached, trying the drillhole survey first and the costean
		/// survey only when that finds nothing. Bounds grow with each new trace, then the centre is
		/// recomputed and re-applied as the offset of every cached trace, since it may have moved.
		/// Returns false when no cache file opens or any step throws; the connection is closed
		/// either way.
		/// </summary>
		public bool CreateTraces(string[] collars)
		{
			// Create the collar ID cache.
			DbConnection connection = ConnectDatabase(_project);
			if (connection == null)
				return false;

			try
			{
				bool hasDH = (_project.DrillholeCollarTable != null);
				bool hasCO = (_project.CosteanCollarTable != null);

				using (DbCommand cmd = connection.CreateCommand())
				{
					BoundingBox bounds = new BoundingBox();
					if (collars != null)
					{
						foreach (string hole in collars)
						{
							Survey3D[] survey = null;

							// Skipping cached IDs means repeated calls load only new holes, and a
							// duplicate ID in the input is loaded once.
							if (!_desuveyCache.ContainsKey(hole))
							{
								if (hasDH)
								{
									survey = DeSurveyMethods.GetDrillholeSurveyCoords_DB(hole, cmd);
									if (survey != null)
									{
										_projectBounds.Add(Galrono.Drillholes.Desurvey.Utilities.GetBounds(survey));
										Graph graph = CreateSurveyTrace(hole, survey);
										_desuveyCache.Add(hole, graph);
									}
								}
								if (hasCO)
								{
									if (survey == null)
									{
										survey = DeSurveyMethods.GetCosteanSurveyCoords_DB(hole, cmd);
										if (survey != null)
										{
											_projectBounds.Add(Galrono.Drillholes.Desurvey.Utilities.GetBounds(survey));
											Graph graph = CreateSurveyTrace(hole, survey);
											_desuveyCache.Add(hole, graph);
										}
									}
								}
							}
						}
					}
				}
				// Centre is the midpoint of the accumulated bounds; bounds X 100..300 give a
				// centre X of 200.
				_centerProject.X = _projectBounds.Min.X + ((_projectBounds.Max.X - _projectBounds.Min.X) / 2);
				_centerProject.Y = _projectBounds.Min.Y + ((_projectBounds.Max.Y - _projectBounds.Min.Y) / 2);
				_centerProject.Z = _projectBounds.Min.Z + ((_projectBounds.Max.Z - _projectBounds.Min.Z) / 2);

				foreach(IGraph graph in _desuveyCache.Values)
				{
					SetGraphOffset(graph);
				}

				// Axis, focus point and downhole graph are recreated on every call so they match
				// the latest bounds and centre.
				_axis = Create3DAxis(_projectBounds);
				_focusPoint = CreateFocusPoint();
				_downholeGraph = CreateDownholeGraph();
			}
			catch 
			{
				return false;
			}
			finally
			{
				DisconnectDatabase(connection);
			}

			return true;
		}

		/// <summary>
		/// Returns one line graph for each non-empty part of the trace lying inside the envelope,
		/// named after the collar with an _InEnvelope suffix, or null when the hole is not loaded
		/// or nothing falls inside. RefreshView calls it on each refresh, so new points and keys
		/// are made each time.
		/// </summary>
		Graph[] CreateClippedSurveyTrace(string collarName, SectionEnvelope sectionline, BinData bin)
		{
			Graph targetTrace = GetTrace(collarName);
			if (targetTrace == null)
				return null;

			Survey3D[] survey = ExtractSurveyFromGraph(targetTrace);
			bool startClipped, endClipped;

			SurveySegment[] segments = GSUtilities.ClipSurveyToPolySectionEnvelope(sectionline.Line,
				sectionline.Width,
				_verticalExaggeration,
				_verticalExaggerationBaseZ,
				true,
				survey,
				out startClipped,
				out endClipped);

			if (segments == null || segments.Length == 0)
			{
				return null;
			}

			List<Graph> graphList = new List<Graph>();
			foreach (SurveySegment segment in segments)
			{
				if(segment.Survey.Length > 0)
				{
					Points points = new Points(this, string.Format("{0}_InEnvelope", collarName), segment.Survey.Length);
					for (int i = 0; i < segment.Survey.Length; i++)
					{
						points.Add(new SurveyPointData(_tracePointKey++, segment.Survey[i], bin));
					}

					GraphLine graph = new GraphLine();
					graph.Name = points.Name;
					graph.DataMemberX = 0;
					graph.DataMemberY = 1;
					graph.DataMemberZ = 2;
					graph.DataSource = points;
					SetGraphOffset(graph);

					graphList.Add(graph);
				}
			}

			return graphList.ToArray();
		}

		/// <summary>
		/// Point members 0, 1 and 2 feed X, Y and Z; an empty survey gives null.
		/// </summary>
		Graph CreateSurveyTrace(string collarName, Survey3D[] survey)
		{
			if (survey.Length > 0)
			{
				Points points = new Points(this, collarName, survey.Length);
				for (int i = 0; i < survey.Length; i++)
				{
					points.Add(new SurveyPointData(_tracePointKey++, survey[i], _traceBinHighlighted));
				}

				GraphLine graph = new GraphLine();
				graph.Name = collarName;
				graph.DataMemberX = 0;
				graph.DataMemberY = 1;
				graph.DataMemberZ = 2;
				graph.DataSource = points;

				return graph;
			}
			return null;
		}

		/// <summary>
		/// Reads the envelope outline as two runs of N points for a line of N vertices, the first
		/// along one side and the second along the other, and builds vertical quads between minZ
		/// and maxZ. For N = 3 the sides use outline pairs 0-1, 1-2 and 3-4, 4-5, and the ends use
		/// 0-5 and 2-3.
		/// </summary>
		Graph CreateSectionEnvelopeBox(SectionEnvelope sectionLine, bool showSectionLine, double minZ, double maxZ, Color color, out DPoint3D center)
		{
			Point2D[] outline = sectionLine.GetEnvelopePoints();

			GraphLinework envelope = new GraphLinework();

			for (int i = 1; i < sectionLine.Line.Length; i++)
			{
				List<GSPoint3D> corners = new List<GSPoint3D>();

				corners.Add(new GSPoint3D(outline[i - 1].X, outline[i - 1].Y, maxZ));
				corners.Add(new GSPoint3D(outline[i].X, outline[i].Y, maxZ));
				corners.Add(new GSPoint3D(outline[i].X, outline[i].Y, minZ));
				corners.Add(new GSPoint3D(outline[i - 1].X, outline[i - 1].Y, minZ));

				envelope.AddPolygon("SectionEnvelopeBox", "Envelope", color, corners);
			}
			int polyBase = sectionLine.Line.Length;
			for (int i = 1; i < sectionLine.Line.Length; i++)
			{
				List<GSPoint3D> corners = new List<GSPoint3D>();

				corners.Add(new GSPoint3D(outline[polyBase + i - 1].X, outline[polyBase + i - 1].Y, maxZ));
				corners.Add(new GSPoint3D(outline[polyBase + i].X, outline[polyBase + i].Y, maxZ));
				corners.Add(new GSPoint3D(outline[polyBase + i].X, outline[polyBase + i].Y, minZ));
				corners.Add(new GSPoint3D(outline[polyBase + i - 1].X, outline[polyBase + i - 1].Y, minZ));

				envelope.AddPolygon("SectionEnvelopeBox", "Envelope", color, corners);
			}

			// Create ends
			List<GSPoint3D> n = new List<GSPoint3D>();

			int lowIndex = 0;
			int highIndex = sectionLine.Line.Length * 2 - 1;
			n.Add(new GSPoint3D(outline[lowIndex].X, outline[lowIndex].Y, maxZ));
			n.Add(new GSPoint3D(outline[highIndex].X, outline[highIndex].Y, maxZ));
			n.Add(new GSPoint3D(outline[highIndex].X, outline[highIndex].Y, minZ));
			n.Add(new GSPoint3D(outline[lowIndex].X, outline[lowIndex].Y, minZ));

			envelope.AddPolygon("SectionEnvelopeBox", "Envelope", color, n);

			n = new List<GSPoint3D>();

			lowIndex = sectionLine.Line.Length - 1;
			highIndex = sectionLine.Line.Length;
			n.Add(new GSPoint3D(outline[lowIndex].X, outline[lowIndex].Y, maxZ));
			n.Add(new GSPoint3D(outline[highIndex].X, outline[highIndex].Y, maxZ));
			n.Add(new GSPoint3D(outline[highIndex].X, outline[highIndex].Y, minZ));
			n.Add(new GSPoint3D(outline[lowIndex].X, outline[lowIndex].Y, minZ));

			envelope.AddPolygon("SectionEnvelopeBox", "Envelope", color, n);

			// The section line itself is drawn at the top of the box as separate black segments,
			// one per line span.
			if (showSectionLine)
			{
				List<GSPoint3D> vertices = new List<GSPoint3D>();
				for (int i = 0; i < sectionLine.Line.Length - 1; i++)
				{
					vertices.Add(new GSPoint3D(sectionLine.Line[i].X, sectionLine.Line[i].Y, maxZ));
					vertices.Add(new GSPoint3D(sectionLine.Line[i + 1].X, sectionLine.Line[i + 1].Y, maxZ));
					envelope.AddLine("SectionLine", "Section", Color.Black, vertices);
					vertices.Clear();
				}
			}

			SetGraphOffset(envelope);

			// The returned centre is the middle of the outline's X,Y bounds at half the box
			// height.
			BoundingBox bounds = new BoundingBox(outline);
			center = new DPoint3D();
			center.X = bounds.Min.X + (bounds.Max.X - bounds.Min.X) / 2.0;
			center.Y = bounds.Min.Y + (bounds.Max.Y - bounds.Min.Y) / 2.0;
			center.Z = minZ + (maxZ - minZ)/ 2.0;

			return envelope;
		}

		Graph GetTrace(string collarName)
		{
			if (_desuveyCache.ContainsKey(collarName))
			{
				return (Graph)_desuveyCache[collarName];
			}
			return null;
		}

		/// <summary>
		/// Recovers the survey stations in point order; every point in the graph is cast to
		/// SurveyPointData.
		/// </summary>
		static Survey3D[] ExtractSurveyFromGraph(Graph graph)
		{
			Survey3D[] survey = new Survey3D[graph.DataSource.Count];

			int i = 0;
			foreach (IPointData point in graph.DataSource)
			{
				survey[i++] = ((SurveyPointData)point).Survey;
			}
			return survey;
		}

		/// <summary>
		/// Recolours the cached graph itself, so the chosen bin stays with that trace until it is
		/// recoloured again.
		/// </summary>
		void AddSurveyTraces(string[] collars, BinData bin)
		{
			foreach (string collarID in collars)
			{
				Graph trace = GetTrace(collarID);
				if (trace != null)
				{
					SetDataSourceBin(trace, bin);
					graphDisplay.Graphs.Add(trace);
				}
			}
		}

		void AddClippedSurveyTraces(string[] collars, List<SectionEnvelope> sectionLines, BinData bin)
		{
			if (sectionLines != null && sectionLines.Count > 0)
			{
				foreach (string collarID in collars)
				{
					Graph[] traces = CreateClippedSurveyTrace(collarID, sectionLines[0], bin);
					if (traces != null)
					{
						foreach (Graph trace in traces)
						{
							graphDisplay.Graphs.Add(trace);
						}
					}
				}
			}
		}

		void SetDataSourceBin(IGraph graph, BinData bin)
		{
			foreach (IPointData point in graph.DataSource)
			{
				point.Bin = bin;
			}
		}

		/// <summary>
		/// With data present the bounds are reset keeping the view; otherwise a default orientation
		/// (roll 80, distance -20) is set and ResetView starts easing the camera. A later SetTarget
		/// overwrites the target ResetView chose, and an empty targets array leaves it alone.
		/// </summary>
		void PositionView(bool dataPresent, params DPoint3D[] targets)
		{
			if (dataPresent)
			{
				// Reset the bounds
				graphDisplay.ResetBounds(true);
			}
			else
			{
				// Reset the bounds
				graphDisplay.ResetBounds(false);
				float pitch = 0;
				float roll = 80;
				float yaw = 0;
				float distance = -20;
				graphDisplay.Set3D(pitch, roll, yaw, distance);
				ResetView();
			}
			if (targets != null)
			{
				SetTarget(targets);
			}
		}

		/// <summary>
		/// Forward is the normalised direction from camera to target, up is the camera's up as
		/// reported, and sideways is their normalised cross product.
		/// </summary>
		public void GetOrientationVectors(out Vector3 forward, out Vector3 sideways, out Vector3 up)
		{
			float x, y, z;
			graphDisplay.Camera.GetTarget(out x, out y, out z);
			Vector3 target = new Vector3(x, y, z);

			graphDisplay.Camera.GetPosition(out x, out y, out z);
			Vector3 origin = new Vector3(x, y, z);

			forward = (target - origin);
			forward = Vector3.Normalize(forward);

			graphDisplay.Camera.GetUp(out x, out y, out z);
			up = new Vector3(x, y, z);

			sideways = Vector3.CrossProduct(forward, up);
			sideways.Normalize();
		}

		#region Downhole

		/// <summary>
		/// Runs UpdateDownholeGraph through the delegate's BeginInvoke with EndUpdateDownholeGraph
		/// as callback; a call made while a build runs is dropped.
		/// </summary>
		void BeginUpdateDownholeGraph()
		{
			if (_updateDownholeDelegate != null)
				return;

			
			_updateDownholeDelegate = UpdateDownholeGraph;
			_updateDownholeDelegate.BeginInvoke(EndUpdateDownholeGraph, null);
		}

		/// <summary>
		/// The new graph is swapped in before RefreshView so the refresh adds it, and the old one
		/// is disposed only after it is off the list. Clearing the delegate last keeps that refresh
		/// from starting another build.
		/// </summary>
		void EndUpdateDownholeGraph(IAsyncResult ar)
		{
			// this is non blocking, so will return.
			// The complete event is set at completion, and this
			// routine called. 
			GraphLinework tempResult = _updateDownholeDelegate.EndInvoke(ar);

			// Update the downhole graph
			if (tempResult != null)
			{
				GraphLinework oldResult = _downholeGraph;
				_downholeGraph = tempResult;
				RefreshView();

				if (oldResult != null)
					oldResult.Dispose();
			}
			_updateDownholeDelegate = null;
		}

		/// <summary>
		/// Collects one survey per focused trace and builds fresh downhole linework facing the
		/// current view. Returns null when there are no settings or nothing was drawn.
		/// </summary>
		GraphLinework UpdateDownholeGraph()
		{
			if (_downholeSettings != null)
			{
				List<SurveySegment> surveys = new List<SurveySegment>();

				foreach (string collarID in _focusedTraces)
				{
					if (_desuveyCache.ContainsKey(collarID))
					{
						Graph trace = _desuveyCache[collarID] as Graph;
						SurveySegment s = new SurveySegment();
						s.Survey = ExtractSurveyFromGraph(trace);
						s.Depths = DeSurveyEngine.GetDepths(s.Survey);
						surveys.Add(s);
					}
					else
					{
						// Add null for those nodes which aren't loaded. 
						// It's used to index to the focus point id.
						surveys.Add(null);
					}
				}
				GraphLinework downholeGraph = CreateDownholeGraph();
				RecreateDownholeGraph(_project, downholeGraph, _downholeSettings, _focusedTraces, surveys.ToArray(), _forward);
				if (downholeGraph.LineCount == 0)
				{
					downholeGraph.Dispose();
					downholeGraph = null;
				}
				return downholeGraph;
			}

			return null;
		}

		/// <summary>
		/// Clears the linework, opens the cache, and writes each focused hole's downhole display
		/// into it through a graphics stream, using a plane through the origin with the given
		/// normal. Without a cache file the linework stays empty.
		/// </summary>
		static void RecreateDownholeGraph(MapInfoDrillholeProject project,
										  GraphLinework downholeLinework,
										  DownholeStore downholeSettings,
										  string[] collars,
										  SurveySegment[] surveys,
										  Vector3 normal)
		{
			IGraphicsStream target = new GSGraphOutput(null, downholeLinework);
			double textScale = 1.0;
			double graphicsScale = 1.0;
			List<IGraphicsStream> outputList = new List<IGraphicsStream>();
			outputList.Add(target);

			downholeLinework.Clear();
			using (DbConnection connection = ConnectDatabase(project))
			{
				if (connection == null)
					return;

				using (DbCommand command = connection.CreateCommand())
				{
					for (int i = 0; i < collars.Length; i++)
					{
						if (surveys[i] != null)
						{
							string emptyString = string.Empty;
							string collar = collars[i];
							MapInfoDrillholeProject proj = project;
							SurveySegment survey = surveys[i];
							SegmentPosition position = SegmentPosition.AbsoluteOffset;

							bool switchAxisNotScale = false;
							bool displayDHName = false;
							Dictionary<string, double> extraFields = null;
							double M2MM = 1.0;
							DownholeDisplayEngine.CreateDownholeDisplay(emptyString, 
																		collar,
																		proj,
																		survey, 
																		position,
																		outputList,
																		downholeSettings,
																		textScale,
																		graphicsScale,
																		new Plane[] { new Plane(normal, 0) },
																		command,
																		SurveyModes.Downhole, 
																		switchAxisNotScale, 
																		displayDHName,
																		extraFields,
																		M2MM);
						}
					}
				}
				connection.Close();
			}
		}
		#endregion

		#region Helpers
		/// <summary>
		/// Returns an open connection to the project's SQL Compact cache file, or null when the
		/// file is missing or opening throws; callers must check for null.
		/// </summary>
		static DbConnection ConnectDatabase(MapInfoDrillholeProject project)
		{
			DbConnection connection = null;
			try
			{
				string sqlCompactFileName = project.CachePath;
				string connectionString = Galrono.IO.SqlCompact.SqlCompact.DefaultConnectionString(sqlCompactFileName);

				if (File.Exists(sqlCompactFileName))
				{
					connection = Galrono.IO.SqlCompact.SqlCompact.CreateDbConnection(connectionString);
					connection.Open();
				}
			}
			catch
			{
				connection = null;
			}

			return connection;
		}

		/// <summary>
		/// Closes the connection if it is still open, then disposes it; null is ignored.
		/// </summary>
		static void DisconnectDatabase(DbConnection connection)
		{
			if (connection != null)
			{
				if (connection.State == ConnectionState.Open)
					connection.Close();

				connection.Dispose();
				connection = null;
			}
		}

		#endregion

		#endregion

		#region Mouse Events 

		/// <summary>
		/// Polling of MapInfo's selection stops while a button is down and resumes on release only
		/// if AutoUpdateSelection is set. The left button rotates, the right one pans.
		/// </summary>
		void graphDisplay_OnGraphMouseDown(IGraphDisplay source, GraphMouseEventArgs args)
		{
			timerSelectionSync.Enabled = false;

			if (args.button == MouseButtons.Left)
				Nav3DStart(args);
			else if (args.button == MouseButtons.Right)
				PanStart(args);
		}

		/// <summary>
		/// A left double-click picks traces under the cursor and pushes them to MapInfo when auto
		/// update is on.
		/// </summary>
		void graphDisplay_OnGraphMouseDoubleClick(IGraphDisplay source, GraphMouseEventArgs args)
		{
			if (args.button == MouseButtons.Left)
				SelectAtPoint((GraphDisplay)source, args.winX, args.winY, _autoUpdateSelection);
		}

		void graphDisplay_OnGraphMouseMove(IGraphDisplay source, GraphMouseEventArgs args)
		{
			if (_b3DNavigation)
			{
				Nav3D(source, args);
			}
			else if (_bPanning)
			{
				Pan(source, args);
			}
		}

		void graphDisplay_OnGraphMouseUp(IGraphDisplay source, GraphMouseEventArgs args)
		{
			if (args.button == MouseButtons.Left)
				Nav3DEnd();
			else if (args.button == MouseButtons.Right)
				PanEnd();

			timerSelectionSync.Enabled = _autoUpdateSelection;
		}

		void graphDisplay_OnGraphMouseWheel(IGraphDisplay source, GraphMouseEventArgs args)
		{
			Nav3DZoom(source, args);
		}

		/// <summary>
		/// The crosshair is rebuilt at the camera target each frame while it is shown or a pan is
		/// running.
		/// </summary>
		void graphDisplay_OnFrameMove(object sender, EventArgs e)
		{
			if (_showFocusPoint || _bPanning)
				UpdateFocus();
		}

		#endregion Events

		#region Mouse Actions

		/// <summary>
		/// A positive wheel delta zooms by 1.5 and a negative one by 0.75, centred on the event's
		/// position; a zero delta does nothing.
		/// </summary>
		void Nav3DZoom(IGraphDisplay source, GraphMouseEventArgs args)
		{
			bool zoomIn = true;
			double scale = 1.0;
			if (args.mouseWheelDelta > 0)
			{
				zoomIn = true;
			}
			else if (args.mouseWheelDelta < 0)
			{
				zoomIn = false;
			}
			else
			{
				return;
			}

			if (zoomIn)
			{
				scale = 1.5;
			}
			else
			{
				scale = 0.75;
			}
			source.Zoom(scale, args.dX, args.dY);
		}

		/// <summary>
		/// The focus point goes in at index 1, just after the axis that RefreshView always adds
		/// first, so it shows during the pan even when ShowFocusPoint is off.
		/// </summary>
		void PanStart(GraphMouseEventArgs args)
		{
			_bPanning = true;
			_mouseMovement.Clear();
			_mouseMovement.Add(new Point(args.winX, args.winY));

			graphDisplay.Graphs.Insert(1, _focusPoint);
		}

		/// <summary>
		/// Detaching the menu during the drag means releasing the right button does not open it;
		/// PanEnd puts it back.
		/// </summary>
		void Pan(IGraphDisplay source, GraphMouseEventArgs args)
		{
			if (ContextMenuStrip != null)
			{
				_tempContextMenu = ContextMenuStrip;
				ContextMenuStrip = null;
			}

			PointF pt = new PointF(args.winX,args.winY);
			GraphDisplay graph = source as GraphDisplay;

			int offsetXPixel = args.winX - (int)_mouseMovement[0].X;
			int offsetYPixel = args.winY - (int)_mouseMovement[0].Y;

			float offsetXWorld, offsetYWorld, offsetZWorld;
			// Horizontal and vertical pixel moves are turned into world distances separately, and
			// the three world components of each are summed into one pan amount.
			graph.PixelDistToWorldDist(offsetXPixel, 0, out offsetXWorld, out offsetYWorld, out offsetZWorld);
			graph.Pan(offsetXWorld + offsetYWorld + offsetZWorld, 0);

			graph.PixelDistToWorldDist(0, offsetYPixel, out offsetXWorld, out offsetYWorld, out offsetZWorld);
			graph.Pan(0, offsetXWorld + offsetYWorld + offsetZWorld);

			// Storing the current position makes each move use only the change since the last
			// event.
			_mouseMovement[0] = pt;
		}

		void PanEnd()
		{
			_bPanning = false;
			if (ContextMenuStrip == null && _tempContextMenu != null)
			{
				ContextMenuStrip = _tempContextMenu;
				_tempContextMenu = null;
			}

			if (graphDisplay.Graphs.IndexOf(_focusPoint) != -1)
				graphDisplay.Graphs.Remove(_focusPoint);

			// After a pan the stored animation target is set to where the camera now aims.
			graphDisplay.Camera.GetTarget(out _targetX, out _targetY, out _targetZ);
		}

		void Nav3DStart(GraphMouseEventArgs args)
		{
			_b3DNavigation = true;
			_mouseMovement.Clear();
			_mouseMovement.Add(new Point(args.winX, args.winY));
		}

		/// <summary>
		/// Rotates about one axis at a time, whichever moved more. A move of (5, -3) pixels becomes
		/// Navigate3D(-5, 0); equal moves rotate vertically.
		/// </summary>
		void Nav3D(IGraphDisplay source, GraphMouseEventArgs args)
		{
			PointF pt = new PointF(args.winX, args.winY);

			int offsetXPixel = args.winX - (int)_mouseMovement[0].X;
			int offsetYPixel = args.winY - (int)_mouseMovement[0].Y;

			// Disable the other axis - constrain to a single direction at a time.
			if (Math.Abs(offsetXPixel) > Math.Abs(offsetYPixel))
				offsetYPixel = 0;
			else
				offsetXPixel = 0;

			source.Navigate3D(-offsetXPixel, -offsetYPixel);
			_mouseMovement[0] = pt;
		}

		/// <summary>
		/// Once a rotation ends the view basis is re-read and the downhole graph rebuilt so it
		/// faces the new direction.
		/// </summary>
		void Nav3DEnd()
		{
			_b3DNavigation = false;
			GetOrientationVectors(out _forward, out _sideways, out _up);
			BeginUpdateDownholeGraph();
		}

		#endregion

		#region Selection

		/// <summary>
		/// Every hit graph's name is taken as a collar ID and selected; the names also form the
		/// tooltip, one per line. The camera aims at the mean of the hit points and later refreshes
		/// no longer retarget it. A miss clears the tooltip and keeps the selection.
		/// </summary>
		void SelectAtPoint(GraphDisplay graphDisplay, int nX, int nY, bool syncSelectionInMapInfo)
		{
			List<IGraph> graphs = new List<IGraph>();
			List<IPointData> points = new List<IPointData>();
			if (graphDisplay == null)
				return;

			// Test all the graphs directly
			if (graphDisplay.PointSelectInfo(nX, nY, graphs, points))
			{
				StringBuilder toolTip = new StringBuilder();
				ClearTraceSelection();
				foreach (IGraph graph in graphs)
				{
					AddTraceSelection(graph.Name);
					toolTip.AppendLine(graph.Name);
				}

				// We only position it once.
				string currentTip = this.toolTip.GetToolTip(graphDisplay.GraphPanel);
				// The tooltip is shown again only when its text changes, so repeated picks of the
				// same traces do not reposition it.
				if (currentTip != toolTip.ToString())
				{
					this.toolTip.Active = true;
					this.toolTip.Show(toolTip.ToString(),
						graphDisplay.GraphPanel);
				}

				// Zoom to the point
				SetTarget(points);
				_isUserTargetSet = true;

				if (syncSelectionInMapInfo)
				{
					SaveSelectionInMapInfo();
				}
			}
			else
			{
				this.toolTip.SetToolTip(graphDisplay.GraphPanel, string.Empty);
				this.toolTip.Active = false;
			}
		}

		/// <summary>
		/// Each selected trace goes back to the highlighted bin if it is focused, else to the
		/// background bin.
		/// </summary>
		void ClearTraceSelection()
		{
			foreach (string collarID in _selectedTraces)
			{
				Graph curTrace = GetTrace(collarID);
				if (curTrace != null)
				{
					if (_focusedTraces.Contains(collarID))
						SetDataSourceBin(curTrace, _traceBinHighlighted);
					else
						SetDataSourceBin(curTrace, _traceBinBackground);
				}
			}
			_selectedTraces.Clear();
		}

		/// <summary>
		/// Records the ID even when no trace is loaded for it, and returns the trace's collar point
		/// for targeting.
		/// </summary>
		IPointData AddTraceSelection(string trace)
		{
			_selectedTraces.Add(trace);
			Graph curTrace = GetTrace(trace);
			if (curTrace != null)
			{
				SetDataSourceBin(curTrace, _traceBinSelected);
				return curTrace.DataSource[0];
			}

			return null;
		}

		/// <summary>
		/// Aims at the mean of the points in display space: X and Y less the project centre, Z
		/// times the vertical scale. Collars (1000, 2000, 300) and (1100, 2000, 100) with centre
		/// (1050, 1900) and scale 2 give (0, 100, 400).
		/// </summary>
		void SetTarget(IEnumerable<IPointData> points)
		{
			double x = 0;
			double y = 0;
			double z = 0;
			double count = 0;

			foreach (IPointData point in points)
			{
				x += point.X;
				y += point.Y;
				z += point[2];
				count++;
			}

			if (count > 0)
			{
				x /= count;
				y /= count;
				z /= count;

				AnimateToTarget((float)(x - _centerProject.X), (float)(y - _centerProject.Y), (float)(z * _scaleZ));
			}
		}

		/// <summary>
		/// Same averaging, but Z is used as given; an empty array does nothing.
		/// </summary>
		void SetTarget(params IPoint3D[] points)
		{
			if (points.Length == 0)
			{
				return;
			}

			double x = 0;
			double y = 0;
			double z = 0;

			foreach (IPoint3D point in points)
			{
				x += point.X;
				y += point.Y;
				z += point.Z;
			}

			x /= points.Length;
			y /= points.Length;
			z /= points.Length;

			AnimateToTarget((float)(x - _centerProject.X), (float)(y - _centerProject.Y), (float)(z));
		}

		#endregion

		/// <summary>
		/// Fires every second while AutoUpdateSelection is on.
		/// </summary>
		private void timerSelectionSync_Tick(object sender, System.EventArgs e)
		{
			LoadMapInfoSelection();
		}

		/// <summary>
		/// The surface is rebuilt and the view refreshed only when the window extents have moved.
		/// </summary>
		private void timerWindowSync_Tick(object sender, System.EventArgs e)
		{
			if (IsSurfaceChanged())
			{
				RefreshWindowSurface();
				RefreshView();
			}
		}

		bool _showFocusPoint;

		#region Settings

		/// <summary>
		/// Never null: the setter turns null into an empty array. Plain settings here take effect
		/// on the next RefreshView, as their setters do not redraw.
		/// </summary>
		string[] _focusedTraces = new string[0];
		DownholeStore _downholeSettings;
		double _verticalExaggeration = 1.0;
		bool _showClippedSurveyTraces;
		bool _showWindowSurface = true;
		bool _autoUpdateWindowSurface;
		bool _showCompleteProject = true;
		bool _autoUpdateSelection;
		/// <summary>
		/// These three are read only in the constructor, when the Direct3D device is set up.
		/// </summary>
		bool _forceSoftwareDrivers;
		bool _hardwareAccelerate = true;
		bool _usePureIfAvailable = true;

		public string[] FocusedTraces
		{
			get { return _focusedTraces; }
			set
			{
				if (value == null)
				{
					_focusedTraces = new string[0];
				}
				else
				{
					_focusedTraces = value;
				}
			}
		}

		public Galrono.Drillholes.Downhole.DownholeStore DownholeSettings
		{
			get { return _downholeSettings; }
			set { _downholeSettings = value; }
		}

		[Category("Misc")]
		public double VerticalExaggeration
		{
			get { return _verticalExaggeration; }
			set { _verticalExaggeration = value; }
		}

		double _verticalExaggerationBaseZ = 0.0;
		[Category("Misc")]
		public double VerticalExaggerationBaseZ
		{
			get { return _verticalExaggerationBaseZ; }
			set { _verticalExaggerationBaseZ = value; }
		}

		[Category("Misc")]
		public bool ShowFocusPoint
		{
			get { return _showFocusPoint; }
			set { _showFocusPoint = value; }
		}

		[Category("Misc")]
		public bool ShowClippedSurveyTraces
		{
			get { return _showClippedSurveyTraces; }
			set { _showClippedSurveyTraces = value; }
		}

		[Category("Misc")]
		public bool ShowWindowSurface
		{
			get { return _showWindowSurface; }
			set { _showWindowSurface = value; }
		}
		
		[Category("Misc")]
		public bool AutoUpdateWindowSurface
		{
			get { return _autoUpdateWindowSurface; }
			set 
			{ 
				// Turns the one-second window poll on or off with the setting.
				_autoUpdateWindowSurface = value;
				timerWindowSync.Enabled = _autoUpdateWindowSurface;
			}
		}

		[Category("Misc")]
		public bool ShowCompleteProject
		{
			get { return _showCompleteProject; }
			set { _showCompleteProject = value; }
		}
		
		[Category("Misc")]
		public bool AutoUpdateSelection
		{
			get { return _autoUpdateSelection; }
			set 
			{
				// Turns the one-second selection poll on or off with the setting.
				_autoUpdateSelection = value;
				timerSelectionSync.Enabled = _autoUpdateSelection;
			}
		}

		[Category("Misc")]
		public bool ForceSoftwareDrivers
		{
			get { return _forceSoftwareDrivers; }
			set { _forceSoftwareDrivers = value; }
		}

		[Category("Misc")]
		public bool HardwareAccelerate
		{
			get { return _hardwareAccelerate; }
			set { _hardwareAccelerate = value; }
		}

		[Category("Misc")]
		public bool UsePureDeviceIfAvailable
		{
			get { return _usePureIfAvailable; }
			set { _usePureIfAvailable = value; }
		}

		#endregion

		#region Overrides

		#region Animation

		/// <summary>
		/// Both animate methods reset the count to 20 ticks, so starting one while the other runs
		/// restarts the countdown for both.
		/// </summary>
		void AnimateToTarget(float x, float y, float z)
		{
			_targetX = x;
			_targetY = y;
			_targetZ = z;
			_nAnimationSteps = 20;
			_animateToTarget = true;

			timerAnimation.Enabled = true;
		}

		void AnimateEye(float x, float y, float z)
		{
			_eyeX = x;
			_eyeY = y;
			_eyeZ = z;
			_nAnimationSteps = 20;
			_animateEye = true;

			timerAnimation.Enabled = true;
		}

		/// <summary>
		/// Each tick moves the camera by the remaining distance divided by the ticks left, a
		/// straight-line ease: 95 units over 19 ticks moves 5 per tick. When the count reaches zero
		/// the target and eye snap to their end values and the timer stops.
		/// </summary>
		private void timerAnimation_Tick(object sender, EventArgs e)
		{
			_nAnimationSteps--;
			if (_nAnimationSteps <= 0)
			{
				if (_animateToTarget)
				{
					_animateToTarget = false;
					graphDisplay.Set3DTarget(_targetX, _targetY, _targetZ);
				}

				if (_animateEye)
				{
					_animateEye = false;
					graphDisplay.Camera.SetPosition(_eyeX, _eyeY, _eyeZ);
					graphDisplay.Camera.AspectRatioDistortionWidth = 1f;
					graphDisplay.Camera.AspectRatioDistortionHeight = 1f;
					graphDisplay.InvalidateDisplay(true, false);
				}

				timerAnimation.Enabled = false;
			}
			else
			{
				if (_animateToTarget)
				{

					float currentTargetX, currentTargetY, currentTargetZ;
					graphDisplay.Camera.GetTarget(out currentTargetX, out currentTargetY, out currentTargetZ);
					float deltaTargetX, deltaTargetY, deltaTargetZ;
					deltaTargetX = _targetX - currentTargetX;
					deltaTargetY = _targetY - currentTargetY;
					deltaTargetZ = _targetZ - currentTargetZ;

					float newTargetX = currentTargetX + (deltaTargetX / _nAnimationSteps);
					float newTargetY = currentTargetY + (deltaTargetY / _nAnimationSteps);
					float newTargetZ = currentTargetZ + (deltaTargetZ / _nAnimationSteps);

					graphDisplay.Set3DTarget(newTargetX, newTargetY, newTargetZ);
				}

				if (_animateEye)
				{
					float currentEyeX, currentEyeY, currentEyeZ;
					graphDisplay.Camera.GetPosition(out currentEyeX, out currentEyeY, out currentEyeZ);

					float currentAspectRatioDistortionWidth = graphDisplay.Camera.AspectRatioDistortionWidth;
					float currentAspectRatioDistortionHeight = graphDisplay.Camera.AspectRatioDistortionHeight;

					float deltaEyeX, deltaEyeY, deltaEyeZ;
					deltaEyeX = _eyeX - currentEyeX;
					deltaEyeY = _eyeY - currentEyeY;
					deltaEyeZ = _eyeZ - currentEyeZ;
					// Aspect ratio distortion eases toward 1 with the eye and is forced to 1 on
					// the last tick.
					float deltaAspectRatioWidth = 1 - currentAspectRatioDistortionWidth;
					float deltaAspectRatioHeight = 1 - currentAspectRatioDistortionHeight;

					float newEyeX = currentEyeX + (deltaEyeX / _nAnimationSteps);
					float newEyeY = currentEyeY + (deltaEyeY / _nAnimationSteps);
					float newEyeZ = currentEyeZ + (deltaEyeZ / _nAnimationSteps);
					currentAspectRatioDistortionWidth += (deltaAspectRatioWidth / _nAnimationSteps);
					currentAspectRatioDistortionHeight += (deltaAspectRatioHeight / _nAnimationSteps);

					graphDisplay.Camera.SetPosition(newEyeX, newEyeY, newEyeZ);
					graphDisplay.Camera.AspectRatioDistortionWidth = currentAspectRatioDistortionWidth;
					graphDisplay.Camera.AspectRatioDistortionHeight = currentAspectRatioDistortionHeight;
					graphDisplay.InvalidateDisplay(true, false);
				}
			}

			// Fix up
			graphDisplay.Camera.SetUp(0, 0, 1);
		}

		#endregion

		#region Additional Geometry

		/// <summary>
		/// Returns false when the file fails to load; on success the layer joins the extra layers
		/// and the view is redrawn.
		/// </summary>
		public bool AddDXF(string dxfFilename, bool fillPolygons)
		{
			GraphLinework loadedGeometry = LoadDxf(dxfFilename);

			if (loadedGeometry != null)
			{
				loadedGeometry.FillPolygons = fillPolygons;
				_otherLayers.Add(loadedGeometry);
				RefreshView();
				return true;
			}
			return false;
		}

		/// <summary>
		/// White DXF entities are mapped to light gray. An import error is shown in a message box,
		/// the half-built layer is disposed and null is returned.
		/// </summary>
		GraphLinework LoadDxf(string dxfFilename)
		{
			GraphLinework layer = new GraphLinework();
			GSGraphOutput target = new GSGraphOutput(null, layer);
			GSDxfInput io = new GSDxfInput(target);
			io.WhiteMapping = Color.LightGray;
			try
			{
				io.Import(dxfFilename);
				SetGraphOffset(layer);
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message);
				layer.Dispose();
				layer = null;
			}

			return layer;
		}
		#endregion

		#region Key Handling

		/// <summary>
		/// Arrow keys pan by 10 and Shift with an arrow rotates by 10; handled keys return true and
		/// all others go to the base handler.
		/// </summary>
		protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
		{
			if (graphDisplay != null)
			{
				switch (keyData)
				{
					case Keys.Up:
						graphDisplay.Pan(0, 10);
						return true;
					case Keys.Down:
						graphDisplay.Pan(0, -10);
						return true;
					case Keys.Left:
						graphDisplay.Pan(10, 0);
						return true;
					case Keys.Right:
						graphDisplay.Pan(-10, 0);
						return true;
					case Keys.Shift | Keys.Up:
						graphDisplay.Navigate3D(0, 10);
						return true;
					case Keys.Shift | Keys.Down:
						graphDisplay.Navigate3D(0, -10);
						return true;
					case Keys.Shift | Keys.Left:
						graphDisplay.Navigate3D(10, 0);
						return true;
					case Keys.Shift | Keys.Right:
						graphDisplay.Navigate3D(-10, 0);
						return true;
				}
			}
			return base.ProcessCmdKey(ref msg, keyData);
		}

		#endregion

		#endregion

		#region Designer Code

		private System.ComponentModel.IContainer components;
		private Graphing.GraphDisplay graphDisplay;
		/// <summary>
		/// InitializeComponent sets both sync timers to 1000 ms and the animation timer to 10 ms.
		/// </summary>
		private System.Windows.Forms.Timer timerWindowSync;
		private System.Windows.Forms.Timer timerSelectionSync;
		private System.Windows.Forms.Timer timerAnimation;
		private System.Windows.Forms.ToolTip toolTip;

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PreviewDrillholeProject));
			this.graphDisplay = new Graphing.GraphDisplay();
			this.timerWindowSync = new System.Windows.Forms.Timer(this.components);
			this.timerSelectionSync = new System.Windows.Forms.Timer(this.components);
			this.timerAnimation = new System.Windows.Forms.Timer(this.components);
			this.toolTip = new System.Windows.Forms.ToolTip(this.components);
			this.SuspendLayout();
			// 
			// graphDisplay
			// 
			this.graphDisplay.AllowAxisSizing = true;
			this.graphDisplay.AllowScaling = false;
			this.graphDisplay.AxisRect = ((System.Drawing.RectangleF)(resources.GetObject("graphDisplay.AxisRect")));
			this.graphDisplay.BackColorGraph = System.Drawing.Color.White;
			this.graphDisplay.BorderBottom = 0;
			this.graphDisplay.BorderLeft = 0;
			this.graphDisplay.BorderRight = 0;
			this.graphDisplay.BorderTop = 0;
			this.graphDisplay.ColorAxis = System.Drawing.Color.Black;
			this.graphDisplay.ColorGrid = System.Drawing.Color.Black;
			this.graphDisplay.Dock = System.Windows.Forms.DockStyle.Fill;
			this.graphDisplay.ExportOriginX = float.NaN;
			this.graphDisplay.ExportOriginY = float.NaN;
			this.graphDisplay.FixedAspectRatio = 1;
			this.graphDisplay.FixedScaleX = false;
			this.graphDisplay.FixedScaleY = false;
			this.graphDisplay.FontAxis = new System.Drawing.Font("Arial", 14F);
			this.graphDisplay.IsAxisRectAuto = true;
			this.graphDisplay.Location = new System.Drawing.Point(0, 0);
			this.graphDisplay.MaxXPan = double.NaN;
			this.graphDisplay.MaxXVisible = double.NaN;
			this.graphDisplay.MaxYPan = double.NaN;
			this.graphDisplay.MaxYVisible = double.NaN;
			this.graphDisplay.MinGraphPanelSize = new System.Drawing.Size(4, 4);
			this.graphDisplay.MinXPan = double.NaN;
			this.graphDisplay.MinXVisible = double.NaN;
			this.graphDisplay.MinYPan = double.NaN;
			this.graphDisplay.MinYVisible = double.NaN;
			this.graphDisplay.Name = "graphDisplay";
			this.graphDisplay.OffsetX = 0F;
			this.graphDisplay.OffsetY = 0F;
			this.graphDisplay.OffsetZ = 0F;
			this.graphDisplay.PreserveViewWhenDataChanges = false;
			this.graphDisplay.ScaleMode = Graphing.GraphScaleMode.FitToWindow;
			this.graphDisplay.Selected = false;
			this.graphDisplay.SelectSize = new System.Drawing.Size(5, 5);
			this.graphDisplay.Size = new System.Drawing.Size(150, 150);
			this.graphDisplay.TabIndex = 3;
			this.graphDisplay.TabStop = false;
			this.graphDisplay.Title = "Preview3D";
			this.graphDisplay.XRangeEnd = 100;
			this.graphDisplay.XRangeStart = 0;
			this.graphDisplay.YRangeEnd = 100;
			this.graphDisplay.YRangeStart = 0;
			this.graphDisplay.ZRangeEnd = 0;
			this.graphDisplay.ZRangeStart = 0;
			this.graphDisplay.OnGraphMouseDoubleClick += new Graphing.GraphMouseHandler(this.graphDisplay_OnGraphMouseDoubleClick);
			this.graphDisplay.OnGraphMouseDown += new Graphing.GraphMouseHandler(this.graphDisplay_OnGraphMouseDown);
			this.graphDisplay.OnGraphMouseUp += new Graphing.GraphMouseHandler(this.graphDisplay_OnGraphMouseUp);
			this.graphDisplay.OnGraphMouseMove += new Graphing.GraphMouseHandler(this.graphDisplay_OnGraphMouseMove);
			this.graphDisplay.OnGraphMouseWheel += new Graphing.GraphMouseHandler(this.graphDisplay_OnGraphMouseWheel);
			this.graphDisplay.OnFrameMove += new EventHandler(graphDisplay_OnFrameMove);
			// 
			// timerWindowSync
			// 
			this.timerWindowSync.Interval = 1000;
			this.timerWindowSync.Tick += new System.EventHandler(this.timerWindowSync_Tick);
			// 
			// timerSelectionSync
			// 
			this.timerSelectionSync.Interval = 1000;
			this.timerSelectionSync.Tick += new System.EventHandler(this.timerSelectionSync_Tick);
			// 
			// timerAnimation
			// 
			this.timerAnimation.Interval = 10;
			this.timerAnimation.Tick += new System.EventHandler(this.timerAnimation_Tick);
			// 
			// PreviewDrillholeProject
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.graphDisplay);
			this.Name = "PreviewDrillholeProject";
			this.Load += new System.EventHandler(this.PreviewDrillholeProject_Load);
			this.ResumeLayout(false);
		}

		#endregion

		#endregion
	}
}
