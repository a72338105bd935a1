namespace Galrono.IO.LASImport
{
    /// <summary>
    /// A template field: its name, and for new tables its data type ("Character" or "Float") and width.
    /// </summary>
    public interface IField
    {
        string Name { get; set; }
        string DataType { get; set; }
        string Size { get; set; }
    }
}
