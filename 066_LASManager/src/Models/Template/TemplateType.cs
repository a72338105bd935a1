namespace LASManager.Models.Template
{
    /// <summary>
    /// Whether an import targets an existing table or a new one.
    /// </summary>
    public enum TemplateType
    {
        Append,
        New //create drillhole table based on template
    }
}
