/*
 * Mutable settings for one surface layer: a display name, the field that supplies Z values, an
 * active flag, absolute or relative placement, offset and scale values each paired with an
 * automatic-mode flag, and an MIPen for drawing.
 */
namespace Galrono.Drillholes.Desurvey
{
    public class SurfaceOptions
    {
        public enum Positioning
        {
            Absolute,
            Relative
        }

        #region Constructors, non-public members
        private string _name;
        private string _zField;
        private bool _active;
        private Positioning _positioningBase;

        private bool _autoOffset;
        private double _offset;

        private bool _autoScale;
        private double _scale;

        private MIPen _style;

        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }
        public string ZField
        {
            get { return _zField; }
            set { _zField = value; }
        }
        public bool Active
        {
            get { return _active; }
            set { _active = value; }
        }
        public Positioning PositioningBase
        {
            get { return _positioningBase; }
            set { _positioningBase = value; }
        }
        public bool AutoOffset
        {
            get { return _autoOffset; }
            set { _autoOffset = value; }
        }
        public double Offset
        {
            get { return _offset; }
            set { _offset = value; }
        }
        public bool AutoScale
        {
            get { return _autoScale; }
            set { _autoScale = value; }
        }
        public double Scale
        {
            get { return _scale; }
            set { _scale = value; }
        }
        public MIPen Style
        {
            get { return _style; }
            set { _style = value; }
        }

        /// <summary>
        /// A new instance starts inactive and absolutely positioned. Automatic offset and scale are
        /// on, with manual offset 0 and scale 1, and it has a default pen. Name and ZField start as
        /// empty strings rather than null.
        /// </summary>
        public SurfaceOptions()
        {
            _name = "";
            _zField = string.Empty;
            _active = false;
            _positioningBase = Positioning.Absolute;

            _autoOffset = true;
            _offset = 0;

            _autoScale = true;
            _scale = 1;

            _style = new MIPen();
        }

        /// <summary>
        /// Only the name is returned, so list controls bound to these objects show it, and a new
        /// instance shows an empty string.
        /// </summary>
        public override string ToString()
        {
            return this._name;
        }

        #endregion
    }
}
