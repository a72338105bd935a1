/*
 * Exports a Func<TemplateCreateViewModel> through MEF, so each invocation returns a newly
 * constructed TemplateCreateViewModel.
 */
using LASManager.ViewModels.Template;
using System;
using System.ComponentModel.Composition;

namespace LASManager.Models.Factories
{
    public class TemplateCreateViewModelFactory
    {
        [Export((typeof(Func<TemplateCreateViewModel>)))]
        public TemplateCreateViewModel CreateTemplateView()
        {
            return new TemplateCreateViewModel();
        }
    }
}
