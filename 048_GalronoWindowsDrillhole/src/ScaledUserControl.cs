/*
 * Windows Forms user control that lays out its children with a ScaledLayoutEngine and holds the
 * log views it shows. A default LogView has its hole and depth bounds surfaced as Default*
 * properties, alongside a collection of extra views. The extra views are exposed both as an
 * editable collection for the designer and as an array for XML serialization, and both work on the
 * same collection. The control implements IContainer by forwarding to the designer's components
 * container, and carries a paper size that defaults to A4.
 */
using System.Collections.Generic;
using System.Drawing.Printing;
using System.Windows.Forms;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing.Design;
using System.Xml.Serialization;

using Galrono.IO.Drillholes;

namespace Galrono.Windows.Drillhole
{
    [Designer( typeof(DrillholeUserControlDesigner) )]
    [Designer( typeof(DrillholeUserControlDesigner) )]
    public partial class ScaledUserControl : UserControl, IContainer
    {
        #region Variables
        ScaledLayoutEngine _layoutEngine;
        #endregion
        #region Constructors

        /// <summary>
        /// Field initializers run before this body, so the default view already exists when it is
        /// renamed from its initial name, ExtraView.
        /// </summary>
        public ScaledUserControl()
        {
            InitializeComponent();
            this._defaultLogView.Name = "defaultDrillholeView";
        }

        #endregion
        #region Properties

        /// <summary>
        /// The engine is created on first request and then reused, so every layout pass goes
        /// through the same ScaledLayoutEngine.
        /// </summary>
        public override System.Windows.Forms.Layout.LayoutEngine LayoutEngine
        {
            get
            {
                if( _layoutEngine == null )
                    _layoutEngine = new ScaledLayoutEngine();
                return _layoutEngine;
            }
        }

        DrillholeViewCollection _extraLogViews = new DrillholeViewCollection();
        [XmlIgnore()]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [Editor(typeof(System.ComponentModel.Design.CollectionEditor), typeof(UITypeEditor))]
        public DrillholeViewCollection ExtraLogViews
        {
            get { return _extraLogViews; }
            set
            {
                // Null is ignored, so the property never returns null.
                if (value == null) return;
                _extraLogViews = value;
            }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [XmlElement("ExtraLogViewsArray")]
        public LogView[] ExtraLogViewsArray
        {
            get { return _extraLogViews.ToArray(); }
            set
            {
                // The array's items are added to the existing collection rather than replacing it,
                // so references to ExtraLogViews stay valid after deserialization; null leaves the
                // collection unchanged.
                if (value == null ) return;
                _extraLogViews.Clear();
                _extraLogViews.AddRange( value );
            }
        }

        LogView _defaultLogView = new LogView();
        public LogView DefaultLogView
        {
            get { return _defaultLogView; }
        }

        public string DefaultHoleID
        {
            get { return _defaultLogView.HoleID; }
            set { _defaultLogView.HoleID = value; }
        }

        /// <summary>
        /// These pass through to the default view, so while a bound is unset DefaultMinZ and
        /// DefaultMaxZ report the hole's start and end.
        /// </summary>
        public double DefaultMinZ
        {
            get { return _defaultLogView.BoundsMinZ; }
            set { _defaultLogView.BoundsMinZ = value; }
        }

        public double DefaultMaxZ
        {
            get { return _defaultLogView.BoundsMaxZ; }
            set { _defaultLogView.BoundsMaxZ = value; }
        }

        public ComponentCollection Components
        {
            get { return components.Components; }
        }
        #endregion
        #region Extraction
        /// <summary>
        /// PaperSize measures in hundredths of an inch, so 827 by 1169 is 8.27 by 11.69 inches.
        /// </summary>
        PaperSize _paperSize = new PaperSize("A4", 827, 1169);
        public PaperSize PaperSize
        {
            get { return _paperSize; }
            set { _paperSize = value; }
        }
        #endregion
        #region Protected Methods

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion
        #region IContainer Members
        /// <summary>
        /// IContainer calls go to the components container created in InitializeComponent, which
        /// Dispose also disposes.
        /// </summary>
        public void Add(IComponent component, string name)
        {
            components.Add(component, name);
        }

        public void Add(IComponent component)
        {
            components.Add(component);
        }

        public void Remove(IComponent component)
        {
            components.Remove(component);
        }
        #endregion
    }
}
