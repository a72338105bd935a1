using System.Windows;
using Microsoft.Win32;

namespace QuickSettingsEditor.Model
{
    /// <summary>
    /// One editable entry, whose store could be a registry value, an INI key, or a header.
    /// </summary>
    interface ISetting
    {
        ISettingName SettingName { get; }
        /// <summary>
        /// Gets or sets the value of the setting.
        /// </summary>
        object Value { get; set; }

        /// <summary>
        /// Gets the description.
        /// </summary>
        /// <value>The description.</value>
        string Description { get; }

        /// <summary>
        /// Gets or sets the grouping.
        /// </summary>
        /// <value>The grouping.</value>
        string Grouping { get; set; }

        /// <summary>
        /// Forces the write of the value 
        /// </summary>
        bool Save();
    }

    interface ISettingName
    {
        string Name { get; }
    }
}
