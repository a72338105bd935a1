using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Linq;

namespace Galrono.Commands.View
{
    /// <summary>
    /// The search box's view model: the query, the commands of the CommandStore it matches (or the
    /// recently used ones), the selected command and running it.
    /// </summary>
    public class CommandSearchView : INotifyPropertyChanged
    {
        private const int MAX_RESULTS = 50;

        public event PropertyChangedEventHandler PropertyChanged;
        public event EventHandler SearchQueryDefined;
        public event EventHandler SearchQueryCleared;
        public event EventHandler CommandExecuted;

        private string _searchQuery = string.Empty;
        private List<ISearchableCommand> _searchResults = new List<ISearchableCommand>();
        private ISearchableCommand _selectedCommand;
        private bool _hasResults;
        private string _commandError;
        private double _opacity = 1.0;

        public CommandSearchView()
        {
            CommandStore.RegisterCommandFactory(new ProxyCommandFactory());
            HeadingSize = 12;
            DescriptionSize = 10;
            GroupSize = 14;
        }

        public bool Active { get; set; }
        public int HeadingSize { get; set; }
        public int DescriptionSize { get; set; }
        public int GroupSize { get; set; }
        public string UserMenuDirectory { get; set; }

        public double Opacity
        {
            get { return _opacity; }
            set { _opacity = value; Notify("Opacity"); }
        }

        public string CommandError
        {
            get { return _commandError; }
            set { _commandError = value; Notify("CommandError"); }
        }

        public bool HasResults
        {
            get { return _hasResults; }
            set { _hasResults = value; Notify("HasResults"); }
        }

        public List<ISearchableCommand> SearchResults
        {
            get { return _searchResults; }
            // HasResults follows the count of each new list, so it never needs setting on its own.
            private set { _searchResults = value; Notify("SearchResults"); HasResults = value.Count > 0; }
        }

        public ISearchableCommand SelectedCommand
        {
            get { return _selectedCommand; }
            set { _selectedCommand = value; Notify("SelectedCommand"); }
        }

        /// <summary>Every word of the query must be in a command's text or keywords.</summary>
        public string SearchQuery
        {
            get { return _searchQuery; }
            set
            {
                _searchQuery = value ?? string.Empty;
                Notify("SearchQuery");
                // Splits on spaces only, and runs of spaces give no empty words. A query of only
                // spaces counts as cleared.
                string[] words = _searchQuery.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                // Any new query drops the selection, because the selected command may not be among
                // the new results.
                SelectedCommand = null;
                if (words.Length == 0)
                {
                    SearchResults = new List<ISearchableCommand>();
                    Raise(SearchQueryCleared);
                }
                else
                {
                    // At most MAX_RESULTS (50) matching commands are listed.
                    SearchResults = CommandStore.Instance.Query(words, MAX_RESULTS).ToList();
                    Raise(SearchQueryDefined);
                }
            }
        }

        public void ShowMRU()
        {
            SelectedCommand = null;
            // Raises neither SearchQueryDefined nor SearchQueryCleared and leaves the query text
            // unchanged.
            SearchResults = CommandStore.Instance.MostRecentlyUsed().ToList();
        }

        public void SelectNextCommand()
        {
            // With nothing selected, IndexOf gives -1, so this selects the first result. At the
            // last result the selection stays.
            int index = _searchResults.IndexOf(_selectedCommand);
            if (index < _searchResults.Count - 1)
                SelectedCommand = _searchResults[index + 1];
        }

        public void SelectPreviousCommand()
        {
            int index = _searchResults.IndexOf(_selectedCommand);
            // With nothing selected or the first result selected, the selection does not change.
            if (index > 0)
                SelectedCommand = _searchResults[index - 1];
        }

        /// <summary>
        /// Runs the selected command; on success it goes to the top of the recently used list and
        /// the query is cleared, else CommandError tells why it did not run.
        /// </summary>
        public void ExecuteSelectedCommand()
        {
            ISearchableCommand command = _selectedCommand;
            if (command == null)
                return;
            // A command fails either by returning false with an error or by throwing. Both end in
            // CommandError, which is null if a failing command gives no error.
            string error = null;
            bool executed;
            try
            {
                executed = command.Execute(ref error);
            }
            catch (Exception ex)
            {
                executed = false;
                error = ex.Message;
            }
            if (executed)
            {
                CommandStore.Instance.AddMRUCommand(command, true);
                // Clearing the query also nulls the selection and empties the results. It raises
                // SearchQueryCleared before CommandExecuted.
                SearchQuery = string.Empty;
                Raise(CommandExecuted);
            }
            else
            {
                CommandError = error;
            }
        }

        /// <summary>Opens the options program (CommandSearchOptions.exe beside this one).</summary>
        public void ShowOptions()
        {
            string directory = Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location);
            // The options program is told this process's id after -pid.
            Process.Start(Path.Combine(directory, "CommandSearchOptions.exe"), "-pid " + Process.GetCurrentProcess().Id);
        }

        private void Raise(EventHandler handler)
        {
            if (handler != null)
                handler(this, EventArgs.Empty);
        }

        private void Notify(string propertyName)
        {
            // The handler is read once, so it cannot change between the null check and the call.
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
                handler(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
