using System.Collections;

namespace Graphing
{
	/// <summary>
	/// Used blindly by business process to provide a list of configurable properties.
	/// </summary>
	public class PropertyTable : PropertyBag
	{
		// holds property values
		private Hashtable propValues;

		public PropertyTable()
		{
			// allocate space for values
			propValues = new Hashtable();
		}

		/// <summary>
		/// Reads and writes share one store with the property grid callbacks; a key never set reads
		/// back as null.
		/// </summary>
		public object this[string key]
		{
			set { propValues[key] = value; }
			get { return (propValues[key]); }
		}
		/// <summary>
		/// The value is filled into e before base runs, so base sees it.
		/// </summary>
		protected override void OnGetValue(PropertySpecEventArgs e)
		{
			e.Value = propValues[e.Property.Name];
			base.OnGetValue(e);
		}

		protected override void OnSetValue(PropertySpecEventArgs e)
		{
			propValues[e.Property.Name] = e.Value;
			base.OnSetValue(e);
		}

	}
}
