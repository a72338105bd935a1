/*
 * Exposes a Func<ImportOptionsViewModel> through MEF that wraps a new, separate ImportOptions
 * instance on every call.
 */
using LASManager.Models.Template;
using LASManager.ViewModels.Template;
using System;
using System.ComponentModel.Composition;

namespace LASManager.Models.Factories
{
    public class ImportOptionsViewModelFactory
    {
        [Export(typeof(Func<ImportOptionsViewModel>))]
        public ImportOptionsViewModel CreateImportOptionsViewModel()
        {
            return new ImportOptionsViewModel(new ImportOptions());
        }
    }
}
