/*
 * Joins a directory, file name and optional extension, adding a backslash and dot only when
 * missing; for example, C:\a, b and txt give C:\a\b.txt. A null directory or file yields null.
 */
using System;

namespace Galrono
{
  public class PathBuilder
  {
    public static string create(string sDirectory, string sFile, string sExt)
    {
      if (sDirectory == null || sFile == null)
        return null;

      string s = sDirectory;

      if (!s.EndsWith("\\"))
        s = s + "\\";

      s = s + sFile;

      if (sExt != null)
      {
        if (!sExt.StartsWith("."))
          s = s + ".";

        s = s + sExt;
      }

      return s;
    }
  }
}
