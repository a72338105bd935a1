/*
 * Loads a colour legend from a ".leg" file and answers lookups against it. Each table row becomes
 * an entry with a numeric From/To range, a categorical text value, a brush and a pen. Matching
 * picks by range and Find picks by text, and both return the first hit in file order. If the file
 * is missing or loads nothing, the legend is empty and both lookups return null.
 */
using System;
using System.Data;
using System.IO;
using System.Collections.Generic;
using System.Drawing;
using Microsoft.Win32;

using Galrono.Drillholes;
using Galrono.Drillholes.Desurvey;
using Galrono.Windows.Drillhole;

namespace Galrono.Drillholes.Downhole.Engine
{
	public class Legend
	{
		public class LegendEntry
		{
			public double From { get; set; }
			public double To { get; set; }
			public string Value { get; set; }
			public MIBrush Brush { get; set; }
			public MIPen Pen { get; set; }
			public string Comment { get; set; }
			/// <summary>
			/// A missing P_From or P_To becomes 0. An entry with both missing has the empty range
			/// [0,0), which Matching never selects.
			/// </summary>
			internal LegendEntry(DataRow row)
			{
				//this is for categorical requirements
				if (row["P_From"] != DBNull.Value)
				{
					From = Convert.ToDouble(row["P_From"]);
				}
				else
				{
					From = 0;
				}
				//this is for categorical requirements
				if (row["P_To"] != DBNull.Value)
				{
					To = Convert.ToDouble(row["P_To"]);
				}
				else
				{
					To = 0;
				}
				//this is for categorical requirements
				if (row["P_Value"] != DBNull.Value)
				{
					Value = row["P_Value"].ToString();
				}
				else
				{
					Value = string.Empty;
				}
				// The brush and pen columns have no DBNull guard, so a row missing any of them
				// makes the conversion throw and fails the whole load.
				Brush = new MIBrush(Convert.ToInt32(row["P_Bpat"]), Color.FromArgb(Convert.ToInt32(row["P_Bfcol"])), Color.FromArgb(Convert.ToInt32(row["P_Bbcol"])));
				Pen = new MIPen(Convert.ToInt32(row["P_Ppat"]), Convert.ToInt32(row["P_Psty"]), Color.FromArgb(Convert.ToInt32(row["P_Pcol"])));
			}
		}
		private List<LegendEntry> _items;
		private List<LegendEntry> Items
		{
			get
			{
				return _items;
			}
		}

		public Legend(string discoverLegendName)
		{
			// Loading the colors is very important since that is how we are
			// controlling the colors assigned to discovery values typically
			// this is where categorical values are set.
			DataTable colors = null;
			// The ?? supplies the default folder when the registry key itself is absent, because
			// GetValue then returns null rather than the given default.
			string sDirectoryPath = (string)Registry.GetValue(@"HKEY_CURRENT_USER\SOFTWARE\Galrono\Common", "LUT_PATH", @"C:\Program Files\Galrono\Common\LUT\") ?? @"C:\Program Files\Galrono\Common\LUT\";
			string sFilePath = Path.Combine(sDirectoryPath, discoverLegendName + ".leg");
			if (File.Exists(sFilePath))
			{
				colors = ColorTableRenderer.LoadLeg(sFilePath, discoverLegendName);
			}

			if (null != colors)
			{
				_items = Legend.FromDataTable(colors.Rows);
			}
			else
			{
				//for numeric and other(future) handling
				_items = new List<LegendEntry>();
			}
		}

		public static List<LegendEntry> FromDataTable(DataRowCollection rows)
		{
			List<LegendEntry> items = new List<LegendEntry>();
			foreach (DataRow row in rows)
			{
				items.Add(new LegendEntry(row));
			}
			return items;
		}
		public LegendEntry Matching(double value)
		{
			for (int i = 0; i < _items.Count; ++i)
			{
				// The range is half-open: with entries [0,10) and [10,20), a value of 10 matches
				// the second one.
				if ((_items[i].From <= value) && (value < _items[i].To))
					return _items[i];
			}
			return null;
		}
		public LegendEntry Find(string value)
		{
			for (int i = 0; i < _items.Count; ++i)
			{
				// Both sides are upper-cased with the invariant culture, so "qtz" finds an entry
				// whose value is "QTZ".
				if (_items[i].Value.ToUpperInvariant() == value.ToUpperInvariant())
					return _items[i];
			}
			return null;
		}

	}
}
