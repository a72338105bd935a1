/*
 * Store of templates that can create, list names, fetch by name, save and delete ITemplateModel
 * objects.
 */
namespace LASManager.Models.Template
{
    using System.Collections.Generic;

    public interface ITemplateRepository
    {
        ITemplateModel Create();
        IEnumerable<string> GetAll();
        ITemplateModel Get(string name);
        bool Save(ITemplateModel template);
        bool Delete(ITemplateModel template);
    }
}
