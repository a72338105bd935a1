/*
 * Builds each new TemplateModel with a fresh ImportOptions, so no two templates made here share
 * import settings.
 */
using System.ComponentModel.Composition;


namespace LASManager.Models.Template
{
    [Export(typeof(ITemplateFactory))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public class TemplateFactory : ITemplateFactory
    {
        [Export]
        public ITemplateModel Create()
        {
            return new TemplateModel(new ImportOptions());
        }
    }
}
