using System.IO;
using System.Reflection;
using System.Xml.Serialization;

namespace Galrono.Drillholes.Downhole
{
    /// <summary>
    /// The members every display item shares. The store writes its items as this type, so each
    /// kind is named here for the XML serializer.
    /// </summary>
    [XmlInclude(typeof(DownholeDepthDisplay)), XmlInclude(typeof(DownholeHistogramDisplay)), XmlInclude(typeof(DownholeLinegraphDisplay)),
     XmlInclude(typeof(DownholeTextDisplay)), XmlInclude(typeof(DownholeStructureDisplay)), XmlInclude(typeof(DownholeTraceShadeDisplay)),
     XmlInclude(typeof(DownholePiercePointDisplay)), XmlInclude(typeof(DownholeSectionCollarPointDisplay))]
    public abstract class DownholeDisplay : IDownholeDisplay
    {
        private bool _active = true;
        private double _mapScale = 5000.0;

        [XmlIgnore]
        public abstract DownholeDisplayType DownholeType { get; }

        public bool Active
        {
            get { return _active; }
            set { _active = value; }
        }

        [XmlIgnore]
        public bool IsDirty { get; set; }

        [XmlIgnore]
        public int Slot { get; set; }

        public string Table { get; set; }

        public string Field { get; set; }

        public double MapScale
        {
            get { return _mapScale; }
            set { _mapScale = value; }
        }

        public bool MapScaleOverride { get; set; }
        /// <summary>Distance from the trace in mm on paper.</summary>
        public virtual double Offset { get; set; }

        /// <summary>
        /// Sets MinDisplayValue/MaxDisplayValue of a ranged display to the range of Field in Table.
        /// </summary>
        public void UpdateMinMax()
        {
            double min, max;
            IDownholeDisplayRanged ranged = this as IDownholeDisplayRanged;
            if (ranged != null && MIConnection.Instance.GetTableFieldRange(Table, Field, out min, out max))
            {
                ranged.MinDisplayValue = min;
                ranged.MaxDisplayValue = max;
            }
        }

        /// <summary>
        /// A full copy made through the same XML form the store is saved in.
        /// </summary>
        public object Clone()
        {
            XmlSerializer serializer = new XmlSerializer(typeof(DownholeDisplay));
            using (StringWriter writer = new StringWriter())
            {
                serializer.Serialize(writer, this);
                using (StringReader reader = new StringReader(writer.ToString()))
                {
                    return serializer.Deserialize(reader);
                }
            }
        }

        /// <summary>
        /// Copies every setting of this item into target, an item of the same kind.
        /// </summary>
        public void DeepCopy(IDownholeDisplay target)
        {
            foreach (PropertyInfo property in GetType().GetProperties())
            {
                if (property.CanRead && property.CanWrite && property.GetIndexParameters().Length == 0)
                {
                    property.SetValue(target, property.GetValue(this, null), null);
                }
            }
        }
    }
}
