using System.ComponentModel;

namespace Galrono.StylesLibrary.BaseLibrary
{
    /// <summary>
    /// Tracks whether an object is new, changed, deleted or unchanged since it was last saved.
    /// </summary>
    public abstract class EntityObjectBase
    {
        public enum EntityStateType
        {
            Unchanged,
            Added,
            Modified,
            Deleted,
            Save
        }

        private EntityStateType _entityState = EntityStateType.Unchanged;

        [Browsable(false)]
        public EntityStateType EntityState
        {
            get { return _entityState; }
            set { _entityState = value; }
        }

        public void SetEntityState(EntityStateType state)
        {
            _entityState = state;
        }

        /// <summary>
        /// An edit marks an unchanged object Modified; a new or deleted one keeps its state.
        /// </summary>
        protected void MarkModified()
        {
            if (_entityState == EntityStateType.Unchanged || _entityState == EntityStateType.Save)
                _entityState = EntityStateType.Modified;
        }
    }
}
