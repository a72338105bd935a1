/*
 * Hosts a drop-down of LAS import templates and reports which one the user picks. MapInfo must be
 * called first: it builds the template repository from the connection's template directory and
 * loads the list, selecting the first entry. A selection change, from the user or from
 * SetTemplate, updates CurrentTemplate, the list's selected item and the control's DataContext,
 * and then raises TemplateSelectionChanged. Errors in each step are caught and shown in a message
 * box rather than thrown to the caller.
 */
using System;
using System.IO;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

using Galrono.Core.MIController;
using Galrono.IO.LASImport;
using Back = Galrono.IO.LasReader;
using Extra = Galrono.IO.LASImport;
using System.ComponentModel;

namespace LASToolkit.Views
{
    public partial class TemplateSelect : UserControl, INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;
        private void NotifyPropertyChanged(String info)
        {
            // The check skips raising the event when nothing is bound or subscribed.
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(info));
            }
        }

        public delegate void TemplateSelection(Template m, SelectionChangedEventArgs e);
        /// <summary>
        /// Raised after the control has adopted the new selection, so handlers can read
        /// CurrentTemplate.
        /// </summary>
        public event TemplateSelection TemplateSelectionChanged;

        TemplateRepository _templateRepository;
        GalronoConnection _mapInfo;

        public TemplateSelect()
        {
            InitializeComponent();
            DataTemplates.SelectionChanged += Templates_SelectionChanged;
            OpenTemplateManager.Click += OpenTemplateManager_Click;
        }

        /// <summary>
        /// Call this method to pass a reference to MapInfo
        /// </summary>
        public void MapInfo(GalronoConnection mapInfo)
        {
            _mapInfo = mapInfo;
            // Every later load reads from this repository, so Refresh or LoadTemplates before this
            // call fails on a null repository and only shows the error box.
            _templateRepository = new TemplateRepository(_mapInfo.LasTemplateDirectory());
            LoadTemplates();
        }

        /// <summary>
        /// Call this method to refresh the templates if they're updated in the LAS Toolkit
        /// </summary>
        public void Refresh()
        {
            LoadTemplates();
        }

        private ITemplate _currentTemplate;
        public ITemplate CurrentTemplate
        {
            get { return _currentTemplate; }
            set 
            {
                _currentTemplate = value;
                NotifyPropertyChanged("CurrentTemplate");
            }
        }

        private ObservableCollection<ITemplate> _templates;
        public ObservableCollection<ITemplate> Templates
        {
            get { return _templates; }
            set
            {
                _templates = value;
                NotifyPropertyChanged("Templates");
            }
        }

        public void LoadTemplates()
        {
            try
            {
                // Writes the field rather than the Templates property, so no Templates change
                // notification is raised here.
                _templates = new ObservableCollection<ITemplate>(_templateRepository.GetAllTemplates().ToList());
                DataTemplates.ItemsSource = _templates;
                if (_templates != null && _templates.Count > 0)
                {
                    // Picking the first template sets the list's SelectedItem, which raises
                    // SelectionChanged and so also notifies TemplateSelectionChanged subscribers.
                    SetTemplate(_templates[0]);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, Properties.Resources.TEMPLATE_TITLE, MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        private void SetTemplate(ITemplate template)
        {
            try
            {
                CurrentTemplate = template;
                // Setting SelectedItem re-enters Templates_SelectionChanged; the second
                // SetTemplate assigns the same item, which raises no further SelectionChanged, so
                // the loop ends.
                DataTemplates.SelectedItem = CurrentTemplate;
                // Bindings in the control's XAML then resolve against the selected template.
                this.DataContext = CurrentTemplate;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, Properties.Resources.TEMPLATE_TITLE, MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /*EVENTS*************************************************************************************/
        private void OpenTemplateManager_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                String templateName = String.Empty;
                // With no template selected, an empty name is passed, so the launched tool gets
                // -Template "".
                if (_currentTemplate == null)
                { templateName = ""; }
                else
                { templateName = Path.GetFileNameWithoutExtension(_currentTemplate.FilePath); }
                // Only the file name without extension is passed, e.g. FilePath
                // "templates/Wells.xml" gives -Mode NoCheck -Template "Wells".
                System.Diagnostics.Process.Start("LASToolkit.exe", String.Format("-Mode NoCheck -Template \"{0}\"", templateName));
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, Properties.Resources.TEMPLATE_TITLE, MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        private void Templates_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                if (e.AddedItems != null && e.AddedItems.Count > 0)
                {
                    // Items that are an ITemplate but not a Template become null through the cast,
                    // leaving CurrentTemplate null.
                    SetTemplate(e.AddedItems[0] as Template);
                    if (TemplateSelectionChanged != null)
                    {
                        // Only the first added item is reported; the event args are passed on
                        // unchanged.
                        TemplateSelectionChanged(e.AddedItems[0] as Template, e); //throws up the event
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, Properties.Resources.TEMPLATE_TITLE, MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }
    }
}
