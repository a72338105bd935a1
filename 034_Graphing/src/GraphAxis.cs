/*
 * Draws a 3D axis frame for a graph with SlimDX Direct3D9: three colored axis lines, translucent
 * grid lines repeated at rounded tick steps, extruded text meshes for tick values and titles
 * turned toward the camera, and cone arrow heads. It can also export the same lines and labels as
 * projected 2D geometry to a graphics stream. OnCreateMainVertexBuffer writes twelve vertices from
 * the Min/Max bounds and resets the label cache. Render then draws the axes, has
 * RenderDynamicLines move the grid segments tick by tick and queue labels through AddLabel, and
 * finally draws the labels and arrows. Labels are built only while _recalcLabels is set, and their
 * meshes belong to _labels until ClearLabels or Dispose releases them.
 */
using System;
using System.Drawing;
using SlimDX;
using SlimDX.Direct3D9;
using System.ComponentModel;
using System.Collections;
using System.Collections.Generic;
using Galrono.GraphicsStream;
using XDate = ZedGraph.XDate;

namespace Graphing
{
  public class GraphAxis : Graph
  {
    /// <summary>
    /// Names a label's own axis and the axis a tick moves along; RenderDynamicLines and the label
    /// offset code switch on these values.
    /// </summary>
    protected enum Axis { X=0, Y=1, Z=2 };

    /// <summary>
    /// One cached 3D text label: a world position, the text, the extruded mesh built from it, and
    /// the mesh's bounding-sphere radius, which later shifts the label off the line it annotates.
    /// </summary>
    protected struct Label
    {
      public Vector3 Position;
      public string Message;
      public Mesh LabelMesh;
      public Axis LabelAxis;
      public Axis MovementAxis;
      public float MeshRadius;

      /// <summary>
      /// Builds the text mesh on the given device, then locks its vertices to measure a bounding
      /// sphere; MeshRadius stays 0 if that measurement throws before assigning it.
      /// </summary>
      public Label(Axis axis, Axis axisMovement, Device device, System.Drawing.Font font, string text, float x, float y, float z)
      {
        this.Position = new Vector3(x, y, z);
        Message = text;
        this.LabelAxis = axis;
        this.MovementAxis = axisMovement;
        // Deviation 0.5 and extrusion depth 0.1 give a shallow 3D text solid in mesh units, scaled
        // later by the billboard matrix.
        this.LabelMesh = Mesh.CreateText(device, 
          font, text, 0.5f, 0.1f);
        VertexBuffer vertexBuffer = this.LabelMesh.VertexBuffer;
        this.MeshRadius = 0;
        try
        {
          // Offset 0 and size 0 lock the whole vertex buffer, so every vertex is included in the
          // sphere.
          DataStream data = vertexBuffer.Lock(0, 0, 0);
          Vector3 center;
          this.MeshRadius = Utility.ComputeBoundingSphere(data,
            this.LabelMesh.VertexCount, this.LabelMesh.VertexFormat, out center);
        }
        finally
        {
          // Runs even if the sphere computation throws, so the buffer is never left locked; it
          // unlocks and disposes the buffer object fetched from the mesh above.
          vertexBuffer.Unlock();
          vertexBuffer.Dispose();
        }
      }
    }

    /// <summary>
    /// Each bound setter raises ChangedPosition; the line vertices, labels and arrow built from
    /// these bounds are refreshed only when OnCreateMainVertexBuffer runs again.
    /// </summary>
    protected float _minX;
    [Description("MinX"),  Bindable(true), Category("Axis Graph")]
    public float MinX
    {
      get { return this._minX; }
      set { _minX = value; ChangedPosition = true; }
    }
    protected float _minY;
    [Description("MinY"),  Bindable(true), Category("Axis Graph")]
    public float MinY
    {
      get { return this._minY; }
      set { _minY = value; ChangedPosition = true; }
    }
    protected float _minZ;
    [Description("MinZ"),  Bindable(true), Category("Axis Graph")]
    public float MinZ
    {
      get { return this._minZ; }
      set { _minZ = value; ChangedPosition = true; }
    }
    /// <summary>
    /// Upper bounds default to 100, so a new axis spans 0 to 100 on every axis.
    /// </summary>
    protected float _maxX = 100;
    [Description("MaxX"), Bindable(true), Category("Axis Graph")]
    public float MaxX 
    {
      get { return this._maxX; }
      set { _maxX = value; ChangedPosition = true; }
    }
    protected float _maxY = 100;
    [Description("MaxY"),  Bindable(true), Category("Axis Graph")]
    public float MaxY 
    {
      get { return this._maxY; }
      set { _maxY = value; ChangedPosition = true; }
    }
    protected float _maxZ = 100;
    [Description("MaxZ"),  Bindable(true), Category("Axis Graph")]
    public float MaxZ 
    {
      get { return this._maxZ; }
      set { _maxZ = value;  ChangedPosition = true; }
    }

    /// <summary>
    /// Each flag gates that axis's line, its grid lines, its title, its exported lines and its
    /// arrow, and also takes part in sizing the arrow in CreateAxisArrow.
    /// </summary>
    public bool ShowX
    {
      get { return _showX; }
      set { _showX = value;  ChangedOther = true; }
    }
    public bool ShowY
    {
      get { return _showY; }
      set { _showY = value;  ChangedOther = true; }
    }
    public bool ShowZ
    {
      get { return _showZ; }
      set { _showZ = value;  ChangedOther = true; }
    }
  
    /// <summary>
    /// Cone mesh shared by all three arrow heads; rebuilt in projected mode whenever the vertex
    /// buffer is rebuilt, and disposed in Dispose.
    /// </summary>
    protected Mesh _arrowHead = null;
    /// <summary>
    /// Alpha (0 to 255) given to the six grid-line vertices, so grid lines draw far fainter than
    /// the opaque axis lines.
    /// </summary>
    protected int _axisTransparency = 20;
    /// <summary>
    /// Optional category names for each axis; when set, tick labels on that axis switch to one tick
    /// per entry. Setting them raises no change flag, so they appear only on the next label
    /// rebuild.
    /// </summary>
    public string[] TextLabelsX
    {
      get { return this._textLabelsX; }
      set { this._textLabelsX = value; }
    }
    public string[] TextLabelsY
    {
      get { return this._textLabelsY; }
      set { this._textLabelsY = value; }
    }
    public string[] TextLabelsZ
    {
      get { return this._textLabelsZ; }
      set { this._textLabelsZ = value; }
    }
    public bool ProjectVerties
    {
      get { return this._projectVerties; }
      set { this._projectVerties = value; }
    }
    protected string[] _textLabelsX;
    protected string[] _textLabelsY;
    protected string[] _textLabelsZ;
    /// <summary>
    /// Label cache filled by AddLabel during Render and read by RenderLabels, ExportLabels and
    /// ExportLabelLines; the meshes it holds are disposed by ClearLabels.
    /// </summary>
    protected List<Label> _labels = new List<Label>();
    protected Material _textMaterial = new Material();
    /// <summary>
    /// Size factor for text and for the label offsets; derived from the axis range in projected
    /// mode, otherwise fixed at 0.05.
    /// </summary>
    protected float _textScale = 1;

    /// <summary>
    /// While true, Render queues tick and title labels; OnCreateMainVertexBuffer sets it, and
    /// Render clears it after one frame in projected mode.
    /// </summary>
    protected bool _recalcLabels = true;
    /// <summary>
    /// When true, Render converts the Min/Max bounds to data units with (value - offset) / scale
    /// before computing tick positions.
    /// </summary>
    protected bool _addScaleAndOffsetToCoords = true;
    protected bool _showX = true;
    protected bool _showY = true;
    protected bool _showZ = true;
    /// <summary>
    /// Selects projected mode: labels built once, billboard without inverse projection, text scale
    /// derived from range, and arrow heads created.
    /// </summary>
    protected bool _projectVerties = true;

    /// <summary>
    /// When set, LookupLabel formats X or Y tick values as short dates through XDate rather than as
    /// numbers; Z ticks are always numeric.
    /// </summary>
    protected bool _dateX = false;
    protected bool _dateY = false;
    public bool DateX
    {
      get { return this._dateX; }
      set { this._dateX = value; }
    }
    public bool DateY
    {
      get { return this._dateY; }
      set { this._dateY = value; }
    }

    /// <summary>
    /// A null title falls back to the matching Display axis title when the title label is built.
    /// </summary>
    protected string _xTitle;
    protected string _yTitle;
    protected string _zTitle;
    public string XTitle
    {
      get { return this._xTitle; }
      set { this._xTitle = value; }
    }
    public string YTitle
    {
      get { return this._yTitle; }
      set { this._yTitle = value; }
    }
    public string ZTitle
    {
      get { return this._zTitle; }
      set { this._zTitle = value; }
    }

    /// <summary>
    /// Registers six property-grid entries under the "Axis" category, seeded with the current
    /// bounds (0 for the minimums, 100 for the maximums); the axis is marked non-selectable and
    /// system.
    /// </summary>
    public GraphAxis()
    {
      this.Selectable = false;
      this.System = true;
      this._userProperties.Properties.Add(new PropertySpec("Min X", typeof(float), "Axis", "",
          this.MinX));
      this._userProperties.Properties.Add(new PropertySpec("Min Y", typeof(float), "Axis", "",
          this.MinY));
      this._userProperties.Properties.Add(new PropertySpec("Min Z", typeof(float), "Axis", "",
          this.MinZ));
      this._userProperties.Properties.Add(new PropertySpec("Max X", typeof(float), "Axis", "",
          this.MaxX));
      this._userProperties.Properties.Add(new PropertySpec("Max Y", typeof(float), "Axis", "",
          this.MaxY));
      this._userProperties.Properties.Add(new PropertySpec("Max Z", typeof(float), "Axis", "",
          this.MaxZ));
      _userName = "3D Axis";
    }

    /// <summary>
    /// Maps the six grid property names to the bound fields; any other name falls through to the
    /// base handler, which is called in every case.
    /// </summary>
    protected override void UserProperties_GetValue(object sender, PropertySpecEventArgs e)
    {
      switch(e.Property.Name)
      {
        case("Min X"):
          e.Value = this.MinX;
          break;
        case("Min Y"):
          e.Value = this.MinY;
          break;
        case("Min Z"):
          e.Value = this.MinZ;
          break;
        case("Max X"):
          e.Value = this.MaxX;
          break;
        case("Max Y"):
          e.Value = this.MaxY;
          break;
        case("Max Z"):
          e.Value = this.MaxZ;
          break;
      }

      base.UserProperties_GetValue(sender, e);
    }
    
    /// <summary>
    /// e.Value must be a boxed float for these six names, since unboxing any other type throws.
    /// Going through the properties sets ChangedPosition.
    /// </summary>
    protected override void UserProperties_SetValue(object sender, PropertySpecEventArgs e)
    {
      switch(e.Property.Name)
      {
        case("Min X"):
          this.MinX = (float)e.Value;
          break;
        case("Min Y"):
          this.MinY = (float)e.Value;
          break;
        case("Min Z"):
          this.MinZ = (float)e.Value;
          break;
        case("Max X"):
          this.MaxX = (float)e.Value;
          break;
        case("Max Y"):
          this.MaxY = (float)e.Value;
          break;
        case("Max Z"):
          this.MaxZ = (float)e.Value;
          break;
      }
      base.UserProperties_SetValue(sender, e);
    }

    /// <summary>
    /// Releases the arrow mesh and every label mesh before the base class disposes its own
    /// resources.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      if (_arrowHead != null)
      {
        _arrowHead.Dispose();
        _arrowHead = null;
      }
      ClearLabels();
      base.Dispose(disposing);
    }

    /// <summary>
    /// Picks a "nice" tick step near range/targetSteps, snapped to 1, 2, 5 or 10 times a power of
    /// ten. Example: range 100, 5 steps gives 20, magnitude 1, power 10, digit 2, which stays 2, so
    /// the step is 20. Range 37 gives 7.4, digit 7, which rounds up to 10. The range must be
    /// positive, because Log10 of zero or a negative number is not finite.
    /// </summary>
    protected float CalcStepSize(float range, float targetSteps)
    {
      double tempStep = range/targetSteps;

      // Get the Exponent: (power of 10 before the number) -23 returns 1
      double magnitude = Math.Floor(Math.Log10(tempStep));
      double magPow = Math.Pow(10, magnitude);
      // calculate most significant digit x.xxx; 23 returns 2
      double magMsd = (int)(tempStep/magPow + 0.5);

      // Rounds the leading digit up to the next of 2, 5 or 10; a digit of 1 is kept as is.
      if(magMsd > 5.0)
        magMsd = 10.0;
      else if(magMsd > 2.0)
        magMsd = 5.0;
      else if(magMsd > 1.0)
        magMsd = 2.0;
      return((float)(magMsd*magPow));
    }
    /// <summary>
    /// Returns the first multiple of step at or above min; the 1e-8 margin keeps a min already on a
    /// multiple from being pushed one step up. Example: min 13, step 20 gives ceil(0.65) = 1, so
    /// 20; min 0 gives 0.
    /// </summary>
    private float CalcBaseTic(float min, float step)
    {
      return((float)Math.Ceiling(min/step - 1e-8) * step);
    }

    /// <summary>
    /// Builds or refills the 12-vertex line buffer from the current bounds, then recomputes text
    /// scale and arrow, and drops all cached labels so Render rebuilds them.
    /// </summary>
    protected override void OnCreateMainVertexBuffer(object sender, EventArgs e)
    {
      VertexBuffer vertexBuffer = (VertexBuffer)sender;

      // A null sender means no buffer exists yet: any old buffer is disposed and a dynamic
      // default-pool buffer sized for exactly 12 PositionColored vertices is created.
      if (vertexBuffer == null)
      {
        if (_vertexBufferMain != null)
        {
          _vertexBufferMain.Dispose();
          _vertexBufferMain = null;
        }

        _vertexBufferMain = new VertexBuffer(_graphDisplay.DrawArgs._device, 
          Utility.SizeOf(typeof(PositionColored), 12), Usage.Dynamic, VertexFormat.Position | VertexFormat.Diffuse, Pool.Default);
       
        // Re-enters with the new buffer so the fill code below is shared by both paths.
        OnCreateMainVertexBuffer(_vertexBufferMain, null);
        return;
      }

      // Discard replaces the whole buffer contents, so all 12 vertices must be written on every
      // call.
      DataStream data = vertexBuffer.Lock(0, 
        Utility.SizeOf(typeof(PositionColored), 12), LockFlags.Discard);

      try
      {
        // Vertices 0-5 are three opaque segments from the min corner: X red (0-1), Y green (2-3),
        // Z blue (4-5). Vertices 6-11 repeat the same segments translucently; RenderDynamicLines
        // translates those for the grid. Render and RenderDynamicLines rely on this exact order.
        PositionColored vTemp = new PositionColored();
        int i = 0;
        vTemp.X = _minX;
        vTemp.Y = _minY;
        vTemp.Z = _minZ;
        vTemp.Color = Color.Red.ToArgb();
        data.Write<PositionColored>(vTemp);
        i++;
        vTemp.X = _maxX;
        vTemp.Y = _minY;
        vTemp.Z = _minZ;
        vTemp.Color = Color.Red.ToArgb();
        data.Write<PositionColored>(vTemp);
        i++;
        vTemp.X = _minX;
        vTemp.Y = _minY;
        vTemp.Z = _minZ;
        vTemp.Color = Color.Green.ToArgb();
        data.Write<PositionColored>(vTemp);
        i++;
        vTemp.X = _minX;
        vTemp.Y = _maxY;
        vTemp.Z = _minZ;
        vTemp.Color = Color.Green.ToArgb();
        data.Write<PositionColored>(vTemp);
        i++;
        vTemp.X = _minX;
        vTemp.Y = _minY;
        vTemp.Z = _minZ;
        vTemp.Color = Color.Blue.ToArgb();
        data.Write<PositionColored>(vTemp);
        i++;
        vTemp.X = _minX;
        vTemp.Y = _minY;
        vTemp.Z = _maxZ;
        vTemp.Color = Color.Blue.ToArgb();
        data.Write<PositionColored>(vTemp);
        i++;
        vTemp.X = _minX;
        vTemp.Y = _minY;
        vTemp.Z = _minZ;
        // From here on the colors take _axisTransparency as alpha, marking the grid copies.
        vTemp.Color = Color.FromArgb(_axisTransparency, Color.Red).ToArgb();
        data.Write<PositionColored>(vTemp);
        i++;
        vTemp.X = _maxX;
        vTemp.Y = _minY;
        vTemp.Z = _minZ;
        vTemp.Color = Color.FromArgb(_axisTransparency, Color.Red).ToArgb();
        data.Write<PositionColored>(vTemp);
        i++;
        vTemp.X = _minX;
        vTemp.Y = _minY;
        vTemp.Z = _minZ;
        vTemp.Color = Color.FromArgb(_axisTransparency, Color.Green).ToArgb();
        data.Write<PositionColored>(vTemp);
        i++;
        vTemp.X = _minX;
        vTemp.Y = _maxY;
        vTemp.Z = _minZ;
        vTemp.Color = Color.FromArgb(_axisTransparency, Color.Green).ToArgb();
        data.Write<PositionColored>(vTemp);
        i++;
        vTemp.X = _minX;
        vTemp.Y = _minY;
        vTemp.Z = _minZ;
        vTemp.Color = Color.FromArgb(_axisTransparency, Color.Blue).ToArgb();
        data.Write<PositionColored>(vTemp);
        i++;
        vTemp.X = _minX;
        vTemp.Y = _minY;
        vTemp.Z = _maxZ;
        vTemp.Color = Color.FromArgb(_axisTransparency, Color.Blue).ToArgb();
        data.Write<PositionColored>(vTemp);
        i++;
      }
      finally
      {
        vertexBuffer.Unlock();
      }

      // In projected mode the text scale is the nice step of the smaller X/Y range over five,
      // divided by 5; for a 0..100 box that is 20 / 5 = 4.
      if (_projectVerties)
      {
        _textScale = CalcStepSize(Math.Min(_maxX - _minX, _maxY - _minY), 5)/5;

        if (_arrowHead != null)
        {
          _arrowHead.Dispose();
          _arrowHead = null;
        }
        _arrowHead = CreateAxisArrow();
      }
      else
        _textScale = .05f;

      // Forces labels to be regenerated against the new bounds; the old meshes are freed first,
      // since AddLabel would otherwise skip texts already cached.
      _recalcLabels = true;
      ClearLabels();
      ClearCacheDataBounds();
    }

    /// <summary>
    /// Builds the cone used for all arrow heads, sized from the largest positive range among shown
    /// axes so the arrows keep proportion with the frame.
    /// </summary>
    protected virtual Mesh CreateAxisArrow()
    {
      Mesh arrow;
      float xwidth = _maxX - _minX;
      float ywidth = _maxY - _minY;
      float zwidth = _maxZ - _minZ;
      float scale = 0;
      float radius = 1;

      if (_showX && xwidth > scale)
        scale = xwidth;

      if (_showY && ywidth > scale)
        scale = ywidth;

      if (_showZ && zwidth > scale)
        scale = zwidth;

      // Example: shown ranges 100, 100 and 50 give a radius of 1 and a cone length of 2; with no
      // shown axis having a positive range, the radius is 0.
      radius = scale / 100;

      // Top radius 0 turns the cylinder into a cone, with 10 slices and 1 stack.
      arrow = Mesh.CreateCylinder(_graphDisplay.DrawArgs._device, 
        radius, 0, radius*2, 10, 1);
      
      return(arrow);
    }

  
    /// <summary>
    /// Builds no selection geometry; the axis is created non-selectable.
    /// </summary>
    protected override void OnCreateSelectionVertexBuffer(object sender, EventArgs e)
    {
    }

    /// <summary>
    /// Disposes each cached label mesh, ignoring errors and already-disposed meshes, then empties
    /// the list. Safe to call repeatedly.
    /// </summary>
    private void ClearLabels()
    {
      if (_labels != null)
      {
        for (int i = 0; i < _labels.Count; i++)
        {
          if (_labels[i].LabelMesh != null)
          {
            // Label is a struct, so the list indexer returns a copy; the cleared copy must be
            // written back for the null to stick.
            Label label = _labels[i];
            if (label.LabelMesh != null && !label.LabelMesh.Disposed)
            {
              try
              {
                label.LabelMesh.Dispose();
              }
              catch {}
            }
            label.LabelMesh = null;
            _labels[i] = label;
          }
        }
        _labels.Clear();
      }
    }

    /// <summary>
    /// Queues a label unless the text is null or empty, or the same text already exists on the same
    /// label axis. This lets Render call it every frame without piling up duplicate meshes.
    /// </summary>
    private void AddLabel(Axis axis, Axis axisMovement, Device device, 
      string message, System.Drawing.Font font, float x, float y, float z)
    {
      if (message == null || message.Length < 1)
        return;

      // Linear scan over all cached labels; the movement axis and position are ignored when
      // checking for duplicates.
      for (int i = 0; i < _labels.Count; i++)
      {
        if (_labels[i].LabelAxis == axis
          && _labels[i].Message == message)
          return;
      }

      _labels.Add(new Label(axis, axisMovement, device, font, message, x, y, z));
    }

    /// <summary>
    /// Draws one frame of the axis: main lines, then each grid plane with its tick labels, then
    /// titles, labels and arrow heads. World transforms set by the helpers are reset before the
    /// arrows are drawn.
    /// </summary>
    public override void Render(DrawArgs drawArgs)
    {
      float xMinRendered;
      float xMaxRendered;
      float yMinRendered;
      float yMaxRendered;
      float zMinRendered;
      float zMaxRendered;

      Device device = drawArgs._device;
      device.VertexFormat = VertexFormat.Position | VertexFormat.Diffuse;
      // Binds the 12-vertex buffer; every DrawPrimitives call below and in RenderDynamicLines
      // indexes into it by start vertex.
      device.SetStreamSource(0, _vertexBufferMain, 0, D3DX.GetFVFVertexSize(device.VertexFormat));
      
      // One line primitive each, starting at vertices 0, 2 and 4: the opaque X, Y and Z segments.
      if (_showX)
        device.DrawPrimitives(PrimitiveType.LineList, 0, 1);
      if (_showY)
        device.DrawPrimitives(PrimitiveType.LineList, 2, 1);
      if (_showZ)
        device.DrawPrimitives(PrimitiveType.LineList, 4, 1);

      xMinRendered = _minX;
      yMinRendered = _minY;
      zMinRendered = _minZ;
      xMaxRendered = _maxX;
      yMaxRendered = _maxY;
      zMaxRendered = _maxZ;

      // Converts bounds to data units; RenderDynamicLines multiplies tick offsets by the scale
      // again to place them in world space.
      if (_addScaleAndOffsetToCoords)
      {
        xMinRendered = (xMinRendered  - _offsetX) / _scaleX;
        yMinRendered = (yMinRendered  - _offsetY) / _scaleY;
        zMinRendered = (zMinRendered  - _offsetZ) / _scaleZ;
        xMaxRendered = (xMaxRendered  - _offsetX) / _scaleX;
        yMaxRendered = (yMaxRendered  - _offsetY) / _scaleY;
        zMaxRendered = (zMaxRendered  - _offsetZ) / _scaleZ;
      }

      // Each call draws the grid copy of one axis, repeated along another axis. Only one call per
      // moving axis generates labels, gated on that Display axis showing tics and title, so every
      // tick value is labelled once.
      if (_showY)
      {
        RenderDynamicLines(device, Axis.X, Axis.Y, yMinRendered, yMaxRendered, _recalcLabels && _showY && Display.XAxis.IsTic && Display.XAxis.IsShowTitle);
      }
      if (_showZ)
      {
        RenderDynamicLines(device, Axis.X, Axis.Z, zMinRendered, zMaxRendered, false);
      }
      // Title sits 10% of the range past the end of the axis; for 0..100 the X title is placed at
      // x = 110.
      if (_recalcLabels && _showX && Display.XAxis.IsShowTitle)
      {
        string text = _xTitle == null ? Display.XAxis.Title : _xTitle;
        AddLabel(Axis.X, Axis.X, device, text, Display.XAxis.TitleFontSpec.Font
          , _maxX + (_maxX - _minX) * 0.1f, _minY, _minZ);
      }

      if (_showX)
      {
        RenderDynamicLines(device, Axis.Y, Axis.X, xMinRendered, xMaxRendered, false);
      }
      if (_showZ)
      {
        RenderDynamicLines(device, Axis.Y, Axis.Z, zMinRendered, zMaxRendered, _recalcLabels  && _showZ && Display.YAxis.IsTic && Display.YAxis.IsShowTitle);
      }
      if (_recalcLabels && _showY && Display.YAxis.IsShowTitle)
      {
        string text = _yTitle == null ? Display.YAxis.Title : _yTitle;
        AddLabel(Axis.Y, Axis.Y, device, text, Display.YAxis.TitleFontSpec.Font, 
          _minX, _maxY + (_maxY - _minY)*0.1f, _minZ);
      }
      
      if (_showX)
      {
        RenderDynamicLines(device, Axis.Z, Axis.X, xMinRendered, xMaxRendered, _recalcLabels && _showX && Display.ZAxis.IsTic && Display.ZAxis.IsShowTitle);
      }
      if (_showY)
      {
        RenderDynamicLines(device, Axis.Z, Axis.Y, yMinRendered, yMaxRendered, false);
      }
      if (_recalcLabels && _showZ && Display.ZAxis.IsShowTitle)
      {
        string text = _zTitle == null ? Display.ZAxis.Title : _zTitle;
        AddLabel(Axis.Z, Axis.Z, device, text, Display.ZAxis.TitleFontSpec.Font, _minX, _minY, _maxZ + (_maxZ - _minZ) * 0.1f);
      }

      // Labels are drawn after all grid lines, while the line vertex format is still set;
      // RenderLabels itself switches lighting on and off.
      RenderLabels(device);
      device.SetTransform(TransformState.World, Matrix.Identity);

      if (_arrowHead != null)
        RenderArrowHeads(device);

      // Projected labels are fixed in world space, so the cache is frozen after one frame;
      // otherwise labels keep being requested each frame, and AddLabel adds only texts that are
      // not yet cached.
      if (_projectVerties)
        _recalcLabels = false;
    }

    /// <summary>
    /// Clamps the camera frustum corners into the given box, then replaces the ref bounds with the
    /// box around the clamped corners, giving the visible part of the box. Needs at least one
    /// frustum point.
    /// </summary>
    private void GetViewBounds(ref float minX, ref float minY, ref float minZ,
      ref float maxX, ref float maxY, ref float maxZ)
    {
      Vector3[] points = Display.Camera.Frustum.Points;

      // This pass writes the clamped values back into the points array itself.
      for (int i = 0; i < points.Length; i++)
      {
        if (points[i].X < minX)
          points[i].X = minX;
        if (points[i].Y < minY)
          points[i].Y = minY;
        if (points[i].Z < minZ)
          points[i].Z = minZ;

        if (points[i].X > maxX)
          points[i].X = maxX;
        if (points[i].Y > maxY)
          points[i].Y = maxY;
        if (points[i].Z > maxZ)
          points[i].Z = maxZ;

      }

      // Starts from the first corner so the second pass yields the true box around the clamped
      // points.
      minX = points[0].X;
      minY = points[0].Y;
      minZ = points[0].Z;
      maxX = points[0].X;
      maxY = points[0].Y;
      maxZ = points[0].Z;
      
      for (int i = 1; i < points.Length; ++i)
      {
        if (points[i].X < minX)
          minX = points[i].X;
        if (points[i].Y < minY)
          minY = points[i].Y;
        if (points[i].Z < minZ)
          minZ = points[i].Z;

        if (points[i].X > maxX)
          maxX = points[i].X;
        if (points[i].Y > maxY)
          maxY = points[i].Y;
        if (points[i].Z > maxZ)
          maxZ = points[i].Z;

      }
    }

    /// <summary>
    /// Builds a world matrix that turns a text mesh to face the camera at the given scale;
    /// RenderLabels sets the translation per label. Returns the zero matrix to mean "draw no
    /// labels".
    /// </summary>
    private Matrix GetBillboardMatrix(Device device, float scale)
    { 
      Matrix matView = Display.Camera.View;

      // Set the final world matrix.
      Matrix matWorld = Matrix.Invert(matView);
      // Zeroing the translation of the inverted view keeps only the camera rotation.
      matWorld.M41 = 0.0f; matWorld.M42 = 0.0f; matWorld.M43 = 0.0f;

      // Projected mode scales with X negated, mirroring the mesh horizontally; unprojected mode
      // also folds in the inverse projection, but only when the box is large enough on screen.
      if (this._projectVerties)
        return(Matrix.Scaling(-scale, scale, scale) * matWorld);
      else if (IsLabelVisible())
      {
        Matrix matProj = Display.Camera.Projection;
        Matrix matProjI = Matrix.Invert(matProj);

        return(Matrix.Scaling(scale, scale, scale) * matProjI * matWorld);
      }
      else
        return(Utility.ZeroMatrix());
    }

    /// <summary>
    /// Reports whether labels are worth drawing or exporting: always in projected mode, otherwise
    /// only when the box's screen diagonal is at least 200 pixels.
    /// </summary>
    private bool IsLabelVisible()
    {
      if (_projectVerties)
        return(true);

      int x1, x2, y1, y2;
      Display.LocationToPoint(_minX, _minY, _minZ, out x1, out y1);
      Display.LocationToPoint(_maxX, _maxY, _maxZ, out x2, out y2);
      int width = Math.Abs(x2 - x1);
      int height = Math.Abs(y2 - y1);

      // Example: corners projected to (100,100) and (220,260) give 120 by 160, a diagonal of 200,
      // so the labels are visible.
      double screenWidth  = Math.Sqrt((width * width) + (height * height));
      if (screenWidth < 200)
        return(false);
      return(true);
    }

    /// <summary>
    /// Draws every cached label as a camera-facing, lit, dark blue mesh, shrinking the text when
    /// the camera comes close.
    /// </summary>
    public void RenderLabels(Device device)
    {
      bool forceScale = true;

      Matrix matBillboard;
      // Base scale is the text scale times the X title font size over 10; a 10-point font keeps
      // _textScale.
      float scale = this._textScale * (Display.XAxis.TitleFontSpec.Size / 10);
      if (forceScale)
      {
        float dist = (Display.Camera.Position - Display.Camera.Target).Length() 
          * Display.Camera.AspectRatioDistortionWidth;

        // Equal to distance times font size over 10, so it only takes over when the camera
        // distance is below _textScale. Example: text scale 4, 10 pt, distance 2: scale 4 becomes
        // 2.
        float desiredScale = dist / this._textScale * scale;
        if (desiredScale < scale)
          scale = desiredScale;
      }

      matBillboard = GetBillboardMatrix(device, scale);

      // Zero matrix from GetBillboardMatrix means the box is too small on screen, so nothing is
      // drawn.
      if (matBillboard == Utility.ZeroMatrix())
        return;

      if (_labels.Count > 0)
      {
        // A white directional light along the camera look vector lights the extruded text so its
        // faces are shaded.
        device.SetRenderState(RenderState.Lighting, true);
        Light light = new Light();
        light.Type = LightType.Directional;
        light.Diffuse = new Color4(Color.White);
        light.Direction = Display.Camera.LookVector;
        device.SetLight(0, light);
        device.EnableLight(0, true);
        
        _textMaterial.Diffuse = new Color4(Color.DarkBlue);
        _textMaterial.Ambient = new Color4(Color.DarkBlue);
        device.Material = _textMaterial;

        for (int i = 0; i < _labels.Count; i++)
        {
          float x = _labels[i].Position.X;
          float y = _labels[i].Position.Y;
          float z = _labels[i].Position.Z;

          // In projected mode each label is pushed back by its mesh radius times the text scale
          // along one axis, picked from its label and movement axes, so the text clears the line
          // it names. Titles (same label and movement axis) move in y for X and in x for Y and Z.
          if (_projectVerties)
          {
            switch (_labels[i].LabelAxis)
            {     
              case(Axis.X):
                if (_labels[i].MovementAxis == Axis.Y)
                  z -= _labels[i].MeshRadius * _textScale;
                else 
                  y -= _labels[i].MeshRadius* _textScale;
                break;
              case(Axis.Y):
                if (_labels[i].MovementAxis == Axis.X)
                  z -= _labels[i].MeshRadius* _textScale;
                else
                  x -= _labels[i].MeshRadius* _textScale;
                break;
              case(Axis.Z):
                if (_labels[i].MovementAxis == Axis.X)
                  y -= _labels[i].MeshRadius* _textScale;
                else
                  x -= _labels[i].MeshRadius* _textScale;
                break;
            }
          }

          // Only the translation row of the shared billboard matrix changes per label; the
          // rotation and scale stay the same for all labels.
          matBillboard.M41 = x;
          matBillboard.M42 = y;
          matBillboard.M43 = z;

          device.SetTransform(TransformState.World, matBillboard);
          _labels[i].LabelMesh.DrawSubset(0);
        }

        device.SetTransform(TransformState.World, Matrix.Identity);
        device.SetRenderState(RenderState.Lighting, false);
      }
    }

    /// <summary>
    /// Turns a tick value into label text. Without category names it formats the number, or a short
    /// date for X or Y when the date flags are set. With names it returns the entry whose index is
    /// the value truncated, and returns null (which AddLabel skips) outside the open range 0 to
    /// length.
    /// </summary>
    private string LookupLabel(float value, string[] labels, Axis axis)
    {
      if (labels == null)
      {
        switch (axis)
        {
          case(Axis.X):
            if (this._dateX)
              return(string.Format("{0}", XDate.ToString(value, "d")));
            else
              return(string.Format("{0}", value));
          case(Axis.Y):
            if (this._dateY)
              return(string.Format("{0}", XDate.ToString(value, "d")));
            else
              return(string.Format("{0}", value));
          default:
            return(string.Format("{0}", value));
        }
      }

      // Category ticks arrive at 0.5, 1.5, 2.5 and so on, which truncate to indices 0, 1, 2 and
      // pass the strict value > 0 test.
      if (value > 0 && value < labels.Length)
        return(labels[(int)value]);
      else
        return(null);
    }

    /// <summary>
    /// Draws the grid copy of drawAxis once per tick along axisMovement, translating it by the tick
    /// offset, and optionally queues a tick label at each position. Returns the step used, which is
    /// 1 in category mode.
    /// </summary>
    private float RenderDynamicLines(Device device, Axis drawAxis, Axis axisMovement, 
      float min, float max, bool label)
    {
      float range = max - min;
      float stepSize = CalcStepSize(range, 5);
      float start = CalcBaseTic(min, stepSize);
      float x = 0, y = 0, z = 0;
      string[] movmentAxisTextLabels = null;
      string message;

      if (label)
      {
        switch(axisMovement)
        {
          case(Axis.X):
            movmentAxisTextLabels = this._textLabelsX;
            break;
          case(Axis.Y):
            movmentAxisTextLabels = this._textLabelsY;
            break;
          case(Axis.Z):
            movmentAxisTextLabels = this._textLabelsZ;
            break;
        }

        // Category mode: one tick per name, centered in unit slots starting at 0.5, ignoring the
        // numeric bounds.
        if (movmentAxisTextLabels != null)
        {
          min = 0;
          start = 0.5f;
          range = movmentAxisTextLabels.Length;
          stepSize = 1;
        }
      }

      // Tick count is the range over the step, truncated, counted from start. Example: 0..100
      // gives step 20, start 0, 5 ticks at 0, 20, 40, 60, 80; the tick at 100 is not drawn.
      int count = (int) (range/stepSize); 
      for (int i = 0; i < count ; start += stepSize, i++)
      {
        // Only the moving coordinate is updated; the other two stay 0, so each translation shifts
        // along a single axis.
        switch(axisMovement)
        {
          case(Axis.X):
            x = (start - min) * _scaleX;
            break;
          case(Axis.Y):
            y = (start - min) * _scaleY;
            break;
          case(Axis.Z):
            z = (start - min) * _scaleZ;
            break;
        }
    
        device.SetTransform(TransformState.World,  Matrix.Translation(x, y, z));

        // Start vertices 6, 8 and 10 are the translucent X, Y and Z segments. Labels sit at the
        // min corner plus the current offset, using that Display axis's scale font.
        switch(drawAxis)
        {
          case(Axis.X):
            if (Display.XAxis.IsShowGrid)
              device.DrawPrimitives(PrimitiveType.LineList, 6, 1);
            if (label)
            {
              message = LookupLabel(start, movmentAxisTextLabels, axisMovement);
              AddLabel(drawAxis, axisMovement, device, message, 
                Display.XAxis.ScaleFontSpec.Font, _minX, _minY + y, _minZ + z);
            }
            break;
          case(Axis.Y):
            if (Display.YAxis.IsShowGrid)
              device.DrawPrimitives(PrimitiveType.LineList, 8, 1);
            if (label)
            {
              message = LookupLabel(start, movmentAxisTextLabels, axisMovement);
              AddLabel(drawAxis, axisMovement, device, message,  
                Display.YAxis.ScaleFontSpec.Font, _minX + x, _minY, _minZ + z);
            }
            break;
          case(Axis.Z):
            if (Display.ZAxis.IsShowGrid)
              device.DrawPrimitives(PrimitiveType.LineList, 10, 1);
            if (label)
            {
              message = LookupLabel(start, movmentAxisTextLabels, axisMovement);
              AddLabel(drawAxis, axisMovement, device, message,  
                Display.ZAxis.ScaleFontSpec.Font, _minX + x, _minY + y, _minZ);
            }
            break;
        }
      }

      return(stepSize);
    }

    /// <summary>
    /// Draws a cone at the max end of each shown axis, in the axis color, under a white light along
    /// the view direction; the world transform and lighting are reset afterwards.
    /// </summary>
    protected void RenderArrowHeads(Device device)
    {
      Material material = new Material();
      bool forceScale = true;

      device.SetRenderState(RenderState.Lighting, true);
      Light light = new Light();
      light.Type = LightType.Directional;
      light.Diffuse = new Color4(Color.White);
      light.Direction = Display.Camera.LookVector;
      device.SetLight(0, light);
      device.EnableLight(0, true);

      Matrix scale = Matrix.Identity;
      if (forceScale)
      {
        float dist = (Display.Camera.Position - Display.Camera.Target).Length() 
          * Display.Camera.AspectRatioDistortionWidth;

        // Arrows shrink uniformly only when the camera distance is below _textScale; for distance
        // 2 and text scale 4 they draw at half size.
        float oldScale = dist / this._textScale;

        if (oldScale < 1)
          scale =  Matrix.Scaling(oldScale, oldScale, oldScale);
      }

      // The cone mesh is built along Z, so the X and Y arrows are first rotated 90 degrees onto
      // their axes, then moved to the axis end; the Z arrow only needs the translation.
      if (_showX)
      {
        device.SetTransform(TransformState.World,  scale *
          Matrix.RotationY(Utility.DegreeToRadian(90)) *
          Matrix.Translation(_maxX, _minY, _minZ)); 
        material.Ambient = new Color4(Color.Red);
        material.Diffuse = new Color4(Color.Red);
        device.Material = material;
        if (_arrowHead != null)
          _arrowHead.DrawSubset(0);
      }
      if (_showY)
      {
        device.SetTransform(TransformState.World,  scale * 
          Matrix.RotationX(Utility.DegreeToRadian(-90)) *
          Matrix.Translation(_minX, _maxY, _minZ)); 
        material.Ambient = new Color4(Color.Green);
        material.Diffuse = new Color4(Color.Green);
        device.Material = material;
        if (_arrowHead != null)
          _arrowHead.DrawSubset(0);
      }
      if (_showZ)
      {
        device.SetTransform(TransformState.World,  scale * 
          Matrix.Translation(_minX, _minY, _maxZ)); 
        material.Ambient = new Color4(Color.Blue);
        material.Diffuse = new Color4(Color.Blue);
        device.Material = material;
        if (_arrowHead != null)
          _arrowHead.DrawSubset(0);
      }

      device.SetTransform(TransformState.World, Matrix.Identity);
      device.SetRenderState(RenderState.Lighting, false);
    }

    /// <summary>
    /// Writes the axis as 2D geometry: an integer "ID" field is declared before Start, labels and
    /// their grid lines go out only when IsLabelVisible holds, then the axis lines with IDs 0, 1
    /// and 2 follow, and the stream is closed with Finish. A null exporter writes nothing.
    /// </summary>
    public override void Export(IGraphicsStream exporter)
    {
      ArrayList metaData = new ArrayList();
      
      if (exporter == null)
        return;
      
      // metaData holds one slot matching the single "ID" field; ExportAxisLine overwrites that
      // slot before each line.
      exporter.NewField("ID", typeof(int), 0);
      metaData.Add(0);
      exporter.Start();
      exporter.PenWidth = 1;

      if (IsLabelVisible())
      {
        this.ExportLabels(exporter);
        this.ExportLabelLines(exporter, metaData);
      }

      if (_showX)
        this.ExportAxisLine(exporter, Color.Red, 0, metaData,
          _minX, _minY, _minZ, _maxX, _minY, _minZ);
      if (_showY)
        this.ExportAxisLine(exporter, Color.Green, 1, metaData,
          _minX, _minY, _minZ, _minX, _maxY, _minZ);
      if (_showZ)
        this.ExportAxisLine(exporter, Color.Blue, 2, metaData,
          _minX, _minY, _minZ, _minX, _minY, _maxZ);

      exporter.Finish();
    }

    /// <summary>
    /// For each cached tick label, exports grid lines from the label position out to the max of
    /// each other shown axis, with ID -1 and light colors.
    /// </summary>
    private void ExportLabelLines(IGraphicsStream exporter, ArrayList metaData)
    {
      Vector3 labelPosition = new Vector3();

      for (int i = 0; i < _labels.Count; i++)
      {
        labelPosition.X = _labels[i].Position.X;
        labelPosition.Y = _labels[i].Position.Y;
        labelPosition.Z = _labels[i].Position.Z;

        switch (_labels[i].MovementAxis)
        {     
          case(Axis.X):
            // Title labels have the same label and movement axis and get no grid lines.
            if (_labels[i].LabelAxis == Axis.X)
              continue;
            if (_showY)
              ExportAxisLine(exporter, Color.LightGreen, -1, metaData,
                labelPosition.X, labelPosition.Y, labelPosition.Z, 
                labelPosition.X, _maxY, labelPosition.Z);
            if (_showZ)
              ExportAxisLine(exporter, Color.LightBlue, -1, metaData,
                labelPosition.X, labelPosition.Y, labelPosition.Z,
                labelPosition.X, labelPosition.Y, _maxZ);
            break;
          case(Axis.Y):
            if (_labels[i].LabelAxis == Axis.Y)
              continue;
            if (_showX)
              ExportAxisLine(exporter, Color.Pink, -1, metaData,
                labelPosition.X, labelPosition.Y, labelPosition.Z, 
                _maxX, labelPosition.Y, labelPosition.Z);
            if (_showZ)
              ExportAxisLine(exporter, Color.LightBlue, -1, metaData,
                labelPosition.X, labelPosition.Y, labelPosition.Z,
                labelPosition.X, labelPosition.Y, _maxZ);
            break;
          case(Axis.Z):
            if (_labels[i].LabelAxis == Axis.Z)
              continue;
            if (_showX)
              ExportAxisLine(exporter, Color.Pink, -1, metaData,
                labelPosition.X, labelPosition.Y, labelPosition.Z, 
                _maxX, labelPosition.Y, labelPosition.Z);
            if (_showY)
              ExportAxisLine(exporter, Color.LightGreen, -1, metaData,
                labelPosition.X, labelPosition.Y, labelPosition.Z, 
                labelPosition.X, _maxY, labelPosition.Z);
            break;
        }
      }
    }

    /// <summary>
    /// Projects a 3D segment to screen with the display's viewport and world-view-projection
    /// matrix, flips Y within the graph area height, and exports it only if at least one endpoint
    /// falls inside the graph area.
    /// </summary>
    public void ExportAxisLine(IGraphicsStream exporter,
      Color color, int ID, ArrayList metaData,
      float x1, float y1, float z1, float x2, float y2, float z2)
    {
      Vector3 v = new Vector3();
      RectangleF bounds = new RectangleF(Display.GraphArea.X,
        Display.GraphArea.Y, Display.GraphArea.Width, Display.GraphArea.Height);
      Galrono.GraphicsStream.GSPoint p1 = new GSPoint();
      Galrono.GraphicsStream.GSPoint p2 = new GSPoint();
      Viewport viewport = Display.Camera.Viewport;
      Matrix worldViewProjection = Display.WorldViewProjection;

      v.X = x1;
      v.Y = y1;
      v.Z = z1;
      // Vector3.Project yields pixel coordinates with Y growing downward; subtracting from the
      // area height turns that into Y growing upward.
      v = Vector3.Project(v, viewport.X, viewport.Y, viewport.Width, viewport.Height,
        viewport.MinZ, viewport.MaxZ, worldViewProjection);
      p1.X = v.X;
      p1.Y = bounds.Height - v.Y;

      v.X = x2;
      v.Y = y2;
      v.Z = z2;
      v = Vector3.Project(v, viewport.X, viewport.Y, viewport.Width, viewport.Height,
        viewport.MinZ, viewport.MaxZ, worldViewProjection);
      p2.X = v.X;
      p2.Y = bounds.Height - v.Y;

      // The shared metaData slot is set to this line's ID just before the line is written, so the
      // value goes out with this line.
      if (bounds.Contains((float)p1.X, (float)p1.Y) || 
        bounds.Contains((float)p2.X, (float)p2.Y))
      {
        metaData[0] = ID;
        exporter.PenColor = color;
        exporter.Line(p1, p2, metaData);
      }
    }

    /// <summary>
    /// Exports each cached label as text at its projected position, using the X title font family
    /// and size for every label.
    /// </summary>
    public void ExportLabels(IGraphicsStream exporter)
    {
      RectangleF bounds = new RectangleF(Display.GraphArea.X,
        Display.GraphArea.Y, Display.GraphArea.Width, Display.GraphArea.Height);
      Vector3 labelPosition = new Vector3();
      Viewport viewport = Display.Camera.Viewport;
      Galrono.GraphicsStream.GSPoint p1 = new GSPoint();
      Galrono.GraphicsStream.GSPoint p2 = new GSPoint();
      Matrix worldViewProjection = Display.WorldViewProjection;
      float x, y, z;

      if (_labels.Count > 0)
      {
        exporter.FontFamily = Display.XAxis.TitleFontSpec.Family;
        exporter.FontPointSize = Display.XAxis.TitleFontSpec.Size;
        for (int i = 0; i < _labels.Count; i++)
        {
          x = _labels[i].Position.X;
          y = _labels[i].Position.Y;
          z = _labels[i].Position.Z;

          // Applies the same radius offsets as RenderLabels, but here in both modes.
          switch (_labels[i].LabelAxis)
          {     
            case(Axis.X):
              if (_labels[i].MovementAxis == Axis.Y)
                z -= _labels[i].MeshRadius * _textScale;
              else 
                y -= _labels[i].MeshRadius* _textScale;
              break;
            case(Axis.Y):
              if (_labels[i].MovementAxis == Axis.X)
                z -= _labels[i].MeshRadius* _textScale;
              else
                x -= _labels[i].MeshRadius* _textScale;
              break;
            case(Axis.Z):
              if (_labels[i].MovementAxis == Axis.X)
                y -= _labels[i].MeshRadius* _textScale;
              else
                x -= _labels[i].MeshRadius* _textScale;
              break;
          }

          labelPosition.X = x;
          labelPosition.Y = y;
          labelPosition.Z = z;

          labelPosition = Vector3.Project(labelPosition, viewport.X, viewport.Y, viewport.Width, viewport.Height,
            viewport.MinZ, viewport.MaxZ, worldViewProjection);
          p1.X = labelPosition.X;
          p1.Y = bounds.Height - labelPosition.Y;

          // The second point keeps the same X and has a Y smaller by the font point size, and is
          // passed with the text to the exporter.
          p2.X = p1.X;
          p2.Y = p1.Y - Display.XAxis.TitleFontSpec.Size;

          exporter.Text(p1, p2, _labels[i].Message, null);
        }
      }
    }

  }
}
