using System.IO;

namespace Galrono.StylesLibrary.BaseLibrary
{
    /// <summary>
    /// A picklist of styles kept in an XML file named with the type prefix and the picklist name,
    /// e.g. "l_Roads.xml".
    /// </summary>
    public abstract class PicklistBaseStyle : PicklistBase
    {
        private const string UNGROUPED = "(UNGROUPED)";
        private const string FILE_EXTENSION = ".xml";

        public abstract StylesCollection<StyleBase> Styles { get; }

        /// <summary>
        /// Writes the picklist when it or its styles changed; true when the file was written.
        /// </summary>
        public abstract bool Save();

        public abstract void RepathFileName(string picklistName);

        protected PicklistBaseStyle(string picklistName, string picklistDescription, bool isNew)
            : base(picklistName, picklistDescription, isNew)
        {
        }

        protected PicklistBaseStyle(string pathOfFile, string picklistName, string picklistDescription, bool isNew = false)
            : base(picklistName, picklistDescription, isNew)
        {
            FilePath = pathOfFile;
        }

        protected void AddPrefixToFileName(string directory, string prefix, string picklistName)
        {
            FilePath = Path.Combine(directory, prefix + picklistName + FILE_EXTENSION);
        }

        /// <summary>
        /// Moves the file to the name made from the prefix and the new picklist name, in the same
        /// folder, and marks the picklist changed so the next Save writes it there.
        /// </summary>
        protected void Repath(string prefix, string picklistName)
        {
            string oldPath = FilePath;
            AddPrefixToFileName(Path.GetDirectoryName(oldPath), prefix, picklistName);
            if (File.Exists(oldPath) && !File.Exists(FilePath))
                File.Move(oldPath, FilePath);
            MarkModified();
        }

        public bool IsEntityOrStylesDirty()
        {
            return EntityState != EntityStateType.Unchanged || Styles.IsDirty;
        }

        /// <summary>
        /// Deletes the picklist file; false when there was no file to delete.
        /// </summary>
        public bool Delete()
        {
            SetEntityState(EntityStateType.Deleted);
            if (string.IsNullOrEmpty(FilePath) || !File.Exists(FilePath))
                return false;
            File.Delete(FilePath);
            return true;
        }

        /// <summary>
        /// The group name as written to the file; ungrouped styles are written with an empty group.
        /// </summary>
        protected static string SaveGroup(string group)
        {
            if (string.IsNullOrEmpty(group) || group == UNGROUPED)
                return string.Empty;
            return group;
        }
    }
}
