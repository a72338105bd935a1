using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.ComponentModel;
using System.Windows;
using System.Windows.Media;
using System.Windows.Threading;
using System.Xml;
using System.Xml.Linq;
using System.Windows.Input;
using System.Globalization;
using System.Reflection;
using System.Threading;
using System.Windows.Controls;
using System.Windows.Interop;
using System.Windows.Media.Animation;
using Galrono;
using Galrono.Commands;
using Galrono.Commands.View;

namespace CommandSearch
{
    /// <summary>
    /// Interaction logic for WindowSearch.xaml
    /// </summary>
    public partial class WindowSearch : Window
    {
        public static string MOST_RECENTLY_USED = "Recently Used.xml";
        public static string EXCLUDED_CATEGORIES = "Excluded Categories.xml";
        public static string GENERAL_OPTIONS = "GeneralOptions.xml";

        private const uint SWP_NOSIZE = 0x0001;
        private const uint SWP_NOZORDER = 0x0004;

        private StayOnTop _topMost;
        private string _generalOptionsFilename;

        private static WindowSearch _instance = null;
        private string _strMainMenuDirectory = null;
        private string _strUserMenuDirectory = null;
        
        public string MenuDirectory { get { return _strMainMenuDirectory; } }

        public string UserMenuDirectory { get { return _strUserMenuDirectory; } }

        public WindowSearch Instance { get { return _instance; } }


        private Size _searchSize = new Size(0, 0);
        private bool _needToRemoveFocus = true;
        string _libraryDir = "Library";

        public WindowSearch() 
        {
            this.InitializeComponent();
            this.DataContext = new CommandSearchView();
            // Starts hidden. OnSourceInitialized plays WindowShow once the host window handle is
            // known.
            this.Visibility = System.Windows.Visibility.Hidden;
            _instance = this;

            _libraryDir = GetLibraryDirectory();
            CommandStore.LibraryDirectory = _libraryDir;
        }

        private string GetLibraryDirectory()
        {
            string libDir = "Library";

            if (Environment.CommandLine != null)
            {
                try
                {
                    string libraryDirCommandLineParam = "LibraryDir=";
                    int dirStart = Environment.CommandLine.IndexOf(libraryDirCommandLineParam);
                    // The parameter is matched only past index 0, and everything after
                    // "LibraryDir=" to the end of the command line becomes the directory name.
                    if (dirStart > 0)
                    {
                        libDir = 
                            Environment.CommandLine.Substring(dirStart + libraryDirCommandLineParam.Length, 
                            Environment.CommandLine.Length - (dirStart + libraryDirCommandLineParam.Length));
                    }
                }
                catch
                {
                    // Any failure while parsing falls back to the default "Library" folder.
                    libDir = "Library";
                }
            }

            return libDir;
        }

        /// <summary>
        /// When the window has a window handle
        /// </summary>
        /// <param name="e"></param>
        protected override void OnSourceInitialized(EventArgs e)
        {
            base.OnSourceInitialized(e);

            // The per-user folder must exist before the general options, exclusions and
            // most-recently-used files are read from it below.
            _strUserMenuDirectory = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), Path.Combine("Galrono", "CommandSearch"));
            if (!Directory.Exists(_strUserMenuDirectory))
                Directory.CreateDirectory(_strUserMenuDirectory);

            // Make this window a child of the MapInfo window
            WindowInteropHelper wih = new WindowInteropHelper(this);
            IntPtr mainWindow = MIConnection.Instance.GetMainWindow();
            IntPtr thisWindow = wih.Handle;
            Util.Init(mainWindow);

            // Without both handles the search box cannot follow the host window, so the
            // application shuts down instead.
            if ((mainWindow != IntPtr.Zero) && (thisWindow != IntPtr.Zero))
            {
                _topMost = new StayOnTop(mainWindow, thisWindow, this);
                _topMost.OnInvalidWindow += new EventHandler(TopMost_OnInvalidWindow);
                _topMost.OnBottomWindowForeground += new EventHandler(TopMost_OnBottomWindowForeground);
                _topMost.OnBottomWindowNonForeground += new EventHandler(TopMost_OnBottomWindowNonForeground);
                // The window starts hidden, so this shows it once without waiting for the first
                // foreground change.
                TopMost_OnBottomWindowForeground(null, null);

                CommandSearchView view = (DataContext as CommandSearchView);
                if (view != null)
                {
                    // Make sure we know about these events so we can animate
                    view.SearchQueryDefined += new EventHandler(view_SearchQueryDefined);
                    view.SearchQueryCleared += new EventHandler(view_SearchQueryCleared);
                    view.CommandExecuted += new EventHandler(view_CommandExecuted);

                    // _strUserMenuDirectory is assigned above, so SetupLibrary and OnClosing can
                    // rely on it.
                    view.UserMenuDirectory = _strUserMenuDirectory;
                    _generalOptionsFilename = Path.Combine(_strUserMenuDirectory, GENERAL_OPTIONS);
                    LoadGeneralOptions(_generalOptionsFilename, view);
                }

                // handledEventsToo is true, so the MouseDown reaches us even after the text box
                // has marked it handled.
                this.AddHandler(MouseDownEvent, new MouseButtonEventHandler(textBoxSearch_MouseDown), true);
                SetupLibrary();

                // This records the designed size so window_GotFocus can restore it after nudging.
                // A non-zero height also marks that _topMost was created.
                _searchSize = new System.Windows.Size(this.Width, this.Height);
            }
            else
            {
                App.Current.Shutdown();
            }
        }

        protected override void OnClosing(CancelEventArgs e)
        {
            // Save the most-recently-used commands so they can be loaded next time
            CommandStore.Instance.SaveMRU();
            base.OnClosing(e);
        }

        /// <summary>
        /// Manages animations when a command is executed
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void view_CommandExecuted(object sender, EventArgs e)
        {
            // Storyboards passed here run one after another, each starting when the previous
            // completes.
            PerformAnimations(0, (Storyboard)this.FindResource("SearchUnfocused"), (Storyboard)this.FindResource("SearchUnfocused"));
        }

        /// <summary>
        /// Manages animations when the search query is cleared
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void view_SearchQueryCleared(object sender, EventArgs e)
        {
            PerformAnimations(0, (Storyboard)this.FindResource("SearchClearHide"), (Storyboard)this.FindResource("SearchFocused"));
        }

        /// <summary>
        /// Manages animations when a search query is defined (ie when we have results)
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void view_SearchQueryDefined(object sender, EventArgs e)
        {
            PerformAnimations(0, (Storyboard)this.FindResource("SearchUnfocused"), (Storyboard)this.FindResource("SearchClearShow"));
            try
            {
                // The ListView's first visual child is the Border wrapping its ScrollViewer.
                // Before the template is applied this is missing, and the exception is ignored.
                Decorator decoratedContent = (VisualTreeHelper.GetChild(listView, 0) as Decorator);

                ScrollViewer listViewScroller = decoratedContent.Child as ScrollViewer;
                listViewScroller.ScrollToTop();
            }
            catch (Exception) {}
        }

        /// <summary>
        /// Make sure that this window is parented to the MDI client
        /// </summary>
        /// <param name="mapInfoWndHandle"></param>
        /// <param name="thisWindowHandle"></param>
        private void ParentCorrectly(IntPtr mapInfoWndHandle, IntPtr thisWindowHandle)
        {
            NativeWIN32.SetParent(thisWindowHandle, MIConnection.Instance.GetMDIClientWindow());

            //Move this window to a point that is visible on the target screen
            NativeWIN32.SetWindowPos(thisWindowHandle, IntPtr.Zero, 1000, 100, 0, 0, SWP_NOSIZE | SWP_NOZORDER);
        }

        /// <summary>
        /// Gets run when the kernel decides that there's a race condition, or the main window has been destroyed
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void TopMost_OnInvalidWindow(object sender, EventArgs e)
        {
            // Close must run on the dispatcher thread, so a call from another thread is re-posted
            // to it.
            try
            {
                // Make sure we're running on the right (UI) Thread
                if (Dispatcher.Thread != Thread.CurrentThread)
                    Dispatcher.BeginInvoke(DispatcherPriority.Normal, new EventHandler(TopMost_OnInvalidWindow), sender, e);
                else
                    this.Close();
            }
            catch {}
        }

        /// <summary>
        /// Watch out! The bottom window is a bit of a misnomer
        /// We detect when the main MapInfo window is in the foreground
        /// When this happens we want to show the search pop-up, otherwise we want to hide it
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void TopMost_OnBottomWindowForeground(object sender, EventArgs e)
        {
            // Make sure we're running on the right (UI) Thread
            if (Dispatcher.Thread != Thread.CurrentThread)
            {
                // StayOnTop events can arrive off the UI thread. Storyboards and focus changes
                // must run on the dispatcher thread.
                Dispatcher.BeginInvoke(DispatcherPriority.Normal, new EventHandler(TopMost_OnBottomWindowForeground), sender, e);
                return;
            }

            PerformAnimations(0, 
                (Storyboard)this.FindResource("WindowShow"));
            UnfocusTextboxes();
        }

        /// <summary>
        /// See comments for TopMost_OnBottomWindowForeground
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void TopMost_OnBottomWindowNonForeground(object sender, EventArgs e)
        {
            // Make sure we're running on the right (UI) Thread
            if (Dispatcher.Thread != Thread.CurrentThread)
            {
                Dispatcher.BeginInvoke(DispatcherPriority.Normal, new EventHandler(TopMost_OnBottomWindowNonForeground), sender, e);
                return;
            }

            CommandSearchView view = (DataContext as CommandSearchView);

            // WindowHide fades opacity to 0 over 0.2 s and only then sets Visibility to Hidden.
            PerformAnimations(0, 
                (Storyboard)this.FindResource("WindowHide"), 
                (Storyboard)this.FindResource("SearchUnfocused"));

            UnfocusTextboxes();

            if (view != null)
            {
                // With Active false, textBoxSearch_MouseDown no longer opens the
                // most-recently-used list.
                view.Active = false;
            }
        }
        
        /// <summary>
        /// Load the general options from the XML file that contains them
        /// </summary>
        /// <param name="optionsFile"></param>
        /// <param name="view"></param>
        private void LoadGeneralOptions(string optionsFile, CommandSearchView view)
        {
            if (File.Exists(optionsFile))
            {
                double version;
                XDocument xdoc;
                // DTDs are ignored and no resolver is set, so parsing fetches no external DTD or
                // entity.
                using (XmlReader reader = XmlReader.Create(optionsFile, new XmlReaderSettings { DtdProcessing = DtdProcessing.Ignore, XmlResolver = null }))
                    xdoc = XDocument.Load(reader);

                var items = from cmd in xdoc.Descendants("CommandSearchGeneralOptions") select cmd;
                // Each options element must contain Version and TextSize. A missing one throws out
                // of OnSourceInitialized. If several elements exist, the last one wins.
                foreach (var item in items)
                {
                    version = Statistics.ToDouble(item.Element("Version").Value);
                    view.HeadingSize = (int)(Statistics.ToDouble(item.Element("TextSize").Value));
                    // For example, TextSize 12 gives descriptions 10 and groups 14.
                    view.DescriptionSize = view.HeadingSize - 2;
                    view.GroupSize = view.HeadingSize + 2;

                    // Transparency exists only in files newer than version 1.0. For example,
                    // Transparency 25 gives Opacity 0.75.
                    if (version > 1.0)
                        view.Opacity = ((100 - Statistics.ToDouble(item.Element("Transparency").Value)) / 100.0);

                    
                    // MRUSize exists only in files newer than version 1.1. Older files keep the
                    // store's current size.
                    if (version > 1.1)
                    {
                        CommandStore.Instance.MRUSize =
                            (int)(Statistics.ToDouble(item.Element("MRUSize").Value));
                    }
                }

            }
        }

        /// <summary>
        /// This determines the library to load and loads it
        /// </summary>
        private void SetupLibrary()
        {
            // Load the default library
            string currentCulture = CultureInfo.CurrentUICulture.IetfLanguageTag;

            // Get our directory
            string directory = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);

            // The Menu directory will contain the "Locale" folders
            _strMainMenuDirectory = Path.Combine(directory, "Menu");
            // The culture tag is appended with no separator. For example, "Menu\Library" with
            // en-US tries "Menu\Libraryen-US", then "Menu\Libraryen", then "Menu\Library".
            string localeDirectory = Path.Combine(_strMainMenuDirectory, _libraryDir);

            string resultingDirectory;
            if (Directory.Exists(localeDirectory + CultureInfo.CurrentUICulture.IetfLanguageTag))
                resultingDirectory = localeDirectory + CultureInfo.CurrentUICulture.IetfLanguageTag;
            else if (Directory.Exists(localeDirectory + CultureInfo.CurrentUICulture.TwoLetterISOLanguageName))
                resultingDirectory = localeDirectory + CultureInfo.CurrentUICulture.TwoLetterISOLanguageName;
            else
                resultingDirectory = localeDirectory;
            
            // The CommandStore loads the library (LibraryDirectory, less the excluded categories) when first used.
            CommandStore.Instance.AddMRUCommands();
        }

        /// <summary>
        /// Load all valid XML files from the given directory
        /// These XML files contain the commands the user can execute.
        /// </summary>
        /// <param name="libraryDirectroy"></param>
        private bool LoadCommandLibrary(string libraryDirectroy, string exclusionFilename)
        {
            bool success = true;
            string file_to_load = string.Empty;
            try
            {
                // If the exception comes from LoadExclusions or GetFiles, file_to_load is still
                // empty in the alert.
                string[] exclusions = LoadExclusions(exclusionFilename);

                string[] files = Directory.GetFiles(libraryDirectroy, "*.xml");
                foreach (string file in files)
                {
                    file_to_load = file;

                    // Exclusions match the file name without extension, case-sensitively. For
                    // example, an entry "Tools" skips Tools.xml but not tools.xml.
                    if (!exclusions.Contains(Path.GetFileNameWithoutExtension(file_to_load)))
                    {
                        // A return of 0 marks the load as failed but the remaining files are still
                        // loaded. An exception instead stops the loop at this file.
                        int ret = CommandStore.Instance.AddCommands(file_to_load);
                        if (ret == 0)
                            success = false;
                    }
                }
            }
            catch (Exception ex)
            {
                Util.AlertUser(string.Format(Galrono.Commands.Properties.Resources.ErrorLoadingXML_0_1, file_to_load, ex.Message));
                success = false;
            }

            return success;
        }

        /// <summary>
        /// Get an array of strings. Each element is a category that contains commands a user wants to ignore when searching
        /// </summary>
        /// <param name="excludedCategoryFilename"></param>
        /// <returns></returns>
        private string[] LoadExclusions(string excludedCategoryFilename)
        {
            // A missing exclusions file yields an empty array, so every library file is loaded.
            List<string> items = new List<string>();
            
            if (File.Exists(excludedCategoryFilename))
            {
                XDocument xdoc;
                using (XmlReader reader = XmlReader.Create(excludedCategoryFilename, new XmlReaderSettings { DtdProcessing = DtdProcessing.Ignore, XmlResolver = null }))
                    xdoc = XDocument.Load(reader);
                // Every Item needs an Exclude element. A missing one throws, and
                // LoadCommandLibrary reports it as a load error.
                var exCategories = from cmd in xdoc.Descendants("Item") select cmd.Element("Exclude").Value;

                foreach (var ExCategory in exCategories)
                    items.Add(ExCategory);
            }

            return items.ToArray();
        }

        // Process Key Presses For Query textbox
        private void OnQueryTextboxKeyUp(object sender, KeyEventArgs e)
        {
            switch (e.Key)
            {
                case Key.Return:
                    {
                        CommandSearchView view = (DataContext as CommandSearchView);
                        if ((view != null) && (view.SearchResults.Count > 0))
                        {
                            // The first Return only selects the top result. A second Return
                            // executes it.
                            if (view.SelectedCommand == null)
                                view.SelectedCommand = view.SearchResults[0];
                            else
                                view.ExecuteSelectedCommand();
                        }
                    }
                    break;

                case Key.Escape:
                    {
                        CommandSearchView view = (DataContext as CommandSearchView);
                        if (view != null)
                        {
                            view.SearchQuery = string.Empty;
                            // HasResults drives the results popup's IsOpen, so this closes the
                            // list along with clearing the query.
                            view.HasResults = false;
                        }
                    }
                    break;

                case Key.Up:
                    {
                        CommandSearchView view = (DataContext as CommandSearchView);
                        if (view != null)
                            view.SelectPreviousCommand();
                    }
                    break;

                case Key.Down:
                    {
                        CommandSearchView view = (DataContext as CommandSearchView);
                        if (view != null)
                            view.SelectNextCommand();
                    }
                    break;
                case Key.Right:
                default:
                    break;
            }
        }

        private void OnResultListSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            CommandSearchView view = (DataContext as CommandSearchView);
            // This keeps the keyboard-selected result visible in the scrolled list.
            if ((view != null) && view.HasResults)
            {
                (sender as ListView).ScrollIntoView(view.SelectedCommand);
            }
        }

        // Process Click Event (Clear Error Box)
        private void OnErrorBoxClick(object sender, MouseButtonEventArgs e)
        {
            CommandSearchView view = (DataContext as CommandSearchView);
            if (view != null)
            {
                view.CommandError = null;
            }
        }

        // Process MouseDown Event (Clear Search)
        private void OnClearSearchButtonClicked(object sender, MouseButtonEventArgs e)
        {
            CommandSearchView view = (DataContext as CommandSearchView);
            if (view != null)
            {
                view.SearchQuery = string.Empty;
            }
        }

        private void OnOptionsButtonClicked(object sender, MouseButtonEventArgs e)
        {
            CommandSearchView view = (DataContext as CommandSearchView);
            if (view != null)
            {
                view.ShowOptions();
            }
        }

        private void textBoxSearch_MouseDown(object sender, MouseButtonEventArgs e)
        {
            CommandSearchView view = (DataContext as CommandSearchView);
            // The most-recently-used list appears only for an empty query while both the window
            // and the view are active.
            if ((view != null) && (view.SearchQuery.Length < 1) && IsActive && view.Active)
            {
                view.ShowMRU();
            }
        }
        
        private void RetryCommand_Click(object sender, RoutedEventArgs e)
        {
            CommandSearchView view = (DataContext as CommandSearchView);
            if (view != null)
            {
                // Clearing the error closes the error popup through EmptyTextConverter before the
                // command runs again.
                view.CommandError = null;
                view.ExecuteSelectedCommand();
            }
        }

        // Make sure we unfocus on the EditBox/TextBox when the window is deactivated
        private void window_Deactivated(object sender, EventArgs e)
        {
            UnfocusTextboxes();

            CommandSearchView view = (DataContext as CommandSearchView);
            if (view != null)
            {
                view.Active = false;
            }
        }

        /// <summary>
        /// Call this when the CommandSearch window gets focus
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void window_GotFocus(object sender, RoutedEventArgs e)
        {
            CommandSearchView view = (DataContext as CommandSearchView);

            // We only need to do this the first time the window gets focus, and then when the targetted window changes 
            if (_searchSize.Height > 0)
            {
                // This is a bit hacky, just need the size to change slightly then change back
                // so that the popup is correctly positioned. Useful when the window is re-parented occurence to occurence
                this.Height = _searchSize.Height + 0.2;
                // Height and width each change by 0.2 and then back. This forces a layout pass
                // that repositions the attached popups.
                this.Width = _searchSize.Width + 0.2;
                this.Height = _searchSize.Height;
                this.Width = _searchSize.Width;

                // _searchSize is non-zero only after OnSourceInitialized created _topMost, so
                // _topMost is set here.
                _topMost.CheckDiscoverRunning(); 
            }

            if (view != null)
            {
                view.Active = true;
            }
        }
        
        private void UnfocusTextboxes()
        {
            // If flags say we need to remove focus from textboxes, do so :)
            if (_needToRemoveFocus)
            {
                // The flag is set again only when focusBox loses focus, so repeated calls do
                // nothing until focus has moved elsewhere.
                _needToRemoveFocus = false;
                // A hidden element cannot take keyboard focus. focusBox is made visible just long
                // enough to pull focus away from the search box.
                focusBox.Visibility = Visibility.Visible;
                focusBox.Focus();
                focusBox.Visibility = Visibility.Hidden;
                // Flags say we've just removed focus, so make sure we don't do it on each frame!
            }
        }
        
        private void focusBox_LostFocus(object sender, RoutedEventArgs e)
        {
            // Provides a flag for the window, its only a bit obscure ;)
            _needToRemoveFocus = true;
        }


        /// <summary>
        /// Manages animations when the search query textbox loses focus
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void searchBox_LostFocus(object sender, RoutedEventArgs e)
        {
            CommandSearchView view = (DataContext as CommandSearchView);
            if ((view != null) && (view.SearchQuery.Length == 0))
                PerformAnimations(0, 
                    (Storyboard)this.FindResource("SearchUnfocused"));
        }

        /// <summary>
        /// Manages animations when the search query textbox get focus
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void searchBox_GotFocus(object sender, RoutedEventArgs e)
        {
            CommandSearchView view = (DataContext as CommandSearchView);
            if ((view != null) && (view.SearchQuery.Length == 0))
                PerformAnimations(0, 
                    (Storyboard)this.FindResource("SearchFocused"));
        }

        /// <summary>
        /// Each definition is {UIElement, DependencyProperty, AnimationTimeline}. The next one
        /// starts when the current timeline completes.
        /// </summary>
        private void PerformAnimations(int index, List<Object[]> lstDefinitions)
        {
            Object[] definition = lstDefinitions[index];
            AnimationTimeline timeline = definition[2] as AnimationTimeline;
            timeline.Completed += delegate(object sendera, EventArgs ea)
            {
                index++;
                if (lstDefinitions.Count > index)
                    PerformAnimations(index, lstDefinitions);
            };

            (definition[0] as UIElement).BeginAnimation((DependencyProperty)(definition[1]), (AnimationTimeline)(definition[2]));
        }

        /// <summary>
        /// The index is captured by the handler, so the chain walks the array in order and stops
        /// after the last storyboard.
        /// </summary>
        private void PerformAnimations(int index, params Storyboard[] animations)
        {
            Storyboard animation = animations[index];
            // Each call adds another Completed handler to the shared storyboard resource.
            animation.Completed += delegate(object sendera, EventArgs ea)
            {
                index++;
                if (animations.Length > index)
                    PerformAnimations(index, animations);
            };
            animation.Begin();
        }

        /// <summary>
        /// When Window Closed
        /// </summary>
        private void window_Closed(object sender, EventArgs e)
        {
            CommandSearch.Properties.Settings.Default.OffsetX = CommandSearch.Properties.Settings.Default.OffsetX;
            CommandSearch.Properties.Settings.Default.OffsetY = CommandSearch.Properties.Settings.Default.OffsetY;
            CommandSearch.Properties.Settings.Default.ParentType = CommandSearch.Properties.Settings.Default.ParentType;
            CommandSearch.Properties.Settings.Default.Save();
        }
    }

    public class EmptyTextConverter : System.Windows.Data.IValueConverter
    {
        public object Convert(object value, System.Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Null or empty text gives false, which keeps the error popup closed.
            if ((value == null) || (value.ToString().Length == 0))
                return false;
            else
                return true;
        }

        public object ConvertBack(object value, System.Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }

    public class ImagePathConverter : System.Windows.Data.IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            string path = (string)value;

            try
            {
                // A missing file, a null path or any load failure yields null, so the image is
                // simply left empty.
                if (File.Exists(path))
                {
                    System.Windows.Media.Imaging.BitmapImage img =
                        new System.Windows.Media.Imaging.BitmapImage(new Uri(path, UriKind.Absolute), new System.Net.Cache.RequestCachePolicy(System.Net.Cache.RequestCacheLevel.CacheIfAvailable));
                    // Freezing makes the bitmap read-only so it can be shared across threads.
                    img.Freeze();
                    return img;
                }

                return null;
            }
            catch
            {
                return null;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException("The method or operation is not implemented.");
        }
    }

    public class NumericAdjustmentConverter : System.Windows.Data.IValueConverter
    {
        public object Convert(object value, System.Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            double original = (double)value;
            double adjustment;
            // A missing or non-numeric parameter adds nothing. For example, 12.0 with "2" gives
            // 14.0.
            if (!double.TryParse((string)parameter, out adjustment))
                adjustment = 0;

            return original + adjustment;
        }

        public object ConvertBack(object value, System.Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
