/*
 * Lets the user choose which command library categories stay included or excluded and edit text
 * size, transparency and recent-list size, then restarts the CommandSearch process with the new
 * settings. On load, SetupLibrary resolves the directories and file names, fills the included list
 * from the library's XML file names and moves saved exclusions out of it; LoadGeneralOptions then
 * fills the numeric controls. SetupLibrary must run first, because the file name fields stay null
 * until it sets them. On OK the lists are rebuilt from the selector, written out with the general
 * options, and the process is relaunched.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Linq;

using Galrono;
using Galrono.Windows.Forms;

namespace CommandSearchOptions
{  
  public partial class FormCommandSearchOptions : UtilityForm {

    /// <summary>
    /// Bare file names, combined with the per-user directory in SetupLibrary and the Load handler.
    /// </summary>
    public static string MOST_RECENTLY_USED = "Recently Used.xml";
    public static string EXCLUDED_CATEGORIES = "Excluded Categories.xml";
    public static string GENERAL_OPTIONS = "GeneralOptions.xml";

    private string _strMainMenuDirectory;
    private string _strUserMenuDirectory;

    private string _mruFilename;
    public string  MenuDirectory       {get {return _strMainMenuDirectory;}}
    public string  UserMenuDirectory   {get {return _strUserMenuDirectory;}}
    public string  MRUFilename         {get {return _mruFilename;}}
    public string  ExclusionCategoriesFilename { get { return _exclusionCategoriesFilename; } }
    public string  GeneralOptionsFilename { get { return _generalOptionsFilename; } }
    public string LibraryDirectory { get {return _libraryDirectory;}}

    private string  _exclusionCategoriesFilename;
    private string  _generalOptionsFilename;

    /// <summary>
    /// A category sits in only one list: LoadExclusions removes each saved exclusion from the
    /// included list.
    /// </summary>
    private List<string> _includedCategories = new List<string>();
    private List<string> _excludedCategories = new List<string>();

    private string _libraryDirectory; // location of library

    /// <summary>
    /// Library folder name, replaced in the constructor and passed back as the LibraryDir argument
    /// when CommandSearch is relaunched.
    /// </summary>
    private string _libraryDir = "Library";

    public FormCommandSearchOptions() {
      InitializeComponent();
      // The connection must exist before GetLibraryDirectory runs, since that method calls
      // _mapInfo.IsEngage3DProRunning.
      _mapInfo = new MIConnection();
      base.ConnectMapInfo(true);
      _libraryDir = GetLibraryDirectory();
    }

    /// <summary>
    /// Picks the folder from whichever host check succeeds first; a "LibraryDir=" on the command
    /// line overrides it with everything after the "=" up to the end of the line, so "app.exe
    /// LibraryDir=Engage" gives "Engage". A match at index 0 is ignored, and any exception falls
    /// back to "Library".
    /// </summary>
    private string GetLibraryDirectory() {
      string dir = "Library";

      if (MIConnection.IsCrimeProfilerRunning()) {
        dir = "CrimeProfiler";
      } else if (MIConnection.IsEngageRunning()) {
        dir = "Engage";
      } else if (MIConnection.IsEngage3DRunning()) {
        if (_mapInfo.IsEngage3DProRunning()) {
          dir = "Engage3DPRO";
        } else {
          dir = "Engage3D";
        }
      }

      if (System.Environment.CommandLine != null) {
        try {
          const string ldir = "LibraryDir=";
          int i = System.Environment.CommandLine.IndexOf(ldir);
          if (i > 0) {
            dir = System.Environment.CommandLine.Substring(i+ldir.Length, System.Environment.CommandLine.Length - (i+ldir.Length));
          }
        } catch {
          dir = "Library";
        }
      }
      return dir;
    }

    private void FormCommandSearchOptions_Load(System.Object sender, System.EventArgs e) {
      SetupLibrary();
      // Needs _strUserMenuDirectory, which SetupLibrary has just set.
      _generalOptionsFilename = Path.Combine(_strUserMenuDirectory, GENERAL_OPTIONS);
      this.LoadGeneralOptions( _generalOptionsFilename);
      groupSelect.SelectedItems   = _includedCategories.ToArray();
      groupSelect.UnSelectedItems = _excludedCategories.ToArray();
    }

    /// <summary>
    /// The string casts assume the selector only holds the category names loaded here.
    /// </summary>
    private void okBtn_Click(object sender, EventArgs e) {
      _includedCategories.Clear();
      foreach (var item in groupSelect.SelectedItems) {
        _includedCategories.Add((string) item);
      }
      _excludedCategories.Clear();
      foreach (var item in groupSelect.UnSelectedItems) {
        _excludedCategories.Add((string) item);
      }
      // The && chain stops at the first failure, so a failed exclusion save leaves the recent list
      // untouched and skips the restart.
      if (SaveExclusions() && this.ClearMRU(checkBoxClearMRU.Checked) && SaveGeneralOptions(_generalOptionsFilename) && RestartCommandSearch()) {
        this.Close();
      } else {
        AlertUser(Properties.Resources.ErrorApplyingOptions);
      }
    }

    /// <summary>
    /// Returns true when deletion is not requested or the file is absent; false only if the delete
    /// throws.
    /// </summary>
    private bool ClearMRU(bool delete) {
      try {
        if (delete && File.Exists(_mruFilename)) {
          File.Delete(_mruFilename);
        }
        return true;
      } catch {
        return false;
      }
    }

    /// <summary>
    /// Writes a one-row table tagged version 1.2, so LoadGeneralOptions reads all three values
    /// back.
    /// </summary>
    private bool SaveGeneralOptions(string optionsFile) {
      bool ret = false;
      try {
        var dt = new DataTable("CommandSearchGeneralOptions");
        dt.Columns.Add("Version",       typeof (double));
        dt.Columns.Add("TextSize",      typeof (int));
        dt.Columns.Add("Transparency",  typeof (int));
        dt.Columns.Add("MRUSize",       typeof(int));
        DataRow row = dt.NewRow();
        row["Version"]      = 1.2;
        row["TextSize"]     = (int)numericTextSize.Value;
        row["Transparency"] = (int)numericUpDownTransparency.Value;
        row["MRUSize"]      = (int)numericUpDownMRUSize.Value;
        dt.Rows.Add(row);
        dt.WriteXml(optionsFile);
        ret = true;
      } catch {
        ret = false;
      }
      return ret;
    }

    /// <summary>
    /// The version gates older files: 1.0 supplies only text size, 1.1 adds transparency, 1.2 adds
    /// recent-list size. Stored values must lie within the designer ranges (text size 5 to 20,
    /// transparency up to 99) for the Value setters to accept them.
    /// </summary>
    private void LoadGeneralOptions(string optionsFile) {
      if (File.Exists(optionsFile)) {
        var loadCommandSearchItems = XDocument.Load(optionsFile);
        IEnumerable<XElement> mapBasicFunctions =
          from cmd in loadCommandSearchItems.Descendants("CommandSearchGeneralOptions")
          select cmd;
        foreach (XElement mapBasicFunction in mapBasicFunctions) {
          double version = Galrono.Statistics.ToDouble(mapBasicFunction.Element("Version").Value);
          this.numericTextSize.Value = (decimal) Galrono.Statistics.ToDouble(mapBasicFunction.Element("TextSize").Value);
          if (version > 1.0) {
            this.numericUpDownTransparency.Value = (decimal)Galrono.Statistics.ToDouble(mapBasicFunction.Element("Transparency").Value);
          }
          if (version > 1.1) {
            this.numericUpDownMRUSize.Value = (decimal)Galrono.Statistics.ToDouble(mapBasicFunction.Element("MRUSize").Value);
          }
        }
      }
    }

    /// <summary>
    /// Table name "Item" and column "Exclude" are the names LoadExclusions searches for. An empty
    /// list still writes the file, which clears earlier exclusions.
    /// </summary>
    private bool SaveExclusions() {
      bool ret = false;
      try {
        var dt = new DataTable("Item");
        dt.Columns.Add("Exclude", typeof (string));
        foreach (var item in _excludedCategories) {
          DataRow row = dt.NewRow();
          row["Exclude"] = item;
          dt.Rows.Add(row);
        }
        dt.WriteXml(_exclusionCategoriesFilename);
        ret = true;
      } catch {
        ret = false;
      }
      return ret;
    }

    /// <summary>
    /// Must run after LoadCommandLibrary; otherwise the included list is still empty and nothing is
    /// removed from it.
    /// </summary>
    private void LoadExclusions(string excludedCategoryFilename) {
      if (File.Exists(excludedCategoryFilename)) {
        var loadCommandSearchItems = XDocument.Load(excludedCategoryFilename);
        IEnumerable<string> mapBasicFunctions =
          from cmd in loadCommandSearchItems.Descendants("Item")
          select cmd.Element("Exclude").Value; 
        foreach (var exclusion in mapBasicFunctions) {
          _excludedCategories.Add(exclusion);
          if (_includedCategories.Contains(exclusion)) {
            _includedCategories.Remove(exclusion);
          }
        }        
      }
    }

    /// <summary>
    /// With a known PID only that process is killed; otherwise each process named CommandSearch is
    /// asked to close its main window and killed if it declines. GetProcessById throws when the PID
    /// has exited; that exception is caught below, shown to the user, and returns false.
    /// </summary>
    private  bool RestartCommandSearch() {
      bool ret = false;
      try {
        Cursor.Current = Cursors.WaitCursor;
        Process proc = null;
        labelRestarting.Visible = true;
        // Lets the "restarting" label paint before the blocking work begins.
        Application.DoEvents();
        if (CommandSearchPID != 0) {
          proc = Process.GetProcessById(CommandSearchPID);
        }
        if (proc != null) {
          proc.Kill();
        } else {
          Process[] candidates = Process.GetProcessesByName("CommandSearch");
          foreach (var candidate in candidates) {
            if (!candidate.CloseMainWindow()) {
              candidate.Kill();
            }
          }
        }

        // Re-run command search
        const string LIBRARY_DIR = "LibraryDir";
        string argument = string.Format(" " + LIBRARY_DIR + "={0}", _libraryDir);
        // Double quotes inside the argument are doubled so the quoted program string passed to
        // DoRaw stays intact.
        string runPgmDef     = string.Format(@"Run Program ""{0}{1}""", Path.Combine(MIConnection.Instance.GetDiscoverProgramDirectory(), @"CommandSearch.exe"), argument.Replace("\"", "\"\""));
        ret = _mapInfo.DoRaw(runPgmDef);
      } catch (Exception e) {
        AlertUser(e.Message);
        ret = false;
      }
      return ret;
    }

    private void cancelBtn_Click(object sender, EventArgs e) {
      this.Close();
    }

    /// <summary>
    /// Culture folders are tried by appending the tag directly, e.g. "Menu\Library" plus "fr-FR"
    /// gives "Menu\Libraryfr-FR", then "Menu\Libraryfr", then plain "Menu\Library".
    /// </summary>
    private void SetupLibrary() {
      string programDir = _mapInfo.GetDiscoverProgramDirectory();
      _strMainMenuDirectory = Path.Combine(programDir, @"Menu");
      string tmp = Path.Combine(_strMainMenuDirectory, _libraryDir);
      _libraryDirectory = Directory.Exists(tmp + CultureInfo.CurrentUICulture.IetfLanguageTag) ? tmp + CultureInfo.CurrentUICulture.IetfLanguageTag : 
                          Directory.Exists(tmp + CultureInfo.CurrentUICulture.TwoLetterISOLanguageName) ? tmp + CultureInfo.CurrentUICulture.TwoLetterISOLanguageName : tmp;
      LoadCommandLibrary(_libraryDirectory);
      _strUserMenuDirectory = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), @"Galrono\CommandSearch");
      if (!Directory.Exists(_strUserMenuDirectory)) {
        Directory.CreateDirectory(_strUserMenuDirectory);
      }
      _mruFilename = Path.Combine(_strUserMenuDirectory, MOST_RECENTLY_USED);
      _exclusionCategoriesFilename = Path.Combine(_strUserMenuDirectory, EXCLUDED_CATEGORIES);
      LoadExclusions(_exclusionCategoriesFilename);
    }

    /// <summary>
    /// Each XML file name without extension becomes a category. A missing directory returns false
    /// and adds nothing; SetupLibrary ignores the result.
    /// </summary>
    private  bool LoadCommandLibrary(string libraryDirectory) {
      bool ret = true;
      try {
        string[] xmlFiles = Directory.GetFiles(libraryDirectory, "*.xml");
        for (int i = 0; i < xmlFiles.Length; i++) {
          _includedCategories.Add(Path.GetFileNameWithoutExtension(xmlFiles[i]));
        }
      } catch {
        ret = false;
      }
      return ret;
    }

    /// <summary>
    /// A double-click in either list moves the item to the other list.
    /// </summary>
    private void groupSelect_ItemSelected_DoubleClick(object sender, AddingNewEventArgs e) {
      groupSelect.TriggerUnSelect();
    }

    private void groupSelect_ItemUnSelected_DoubleClick(object sender, AddingNewEventArgs e) {
      groupSelect.TriggerSelect();
    }

    private void brandedTitleBar_HelpClick(object sender, EventArgs e) {
      Help.ShowHelp(this, _mapInfo.HelpPath(), HelpNavigator.TopicId, "601001");
    }
  }
}
