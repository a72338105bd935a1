using System.ComponentModel.Composition;
namespace LASManager.Models.Template
{
    [Export]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public class FromField : IFromField 
    {
        /// <summary>
        /// Creates the field with its name, data type and size.
        /// </summary>
        public FromField(string name, string dataType, string size)
        {
            Name = name;
            DataType = dataType;
            Size = size;
        }

        /// <summary>
        /// Parameterless constructor so the field can be created empty, also by MEF, and filled
        /// through its setters.
        /// </summary>
        [ImportingConstructor]
        public FromField() { }

        public string Name { get; set; }
        public string DataType { get; set; }
        public string Size { get; set; }    
    }
}
