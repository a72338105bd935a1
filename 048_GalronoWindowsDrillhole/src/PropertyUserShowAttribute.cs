using System;

namespace Galrono.Windows.Drillhole
{
    /// <summary>
    /// Marks a log property as one offered to the user in the log's property view.
    /// </summary>
    public class PropertyUserShowAttribute : Attribute
    {
    }
}
