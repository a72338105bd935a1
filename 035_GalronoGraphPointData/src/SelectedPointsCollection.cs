/*
 * Keeps the currently selected points in a dictionary keyed by each point's GetHashCode, which for
 * the point types here is the row key. Update adds or removes a point according to its Selected
 * flag. Clear deselects every stored point and then empties the store.
 */
using System.Collections.Generic;

namespace Galrono.Graph.PointData
{
	public class SelectedPointsCollection: IEnumerable<IPointData>
	{
		private Points _basePoints;
		private bool _pauseSelectionUpdate = false;
        private Dictionary<int, IPointData> _store = new Dictionary<int, IPointData>();
		public bool IsEmpty
		{
			get { return this._store.Count == 0; }
		}
		public int Count
		{
			get { return this._store.Count; }
		}
		public SelectedPointsCollection(Points points)
		{
            this._basePoints = points;
		}
		System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
		{
			return this.GetEnumerator();
		}
		public IEnumerator<IPointData> GetEnumerator()
		{
			foreach (IPointData pointValue in this._store.Values) {
                yield return pointValue;
            }
		}
		/// <summary>
		/// Throws KeyNotFoundException when no selected point has that key.
		/// </summary>
		public IPointData GetKey(int key)
		{
			return this._store[key];
		}
		public bool Clear()
		{
            if (this._store.Count == 0)
            {
                return false;
            }
            // While the store is being enumerated, setting Selected to false may lead back into
            // Update. The flag makes Update return at once, so the dictionary is not modified
            // mid-enumeration (which would throw). The store is emptied in one step afterwards.
            this._pauseSelectionUpdate = true;
            foreach (IPointData pointValue in this._store.Values)
            {
                pointValue.Selected = false;
            }
            this._store.Clear();
            this._pauseSelectionUpdate = false;

            return true;
        }
		public void Remove(int key)
        {
            this._store.Remove(key);
		}
		/// <summary>
		/// A selected point is added once; a later point with the same key is not stored. A
		/// deselected point is removed by key, and removing a key that is not there does nothing.
		/// </summary>
		public void Update(IPointData point)
		{
			if (this._pauseSelectionUpdate) {
                return;
            }
            if (point.Selected)
            {
                try
                {
                    int nKey = point.GetHashCode();
                    if (!this._store.ContainsKey(nKey)) {
                        this._store.Add(nKey, point);
                    }
                } catch { }
            } else {
                this._store.Remove(point.GetHashCode());
            }
        }
	}
}
