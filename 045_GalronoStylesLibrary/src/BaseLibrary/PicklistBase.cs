using System;
using System.Drawing;

namespace Galrono.StylesLibrary.BaseLibrary
{
    /// <summary>
    /// A picklist file: its name, description, path, icon and style groups.
    /// </summary>
    public abstract class PicklistBase : EntityObjectBase, IEquatable<PicklistBase>
    {
        private string _name;
        private string _description;
        private Groups _groups;

        public string Name
        {
            get { return _name; }
            set { if (_name != value) { _name = value; MarkModified(); } }
        }

        public string Description
        {
            get { return _description; }
            set { if (_description != value) { _description = value; MarkModified(); } }
        }

        public string FilePath { get; set; }

        public Bitmap Icon { get; set; }

        public Groups Groups
        {
            get
            {
                if (_groups == null)
                    _groups = new Groups();
                return _groups;
            }
        }

        protected PicklistBase(string name, string description, bool isNew)
        {
            _name = name;
            _description = description;
            SetEntityState(isNew ? EntityStateType.Added : EntityStateType.Unchanged);
        }

        /// <summary>
        /// Any picklist with the same name and description counts as equal here; the derived
        /// classes compare their styles as well.
        /// </summary>
        public override bool Equals(object other)
        {
            return Equals(other as PicklistBase);
        }

        public bool Equals(PicklistBase other)
        {
            if (other == null)
                return false;
            return string.Equals(_name, other._name) && string.Equals(_description, other._description);
        }

        public override int GetHashCode()
        {
            return _name == null ? 0 : _name.GetHashCode();
        }

        public override string ToString()
        {
            return _name;
        }
    }
}
