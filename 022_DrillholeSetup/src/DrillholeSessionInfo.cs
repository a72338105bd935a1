using System;

namespace DrillholeSetup
{
    /// <summary>
    /// General setting for the section.
    /// </summary>
    public class DrillholeSessionInfo
    {
        /// <summary>
        /// Plain settings holder with no validation. Names and texts may be null, and the dates
        /// default to DateTime.MinValue until they are set.
        /// </summary>
        private string _name;
        private string _description;
        private string _comments;
        private string _workspaceName;
        /// <summary>
        /// Created and Modified are stored as given, with no time zone conversion and no check that
        /// Modified is not earlier than Created.
        /// </summary>
        private DateTime _created;
        private DateTime _modified;

        /// <summary>
        /// Name of the session.
        /// </summary>
        public string Name
        {
            get
            {
                return _name;
            }
            set
            {
                _name = value;
            }
        }
        /// <summary>
        /// Description of the session.
        /// </summary>
        public string Description
        {
            get
            {
                return _description;
            }
            set
            {
                _description = value;
            }
        }
        /// <summary>
        /// Comment on the session.
        /// </summary>
        public string Comments
        {
            get
            {
                return _comments;
            }
            set
            {
                _comments = value;
            }
        }
        /// <summary>
        /// Name of the workspace that contains the session.
        /// </summary>
        public string WorkspaceName
        {
            get
            {
                return _workspaceName;
            }
            set
            {
                _workspaceName = value;
            }
        }
        /// <summary>
        /// Created date.
        /// </summary>
        public DateTime Created
        {
            get
            {
                return _created;
            }
            set
            {
                _created = value;
            }
        }
        /// <summary>
        /// Modified date.
        /// </summary>
        public DateTime Modified
        {
            get
            {
                return _modified;
            }
            set
            {
                _modified = value;
            }
        }
    }
}
