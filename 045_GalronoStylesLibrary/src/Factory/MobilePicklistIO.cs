/*
 * Writes style descriptions as plain-text picklists and reads them back as text styles. Writing
 * puts ungrouped descriptions and one "-> Group" entry per group into name.txt, and each group's
 * descriptions into Group.cat in the same directory; reading follows those entries into the .cat
 * files. The cats and main fields keep their entries between calls, so a second write on the same
 * instance writes the earlier entries again.
 */
using System;
using System.IO;
using System.Collections.Generic;

using Galrono.StylesLibrary.BaseLibrary;
using Galrono.StylesLibrary.Styles;

namespace Galrono.StylesLibrary.Factory
{
	public class MobilePicklistIO
	{
		internal Dictionary<string, List<string>> cats = new Dictionary<string, List<string>>();
		internal List<string> main = new List<string>();

		public void WriteStylesToFile(string directory, string name, IEnumerable<StyleBase> styles, bool writeCats, bool isReadonly)
		{
			foreach (StyleBase sb in styles)
			{
				if (writeCats && !string.IsNullOrWhiteSpace(sb.Group))
				{
					if (!cats.ContainsKey(sb.Group))
					{
						cats.Add(sb.Group, new List<string>());
						main.Add("-> " + sb.Group);
					}

					cats[sb.Group].Add(sb.Description);
				}
				else
					main.Add(sb.Description);
			}

			if (isReadonly) main.Add("[Read Only]");

			File.WriteAllLines(Path.Combine(directory, name + ".txt"), main.ToArray());

			foreach (KeyValuePair<string, List<string>> category in cats)
			{
				File.WriteAllLines(Path.Combine(directory, category.Key + ".cat"), category.Value.ToArray());
			}
		}

		/// <summary>
		/// Results are yielded lazily, and a missing file yields nothing. Category files are read
		/// with allowCats false, so any "-&gt; " lines inside them are skipped and recursion stops
		/// after one level.
		/// </summary>
		public static IEnumerable<TextStyle> GetPicklist(string path, string cat = "", bool allowCats = true)
		{
			var dir = Path.GetDirectoryName(path);

			if (File.Exists(path))
			{
				var file = File.ReadAllLines(path);

				for (int i = 0; i < file.Length; i++)
				{
					var line = file[i];

					if (line.StartsWith("-> "))
					{
						if (!allowCats) continue;

						var catName =
							ParseLine(line.Substring(3))[0];

						foreach (var style in GetPicklist(Path.Combine(dir, catName + ".cat"), catName, false))
						{
							yield return style;
						}
					}
					else if (line.StartsWith("=> ") || line.ToUpper().Contains("[READ ONLY]")) { }
					else
					{
						// Only the text before the first "[$]" is used, with the default marker
						// removed.
						var val = ParseLine(line)[0].Replace(" [*DEFAULT*]", "");
						yield return new TextStyle(val, "", "Font (\"Arial\",10,8,16777136,5635)", true,
							(!string.IsNullOrEmpty(cat)
							? cat
							: string.Empty));
					}
				}
			}
		}

		/// <summary>
		/// A line without "[$]" comes back as one element, so index 0 always exists.
		/// </summary>
		internal static string[] ParseLine(string line)
		{
			return line.Split(new[] { "[$]" }, StringSplitOptions.None);
		}

	}
}
