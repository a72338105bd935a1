/*
 * Packs a drillhole project into a folder, or a zip archive, in the layout the import engine reads
 * back: setup XML, preview image, section-line table, project tables, sections and a Legends
 * subfolder. Export runs these stages in order and keeps going after one fails. Copied files that
 * hold paths have the source project directory stripped, so the paths become relative. Errors
 * surface as a false result and LastError, not as exceptions.
 */
using System;
using System.IO;
using System.Text;
using System.Linq;
using Galrono.IO;
using Galrono.IO.Drillholes;
using Galrono.IO.Zip;
using Galrono.IO.MapInfoProvider;



namespace Galrono.Drillholes.Desurvey.Project
{
  public class MapInfoProjectExportEngine
  {
    #region Inner Classes and Enumerations
    enum PathProcessing
    {
      None,
      StripSource,
      ChangeToDestination
    }
    #endregion

    /// <summary>
    /// Legend names, without extension, to export; an empty array means none.
    /// </summary>
    string[] _legends = new string[0];
    MIConnection _mapInfo;
    string _lastError = string.Empty;
    /// <summary>
    /// When set, Export writes to a temporary folder and then packs it as exportName.zip in the
    /// destination.
    /// </summary>
    bool _zipProject;

    #region Properties
    public string[] Legends
    {
      get { return _legends; }
      set { _legends = value; }
    }
    
    public bool ZipProject
    {
      get { return _zipProject; }
      set { _zipProject = value; }
    }

    public string LastError
    {
      get { return _lastError; }
      set { _lastError = value; }
    }
    #endregion

    #region Constructors
    public MapInfoProjectExportEngine(MIConnection mapInfo)
    {
      _mapInfo = mapInfo;
    }
    #endregion

    #region Methods and Processes
    /// <summary>
    /// Returns false if the destination's parent folder is missing, if any stage reports failure,
    /// or if a stage throws, in which case the message goes to LastError.
    /// </summary>
    public bool Export(MapInfoDrillholeProject project, string destinationDirectory,
      string exportName, IProgressCallback progress)
    {
      bool result = true;

      string exportDirectory = destinationDirectory;

      try
      {
        if (!Directory.Exists(destinationDirectory))
        {
          if (Directory.Exists(Path.GetDirectoryName(destinationDirectory)))
          {
            Directory.CreateDirectory(destinationDirectory);
          }
          else
          {
            return false;
          }
        }

        if (_zipProject)
        {
          exportDirectory = Path.Combine(_mapInfo.GetTempDirectory(),
            String.Format ("_DrillProjectExport_{0}", DateTime.Now.Ticks));
          if (!Directory.Exists(exportDirectory)) Directory.CreateDirectory(exportDirectory);
        }

        // Five increments follow, one per stage, filling the 0 to 5 range when the zip stage ends.
        if (progress != null) progress.Begin(0, 5);
        // ExportProject starts at -999 if the XML cannot be saved and adds one per copied item, so
        // a result below 1 is a failure: a failed save with three tables copied gives -996.
        if (progress != null) progress.Increment(1);

        // save the project
        if (ExportProject(project, exportDirectory, exportName) < 1) result = false;
        // ExportSections and ExportLegends return -1 after any failed copy, so only negative
        // results fail; 0 means nothing was copied.
        if (progress != null) progress.Increment(1);

        // save the sections
        if (ExportSections(project, exportDirectory) < 0) result = false;
        if (progress != null) progress.Increment(1);

        // save the legends
        if (ExportLegends(project, exportDirectory) < 0) result = false;
        if (progress != null) progress.Increment(1);

        if (_zipProject)
        {
          CreateZip(exportDirectory, Path.Combine(destinationDirectory, exportName + ".zip"));
          Directory.Delete(exportDirectory, true);
        }
        if (progress != null) progress.Increment(1);
      }
      catch (Exception ex)
      {
        _lastError = ex.Message;
        result = false;
      }
      finally
      {
        if (progress != null) progress.End();
      }

      return result;
    }

    private void CreateZip(string directory, string zipFilePath)
    {
      if (File.Exists(zipFilePath)) File.Delete(zipFilePath);

      using (ZipFile zipFile = new ZipFile(zipFilePath))
      {
        zipFile.AddDirectory(directory, directory);
        zipFile.Save();
      }
    }

    /// <summary>
    /// Returns the count of copied items (preview image, section-line table, each project table),
    /// or a value below 1 when the XML cannot be saved. The image and section-line table are
    /// renamed from the project name to exportName, the names the import engine expects.
    /// </summary>
    private int ExportProject(MapInfoDrillholeProject project, string destinationDirectory, string exportName)
    {
      int result = 0;

      // save the file
      string xmlFilePath = Path.Combine(destinationDirectory, exportName + ".setup.xml");
      if (MapInfoDrillholeProject.SerialiseAs(project, xmlFilePath))
      {
        ProcessPathsWithinFile(project.ProjectPath, destinationDirectory, PathProcessing.StripSource, xmlFilePath);
      }
      else result = -999;

      // copy the preview image
      if (ExportFile(Path.Combine(project.ProjectPath, project.PreviewImageFile), destinationDirectory, PathProcessing.None))
      {
        MapInfoProjectImportEngine.RenameFile(
          Path.Combine(destinationDirectory, project.PreviewImageFile),
          Path.Combine(destinationDirectory, exportName + ".preview.png"));
        result++;
      }

      // copy the section line table
      if (ExportMapInfoTable(project, destinationDirectory, project.GetSectionLineTabFile()))
      {
        MapInfoProjectImportEngine.RenameTabFile((MapInfoConnection)(project.ProjectDatabase.Connection),
          Path.Combine(destinationDirectory, "SectionLines_" + project.Name + ".tab"),
          Path.Combine(destinationDirectory, "SectionLines_" + exportName + ".tab"));
        result++;
      }

      // save any additional tables associated with the project (i.e. states and shapes tables) 
      foreach (DrillholeTable table in project.Tables())
      {
        // A table with an empty path also counts, since ExportMapInfoTable reports it as success.
        if (ExportMapInfoTable(project, destinationDirectory, table.Path))
        {
          result++;
        }
      }
      return result;
    }
    private bool ExportMapInfoTable(MapInfoDrillholeProject project, string destinationDirectory, string tablePath)
    {
      bool result = true;

      if (String.IsNullOrEmpty(tablePath)) return result;
      // Each table is several files; only the .tab part has the source directory stripped, and the
      // others are copied unchanged.
      foreach (string tableFilePart in project.MapInfoConnection.GetTableFileParts(tablePath, true))
      {
        try
        {
          if (String.Compare(Path.GetExtension(tableFilePart), ".tab", ignoreCase: true) == 0)
            ExportFile(tableFilePart, destinationDirectory, PathProcessing.StripSource);
          else
            ExportFile(tableFilePart, destinationDirectory, PathProcessing.None);
        }
        catch { result = false; }
      }
      return result;
    }
    /// <summary>
    /// Returns false if the source is missing; File.Copy does not overwrite, so an existing target
    /// throws to the caller.
    /// </summary>
    private bool ExportFile(string sourcePath, string destinationDirectory, PathProcessing pathProcessing)
    {
      if (File.Exists (sourcePath))
      {
        string destPath = Path.Combine(destinationDirectory, Path.GetFileName(sourcePath));
        File.Copy(sourcePath, destPath);
        ProcessPathsWithinFile(Path.GetDirectoryName(sourcePath), destinationDirectory, pathProcessing, destPath);
        return true;
      }
      return false;
    }

    /// <summary>
    /// Rewrites destPath in place, replacing each occurrence of the source directory plus
    /// separator; with source D:\Proj and StripSource, the text D:\Proj\Holes.tab becomes
    /// Holes.tab.
    /// </summary>
    private static void ProcessPathsWithinFile(string sourceDirectory, string destinationDirectory, PathProcessing pathProcessing, string destPath)
    {
      // return if there is no path processing to do
      if (pathProcessing == PathProcessing.None) return;

      string[] contents = File.ReadAllLines(destPath);
      string replacement = string.Empty;

      // sourceDirectory must be non-empty; the trailing separator stops D:\Proj from matching
      // inside D:\Project2 and removes the separator along with the directory.
      if (sourceDirectory[sourceDirectory.Length - 1] != Path.DirectorySeparatorChar)
        sourceDirectory += Path.DirectorySeparatorChar;

      switch (pathProcessing)
      {
        case PathProcessing.ChangeToDestination:
          replacement = destinationDirectory;
          if (replacement[replacement.Length - 1] != Path.DirectorySeparatorChar)
            replacement += Path.DirectorySeparatorChar;
          break;
        case PathProcessing.StripSource:
          replacement = string.Empty;
          break;
      }

      // Replace is ordinal and case-sensitive, so differently cased paths are left as they are.
      for (int i = 0; i < contents.Length; i++)
      {
        contents[i] = contents[i].Replace(sourceDirectory, replacement);
      }
      File.WriteAllLines(destPath, contents);
    }

    /// <summary>
    /// Copies each local legend file whose name without extension exactly matches an entry in
    /// Legends; returns the count, or -1 once any copy fails, though later copies are still tried.
    /// </summary>
    private int ExportLegends(MapInfoDrillholeProject project, string destinationDirectory)
    {
      int result = 0;
      if (_legends.Length == 0) return result;

      string legendDirectory = Path.Combine(destinationDirectory, "Legends");
      if (!Directory.Exists(legendDirectory)) Directory.CreateDirectory(legendDirectory);

      string[] legendFiles = MapInfoProjectImportEngine.GetLegendFiles();
      string legendDest;
      foreach (string legendFile in legendFiles)
      {
        // are we exporting this?
        if (_legends.Contains<string>(Path.GetFileNameWithoutExtension(legendFile)))
        {
          try
          {
            legendDest = Path.Combine(legendDirectory, Path.GetFileName(legendFile));
            File.Copy(legendFile, legendDest);
            if (result >= 0) result++;
          }
          catch
          {
            result = -1;
          }
        }
      }
      return result;
    }
    /// <summary>
    /// Each section copies itself into a subfolder named after it; returns the count, or -1 if any
    /// section throws.
    /// </summary>
    private static int ExportSections(MapInfoDrillholeProject project, string destinationDirectory)
    {
      int result = 0;

      MapInfoDrillholeSectionManager sectionManager =
        (MapInfoDrillholeSectionManager)project.SectionManager;
      foreach (MapInfoDrillholeSection section in sectionManager)
      {
        try
        {
          string tmpPath = Path.Combine(destinationDirectory, section.Name);
          section.CopySection(tmpPath, section.Name);
          if (result >= 0) result++;
        }
        catch { result = -1; }
      }
      return result;
    }

    private bool WriteDXP(string filename, MapInfoDrillholeProject project)
    {
      bool result = false;

      using (StreamWriter sw =
        new StreamWriter(new FileStream(filename, FileMode.Create), Encoding.GetEncoding(28591)))
      {
        sw.WriteLine("VERSION = 1.0");
        sw.WriteLine("DRILLHOLE PROJECT EXPORT LOCATION FOR " + project.Name);

        result = true;
      }
      return result;
    }
    #endregion
  }
}
