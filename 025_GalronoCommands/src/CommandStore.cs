using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml;
using System.Xml.Linq;

namespace Galrono.Commands
{
    /// <summary>
    /// Global command store for all SearchableCommand instances
    /// </summary>
    public class CommandStore : ICommandStore
    {
        /// <summary>
        /// Called once, need to inject the ICommandFactory
        /// </summary>
        /// <param name="factory"></param>
        public static void RegisterCommandFactory(ICommandFactory factory)
        {
            _commandFactory = factory;
        }

        /// <summary>
        /// This value is configured with the RegisterCommandFactory method
        /// </summary>
        private static ICommandFactory _commandFactory;

        /// <summary>
        /// Load command library
        /// </summary>
        public static string LibraryDirectory = "Library";

        /// <summary>
        /// Most Recently Used Commands
        /// </summary>
        private string MOST_RECENTLY_USED = "Recently Used.xml";

        /// <summary>
        /// Categories Exclusion List
        /// </summary>
        private string EXCLUDED_CATEGORIES = "Excluded Categories.xml";

        /// <summary>
        /// Main Menu Directory
        /// </summary>
        private string _strMainMenuDirectory;

        /// <summary>
        /// User Menu Directory
        /// </summary>
        private string _strUserMenuDirectory;

        /// <summary>
        /// User Menu Directory
        /// </summary>
        public string UserMenuDirectory
        {
            get
            {
                return _strUserMenuDirectory;
            }
        }

        /// <summary>
        /// These stores are static and keyed by the command's hash code. Two commands with equal
        /// hashes count as the same command, even if they differ in other ways.
        /// </summary>
        private static Dictionary<int, ISearchableCommand> _commandStore = new Dictionary<int, ISearchableCommand>();
        private static List<ISearchableCommand> _commandMRUStore = new List<ISearchableCommand>();

        /// <summary>
        /// Singleton instance of the store
        /// </summary>
        private static CommandStore _instance = null;

        /// <summary>
        /// Get the global singleton instance of the command store
        /// </summary>
        public static CommandStore Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new CommandStore();
                }
                return _instance;
            }
        }

        private int _MRUSize = 10;
        public int MRUSize { get { return _MRUSize; } set { _MRUSize = value; } }

        /// <summary>
        /// Private contructor
        /// </summary>
        private CommandStore()
        {
            // RegisterCommandFactory must run before the first access to Instance. If it has not,
            // this throws, _instance stays null, and the next access tries again.
            if (_commandFactory == null)
            {
                throw new Exception("Please call RegisterCommandFactory first");
            }
            SetupLibrary();
        }

        /// <summary>
        /// Set up the directory locations of the menus,
        /// try and find a localized version for this user
        /// </summary>
        private void SetupLibrary()
        {
            string strIETF;
            string strTwoLetter;
            // Try and figure out the culture

            // Check for locale
            strIETF = CultureInfo.CurrentUICulture.IetfLanguageTag;
            strTwoLetter = CultureInfo.CurrentUICulture.TwoLetterISOLanguageName;

            // Generic stuff first
            string strAssemblyDirectory;
            strAssemblyDirectory = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
            _strMainMenuDirectory = Path.Combine(strAssemblyDirectory, "Menu");

            string strLibraryDirectory = Path.Combine(_strMainMenuDirectory, LibraryDirectory);

            // Check IETF dir first
            string strLanguageLibraryDirectory;
            // The culture tag is appended straight to the folder name with no separator. With
            // "Library" and en-GB, the lookup tries "Libraryen-GB", then "Libraryen", then falls
            // back to plain "Library".
            if (Directory.Exists(strLibraryDirectory + strIETF))
            {
                strLanguageLibraryDirectory = strLibraryDirectory + strIETF;
            }
            else if (Directory.Exists(strLibraryDirectory + strTwoLetter))
            {
                strLanguageLibraryDirectory = strLibraryDirectory + strTwoLetter;
            }
            else
            {
                strLanguageLibraryDirectory = strLibraryDirectory;
            }

            // The per-user folder is created up front so that the MRU file can later be written
            // into it.
            _strUserMenuDirectory = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), Path.Combine("Galrono", "CommandSearch"));


            if (!Directory.Exists(_strUserMenuDirectory))
            {
                Directory.CreateDirectory(_strUserMenuDirectory);
            }
            LoadCommandLibrary(strLanguageLibraryDirectory, Path.Combine(_strUserMenuDirectory, EXCLUDED_CATEGORIES));
        }

        /// <summary>
        /// Load an XML document without resolving external entities
        /// </summary>
        /// <param name="filename"></param>
        /// <returns></returns>
        private static XDocument LoadDocument(string filename)
        {
            XmlReaderSettings settings = new XmlReaderSettings();
            // DTDs are ignored and no resolver is set, so external entities and referenced
            // documents are never fetched while loading.
            settings.DtdProcessing = DtdProcessing.Ignore;
            settings.XmlResolver = null;
            settings.IgnoreWhitespace = true;
            using (XmlReader reader = XmlReader.Create(filename, settings))
            {
                return XDocument.Load(reader);
            }
        }

        /// <summary>
        /// Load a command library
        /// </summary>
        /// <param name="libraryDirectroy"></param>
        /// <returns></returns>
        private bool LoadCommandLibrary(string libraryDirectroy, string exclusionFilename)
        {
            bool bResult = true;

            // Load all the XML (generic)
            string strFile = String.Empty;
            try
            {
                string[] strFilenames = Directory.GetFiles(libraryDirectroy, "*.xml");
                string[] exclusions = LoadExclusions(exclusionFilename);

                foreach (string s in strFilenames.Where(f => !exclusions.Contains(Path.GetFileNameWithoutExtension(f))))
                {
                    strFile = s;
                    int iCount = AddCommands(strFile);
                    // A file that adds no new commands marks the whole load as failed, but loading
                    // still continues with the remaining files.
                    if (iCount == 0)
                    {
                        bResult = false;
                    }
                }
            }
            catch (Exception ex)
            {
                // An exception stops the remaining files from loading. strFile names the last file
                // attempted, and is empty if listing the directory itself failed.
                Util.AlertUser(string.Format(Properties.Resources.ErrorLoadingXML_0_1, strFile, ex.Message));
                bResult = false;
            }
            return bResult;
        }

        /// <summary>
        /// Parse the exlcusions xml and generate a list of stuff to not load
        /// </summary>
        /// <param name="excludedCategoryFilename"></param>
        /// <returns></returns>
        private static string[] LoadExclusions(string excludedCategoryFilename)
        {
            List<string> categories = new List<string>();
            if (File.Exists(excludedCategoryFilename))
            {
                // A missing file yields an empty array. An Item without an Exclude element throws
                // NullReferenceException.
                XDocument doc = LoadDocument(excludedCategoryFilename);
                var items = from cmd in doc.Descendants("Item")
                            select cmd.Element("Exclude").Value;

                foreach (string s in items)
                {
                    categories.Add(s);
                }

            }
            return categories.ToArray();
        }

        /// <summary>
        /// Add in a library of commands to the store
        /// </summary>
        /// <param name="commandDefinitionPath"></param>
        public int AddCommands(string commandDefinitionPath)
        {
            string path = Path.GetDirectoryName(commandDefinitionPath);
            XDocument xDoc = LoadDocument(commandDefinitionPath);
            int iCount = 0;

            var items = from cmd in xDoc.Descendants("Item")
                        select _commandFactory.CreateCommand(commandDefinitionPath, cmd);

            foreach (ISearchableCommand cmd in items)
            {
                // When a hash is already present, the later command is skipped and not counted.
                // Only an alert is raised, so the first file loaded wins.
                if (!_commandStore.ContainsKey(cmd.GetHashCode()))
                {
                    _commandStore.Add(cmd.GetHashCode(), cmd);
                    iCount++;
                }
                else
                {
                    // There have been instances where the command equality function has been changed, but not re-built and deployed
                    // in order to see this problem.
                    Util.AlertUser(string.Format(Properties.Resources.ErrorCommandExists_0_1, cmd.ToExtendedString(), _commandStore[cmd.GetHashCode()].ToExtendedString()));
                }
            }
            return iCount;
        }

        /// <summary>
        /// Add Commands to MRU store (HEADS UP: DONT ADD UNCLONED COMMANDS)
        /// </summary>
        /// <param name="command"></param>
        public bool AddMRUCommand(ISearchableCommand command, bool cloneIfAdding)
        {
            if (command == null)
            {
                return false;
            }

            // An existing entry is moved to the front and reports false. This check runs before
            // trimming, so reusing a command never evicts another one.
            for (int i = 0; i < _commandMRUStore.Count; i++)
            {
                if (_commandMRUStore[i].GetHashCode() == command.GetHashCode())
                {
                    // Move Item to top of list
                    ISearchableCommand cmd = _commandMRUStore[i];
                    _commandMRUStore.RemoveAt(i);
                    _commandMRUStore.Insert(0, cmd);
                    return false;
                }
            }

            // The list is trimmed to one below MRUSize before inserting. With size 10 and 10
            // entries, the last one is dropped and the count stays 10. If MRUSize is zero or
            // negative, everything is cleared and the list ends up with one entry.
            while (_commandMRUStore.Count > 0 && _commandMRUStore.Count >= _MRUSize)
            {
                _commandMRUStore.RemoveAt(_commandMRUStore.Count - 1);
            }
            if (cloneIfAdding)
            {
                ISearchableCommand clone = command.Clone() as ISearchableCommand;
                // Takes the file name up to the first dot, so the category becomes "Recently
                // Used".
                clone.Category = MOST_RECENTLY_USED.Split('.').First();
                _commandMRUStore.Insert(0, clone);
            }
            else
            {
                _commandMRUStore.Insert(0, command);
            }
            return true;
        }

        /// <summary>
        /// Add Commands to MRU store
        /// </summary>
        public bool AddMRUCommands()
        {
            string commandDefinitionPath = System.IO.Path.Combine(_strUserMenuDirectory, MOST_RECENTLY_USED);
            bool bSuccess = true;

            try
            {
                string path = Path.GetDirectoryName(commandDefinitionPath);
                XDocument xDoc = LoadDocument(commandDefinitionPath);
                var items = from cmd in xDoc.Descendants("Item")
                            select _commandFactory.CreateCommand(commandDefinitionPath, cmd);
                // Each add inserts at the front, so the file is walked backwards to keep its
                // order. A file holding A, B, C is inserted as C, B, A, which leaves the list as
                // A, B, C.
                foreach (var cmd in items.Reverse())
                {
                    // Commands are added without cloning, so they keep the category stored in the
                    // file.
                    AddMRUCommand(cmd, false);
                }
                bSuccess = true;
            }
            catch
            {
                // Base location, probably reinstall
                bSuccess = false;
            }
            return bSuccess;
        }

        /// <summary>
        /// Return the Most Recently Used commands
        /// </summary>
        /// <returns></returns>
        public IEnumerable<ISearchableCommand> MostRecentlyUsed()
        {
            // This is a view of the live list, so enumerating it while the MRU changes throws.
            return _commandMRUStore.AsEnumerable<ISearchableCommand>();
        }

        /// <summary>
        /// Return all the commands in the store
        /// </summary>
        /// <returns></returns>
        public IEnumerable<ISearchableCommand> AllCommands()
        {
            return _commandStore.Values.AsEnumerable<ISearchableCommand>();
        }

        /// <summary>
        /// Return a single command instance
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        public ISearchableCommand GetCommand(int key)
        {
            if (_commandStore.ContainsKey(key))
            {
                return _commandStore[key];
            }
            return null;
        }

        /// <summary>
        /// Return the parameter int of the command of given name
        /// plays nicely with ration of undo etc.
        /// </summary>
        /// <param name="commandName"></param>
        /// <returns>hash</returns>
        public int GetCommandParameterByName(string commandName)
        {
            var items = from cmd in _commandStore.Values
                        where cmd.Name == commandName
                        select cmd;
            if (items.Count() > 0)
            {
                // Returns the hash of the first command with that name. Dictionary order decides
                // which one when names repeat, and 0 means no command matched.
                return items.First().GetHashCode();
            }
            return 0;
        }

        /// <summary>
        /// Run a query on our commands
        /// </summary>
        /// <param name="queryWords">array of words</param>
        /// <param name="maxExtries"></param>
        /// <returns></returns>
        public IEnumerable<ISearchableCommand> Query(string[] queryWords, int maxExtries)
        {
            var items = from cmd in _commandStore.Values
                        where IsCommandQueryMatch(cmd, queryWords)
                        select cmd;

            // Take is deferred, so the filter runs against the store as it stands when the result
            // is enumerated. A maxExtries of zero or less yields nothing.
            items = items.AsEnumerable().Take(maxExtries);

            return items;


        }

        /// <summary>
        /// Test a Command for a query match, the commands metadata has to match all the
        /// words in the query
        /// </summary>
        /// <param name="command">The Seachable Command</param>
        /// <param name="queryWords">words to test</param>
        /// <returns></returns>
        private bool IsCommandQueryMatch(ISearchableCommand command, string[] queryWords)
        {
            // Every word must be found, case-insensitively, as a substring of the text or of any
            // keyword. "grid exp" matches "Export Grid". An empty word array matches every
            // command.
            for (int i = 0; i < queryWords.Length; i++)
            {
                string strReference = queryWords[i].ToLower();
                bool bFound = false;

                if (command.Text.ToLower().Contains(strReference))
                {
                    bFound = true;
                }

                if (!bFound)
                {
                    for (int j = 0; j < command.KeyWords.Length; j++)
                    {
                        if (command.KeyWords[j].ToLower().Contains(strReference))
                        {
                            bFound = true;
                            break;
                        }
                    }
                }

                if (!bFound)
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Write out the state of the MRU
        /// </summary>
        public void SaveMRU()
        {
            string commandDefinitionPath = Path.Combine(_strUserMenuDirectory, MOST_RECENTLY_USED);

            DataTable dt = ProxyCommand.CreateTable("Item");
            // Every MRU entry must be a ProxyCommand. Any other type throws InvalidCastException
            // here.
            foreach (ProxyCommand pc in _commandMRUStore)
            {
                pc.SaveTo(dt);
            }

            // Replaces the whole file with the current list.
            dt.WriteXml(commandDefinitionPath);

        }

        /// <summary>
        /// Wipe recently used
        /// </summary>
        public void ClearMRU()
        {
            // Only the in-memory list is cleared; the file stays as it is until SaveMRU runs.
            _commandMRUStore.Clear();
        }
    }
}
