using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

using Forms = System.Windows.Forms;
using Galrono.Core.MIController;
using Galrono.IO.LASImport;
using Galrono.IO.LasReader;

namespace LASToolkit.Views
{
    /// <summary>
    /// The LAS Template Manager that TemplateSelect starts ("-Mode NoCheck -Template name"): lists
    /// the templates of the host's template folder, adds, edits, saves and deletes them.
    /// </summary>
    public partial class TemplateManager
    {
        private ViewModels.TemplateManager _templateManager;
        /// <summary>
        /// True while ShowTemplate sets the controls up. Selection and depth events raised by that
        /// setup then neither switch templates nor mark the template edited.
        /// </summary>
        private bool _showing;

        /// <summary>
        /// The named template is chosen, or the first one when no template has that name.
        /// </summary>
        public TemplateManager(string templateName)
        {
            InitializeComponent();

            _mapInfo = new GalronoConnection(true);
            ConnectMapInfo();

            // The template folder comes from the host, so the connection must already be made.
            _templateManager = new ViewModels.TemplateManager(_mapInfo.LasTemplateDirectory());

            Title = Properties.Resources.TEMPLATE_TITLE;
            NewTemplate.ToolTip = Properties.Resources.TOOLTIP_CREATE_NEW_TEMPLATE;
            RemoveTemplate.ToolTip = Properties.Resources.TOOLTIP_DELETE_TEMPLATE;
            TemplateOptions.ToolTip = Properties.Resources.TOOLTIP_CONFIGURE_TEMPLATE;
            OpenLasFile.ToolTip = Properties.Resources.TOOLTIP_OPEN_LAS_FILE_TEMPLATE;

            DataTemplates.SelectionChanged += DataTemplates_SelectionChanged;
            NewTemplate.Click += NewTemplate_Click;
            RemoveTemplate.Click += RemoveTemplate_Click;
            TemplateOptions.Click += TemplateOptions_Click;
            OpenLasFile.Click += OpenLasFile_Click;
            DownholeTables.SelectionChanged += DownholeTables_SelectionChanged;
            DepthFrom.SelectionChanged += Depth_SelectionChanged;
            DepthTo.SelectionChanged += Depth_SelectionChanged;
            SaveTemplate.Click += SaveTemplate_Click;
            CloseWindow.Click += CloseWindow_Click;
            Closing += TemplateManager_Closing;

            // Filled before any template is shown. ShowTemplate enables the list only for Append
            // templates.
            DownholeTables.ItemsSource = _mapInfo.GetTableArray(true, true, false, false, false);

            // The handlers are already attached by now. _showing keeps them quiet while the first
            // template is shown.
            _templateManager.LoadTemplates(templateName);
            DataTemplates.ItemsSource = _templateManager.Templates;
            ShowTemplate();
        }

        /// <summary>
        /// Shows the chosen template: its fields go to the New or the Append grid, whichever its
        /// mode uses.
        /// </summary>
        private void ShowTemplate()
        {
            // Null when there are no templates. Both grids are then collapsed and the table list
            // is disabled.
            ITemplate template = _templateManager.CurrentTemplate;
            _showing = true;
            // This raises SelectionChanged, which _showing turns into a no-op.
            DataTemplates.SelectedItem = template;
            // A LAS file picked for the previous template does not carry over.
            LasFile.Text = string.Empty;
            NewFieldsView.Clear();
            AppendFieldsView.Clear();
            NewFieldsView.Visibility = template != null && !template.IsAppend ? Visibility.Visible : Visibility.Collapsed;
            AppendFieldsView.Visibility = template != null && template.IsAppend ? Visibility.Visible : Visibility.Collapsed;
            DownholeTables.IsEnabled = template != null && template.IsAppend;
            if (template != null)
            {
                if (template.IsAppend)
                    AppendFieldsView.LoadFromToFields(template.FromFields.Select(x => x.Name).ToList(), template.ToFields.Select(x => x.Name).ToList());
                else
                    NewFieldsView.LoadFields(template.FromFields);
            }
            // Set after the grids are filled, so that the depth choices filter them.
            TemplateDetails.DataContext = template;
            _showing = false;
        }

        private bool IsDirty()
        {
            ITemplate template = _templateManager.CurrentTemplate;
            // With no current template this is always false, so SaveChanges never reads a null
            // template's name.
            return template != null && (template.IsDirty || NewFieldsView.IsDirty || AppendFieldsView.IsDirty);
        }

        /// <summary>
        /// Asks to save an edited template before it is left.
        /// </summary>
        private void SaveChanges()
        {
            // Answering No leaves the edits unsaved; the caller goes on regardless.
            if (IsDirty() && MessageBox.Show(string.Format(Properties.Resources.TEMPLATE_SAVE_QUESTION, _templateManager.CurrentTemplate.Name),
                    Title, MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes)
            {
                Save();
            }
        }

        /// <summary>
        /// New templates keep the fields ticked in the New grid; Append templates keep each table
        /// field that a LAS field is mapped to.
        /// </summary>
        private void Save()
        {
            // Callers must ensure a current template exists; this reads it without a check.
            if (_templateManager.CurrentTemplate.IsAppend)
            {
                _templateManager.SaveTemplate(AppendFieldsView.GetSelectedFromFields().Select(x => (IField)new Field(x)).ToList(),
                    AppendFieldsView.GetSelectedToFields());
            }
            else
            {
                // An invalid New grid stops the save before anything is written. The grid dirty
                // flags then stay set, so the save prompt comes again later.
                if (!NewFieldsView.IsValid())
                {
                    MessageBox.Show(Properties.Resources.TEMPLATE_INVALID_ADDITIONAL_FIELDS, Title, MessageBoxButton.OK, MessageBoxImage.Information);
                    return;
                }
                _templateManager.SaveTemplate(NewFieldsView.GetSelectedFromFields(), new List<string>());
            }
            // Cleared only after SaveTemplate has returned; if it throws, the flags stay set.
            NewFieldsView.IsDirty = false;
            AppendFieldsView.IsDirty = false;
            MessageBox.Show(Properties.Resources.TEMPLATE_SAVED, Title, MessageBoxButton.OK, MessageBoxImage.Information);
        }

        /*EVENTS*************************************************************************************/
        private void DataTemplates_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Every handler here shows exceptions in a message box, so a failure never closes the
            // window.
            try
            {
                // Reselecting the current template, or a change that only removes items, does
                // nothing.
                if (!_showing && e.AddedItems.Count > 0 && e.AddedItems[0] != _templateManager.CurrentTemplate)
                {
                    // Runs while CurrentTemplate is still the old one, so the prompt names and
                    // saves the template being left.
                    SaveChanges();
                    _templateManager.CurrentTemplate = e.AddedItems[0] as ITemplate;
                    ShowTemplate();
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, Title, MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        private void NewTemplate_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Edits to the current template are dealt with before the dialog, which may
                // replace the template shown.
                SaveChanges();
                var addTemplate = new AddTemplate { Owner = this, ExistingTemplates = _templateManager.TemplateNames };
                if (addTemplate.ShowDialog() == true)
                {
                    // The new template starts dirty, so leaving it without saving brings up the
                    // prompt.
                    _templateManager.AddTemplate(addTemplate.TemplateName.Text, addTemplate.Append.IsChecked == true).IsDirty = true;
                    ShowTemplate();
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, Title, MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        private void RemoveTemplate_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (_templateManager.CurrentTemplate != null &&
                    MessageBox.Show(string.Format(Properties.Resources.TEMPLATE_DELETE, _templateManager.CurrentTemplate.Name),
                        Title, MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes)
                {
                    // No save prompt here; any unsaved edits to the deleted template are dropped.
                    _templateManager.DeleteTemplate();
                    ShowTemplate();
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, Title, MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Field aliases name the hole ID and depth columns of a new table, so Options shows them
        /// for New templates only.
        /// </summary>
        private void TemplateOptions_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                ITemplate template = _templateManager.CurrentTemplate;
                if (template == null)
                    return;

                ImportOptions importOptions = template.ImportOptions;
                var options = new Options { Owner = this, FieldAliasIsVisible = !template.IsAppend };
                options.WellIDAlias.Text = importOptions.WellIDAlias;
                options.DepthFromAlias.Text = importOptions.DepthFromAlias;
                options.DepthToAlias.Text = importOptions.DepthToAlias;
                options.WellTable.IsChecked = importOptions.UseWellTable;
                options.WellTableName.Text = importOptions.WellTableName;
                options.ParameterTable.IsChecked = importOptions.UseParameterTable;
                options.ParameterTableName.Text = importOptions.ParameterTableName;
                options.SourceFile.IsChecked = importOptions.SourceFile;
                options.Global.IsChecked = importOptions.Global;
                options.NullValue.Text = importOptions.NullValue;

                // On Cancel nothing is copied back and the template's dirty flag is left as it
                // was.
                if (options.ShowDialog() == true)
                {
                    importOptions.WellIDAlias = options.WellIDAlias.Text;
                    importOptions.DepthFromAlias = options.DepthFromAlias.Text;
                    importOptions.DepthToAlias = options.DepthToAlias.Text;
                    importOptions.UseWellTable = options.WellTable.IsChecked == true;
                    importOptions.WellTableName = options.WellTableName.Text;
                    importOptions.UseParameterTable = options.ParameterTable.IsChecked == true;
                    importOptions.ParameterTableName = options.ParameterTableName.Text;
                    importOptions.SourceFile = options.SourceFile.IsChecked == true;
                    importOptions.Global = options.Global.IsChecked == true;
                    importOptions.NullValue = options.NullValue.Text;
                    template.IsDirty = true;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, Title, MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// The curves of a LAS file become the fields of a New template, or the LAS fields that an
        /// Append template maps to the table's fields.
        /// </summary>
        private void OpenLasFile_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                ITemplate template = _templateManager.CurrentTemplate;
                var dialog = new Forms.OpenFileDialog { Filter = "LAS files (*.las)|*.las" };
                // With no current template this returns before the file dialog is shown.
                if (template == null || dialog.ShowDialog() != Forms.DialogResult.OK)
                    return;

                IList<string> curves;
                Dictionary<string, string> wellInfo;
                // The file is read and its fields built before anything on screen changes. A read
                // failure therefore leaves the grids and the LAS path as they were.
                LasReader.GetLasSections(dialog.FileName, out curves, out wellInfo);
                List<IField> fields = _templateManager.LoadLasFields(curves, wellInfo);
                LasFile.Text = dialog.FileName;
                if (template.IsAppend)
                    AppendFieldsView.Update(curves.ToList());
                else
                    NewFieldsView.LoadFields(fields);
                // Bound again for the new choices; the depth choices then filter the grids.
                TemplateDetails.DataContext = null;
                TemplateDetails.DataContext = template;
                template.IsDirty = true;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, Title, MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// The chosen table's columns become the table fields of an Append template, none mapped.
        /// </summary>
        private void DownholeTables_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                var table = DownholeTables.SelectedItem as MITable;
                // A cleared table choice leaves the Append grid as it was.
                if (table != null && _templateManager.CurrentTemplate != null)
                {
                    AppendFieldsView.LoadTableFields(table.Columns.Select(x => x.ColumnName).ToList());
                    _templateManager.CurrentTemplate.IsDirty = true;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, Title, MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// The depth curves have columns of their own, so they leave the field grids.
        /// </summary>
        private void Depth_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                ITemplate template = _templateManager.CurrentTemplate;
                if (template == null)
                    return;

                string depthFrom = DepthFrom.SelectedItem as string;
                string depthTo = DepthTo.SelectedItem as string;
                // Filter takes the To curve first. Either one is null when nothing is chosen.
                if (template.IsAppend)
                    AppendFieldsView.Filter(depthTo, depthFrom);
                else
                    NewFieldsView.Filter(depthTo, depthFrom);
                // Rebinding in ShowTemplate changes the depth choices and so runs this handler;
                // only a change made by the user marks the template edited.
                if (!_showing)
                    template.IsDirty = true;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, Title, MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        private void SaveTemplate_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (_templateManager.CurrentTemplate != null)
                    Save();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, Title, MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        private void CloseWindow_Click(object sender, RoutedEventArgs e)
        {
            // Closing raises TemplateManager_Closing, which asks about unsaved edits.
            Close();
        }

        private void TemplateManager_Closing(object sender, CancelEventArgs e)
        {
            try
            {
                // The close is never cancelled. The window closes whatever the answer, and also
                // when saving throws.
                SaveChanges();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, Title, MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }
    }
}
