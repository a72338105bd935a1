/*
 * Brings an exported drillhole project into the local project store. The support files in the
 * source folder are renamed from the export name to the new project name. The project is then
 * built from the setup XML and saved. Finally, any listed legends missing locally are copied into
 * the shared legend directory.
 */
using System;
using System.IO;
using System.Linq;
using Galrono.IO;
using Galrono.IO.Drillholes;
using Microsoft.Win32;
using Galrono.IO.MapInfoProvider;

namespace Galrono.Drillholes.Desurvey.Project
{
  public class MapInfoProjectImportEngine
  {
    string[] _legends = new string[0];
    MIConnection _mapInfo;
    string _lastError = string.Empty;

    #region Properties
    public string[] Legends
    {
      get { return _legends; }
      set { _legends = value; }
    }

    public string LastError
    {
      get { return _lastError; }
      set { _lastError = value; }
    }
    #endregion

    #region Constructors
    public MapInfoProjectImportEngine(MIConnection mapInfo)
    {
      _mapInfo = mapInfo;
    }
    #endregion

    #region Methods and Processes
    public MapInfoDrillholeProject Import(MapInfoDrillholeProjectManager projectManager, string sourceDirectory, string importFileName, string projectName, IProgressCallback progress)
    {
      MapInfoDrillholeProject project = null;
      // Two extensions are removed, so Site.setup.xml gives Site, the base name used for the XML
      // and the support files.
      string importName = Path.GetFileNameWithoutExtension(Path.GetFileNameWithoutExtension(importFileName));
      
      // save the project xml file
      string projectFilePath = Path.Combine(sourceDirectory, importName + ".setup.xml");
      if (File.Exists(projectFilePath))
      {
        RenameSupportFiles((MapInfoConnection)projectManager.DataStore.Connection, sourceDirectory, importName, projectName);
        project = new MapInfoDrillholeProject(projectManager.DataStore, projectName, projectFilePath);
        if (project != null)
          projectManager.SaveProject(project);
        // Legends are imported only after the project exists; if no setup XML is found, nothing is
        // renamed or copied and null is returned.
        ImportLegends(project, sourceDirectory);
      }
      return project;
    }

    private void RenameSupportFiles(MapInfoConnection miConnection, string directory, string oldBaseName, string newBaseName)
    {
      RenameTabFile(miConnection,
        Path.Combine(directory, "SectionLines_" + oldBaseName + ".tab"),
        Path.Combine(directory, "SectionLines_" + newBaseName + ".tab"));
      RenameFile(Path.Combine(directory, "" + oldBaseName + ".preview.png"),
        Path.Combine(directory, "" + newBaseName + ".preview.png"));
    }

    /// <summary>
    /// Renames every file part of a table to the destination base name while keeping each part's
    /// own extension, so SectionLines_A.tab and SectionLines_A.dat become SectionLines_B.tab and
    /// SectionLines_B.dat.
    /// </summary>
    internal static bool RenameTabFile(MapInfoConnection miConnection,
      string filenameSource, string filenameDestination)
    {
      bool success = true;
      foreach (string s in miConnection.GetTableFileParts(filenameSource))
      {
        try
        {
          RenameFile(s, Path.ChangeExtension(filenameDestination, Path.GetExtension(s)));
        }
        catch { success = false; }
      }
      return success;
    }

    /// <summary>
    /// Returns false, without throwing, when the source is missing or the move fails, for example
    /// because the destination already exists.
    /// </summary>
    internal static bool RenameFile(string filenameSource, string filenameDestination)
    {
      bool success = false;
      try
      {
        if (File.Exists(filenameSource))
        {
          File.Move(filenameSource, filenameDestination);
          success = true;
        }
      }
      catch { success = false; }
      return success;
    }

    /// <summary>
    /// Copys any legends listed in the project which are not already in the legends directory
    /// </summary>
    private int ImportLegends(MapInfoDrillholeProject project, string sourceDirectory)
    {
      int result = 0;
      if (_legends == null || _legends.Length == 0) return result;

      string legendDirectory = Path.Combine(sourceDirectory, "Legends");
      if (!Directory.Exists(legendDirectory)) return result;

      string[] localLegendFiles = MapInfoProjectImportEngine.GetLegendFiles();
      string legendSource, legendDest;
      
      // foreach legend in the project, copy it if it doesnt already exist
      foreach (string legend in _legends)
      {
        // Skips any legend already present locally, comparing names without extension and ignoring
        // case; the source must be a .leg file of that name in the Legends subfolder.
        if (!localLegendFiles.Select(f => Path.GetFileNameWithoutExtension(f)).Contains<string>(legend, StringComparer.OrdinalIgnoreCase))
        {
          try
          {
            legendSource = Path.Combine(legendDirectory, legend + ".leg");
            legendDest = Path.Combine(GetLegendDirectory(), legend + ".leg");
            File.Copy(legendSource, legendDest);
            if (result >= 0) result++;
          }
          catch
          {
            // Once a copy fails, the result stays -1 while the remaining legends are still tried.
            result = -1;
          }
        }
      }
      return result;
    }

    public static string GetLegendDirectory()
    {
      // Uses the registry value when present and a fixed install path otherwise; the ?? covers a
      // missing key, for which GetValue returns null rather than the default.
      return (string)Registry.GetValue("HKEY_CURRENT_USER\\SOFTWARE\\Galrono\\Common", "LUT_PATH",
        "C:\\Program Files\\Galrono\\Common\\LUT\\") ?? "C:\\Program Files\\Galrono\\Common\\LUT\\";
    }

    public static string[] GetLegendFiles()
    {
      return Directory.GetFiles(GetLegendDirectory(), "*.leg");
    }
    #endregion
  }
}
