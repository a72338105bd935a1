namespace Galrono.IO.LASImport
{
    /// <summary>
    /// Whether an import appends to an existing downhole table or creates a new one.
    /// </summary>
    public enum TemplateType
    {
        Append,
        New
    }
}
