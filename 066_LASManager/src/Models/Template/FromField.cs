using System.ComponentModel.Composition;
namespace LASManager.Models.Template
{
    [Export]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public class FromField : IFromField 
    {
        /// <summary>
        /// MEF fills name, data type and size as imports when composing through this constructor.
        /// </summary>
        [ImportingConstructor]
        public FromField(string name, string dataType, string size)
        {
            Name = name;
            DataType = dataType;
            Size = size;
        }

        /// <summary>
        /// Parameterless constructor so the field can be created empty and filled through its
        /// setters.
        /// </summary>
        public FromField() { }

        public string Name { get; set; }
        public string DataType { get; set; }
        public string Size { get; set; }    
    }
}
