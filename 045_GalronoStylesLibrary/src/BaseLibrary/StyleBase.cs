using System.ComponentModel;

namespace Galrono.StylesLibrary.BaseLibrary
{
    /// <summary>
    /// One named style of a picklist. Id is the display position and changes no state; the other
    /// edits mark the style Modified.
    /// </summary>
    public abstract class StyleBase : EntityObjectBase
    {
        private string _description;
        private string _comment;
        private string _group;

        [Browsable(false)]
        public int Id { get; set; }

        public string Description
        {
            get { return _description; }
            set { if (_description != value) { _description = value; MarkModified(); } }
        }

        public string Comment
        {
            get { return _comment; }
            set { if (_comment != value) { _comment = value; MarkModified(); } }
        }

        public string Group
        {
            get { return _group; }
            set { if (_group != value) { _group = value; MarkModified(); } }
        }

        /// <summary>
        /// A new style starts Added, one read from a file Unchanged.
        /// </summary>
        protected StyleBase(string description, string comment, bool isNew, string group)
        {
            _description = description;
            _comment = comment;
            _group = group;
            SetEntityState(isNew ? EntityStateType.Added : EntityStateType.Unchanged);
        }
    }
}
