using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Shapes;
using System.Linq;
using Galrono.WPF.Controls;
using System.Windows.Controls.Primitives;

using Galrono;
using Galrono.Commands;
using Galrono.Commands.View;

using Galrono.Core;
using Galrono.Windows;
using System.IO;
using System.Xml;
using System.Xml.Linq;

namespace CommandSearch
{
    /// <summary>
    /// Interaction logic for ControlSearch.xaml
    /// </summary>
    public partial class ControlSearch : UserControl
    {
        public static string GENERAL_OPTIONS = "GeneralOptions.xml";
        private string _generalOptionsFilename;
        #region Members
        private Size _searchSize = new Size(0, 0);
        private bool _needToRemoveFocus = true;
        #endregion Members
       
        #region Methods  
        
        public ControlSearch()
        {
            this.InitializeComponent();
            this.DataContext = new CommandSearchView();
            
        }

        public void Initialize()
        {
            CommandSearchView view = this.DataContext as CommandSearchView;
            if (view != null)
            {
                view.SearchQueryDefined += new EventHandler(view_SearchQueryDefined);
                view.SearchQueryCleared += new EventHandler(view_SearchQueryCleared);
                view.CommandExecuted += new EventHandler(view_CommandExecuted);

                // The options file lives in the user menu directory, so a missing directory or
                // file leaves the view's defaults in place.
                this._generalOptionsFilename = System.IO.Path.Combine(CommandStore.Instance.UserMenuDirectory, GENERAL_OPTIONS);
                LoadGeneralOptions(this._generalOptionsFilename, view);
                
                

            }

            // Registered with handledEventsToo set to true so this handler still runs after the
            // text box has marked the mouse down as handled.
            this.AddHandler(Mouse.MouseDownEvent, new MouseButtonEventHandler(textBoxSearch_MouseDown), true);

            // Do Command Setups.
            this.SetupLibrary();

            this._searchSize = new Size(Width, Height);
        }


        /// <summary>
        /// Reads every CommandSearchGeneralOptions element in turn, so when there are several, the
        /// last one wins. Version and TextSize must be present in each one.
        /// </summary>
        private void LoadGeneralOptions(string optionsFile, CommandSearchView view)
        {
            if (File.Exists(optionsFile))
            {
                XDocument doc;
                // DTDs are refused and no resolver is set, so the file cannot pull in external
                // entities.
                XmlReaderSettings settings = new XmlReaderSettings { DtdProcessing = DtdProcessing.Prohibit, XmlResolver = null };
                using (XmlReader reader = XmlReader.Create(optionsFile, settings))
                {
                    doc = XDocument.Load(reader);
                }

                var options = from cmd in doc.Descendants("CommandSearchGeneralOptions") select cmd;
                foreach (var option in options)
                {
                    // Versions are compared as numbers, so "1.2" reads both later fields, while
                    // "1.10" parses as 1.1 and reads only Transparency.
                    double version = Statistics.ToDouble(option.Element("Version").Value);
                    // The cast truncates, so a text size of 12.7 becomes 12. That gives a
                    // description size of 10 and a group size of 14.
                    view.HeadingSize = (int)Statistics.ToDouble(option.Element("TextSize").Value);
                    view.DescriptionSize = view.HeadingSize - 2;
                    view.GroupSize = view.HeadingSize + 2;

                    if (version > 1.0)
                    {
                        // Transparency is a percentage, so a value of 25 gives an opacity of 0.75.
                        view.Opacity = (100 - Statistics.ToDouble(option.Element("Transparency").Value)) / 100;
                    }

                    if (version > 1.1)
                    {
                        // MRUSize only exists from version 1.2 onward. Older files keep the
                        // store's current size.
                        CommandStore.Instance.MRUSize = (int)Statistics.ToDouble(option.Element("MRUSize").Value);
                    }
                    
                }         
            }
        }


        public void ReloadGeneralOptions()
        {
            // Rebuilds the recently used list before the options file is read again.
            CommandStore.Instance.ClearMRU();
            CommandStore.Instance.AddMRUCommands();

            CommandSearchView view = this.DataContext as CommandSearchView;
            if (view != null)
            {
                this._generalOptionsFilename = System.IO.Path.Combine(CommandStore.Instance.UserMenuDirectory, GENERAL_OPTIONS);
                LoadGeneralOptions(this._generalOptionsFilename, view);
            }
        }

        /// <summary>
        /// Saves the most recently used commands.
        /// </summary>
        private void OnClosing()
        {
            CommandStore.Instance.SaveMRU();

        }

        /// <summary>
        /// Handles the CommandExecuted event in the view.
        /// </summary>
        /// <param name="sender">The view.</param>
        /// <param name="e">The event args.</param>
        void view_CommandExecuted(object sender, EventArgs e)
        {
            // Just unfocus at this point.
            this.PerformAnimations(0, (Storyboard)this.FindResource("SearchUnfocused"),
                                     (Storyboard)this.FindResource("SearchUnfocused"));

        }

        /// <summary>
        /// Handles the SearchQueryCleared event in the view.
        /// </summary>
        /// <param name="sender">The view.</param>
        /// <param name="e">The event args.</param>
        void view_SearchQueryCleared(object sender, EventArgs e)
        {
            this.PerformAnimations(0, (Storyboard)this.FindResource("SearchClearHide"),
                                      (Storyboard)this.FindResource("SearchFocused"));
        }

        /// <summary>
        /// Handles the SearchQueryDefined event in the view.
        /// </summary>
        /// <param name="sender">The view.</param>
        /// <param name="e">The event args.</param>
        void view_SearchQueryDefined(object sender, EventArgs e)
        {
            this.PerformAnimations(0, (Storyboard)this.FindResource("SearchUnfocused"),
                                      (Storyboard)this.FindResource("SearchClearShow"));

            // Attempt to scroll results to top.
            try
            {
                // Assumes the list view's template starts with a Decorator that wraps a
                // ScrollViewer. If the template differs or has not been built yet, the exception
                // is swallowed and the list simply does not scroll.
                Decorator dec = VisualTreeHelper.GetChild(this.listView, 0) as Decorator;
                ScrollViewer view = dec.Child as ScrollViewer;
                view.ScrollToTop();
            }
            catch (Exception)
            {
            }
        }
        

        /// <summary>
        /// Sets up the library (most recently used commands).
        /// </summary>
        private void SetupLibrary()
        {
            // Add all mru commands.
            CommandStore.Instance.AddMRUCommands();
        }

        /// <summary>
        /// Handles the KeyUp event of the search textbox.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.Input.KeyEventArgs"/> instance containing the event data.</param>
        private void OnQueryTextboxKeyUp(object sender, KeyEventArgs e)
        {
            switch (e.Key)
            {
                case Key.Return:
                    {
                        CommandSearchView view = this.DataContext as CommandSearchView;
                        // The first Return only selects the top result. A second Return runs
                        // whatever is selected. With no results, nothing happens.
                        if (view != null && view.SearchResults.Count > 0)
                        {
                            if (view.SelectedCommand == null)
                            {
                                view.SelectedCommand = view.SearchResults[0];
                            }
                            else
                            {
                                view.ExecuteSelectedCommand();
                            }
                        }
                        break;
                    }

                case Key.Escape:
                    {
                        CommandSearchView view = this.DataContext as CommandSearchView;
                        if (view != null)
                        {
                            view.SearchQuery = string.Empty;
                            // HasResults drives the results popup's IsOpen, so this closes the
                            // drop-down as well as clearing the text.
                            view.HasResults = false;
                        }
                        break;
                    }

                case Key.Up:
                    {
                        CommandSearchView view = this.DataContext as CommandSearchView;
                        if (view != null)
                        {
                            view.SelectPreviousCommand();
                        }
                        break;
                    }

                case Key.Down:
                    {
                        CommandSearchView view = this.DataContext as CommandSearchView;
                        if (view != null)
                        {
                            view.SelectNextCommand();
                        }
                        break;
                    }

                case Key.Right:
                    {
                        break;
                    }
            }
        }

        /// <summary>
        /// Handles the SelectionChanged event of the result listbox.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.Controls.SelectionChangedEventArgs"/> instance containing the event data.</param>
        private void OnResultListSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            CommandSearchView view = this.DataContext as CommandSearchView;
            // Only scrolls while the results popup is open.
            if (view != null && view.HasResults)
            {
                ListView listbox = (ListView)sender;
                listbox.ScrollIntoView(view.SelectedCommand);
            }
        }

        /// <summary>
        /// Handles the MouseLeftButtonDown event of the error popup.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.Input.MouseButtonEventArgs"/> instance containing the event data.</param>
        private void OnErrorBoxClick(object sender, MouseButtonEventArgs e)
        {
            CommandSearchView view = this.DataContext as CommandSearchView;
            if (view != null)
            {
                // The error popup closes whenever CommandError is null, so clearing it here
                // dismisses the popup.
                view.CommandError = null;
            }
        }

        /// <summary>
        /// Handles the MouseDown event of the clear search button.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.Input.MouseButtonEventArgs"/> instance containing the event data.</param>
        private void OnClearSearchButtonClicked(object sender, MouseButtonEventArgs e)
        {
            CommandSearchView view = this.DataContext as CommandSearchView; ;
            if (view != null)
            {
                view.SearchQuery = string.Empty;
            }
        }

        /// <summary>
        /// Handles the MouseDown event of the options button.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.Input.MouseButtonEventArgs"/> instance containing the event data.</param>
        private void OnOptionsButtonClicked(object sender, MouseButtonEventArgs e)
        {
            CommandSearchView view = this.DataContext as CommandSearchView;
            if (view != null)
            {
                view.ShowOptions();
            }
        }

        /// <summary>
        /// Handles the MouseDown event of this control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.Input.MouseButtonEventArgs"/> instance containing the event data.</param>
        private void textBoxSearch_MouseDown(object sender, MouseButtonEventArgs e)
        {
            CommandSearchView view = this.DataContext as CommandSearchView;
            // The recently used list only appears for an empty query once the control has become
            // active through UserControl_GotFocus.
            if (view != null && view.SearchQuery.Length < 1 && view.Active == true)
            {
                view.ShowMRU();
            }
        }

        /// <summary>
        /// Handles the Click event of the retry button.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.RoutedEventArgs"/> instance containing the event data.</param>
        private void RetryCommand_Click(object sender, RoutedEventArgs e)
        {
            CommandSearchView view = this.DataContext as CommandSearchView;
            if (view != null)
            {
                // Clears the error first, which closes the popup, and then reruns the command that
                // is still selected.
                view.CommandError = null;
                view.ExecuteSelectedCommand();
            }
        }

        /// <summary>
        /// Unfocuses any textboxes.
        /// </summary>
        public void UnfocusTextboxes()
        {
            // The flag stops repeated calls from refocusing the hidden box until it has lost focus
            // again.
            if (this._needToRemoveFocus == true)
            {
                this._needToRemoveFocus = false;
                // The focus sink is collapsed in XAML and would not take focus in that state, so
                // it is made visible just long enough to receive focus. It has zero width and
                // height, so nothing shows.
                focusBox.Visibility = Visibility.Visible;
                focusBox.Focus();
                focusBox.Visibility = Visibility.Hidden;
            }
        }

        /// <summary>
        /// Handles the LostFocus event of the focusBox control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.RoutedEventArgs"/> instance containing the event data.</param>
        private void focusBox_LostFocus(object sender, RoutedEventArgs e)
        {
            // Re-arms UnfocusTextboxes once focus has moved elsewhere.
            this._needToRemoveFocus = true;
        }

        /// <summary>
        /// Handles the LostFocus event of the search textbox.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.RoutedEventArgs"/> instance containing the event data.</param>
        private void searchBox_LostFocus(object sender, RoutedEventArgs e)
        {
            CommandSearchView view = this.DataContext as CommandSearchView;
            if (view != null && view.SearchQuery.Length == 0)
            {
                // Only fades the box when it is empty, so a box with a query keeps full opacity
                // after losing focus.
                this.PerformAnimations(0, (Storyboard)this.FindResource("SearchUnfocused"));
            }
        }

        /// <summary>
        /// Handles the GotFocus event of the search textbox.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.RoutedEventArgs"/> instance containing the event data.</param>
        private void searchBox_GotFocus(object sender, RoutedEventArgs e)
        {
            CommandSearchView view = this.DataContext as CommandSearchView;
            if (view != null && view.SearchQuery.Length == 0)
            {
                this.PerformAnimations(0, (Storyboard)this.FindResource("SearchFocused"));
            }
        }

        /// <summary>
        /// Performs animations defined in lists: UIElement, DependencyProperty, AnimationTimeline.
        /// </summary>
        /// <param name="index">The index.</param>
        /// <param name="lstDefinitions">The animation definitions.</param>
        private void PerformAnimations(int index, List<object[]> lstDefinitions)
        {
            // Each entry holds the target UIElement, the DependencyProperty and the
            // AnimationTimeline, in that order.
            object[] animation = lstDefinitions[index];
            AnimationTimeline timeLine = animation[2] as AnimationTimeline;
            // The next entry only starts once this timeline completes, so the list runs one
            // animation after another.
            timeLine.Completed += delegate(object sender, EventArgs e)
            {
                index++;
                if (lstDefinitions.Count > index)
                {
                    this.PerformAnimations(index, lstDefinitions);
                }
            };

            ((UIElement)animation[0]).BeginAnimation((DependencyProperty)animation[1], (AnimationTimeline)animation[2]);
        }

        /// <summary>
        /// Performs animations defined by storyboards.
        /// </summary>
        /// <param name="index">The index.</param>
        /// <param name="animations">The storyboards to run in order.</param>
        private void PerformAnimations(int index, params Storyboard[] animations)
        {
            // The storyboards run one after another. Each one begins when the previous one raises
            // Completed, and the chain stops after the last index.
            Storyboard detailAnimation = animations[index];
            detailAnimation.Completed += delegate(object sender, EventArgs e)
            {
                index++;
                if (animations.Length > index)
                {
                    this.PerformAnimations(index, animations);
                }
            };

            detailAnimation.Begin();
        }

        #endregion Methods


        /// <summary>
        /// Handles the GotFocus event of the UserControl control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.RoutedEventArgs"/> instance containing the event data.</param>
        private void UserControl_GotFocus(object sender, RoutedEventArgs e)
        {
            CommandSearchView view = this.DataContext as CommandSearchView;
            if (view != null)
            {
                // Active gates the recently used list shown on mouse down in an empty box.
                view.Active = true;
            }
        }


    }

}
