using System;
using System.Collections.Generic;
using System.IO;

namespace Galrono
{
    /// <summary>
    /// Reads and writes one INI file ("[Section]" lines and "Key=Value" lines), the way the
    /// Windows private-profile calls do: a missing file, section or key reads as an empty string;
    /// writing creates the section or key, and a null value removes the key. Keys and sections
    /// match without regard to case.
    /// </summary>
    public class IniFile
    {
        public string path;

        public IniFile(string INIPath)
        {
            path = INIPath;
        }

        public string ReadValue(string Section, string Key)
        {
            if (!File.Exists(path))
                return "";
            // Stays null until the first header, and SameName never matches null, so keys above
            // any header are never found.
            string section = null;
            foreach (string raw in File.ReadAllLines(path))
            {
                string line = raw.Trim();
                if (line.StartsWith("[") && line.EndsWith("]"))
                    section = line.Substring(1, line.Length - 2).Trim();
                else if (SameName(section, Section) && IsKey(line, Key))
                    return line.Substring(line.IndexOf('=') + 1).Trim();
            }
            return "";
        }

        public void WriteValue(string Section, string Key, string Value)
        {
            List<string> lines = File.Exists(path) ? new List<string>(File.ReadAllLines(path)) : new List<string>();
            string section = null;
            int insertAt = -1;
            for (int i = 0; i < lines.Count; i++)
            {
                string line = lines[i].Trim();
                if (line.StartsWith("[") && line.EndsWith("]"))
                {
                    section = line.Substring(1, line.Length - 2).Trim();
                    // The insert point starts after the header and moves past each non-blank line,
                    // so a new key goes after the section's last entry.
                    if (SameName(section, Section)) insertAt = i + 1;
                }
                else if (SameName(section, Section))
                {
                    if (IsKey(line, Key))
                    {
                        if (Value == null) lines.RemoveAt(i);
                        else lines[i] = Key + "=" + Value;
                        File.WriteAllLines(path, lines.ToArray());
                        return;
                    }
                    // Blank lines do not move the insert point, so a key is never added after the
                    // blank lines that end a section.
                    if (line.Length > 0) insertAt = i + 1;
                }
            }
            // Removing a key that is absent writes nothing and never creates the file.
            if (Value == null)
                return;
            if (insertAt < 0)
            {
                // A missing section is appended at the end of the file.
                lines.Add("[" + Section + "]");
                insertAt = lines.Count;
            }
            lines.Insert(insertAt, Key + "=" + Value);
            File.WriteAllLines(path, lines.ToArray());
        }

        static bool SameName(string a, string b)
        {
            return a != null && string.Equals(a, b, StringComparison.OrdinalIgnoreCase);
        }

        static bool IsKey(string line, string key)
        {
            int eq = line.IndexOf('=');
            // eq > 0 means a line starting with '=' never names a key.
            return eq > 0 && string.Equals(line.Substring(0, eq).Trim(), key, StringComparison.OrdinalIgnoreCase);
        }
    }
}
