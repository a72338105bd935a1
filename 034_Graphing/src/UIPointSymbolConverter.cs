using System;
using System.ComponentModel;
using System.Globalization;

namespace Graphing
{
	/// <summary>Shows a UIPointSymbol by its name in a property grid and reads it back from the name.</summary>
	public class UIPointSymbolConverter : TypeConverter
	{
		public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
		{
			// Strings are accepted so a name typed in the grid can be read back.
			return sourceType == typeof(string) || base.CanConvertFrom(context, sourceType);
		}

		public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
		{
			if (value is string)
				return (UIPointSymbol)(string)value;
			return base.ConvertFrom(context, culture, value);
		}

		public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
		{
			if (destinationType == typeof(string) && value is UIPointSymbol)
				return value.ToString();
			return base.ConvertTo(context, culture, value, destinationType);
		}
	}
}
