/*
 * Edits the import templates kept in a template repository, one at a time, for a Caliburn.Micro
 * window that hosts two child grid view models: one for Append templates and one for New
 * templates. OnLoad registers both grids and selects the first stored template name, and selecting
 * a name loads that template into the depth, well and grid fields. Edits, loaded LAS files and
 * chosen downhole tables mark the template dirty. Switching templates, adding one or closing the
 * window first offers to save. Save writes the selected values back into the shared _templateModel
 * before handing it to the repository.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Composition;
using System.Linq;
using System.Windows;
using Caliburn.Micro;
using LASManager.Models.Template;
using LASManager.Properties;
using LASManager.Utilities;
using Galrono.WPF.CaliburnMicro;

namespace LASManager.ViewModels.Template
{
	[Export]
	[PartCreationPolicy(CreationPolicy.NonShared)]
	public class TemplateViewModel : Conductor<IScreenClear>.Collection.OneActive, IDataErrorInfo, IHandle<LasFileLoadedEvent>, IHandle<SelectedDownholeTable>, IDisposable
	{
		#region Fields

		private readonly IWindowManager _windowManager;
		private readonly IEventAggregator _events;
		private readonly ITemplateRepository _templateRepository;
		private readonly TemplateAppendGridViewModel _appendGridViewModel;
		private readonly TemplateNewGridViewModel _newGridViewModel;
		/// <summary>
		/// While true, the depth setters skip grid filtering; OnLoad sets it true after registering
		/// the grids, and ClearTemplateFields and LoadTemplate set it back to false.
		/// </summary>
		private bool _load;
		/// <summary>
		/// Set only while AddTemplate selects the freshly created name, so the SelectedDataTemplate
		/// setter neither prompts to save nor reloads from the repository.
		/// </summary>
		private bool _isNewTemplate;
		private ITemplateModel _templateModel;
		private bool _showDrillholeDropDown;
		private BindableCollection<string> _dataTemplates;
		private string _selecteDataTemplate;
		private string _type;
		private readonly FileSelectionViewModel _fileSelectionModel;
		private readonly DrillholeProjectTableViewModel _drillholeProjectTable;
		private bool _isValid;
		private BindableCollection<string> _wellHoleIds;
		private BindableCollection<string> _depthFrom;
		private BindableCollection<string> _depthTo;
		private string _selectedDepthFrom;
		private string _selectedDepthTo;
		private string _selectedWellHoleId;
		/// <summary>
		/// Validity of each column queried through the IDataErrorInfo indexer; IsValid is false
		/// while any recorded entry is false.
		/// </summary>
		private Dictionary<string, bool> _validProperties;

		#endregion

		#region Ctor

		[ImportingConstructor]
		public TemplateViewModel(IWindowManager windowManager, IEventAggregator events, ITemplateRepository templateRespository,
			TemplateAppendGridViewModel appendGridViewModel, TemplateNewGridViewModel newGridViewModel, DrillholeProjectTableViewModel drillholeProjectViewModel,
			FileSelectionViewModel fileSelectionModel)
		{
			_events = events;
			// Handlers run on the thread that publishes the event.
			_events.SubscribeOnPublishedThread(this);
			_windowManager = windowManager;
			_templateRepository = templateRespository;
			_fileSelectionModel = fileSelectionModel;
			_appendGridViewModel = appendGridViewModel;
			_newGridViewModel = newGridViewModel;
			_drillholeProjectTable = drillholeProjectViewModel;
			_validProperties = new Dictionary<string, bool>();
			// Starts valid because no column has been checked yet.
			IsValid = true;
			DisplayName = Resources.LAS_TEMPLATE_MANAGER;
		}

		#endregion

		#region Members

		public void OK()
		{
			TryCloseAsync();
		}

		[Import(typeof(Func<ImportOptionsViewModel>))]
		public Func<ImportOptionsViewModel> CreateImportOptionsViewModel { get; set; }

		[Import(typeof(Func<TemplateCreateViewModel>))]
		public Func<TemplateCreateViewModel> CreateView { get; set; }
		
		/// <summary>
		/// Must run before the grids take part: the Items collection is empty until here, so
		/// ClearTemplateFields and the dirty tracking of grid field changes have no effect earlier.
		/// </summary>
		public void OnLoad()
		{
			_load = false;

			Items.Add(_appendGridViewModel);
			Items.Add(_newGridViewModel);
			ClearTemplateFields();

			foreach (var gridViewModel in Items)
			{
				gridViewModel.PropertyChanged += SubGridViewModel_PropertyChanged;
			}
			_load = true;

			DataTemplates = _templateRepository.GetAll().ToBindableCollection();
			if (DataTemplates.Count > 0)
			{
				// Goes through the SelectedDataTemplate setter, which loads this template from the
				// repository.
				SelectedDataTemplate = DataTemplates[0];
			}
		}

		/// <summary>
		/// Returns Yes only when the template is dirty, the user agrees and validation passes.
		/// Append templates use IsValid from the error indexer, and New templates use the New
		/// grid's own check instead. On any other path the caller should not save, and a failed
		/// check shows a required-fields message.
		/// </summary>
		public MessageBoxResult SaveMessageBox()
		{
			MessageBoxResult displayMessageBox = MessageBoxResult.No;

			if (IsDirty)
			{
				var messageBoxResult = _windowManager.ShowMessageBox(Resources.SAVE_TEMPLATE_QUESTION, DisplayName, MessageBoxButton.YesNo);
				if (messageBoxResult == MessageBoxResult.Yes)
				{
					bool projectValidated = IsValid;
					if (_templateModel.ModeType == TemplateType.New)
					{
						projectValidated = _newGridViewModel.IsValid();
					}

					if (projectValidated == false)
					{
						_windowManager.ShowMessageBox(Resources.FILL_IN_REQUIRED_FIELDS, DisplayName, MessageBoxButton.OK);
						displayMessageBox = MessageBoxResult.No;
					}
					else
					{
						displayMessageBox = MessageBoxResult.Yes;
					}
				}
			}
			return displayMessageBox;
		}

		/// <summary>
		/// Copies the selected name, well id and depth fields into the current model, then the
		/// mode-specific fields. A New template that fails its grid check returns without saving
		/// and stays dirty. Any exception is shown as a message instead of being rethrown.
		/// </summary>
		public void Save()
		{
			try
			{
				_templateModel.TemplateName = SelectedDataTemplate;
				_templateModel.WellId = SelectedWellHoleId;
				_templateModel.DepthFrom = SelectedDepthFrom;
				_templateModel.DepthTo = SelectedDepthTo;

				if (_templateModel.ModeType == TemplateType.Append)
				{
					// Append templates also store the mapping targets; New templates store only
					// the source fields.
					_templateModel.ConvertFromFields(_appendGridViewModel.GetSelectedFromFields());
					_templateModel.ToFields = _appendGridViewModel.GetSelectedToFields();
				}
				else
				{
					if (_newGridViewModel.IsValid() == false)
					{
						_windowManager.ShowMessageBox(Resources.FILL_IN_REQUIRED_FIELDS, DisplayName, MessageBoxButton.OK);
						return;
					}

					var fromFields = _newGridViewModel.GetSelectedFromFields();
					_templateModel.FromFields = fromFields;
				}

				_templateRepository.Save(_templateModel);
				// Cleared only after a successful repository save.
				IsDirty = false;
				_windowManager.ShowMessageBox(string.Format(Resources.TEMPLATE_SAVED, _templateModel.TemplateName), DisplayName);
			}
			catch (Exception exception)
			{
				_windowManager.ShowMessageBox(exception.Message, DisplayName);
			}
		}

		#endregion

		#region Properties

		private ITemplateModel TemplateModel
		{
			get { return _templateModel; }
			set
			{
				_templateModel = value;
			}
		}

		public bool ShowDrillholeDropDown
		{
			get
			{
				return _showDrillholeDropDown;
			}
			set
			{
				_showDrillholeDropDown = value;
				NotifyOfPropertyChange(() => ShowDrillholeDropDown);
			}
		}

		public BindableCollection<string> DataTemplates
		{
			get { return _dataTemplates; }
			set
			{
				_dataTemplates = value;
				NotifyOfPropertyChange(() => DataTemplates);
			}
		}

		public string SelectedDataTemplate
		{
			get { return _selecteDataTemplate; }
			set
			{
				// Save runs before the new name is stored, so the current template keeps its own name.
				if (value != null && _isNewTemplate == false && SaveMessageBox() == MessageBoxResult.Yes)
				{
					Save();
				}
				_selecteDataTemplate = value;
				NotifyOfPropertyChange(() => SelectedDataTemplate);
				// Loading after the notification means LoadTemplate reads the new name from the
				// backing field.
				if (value != null && _isNewTemplate == false)
				{
					LoadTemplate();
				}
			}
		}

		/// <summary>
		/// Offers to save the current template, then asks for a name and kind in a modal dialog. If
		/// the dialog is confirmed, it builds an empty model in memory. The repository receives it
		/// only when Save runs.
		/// </summary>
		public void AddTemplate()
		{
			// Save if dirty
			if(SaveMessageBox() == MessageBoxResult.Yes)
			{
				Save();
			}

			// 1, Open New Template
			TemplateCreateViewModel templateViewModel = CreateView();
			templateViewModel.ExistingTemplates = DataTemplates;
			templateViewModel.TemplateName = string.Empty;
			templateViewModel.New = true;
			
			// 2. Build the the param map that sets the new position of the window relative to parent
			Window owner = GetView() as Window;
			IDictionary<String, Object> settings = new System.Dynamic.ExpandoObject();
			// The dialog opens at the owner's left and top position, with this window as its
			// owner.
			settings["Left"] = owner.Left;
			settings["Top"] = owner.Top;
			settings["Owner"] = owner;

			// 3. show it as a modal window
			_windowManager.ShowDialog(templateViewModel, null, settings);

			if (templateViewModel.Valid)
			{
				// Keeps the SelectedDataTemplate setter below from calling LoadTemplate, which
				// would replace the model just created with a repository lookup.
				_isNewTemplate = true;
				// Clearing also resets IsDirty, so the new template is not offered for saving
				// until something is edited.
				ClearTemplateFields();
				_templateModel = _templateRepository.Create();
				if (templateViewModel.Append)
				{
					ActivateItemAsync(_appendGridViewModel);
					_templateModel.ModeType = TemplateType.Append;
					Type = Resources.TEMPLATE_TYPE_APPEND;
					ShowDrillholeDropDown = true;
					// Only Append templates pick a downhole table, so only they fill the table
					// list.
					_drillholeProjectTable.GetDownholeTables();
				}
				else
				{
					ActivateItemAsync(_newGridViewModel);
					ShowDrillholeDropDown = false;
					Type = Resources.TEMPLATE_TYPE_NEW;
					_templateModel.ModeType = TemplateType.New;
				}
				DataTemplates.Add(templateViewModel.TemplateName);
				SelectedDataTemplate = templateViewModel.TemplateName;
				_isNewTemplate = false;
			}
		}
		
		/// <summary>
		/// Does nothing when no template is loaded. After deletion the model is null, but
		/// ClearTemplateFields has already reset IsDirty. Selecting the first remaining name
		/// therefore skips the save prompt that would read the model.
		/// </summary>
		public void DeleteTemplate()
		{
			if (_templateModel != null)
			{
				var messageBoxResult = _windowManager.ShowMessageBox(Resources.DELETE_TEMPLATE_QUESTION, DisplayName, MessageBoxButton.YesNo);
				if (messageBoxResult == MessageBoxResult.Yes)
				{
					_templateRepository.Delete(_templateModel);
					ClearTemplateFields();
					_templateModel = null;
					DataTemplates = _templateRepository.GetAll().ToBindableCollection();
					if (DataTemplates.Count > 0)
					{
						SelectedDataTemplate = DataTemplates[0];
					}
					IsDirty = false;
				}
			}
		}

		public string Type
		{
			get { return _type; }
			set { _type = value;
				NotifyOfPropertyChange(() => Type);
			}
		}

		public FileSelectionViewModel FileSelection
		{
			get
			{
				return _fileSelectionModel;
			}
		}

		public DrillholeProjectTableViewModel DrillholeProjectTable
		{
			get
			{
				return _drillholeProjectTable;
			}

		}

		/// <summary>
		/// Raises no change notification; it only drives the save prompts.
		/// </summary>
		public bool IsDirty { get; set; }

		public bool IsValid
		{
			get { return _isValid; }
			set 
			{ 
				_isValid = value;
				NotifyOfPropertyChange(() => IsValid);
			}
		}

		public BindableCollection<string> WellHoleIds
		{
			get { return _wellHoleIds; }
			set
			{
				_wellHoleIds = value;
				NotifyOfPropertyChange(() => WellHoleIds);
			}
		}

		public BindableCollection<string> DepthFrom
		{
			get { return _depthFrom; }
			set
			{
				_depthFrom = value;
				NotifyOfPropertyChange(() => DepthFrom);
			}
		}

		public BindableCollection<string> DepthTo
		{
			get { return _depthTo; }
			set
			{
				_depthTo = value;
				NotifyOfPropertyChange(() => DepthTo);
			}
		}

		/// <summary>
		/// Every assignment marks the template dirty. Unless _load is set, the active grid is
		/// filtered with the pair [depth to, depth from], in that order.
		/// </summary>
		public string SelectedDepthFrom
		{
			get
			{
				return _selectedDepthFrom;
			}
			set
			{
				_selectedDepthFrom = value;
				NotifyOfPropertyChange(() => SelectedDepthFrom);
				IsDirty = true;

				if (!_load)
				{
					if (_templateModel != null)
					{
						if (_templateModel.ModeType == TemplateType.Append)
						{
							this._appendGridViewModel.Filter(new List<string>() {this._selectedDepthTo, this._selectedDepthFrom});
						}
						else
						{
							this._newGridViewModel.Filter(new List<string>() { this._selectedDepthTo, this._selectedDepthFrom });
						}
					}
				}
			}
		}

		public string SelectedDepthTo
		{
			get
			{
				return _selectedDepthTo;
			}
			set
			{
				_selectedDepthTo = value;
				NotifyOfPropertyChange(() => SelectedDepthTo);
				IsDirty = true;

				if (!_load)
				{
					if (_templateModel != null)
					{
						if (_templateModel.ModeType == TemplateType.Append)
						{
							this._appendGridViewModel.Filter(new List<string>() {this._selectedDepthTo, this._selectedDepthFrom});
						}
						else
						{
							this._newGridViewModel.Filter(new List<string>() { this._selectedDepthTo, this._selectedDepthFrom });
						}
					}
				}
			}
		}

		/// <summary>
		/// Also marks the template dirty on every assignment, including clears and loads, so
		/// callers reset IsDirty afterwards.
		/// </summary>
		public string SelectedWellHoleId
		{
			get
			{
				return _selectedWellHoleId;
			}
			set
			{
				_selectedWellHoleId = value;
				NotifyOfPropertyChange(() => SelectedWellHoleId);
				IsDirty = true;
			}
		}

		#endregion

		#region Private Members

		/// <summary>
		/// Replaces every field with the values of the template named by the backing field, then
		/// shows the grid for its mode. The setters used here mark the template dirty, so IsDirty
		/// is reset at the end.
		/// </summary>
		private void LoadTemplate()
		{
			ClearTemplateFields();

			_templateModel = _templateRepository.Get(_selecteDataTemplate);

			// A loaded template starts with no LAS file chosen.
			_fileSelectionModel.FilePath = "";
			
			// Until a LAS file is loaded, the only well id offered is the one stored in the
			// template.
			WellHoleIds = new List<string>() { _templateModel.WellId }.ToBindableCollection();
			SelectedWellHoleId = _templateModel.WellId;
			// Depth-to is still null from the clear at this point, so this filter call passes a
			// null first entry.
			SelectedDepthFrom = _templateModel.DepthFrom;
			SelectedDepthTo = _templateModel.DepthTo;
			// The choices are the template's field names with the two saved depth names added, so
			// the saved selections appear in the lists.
			DepthFrom = _templateModel.FromFields.Select(x => x.Name).AddRange(SelectedDepthFrom, SelectedDepthTo);
			DepthTo = _templateModel.FromFields.Select(x => x.Name).AddRange(SelectedDepthFrom, SelectedDepthTo);
			// Assigned again after both lists are replaced, which repeats the filter with both
			// depth values set.
			SelectedDepthTo = _templateModel.DepthTo;
			
			if (_templateModel.ModeType == TemplateType.Append)
			{
				Type = Resources.TEMPLATE_TYPE_APPEND;
				ActivateItemAsync(_appendGridViewModel);
				ShowDrillholeDropDown = true;
				_appendGridViewModel.LoadFromToFields(_templateModel.FromFields.Select(x => x.Name).ToList(), _templateModel.ToFields);
			
			}
			else
			{
				Type = Resources.TEMPLATE_TYPE_NEW;
				ShowDrillholeDropDown = false;
				ActivateItemAsync(_newGridViewModel);
				_newGridViewModel.LoadFields(_templateModel.FromFields);
			}
			IsDirty = false;
			_load = false;
		}

		/// <summary>
		/// Resets the view fields, the downhole table list, the file path and each registered grid.
		/// The setters mark the template dirty, so IsDirty is reset last. The template model itself
		/// is left untouched.
		/// </summary>
		public void ClearTemplateFields()
		{
			_load = false;
			Type = null;
			WellHoleIds = null;
			DepthFrom = null;
			DepthTo = null;
			DrillholeProjectTable.Clear();
			SelectedWellHoleId = null;
			SelectedDepthFrom = null;
			SelectedDepthTo = null;
			FileSelection.FilePath = null;
			foreach (var gridViewModel in Items)
			{
				gridViewModel.Clear();
			}
			IsDirty = false;
		}

		/// <summary>
		/// Opens the import options of the current template in a modal dialog placed over this
		/// window. Field aliases are offered only for New templates. The options are copied back
		/// and the template marked dirty only when the dialog's CanOK is true.
		/// </summary>
		public void ImportOptions()
		{
			if (_templateModel != null)
			{
				ImportOptionsViewModel importOptionsViewModel = CreateImportOptionsViewModel();
				importOptionsViewModel.ImportOptions = _templateModel.ImportOptions;
				if (_templateModel.ModeType == TemplateType.New)
				{
					importOptionsViewModel.ShowFieldAliases = true;
				}
				else
				{
					importOptionsViewModel.ShowFieldAliases = false;
				}
				// 2. Build the the param map that sets the new position of the window relative to parent
				Window owner = GetView() as Window;
				IDictionary<String, Object> settings = new System.Dynamic.ExpandoObject();
				settings["Left"] = owner.Left;
				settings["Top"] = owner.Top;
				settings["Owner"] = owner;

				// 3. show it as a modal window
				_windowManager.ShowDialog(importOptionsViewModel, null, settings); 
				
				if (importOptionsViewModel.CanOK)
				{
					IsDirty = true;
					_templateModel.ImportOptions = importOptionsViewModel.ImportOptions;
				}
			}
		}

		#endregion

		#region IDataError Memebers

		public string Error
		{
		  get { return null; }
		}
		
		/// <summary>
		/// Returns a message when a required selection is empty, else null. Each queried column
		/// records its result and recomputes IsValid. For example, querying "SelectedDepthFrom"
		/// while it is empty stores false and sets IsValid false until that column is queried again
		/// with a value. Other column names are stored as valid.
		/// </summary>
		public string this[string columnName]
		{
		  get
		  {
			  string result = null;

			  switch (columnName)
			  {
				  case "SelectedDataTemplate":
					   if (string.IsNullOrEmpty(this.SelectedDataTemplate)) result = Resources.SELECT_DATA_TEMPLATE;
					   break;
				  case "SelectedDepthFrom":
					   if (string.IsNullOrEmpty(this.SelectedDepthFrom)) result = Resources.SELECT_DEPTH_FROM_FIELD;
					   break;
				  case "SelectedDepthTo":
					   if (string.IsNullOrEmpty(this.SelectedDepthTo)) result = Resources.SELECT_DEPTH_TO_FIELD;
					   break;
				  case "SelectedWellHoleId":
					   if (string.IsNullOrEmpty(this.SelectedWellHoleId)) result = Resources.FIELD_SELECT_WELLID_FIELD;
					   break;
			  }
			  _validProperties[columnName] = string.IsNullOrEmpty(result);
			  ValidateProperties();
			  return result;
		  }
		}

		/// <summary>
		/// Reads only the columns queried so far, so IsValid is true until a failing column has
		/// been checked.
		/// </summary>
		private void ValidateProperties()
		{
			foreach (bool isPropertyValid in _validProperties.Values)
			{
				if (isPropertyValid == false)
				{
					IsValid = false;
					return;
				}
			}
			IsValid = true;
		}
		#endregion

		#region Overridden Members

		/// <summary>
		/// Offers to save, then allows closing whatever the outcome, even when validation stopped
		/// the save.
		/// </summary>
		public override System.Threading.Tasks.Task<bool> CanCloseAsync(System.Threading.CancellationToken cancellationToken)
		{
			// 1. Check if the we need to save
			if (SaveMessageBox() == MessageBoxResult.Yes)
			{
				Save();
			}

			return System.Threading.Tasks.Task.FromResult(true);
		}

		#endregion

		/// <summary>
		/// Only a change to a grid's field collection counts as an edit.
		/// </summary>
		private void SubGridViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			if (e.PropertyName == "FieldCollection")
			{
				IsDirty = true;
			}
		}

		/// <summary>
		/// Both async handlers call the synchronous handler and return an already completed task.
		/// </summary>
		public System.Threading.Tasks.Task HandleAsync(SelectedDownholeTable message, System.Threading.CancellationToken cancellationToken)
		{
		    Handle(message);
		    return System.Threading.Tasks.Task.FromResult(0);
		}

		public System.Threading.Tasks.Task HandleAsync(LasFileLoadedEvent message, System.Threading.CancellationToken cancellationToken)
		{
		    Handle(message);
		    return System.Threading.Tasks.Task.FromResult(0);
		}

		/// <summary>
		/// Loads the chosen table's fields into the Append grid whatever the current mode.
		/// </summary>
		public void Handle(SelectedDownholeTable message)
		{
			if (message != null)
			{
				_appendGridViewModel.LoadTableFields(message.TableName);
				IsDirty = true;
			}
		}

		/// <summary>
		/// Ignored when no template is loaded. The LAS file's well ids and field definitions
		/// replace those of the model, and both depth lists are rebuilt from the new field names.
		/// </summary>
		public void Handle(LasFileLoadedEvent message)
		{
			if (message != null && this._templateModel != null)
			{
				_templateModel.WellHoleIDCollection = message.WellholeIDCollection.ToList();
				this._templateModel.ConvertFromFields(message.DefinitionCollection.ToList());
				WellHoleIds = _templateModel.WellHoleIDCollection.ToBindableCollection();
				DepthFrom = _templateModel.FromFields.Select(x => x.Name).ToBindableCollection();
				DepthTo = _templateModel.FromFields.Select(x => x.Name).ToBindableCollection();
				// The previous depth choices may not exist in the new file, so both are cleared.
				SelectedDepthFrom = null;
				SelectedDepthTo = null;

				if (_templateModel.ModeType == TemplateType.Append)
				{
					_appendGridViewModel.UpdateFromFieldsDropDown(_templateModel.FromFields.Select(x => x.Name).ToList());
					// Append grids get the new source names and have their mappings reset to none;
					// New grids reload their fields.
					_appendGridViewModel.UpdateFieldCollectionToNone();
				}
				else
				{
					_newGridViewModel.LoadFields(_templateModel.FromFields);
				}

				IsDirty = true;
			}
		}

		/// <summary>
		/// Disposes only the downhole table view model.
		/// </summary>
		public void Dispose()
		{
			if (_drillholeProjectTable != null)
			{
				_drillholeProjectTable.Dispose();
			}
		}
	}
}
