/*
 * Describes one source field by name, data type and size, all held as strings.
 */
namespace LASManager.Models.Template
{
    public interface IFromField
    {
        string Name { get; set; }
        string DataType { get; set; }
        string Size { get; set; }
    }
}
