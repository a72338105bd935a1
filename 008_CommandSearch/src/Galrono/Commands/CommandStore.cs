using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.IO;
using System.Xml.Linq;


namespace Galrono.Commands
{
    //*************************************************************************
    /// <summary>
    /// Stores all commands currently known to the system. Commands are organized 
    /// in two types of lists: Search commands and Most Recently Used commands
    /// (MRU).
    /// </summary>
    //*************************************************************************
    internal class CommandStore : ICommandStore
    {
        /// <summary>
        /// We use dictionary to access search commands since search commands
        /// can range into hundreds (or thousands) commands.
        /// The key is the command's own hash code.
        /// Note that we prevent duplicate commands by preventing adding a
        /// command if there is a matching key in the dictionary.
        /// </summary>
        static Dictionary<int, ProxyCommand> _commandStore = new Dictionary<int, ProxyCommand>();

        /// <summary>
        /// List of MRU commands.
        /// MRU store is used in a simple array-like fashion, since
        /// the list is short ~10 commands.
        /// </summary>
        static List<ProxyCommand> _commandMRUStore = new List<ProxyCommand>();
        private static CommandStore _instance = null;

        private CommandStore()
        {
        }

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

        /// <summary>
        /// Gets or sets the size of MRU Store.
        /// Default size is 10 commands.
        /// </summary>
        /// <value>The size of the MRU.</value>
        public int MRUSize 
        { 
            get 
            { 
                return _MRUSize; 
            } 
            set 
            { 
                _MRUSize = value; 
            } 
        }
        private int _MRUSize = 10;


        /// <summary>
        /// Loads the commands from the given command definition file and adds
        /// them to the search commands.
        /// </summary>
        /// <param name="commandDefinitionPath">The command definition path.</param>
        /// <returns>The count of commands added from the file.</returns>
        public int AddCommands(string commandDefinitionPath)
        {
            string cwd = Path.GetDirectoryName(commandDefinitionPath);
            // A missing or malformed file throws out of this method; only AddMRUCommands catches
            // load failures.
            XDocument doc = XDocument.Load(commandDefinitionPath);
            IEnumerable<ProxyCommand> commands =
            from cmd in doc.Descendants("Item")
            select new ProxyCommand(commandDefinitionPath, cmd);

            int count = 0;
            foreach (var c in commands)
            {
                // Duplicates are detected only by ProxyCommand's hash code, so any two commands
                // with equal hashes count as the same command. The first one loaded stays, and
                // later ones are reported and skipped.
                if (!_commandStore.ContainsKey(c.GetHashCode()))
                {
                    _commandStore.Add(c.GetHashCode(), c);
                    count++;
                }
                else
                {
                    // Loading continues after the alert, and the skipped command is not included
                    // in the returned count.
                    CommandSearch.Util.AlertUser(string.Format(CommandSearch.Properties.Resources.ErrorCommandExists_0_1, c.ToExtendedString(), _commandStore[c.GetHashCode()].ToExtendedString()));
                }
            }
            return count;
        }


        /// <summary>
        /// Adds the given command to the front of MRU list.
        /// Returns true if it adds the command to the list. It also
        /// trims the size of the list to specified size.
        /// </summary>
        /// <param name="command">The command to add.</param>
        /// <param name="cloneIfAdding">If set to <c>true</c> MRU store makes a clone of the command, otherwise it uses given (external) command.</param>
        public bool AddMRUCommand(ProxyCommand command, bool cloneIfAdding)
        {
            if (command == null)
            {
                return false;
            }

            // Iterate MRU store and find if the command is already in store. If it is
            // then swap it with the top, and return false since no new command was added.
            for (int index = 0; index < _commandMRUStore.Count; index++)
            {
                if (_commandMRUStore[index].GetHashCode() == command.GetHashCode())
                {
                    ProxyCommand temp = _commandMRUStore[index];
                    // The existing entry moves to the front, so cloneIfAdding has no effect here
                    // and the command passed in is not stored.
                    _commandMRUStore.RemoveAt(index);
                    _commandMRUStore.Insert(0, temp);
                    return false;
                }
            }
            // If we have not found the command in store which caused early return
            // then the new command needs to be added in the front of the MRU store.
            while (_commandMRUStore.Count >= _MRUSize)
            {
                _commandMRUStore.RemoveAt(_commandMRUStore.Count-1);
            }
            if (cloneIfAdding)
            {
                ProxyCommand cmd = command.Clone();
                // The category is changed on the clone, not on the command passed in.
                cmd.Category = CommandSearch.WindowSearch.MOST_RECENTLY_USED.Split('.')[0];
                _commandMRUStore.Insert(0, cmd);
            }
            else
            {
                _commandMRUStore.Insert(0, command);
            }
            return true;
        }

        /// <summary>
        /// Loads the most recently used commands from the given command definition
        /// file and adds them to the MRU store. Returns false if the file could not
        /// be loaded.
        /// </summary>
        public bool AddMRUCommands(string commandDefinitionPath)
        {
            bool result = true;

            try
            {
                string cwd = Path.GetDirectoryName(commandDefinitionPath);
                XDocument doc = XDocument.Load(commandDefinitionPath);
                IEnumerable<ProxyCommand> commands =
                from cmd in doc.Descendants("Item")
                select new ProxyCommand(commandDefinitionPath, cmd);

                // Reverse reads the whole file before anything is added, so an item that fails to
                // build adds nothing. Inserting each item at the front keeps file order: A,B,C are
                // inserted as C,B,A, giving A,B,C. With 12 items and MRUSize 10, only the first 10
                // survive.
                foreach (var c in commands.Reverse())
                {
                    // Loaded commands are stored as they are and keep their own category.
                    AddMRUCommand(c, false);
                }

                result = true;
            }
            catch
            {
                result = false;
            }
            return result;
        }

        /// <summary>
        /// Provides a collection of commands in most recently used collection.
        /// Returned count is always less than or equal to MRU Store size as defined 
        /// by MRUSize.
        /// </summary>
        public IEnumerable<ProxyCommand> MostRecentlyUsed()
        {
            // The live list is returned, not a copy. Adding an MRU command while a caller is
            // enumerating makes that enumeration throw.
            return _commandMRUStore.AsEnumerable<ProxyCommand>();
        }

        /// <summary>
        /// Queries for search commands. The most recently used store is queried
        /// separately.
        /// </summary>
        /// <param name="queryWords">The query words, as typed and split into words.</param>
        /// <param name="maxExtries">Maximum number of commands returned by query.</param>
        /// <returns></returns>
        public IEnumerable<ProxyCommand> Query(string[] queryWords, int maxExtries)
        {
            var matchingCmds = from cmd in _commandStore.Values
                               where IsCommandQueryMatch(cmd, queryWords)
                               select cmd;


            // The query runs only when the caller enumerates it, and it stops once maxExtries
            // matches are found. Order follows dictionary enumeration, so which commands fill the
            // limit is not defined. Zero or a negative limit returns nothing.
            return matchingCmds.AsEnumerable<ProxyCommand>().Take(maxExtries);
        }

        /// <summary>
        /// Matching is by substring, so "no" matches "notepad". An empty word array matches every
        /// command.
        /// </summary>
        private bool IsCommandQueryMatch(ProxyCommand command, string[] queryWords)
        {
            //
            // All words in query must match either text of the command
            // or it's keywords. Any exclusions of a word cause the query to 
            // fail this command.
            //
            for (int index = 0; index < queryWords.Length; index++)
            {
                //
                // Compare by one case. So we always upper or lower case both key 
                // words and query words to do case insensitive search.
                //
                string queryWord = queryWords[index].ToLower();

                bool matched = false;
                if (command.Text.ToLower().Contains(queryWord))
                {
                    matched = true;
                }
                if (!matched)
                {
                    for (int qc = 0; qc < command.KeyWords.Length; qc++)
                    {
                        if (command.KeyWords[qc].ToLower().Contains(queryWord))
                        {
                            matched = true;
                            break;
                        }
                    }
                }
                if (!matched)
                {
                    return false;
                }
            }
            return true;
        }

        public void SaveMRU(string filename)
        {
            DataTable table = ProxyCommand.CreateTable("Item");
            foreach (ProxyCommand c in _commandMRUStore)
            {
                c.SaveTo(table);
            }
            // Rows are written as "Item" elements, which is the element AddMRUCommands reads back.
            // Top-first order is preserved across a save and reload.
            table.WriteXml(filename);
        }
    }
}
