/*
 * Message that carries the chosen template through the event aggregator to its subscribers.
 */
using LASManager.Models.Template;

namespace LASManager.ViewModels.Import
{
   public class LASTemplateSelected
    {
       public LASTemplateSelected() { }
       public ITemplateModel Template { get; set; }
    }
}
