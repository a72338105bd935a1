namespace PointClassification
{
    /// <summary>
    /// The symbol style the controls work out for one data table row, when the caller asks for
    /// styles back instead of table edits: colour (RGB), size, and font family and shape code.
    /// </summary>
    public class SymbolInfo
    {
        public int Color { get; set; }
        public int Size { get; set; }
        public string Family { get; set; }
        public int Code { get; set; }
    }
}
