/*
 * Keeps an ordered in-memory list of drillhole sections for a project, exposes it as an IList, and
 * adds lookup by section name. Every IList and ICollection member forwards directly to the inner
 * List. All members are virtual, so a derived manager can layer loading or persistence on top, and
 * Refresh is the empty hook for reloading.
 */
using System;
using System.Collections.Generic;
using System.Data.OleDb;
using System.Xml.Serialization;

namespace Galrono.IO.Drillholes
{
    public class DrillholeSectionManager : IList<DrillholeSection>
    {
        /// <summary>
        /// Protected so derived managers can reach the owning project.
        /// </summary>
        protected DrillholeProject _drillholeProject;
        protected List<DrillholeSection> _drillholeSections = new List<DrillholeSection>();

        public DrillholeSectionManager(DrillholeProject drillholeProject)
        {
            _drillholeProject = drillholeProject;
        }

        /// <summary>
        /// Does nothing here, so callers can invoke it unconditionally and derived managers decide
        /// what refreshing means.
        /// </summary>
        public virtual void Refresh()
        {
        }

        /// <summary>
        /// Linear scan using ordinal string equality. With duplicate names the first match wins,
        /// and a name with no match returns -1.
        /// </summary>
        public virtual int IndexOf(string sectionName)
        {
            for (int i = 0; i < _drillholeSections.Count; i++)
            {
                if (_drillholeSections[i].Name == sectionName)
                {
                    return i;
                }
            }

            return -1;
        }

        #region IList<DrillholeSection> Members

        public virtual int IndexOf(DrillholeSection item)
        {
            return _drillholeSections.IndexOf(item);
        }

        public virtual void Insert(int index, DrillholeSection item)
        {
            _drillholeSections.Insert(index, item);
        }

        public virtual void RemoveAt(int index)
        {
            _drillholeSections.RemoveAt(index);
        }

        public virtual DrillholeSection this[int index]
        {
            get
            {
                return _drillholeSections[index];
            }
            set
            {
                _drillholeSections[index] = value;
            }
        }

        /// <summary>
        /// Both get and set go through IndexOf(name), so an unknown name becomes index -1 and the
        /// List throws ArgumentOutOfRangeException. Duplicate names resolve to the first section
        /// with that name.
        /// </summary>
        public virtual DrillholeSection this[string name]
        {
            get
            {
                return _drillholeSections[IndexOf(name)];
            }
            set
            {
                _drillholeSections[IndexOf(name)] = value;
            }
        }

        #endregion

        #region ICollection<DrillholeSection> Members

        public virtual void Add(DrillholeSection item)
        {
            _drillholeSections.Add(item);

            return;
        }

        public virtual void Clear()
        {
            _drillholeSections.Clear();
        }

        public virtual bool Contains(DrillholeSection item)
        {
            return _drillholeSections.Contains(item);
        }

        public virtual void CopyTo(DrillholeSection[] array, int arrayIndex)
        {
            _drillholeSections.CopyTo(array, arrayIndex);
        }

        public virtual int Count
        {
            get { return _drillholeSections.Count; }
        }

        public virtual bool IsReadOnly
        {
            get { return false; }
        }

        public virtual bool Remove(DrillholeSection item)
        {
            return _drillholeSections.Remove(item);
        }

        #endregion

        #region IEnumerable<DrillholeSection> Members

        public virtual IEnumerator<DrillholeSection> GetEnumerator()
        {
            return _drillholeSections.GetEnumerator();
        }

        #endregion

        #region IEnumerable Members

        /// <summary>
        /// Returns the same List enumerator as the generic version, so changing the list during
        /// enumeration throws InvalidOperationException either way.
        /// </summary>
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return _drillholeSections.GetEnumerator();
        }

        #endregion
    }
}
