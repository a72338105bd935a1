using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace Galrono.Graph.PointData
{
    /// <summary>
    /// Class for aoristic storage of points in map space with overridden recalcualting of weights
    /// </summary>
    public class AoristicPoints : Points
    {

        #region Fields
        private float _aoristicSelectionWeight;

        private float _aoristicWeight;
        #endregion
        /// <summary>
        /// Both totals start dirty so the first read calculates them.
        /// </summary>
        private bool _aoristicSelectionWeightDirty = true;
        private bool _aoristicWeightDirty = true;

        /// <summary>
        ///  Map from the points to a weight less than 1
        /// </summary>
        private Dictionary<Int32, float> _pointWeight = new Dictionary<int, float>();

        private List<IPointData> _hookList = new List<IPointData>();



        /// <summary>
        /// The Selection weight will be greater than count if not all selected events map to one point and some selected event maps to more than one point.
        /// e.g. and area.
        /// </summary>
        /// 
        public float AoristicSelectionWeight
        {
            get 
            {
                // The total is recalculated lazily on the first read after the selection changes,
                // and the cached value is returned until then.
                if(_aoristicSelectionWeightDirty)
                {
                    _aoristicSelectionWeight = CalculateAoristicSelectionWeight();
                    _aoristicSelectionWeightDirty = false;
                }
                return _aoristicSelectionWeight;
            }
        }

        /// <summary>
        /// The weight will be greater than count if not all events map to one point and some  event maps to more than one point.
        /// e.g. and area.
        /// </summary>
        /// 
        public float AoristicWeight
        {
            get
            {
                // This flag is set only by the add methods, so the cached total reflects only
                // points added through them.
                if (_aoristicWeightDirty)
                {
                    _aoristicWeight = CalculateAoristicWeight();
                    _aoristicWeightDirty = false;
                }
                return _aoristicWeight;
            }
        }

        /// <summary>
        /// Constructor requring a synchronising object
        /// </summary>
        /// <param name="synchronizingObject">Control on which the listening delegates will be invoked</param>
        public AoristicPoints(ISynchronizeInvoke synchronizingObject, String name)
            : base(synchronizingObject, name)
        {
            OnSelectionChanged += AoristicPoints_OnSelectionChanged;
        }
        public AoristicPoints(ISynchronizeInvoke synchronizingObject, String name, int intialSize)
            : base(synchronizingObject, name,intialSize)
        {
            OnSelectionChanged += AoristicPoints_OnSelectionChanged;
        }

        /// <summary>
        /// Only the selection total depends on the selection, so only its flag is reset here.
        /// </summary>
        void AoristicPoints_OnSelectionChanged(object obj, PointChangedEventArgs args)
        {
            _aoristicSelectionWeightDirty = true;
        }
        /// <summary>
        /// Disposes any managed objects
        /// </summary>
        /// <param name="disposing">Boolean indicating whether managed objects should be disposed.  
        /// False if called from a finaliser.  True if called through IDisposable interface.</param>
        protected override void Dispose(Boolean disposing)
        {
            if (!_isDisposed)
            {
                if (disposing)
                {
                    // Handlers are detached only when disposing through IDisposable, but hooked
                    // points are unhooked on either path.
                    OnSelectionChanged -= AoristicPoints_OnSelectionChanged;
                }
                foreach (IPointData p in _hookList)
                {
                    UnhookPoint(p);
                }
                _hookList.Clear();
            }

            base.Dispose(disposing);
        }
        /// <summary>
        /// Add aoristic points to the point dictionary, the first point determines the weight to be attached to all the points
        /// as they must have be expected to be within the same region
        /// </summary>
        /// <param name="items">Enumeration of points to add</param>
        /// <param name="weight">Value of the weight to assign (1 for actual events, less than 1 for aoristic) value of 0 will have NO NEGATIVE effect.
        /// This value can also represent magnitude of an event, e.g. weight of crime</param>
        /// <returns>The weighted count</returns>
        public float AddAoristicWeightedRange(IEnumerable<IPointData> items, float weight)
        {
            Int32 count = 0;

            // items is enumerated up to three times, so it must yield the same points on each
            // pass. Duplicate keys are skipped when adding to _list but still counted and still
            // hooked.
            foreach (IPointData pd in items)
            {
                count++;
                if (!_list.ContainsKey(pd.Key))
                {
                    _list.Add(pd.Key, pd);
                }
            }
            // An empty enumeration changes nothing and leaves the cached totals untouched.
            if (count == 0)
            {
                return 0.0f;
            }
            _aoristicWeightDirty = true;
            foreach (IPointData pd in items)
            {
                HookPoint(pd);
                // Every hooked point is recorded so Dispose can unhook it.
                _hookList.Add(pd);
            }
            // A weight of 1 is never stored, because a key absent from _pointWeight counts as 1 in
            // both totals. It follows that adding a point at weight 1 after a weighted add leaves
            // its stored weight unchanged.
            if (weight != 1.0f)
            {
                foreach (IPointData pd in items)
                {
                    // Weights accumulate per key, so a point added in several calls carries the
                    // sum. For example, 0.25 then 0.5 gives 0.75.
                    if (_pointWeight.ContainsKey(pd.Key))
                    {
                        _pointWeight[pd.Key] = _pointWeight[pd.Key] + weight;
                    }
                    else
                    {
                        _pointWeight.Add(pd.Key,weight);
                    }
                }
            }
            // The return value is count times weight, including any duplicates. For example, 4
            // points at 0.25 give 1.0.
            return count * weight;
        }

        public void AddAoristicWeighted(IPointData item, float weight)
        {
            Add(item);
            _aoristicWeightDirty = true;
            if (weight != 1.0f)
            {
                // Dictionary.Add throws if the key already has a stored weight, unlike the
                // accumulating range method.
                _pointWeight.Add(item.Key, weight);
            }
        }
        #region weights
        private float CalculateAoristicSelectionWeight()
        {
            float result = 0;

            float weight;
            // Each selected point counts as its stored weight, or as 1 if none is stored. For
            // example, selecting one plain point and two at 0.5 gives 2.0.
            foreach (IPointData p in _selected)
            {
                if (_pointWeight.TryGetValue(p.Key, out weight))
                {
                    result += weight;
                }
                else
                {
                    result++;
                }
            }
            return result;
        }

        private float CalculateAoristicWeight()
        {
            float result = 0;

            float weight;
            // This applies the same rule as the selection total, summed over every stored point.
            foreach (KeyValuePair<int, IPointData> p in _list)
            {
                if (_pointWeight.TryGetValue(p.Key, out weight))
                {
                    result += weight;
                }
                else
                {
                    result++;
                }
            }
            return result;
        }
        #endregion   
   }
}
