/*
 * Factory contract whose Create method returns an ITemplateModel.
 */
namespace LASManager.Models.Template
{
    public interface ITemplateFactory
    {
        ITemplateModel Create();
    }
}
