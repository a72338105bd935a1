using System;
using System.Collections.Generic;
using System.Linq;

namespace Galrono.Graph.PointData
{
    /// <summary>
    /// Points are held in a SortedList keyed by IPointData.Key, so plain enumeration runs in
    /// ascending key order. Changes reported by the points are batched: bin, location and selection
    /// each set a flag, and a one-shot timer raises at most one event of each kind when it elapses.
    /// </summary>
    public class Points : ICollection<IPointData>, IDisposable, ICloneable
    {
        public event PointChangedHandler OnNewSelectionStarted;
        public event PointChangedHandler OnSelectionChanged;
        public event PointChangedHandler OnBinChanged;
        public event PointChangedHandler OnLocationChanged;


        protected SelectedPointsCollection _selected;

        /// <summary>
        /// This is the change timer's synchronizing object. When it is set, the batched change
        /// events are marshalled through it. When it is null, System.Timers.Timer raises them on a
        /// thread pool thread.
        /// </summary>
        public System.ComponentModel.ISynchronizeInvoke SynchronizingObject
        {
            get { return _changeEndTimer.SynchronizingObject; }
            set { _changeEndTimer.SynchronizingObject = value; }
        }

        protected SortedList<int, IPointData> _list;
        /// <summary>
        /// This is a 200 ms window. The timer is only enabled when it is not already running, so
        /// later changes in a burst do not restart it. A burst that starts at t=0 is reported at
        /// about t=200 ms, however long the burst lasts.
        /// </summary>
        private System.Timers.Timer _changeEndTimer = new System.Timers.Timer(200);
        private bool _binChanged;
        private bool _locationChanged;
        private bool _selectionChanged;
        protected bool _isDisposed;
        protected bool _allowDispose = true;
        /// <summary>
        /// While this is true, selection changes reported by points are dropped, and the bulk
        /// operation raises its own single event instead.
        /// </summary>
        private bool _supressSelectionEvents;

        public SelectedPointsCollection Selected { get { return _selected; } }

        /// <summary>
        /// Specify whether calls to dispose this object should actually automatically dispose
        ///  resources held by objects in this collection.
        ///  Even if this is false the Dispose method can continue to be called directly.
        /// </summary>
        public bool AllowDispose { get { return _allowDispose; } set { _allowDispose = value; } }

        private string _name;

        public string Name { get { return _name; } set { _name = value; } }

        public Points(System.ComponentModel.ISynchronizeInvoke synchronizingObject, string name) : this(synchronizingObject, name, 0) { }

        /// <summary>
        /// NOTE : THIS WILL BE UPDATED WITH NEXT FRAME OF DATA, SYNCH ANY ACCESS TO THIS WITH REPROCESSED MESSAGE IN ANY CALLING CLASS USED AS A CONTROL IN A FORM
        /// </summary>

        public Points(System.ComponentModel.ISynchronizeInvoke synchronizingObject, string name, int intialSize)
        {
            _list = new SortedList<int, IPointData>(intialSize);
            _selected = new SelectedPointsCollection(this);
            _pointChangedHandler = new PointChangedHandler(OnPointChangedHandler);
            // One-shot timer: each burst of changes arms it once, and it stays off until the next
            // change re-enables it.
            _changeEndTimer.AutoReset = false;
            _changeEndTimer.SynchronizingObject = synchronizingObject;
            _changeEndTimer.Elapsed += new System.Timers.ElapsedEventHandler(changeEndTimer_Elapsed);
            _name = name;
        }

        /// <summary>
        /// Attempts to duplicate the original set of points exactly, including the synching object and whether the clones are disposable.
        /// </summary>
        /// <param name="basePoints"></param>
        public Points(Points basePoints)
        {
            _list = new SortedList<int, IPointData>(basePoints.Count);
            _selected = new SelectedPointsCollection(this);
            _pointChangedHandler = new PointChangedHandler(OnPointChangedHandler);
            _changeEndTimer.AutoReset = false;
            _changeEndTimer.SynchronizingObject = basePoints.SynchronizingObject;
            _changeEndTimer.Elapsed += new System.Timers.ElapsedEventHandler(changeEndTimer_Elapsed);
            _name = basePoints.Name;
            // The points themselves are shared, not copied. Add hooks this instance to each point,
            // so both collections receive the same point's change events.
            foreach (var point in basePoints._list.Values)
            {
                this.Add(point);
            }
            // The array is cloned so that later edits to one collection's Order array do not show
            // up in the other.
            if (basePoints._order != null)
                Order = (int[])basePoints._order.Clone();
        }

        ~Points()
        {
            Dispose(false);
        }

        /// <summary>
        /// Dispose of calls that this class has made to unmanaged code.  If disposing is true then this may call the dispose() method of other managed objects.
        /// </summary>
        /// <param name="disposing">False if this method is being called from the finalizer</param>
        protected virtual void Dispose(bool disposing)
        {
            // This guard makes repeated calls harmless. It matters because the timer is set to
            // null below.
            if (!_isDisposed)
            {
                // Clearing touches other managed objects, so it runs only on an explicit Dispose
                // and never from the finalizer.
                if (disposing)
                {
                    // A new delegate instance still removes the handler, because delegate equality
                    // compares the target and the method.
                    _changeEndTimer.Elapsed -= new System.Timers.ElapsedEventHandler(changeEndTimer_Elapsed);
                    Clear();
                }
                _changeEndTimer.Dispose();
                _changeEndTimer = null;
                _isDisposed = true;
            }
        }

        /// <summary>
        /// Clears the points and disposes the change timer, provided disposing is allowed.
        /// </summary>
        public void Dispose()
        {
            // With AllowDispose false this does nothing at all. Finalization is not suppressed
            // either, so the finalizer still disposes the timer later.
            if (_allowDispose)
            {
                Dispose(true);
                GC.SuppressFinalize(this);
            }
        }

        /// <summary>
        /// Clones this object into a new Points object.  IPointData objects themselves are not cloned however.
        /// </summary>
        /// <returns>Points object</returns>
        public virtual object Clone()
        {
            // With AllowDispose false the same instance is returned, so changes made through the
            // result also change this collection.
            if (_allowDispose)
            {
                Points pts = new Points(SynchronizingObject, _name, _list.Count);
                // Copy lists
                foreach (var point in _list.Values)
                {
                    pts.Add(point);
                }
                if (_order != null)
                    pts.Order = (int[])_order.Clone();
                return pts;
            }
            else
            {
                return this;
            }
        }

        /// <summary>
        /// Each flag is cleared before its event is raised. A change made inside a handler sets the
        /// flag again and re-arms the timer, because a one-shot timer is already disabled while
        /// Elapsed runs. Events are raised in the order selection, location, bin.
        /// </summary>
        void changeEndTimer_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            if (_selectionChanged)
            {
                _selectionChanged = false;
                if (OnSelectionChanged != null)
                    OnSelectionChanged(this, PointChangedEventArgs.SelectionChanged);
            }
            if (_locationChanged)
            {
                _locationChanged = false;
                if (OnLocationChanged != null)
                    OnLocationChanged(this, PointChangedEventArgs.LocationChanged);
            }
            if (_binChanged)
            {
                _binChanged = false;
                if (OnBinChanged != null)
                    OnBinChanged(this, PointChangedEventArgs.BinChanged);
            }
        }

        /// <summary>
        /// Placeholder Method : Where there is an Append Point feature which will add points from an incremental source.
        /// </summary>
        public void AddRange(IEnumerable<IPointData> items)
        {
            // items is enumerated twice: once to insert and once to hook. A key already present
            // makes SortedList.Add throw ArgumentException.
            foreach (var item in items)
            {
                _list.Add(item.Key, item);
            }
            foreach (var item in items)
            {
                HookPoint(item);
            }
        }

        /// <summary>
        /// Special AddRange because Points is a generic type.  Slightly faster than generic AddRange.
        /// </summary>
        public void AddRange(Points items)
        {
            // Capacity is reserved before inserting so the list does not regrow. For example, 100
            // existing points plus 50 new ones gives a capacity of 150.
            _list.Capacity = _list.Count + items.Count;
            foreach (var item in items)
            {
                _list.Add(item.Key, item);
            }
            foreach (var item in items)
            {
                HookPoint(item);
            }
        }

        /// <summary>
        /// Add point to collection.
        /// </summary>
        /// <param name="item">Point to add.</param>
        public void Add(IPointData item)
        {
            // Keys must be unique. A duplicate makes SortedList.Add throw ArgumentException before
            // the point is hooked.
            _list.Add(item.Key, item);
            HookPoint(item);
        }

        public IPointData GetKey(int key)
        {
            // Throws KeyNotFoundException when the key is absent. Contains(int) tests for it
            // first.
            return _list[key];
        }

        /// <summary>
        /// Clears any selected points.  Fires selection changed events even if all points
        /// are already deselected.
        /// </summary>
        /// <returns>Whether there are any more points currently selected.</returns>
        public bool SelectClear()
        {
            // Returns false when nothing was selected. In that case no event is raised.
            bool isEmpty = false;
            if (!_selected.IsEmpty)
            {
                // Selection changes reported by points while the selection is cleared are ignored.
                // One OnSelectionChanged is raised directly, without waiting for the timer.
                _supressSelectionEvents = true;
                isEmpty = _selected.Clear();
                if (OnSelectionChanged != null)
                    OnSelectionChanged(this, PointChangedEventArgs.SelectionChanged);
                _supressSelectionEvents = false;
            }
            return isEmpty;
        }

        /// <summary>
        /// Select all points in the collection.
        /// </summary>
        public void SelectAll()
        {
            // Suppression covers the whole method, so per-point changes are not batched.
            // OnSelectionChanged is raised once at the end, synchronously.
            _supressSelectionEvents = true;
            // Starting from an empty selection, the first point is selected before
            // OnNewSelectionStarted fires, so handlers see a non-empty selection. The loop below
            // then skips that point. On an empty collection the event still fires.
            if (_selected.IsEmpty)
            {
                if (_list.Values.Count > 0)
                {
                    _list.Values[0].Selected = true;
                    _selected.Update(_list.Values[0]);
                }

                if (OnNewSelectionStarted != null)
                    OnNewSelectionStarted(this, PointChangedEventArgs.SelectionChanged);
            }
            for (int i = 0; i < _list.Values.Count; i++)
            {
                if (!_list.Values[i].Selected)
                {
                    _list.Values[i].Selected = true;
                    _selected.Update(_list.Values[i]);
                }
            }
            if (OnSelectionChanged != null)
                OnSelectionChanged(this, PointChangedEventArgs.SelectionChanged);
            _supressSelectionEvents = false;
        }

        /// <summary>
        /// Clear all points from collection.
        /// </summary>
        public void Clear()
        {
            // Selection is cleared while the points are still hooked, then each point is unhooked.
            // With AllowDispose false the points are detached but never told they were removed.
            SelectClear();
            for (int i = 0; i < _list.Values.Count; i++)
            {
                UnhookPoint(_list.Values[i]);
                if (_allowDispose)
                    _list.Values[i].RemovedFromPoints(this);   // Allow underlying source of point data to remove any last resources or references.
            }
            _list.Clear();
        }


        /// <summary>
        /// Determine if collection contains point.  Must be same object, this uses referential comparison.
        /// </summary>
        public bool Contains(IPointData item)
        {
            // This is a linear search by reference. Contains(int) looks up the key instead.
            return _list.Values.Contains(item);
        }


        /// <summary>
        /// Determine if collection contains specified key.
        /// </summary>
        public bool Contains(int key)
        {
            IPointData result;
            return _list.TryGetValue(key, out result);
        }

        /// <summary>
        /// Copy all points to array.
        /// </summary>
        public void CopyTo(IPointData[] array, int arrayIndex)
        {
            _list.Values.CopyTo(array, arrayIndex);
        }

        public int Count
        {
            get { return _list.Count; }
        }

        public int Capacity
        {
            get { return _list.Capacity; }
        }

        public bool IsReadOnly
        {
            get { return false; }
        }


        /// <summary>
        /// Remove the specified point
        /// </summary>
        /// <returns>Returns true if point was removed, false if point was not in collection</returns>
        public bool Remove(IPointData item)
        {
            // Unhooking and RemovedFromPoints happen even when the point was not in the collection
            // and the result is false.
            UnhookPoint(item);
            bool result = _list.Remove(item.Key);
            if (_allowDispose)
                item.RemovedFromPoints(this);   // Allow underlying source of point data to remove any last resources or references.
            return result;
        }



        /// <summary>
        /// Keys of the points in the logical order they should be visited in, as opposed to strictly
        /// their sorted order.  Setting this fires the location changed event.
        /// </summary>
        private int[] _order;

        /// <summary>
        /// Order holds keys, not positions. Setting it raises OnLocationChanged immediately, not
        /// through the timer. Setting it to null returns to key order.
        /// </summary>
        public int[] Order { get { return _order; } set { _order = value; if (OnLocationChanged != null) OnLocationChanged(this, PointChangedEventArgs.LocationChanged); } }



        /// <summary>
        /// Helper function which will switch between the ordered list indexing or normal data ordering depending on whether an order array has been found.
        /// </summary>
        private IPointData GetOrderedPointByIndex(int requestedIndex)
        {
            // Example: with keys {10, 20, 30} and Order {30, 10}, this[0] is key 30, this[1] is
            // key 10, and this[2] throws IndexOutOfRangeException. Every Order entry must be a key
            // that is present.
            if (_order == null)
            {
                return _list.Values[requestedIndex];
            }
            else
            {
                return _list[_order[requestedIndex]];
            }
        }

        /// <summary>
        /// Indexer for straight index lookup in data array.
        /// </summary>
        public IPointData this[int index]
        {
            get
            {
                return GetOrderedPointByIndex(index);
            }
            set
            {
                UnhookPoint(_list.Values[index]);
                _list.RemoveAt(index);
                _list.Add(value.Key, value);
                HookPoint(value);   // Hooks will set selected flag
            }
        }


        /// <summary>
        /// The point is handed to the selection collection as soon as it joins, so its current
        /// Selected state is taken into account.
        /// </summary>
        protected void HookPoint(IPointData point)
        {
            // The one stored delegate is attached here and detached in UnhookPoint. Each hook must
            // therefore be paired with exactly one unhook, because hooking twice registers the
            // handler twice.
            point.OnPointChanged += _pointChangedHandler;
            _selected.Update(point);
        }

        protected void UnhookPoint(IPointData point)
        {
            point.OnPointChanged -= _pointChangedHandler;
            _selected.Remove(point.Key);   // remove is safe to call if key doesn't exist in collection.
        }


        #region IEnumerable Members

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return this.GetEnumerator();
        }


        #endregion IEnumerable Members

        #region IEnumerable<IPointData> Members

        /// <summary>
        /// Enumeration follows key order and ignores Order. Adding or removing points during
        /// enumeration makes the SortedList enumerator throw InvalidOperationException.
        /// </summary>
        public IEnumerator<IPointData> GetEnumerator()
        {
            foreach (var point in _list.Values)
            {
                yield return point;
            }
        }


        #endregion IEnumerable<IPointData> Members

        PointChangedHandler _pointChangedHandler;

        /// <summary>
        /// This runs for every change a hooked point reports, on whatever thread the point raises
        /// it. Bin and location changes only set a flag and arm the timer.
        /// </summary>
        private void OnPointChangedHandler(object obj, PointChangedEventArgs args)
        {
            switch (args.changeType)
            {
                case PointChangedEventArgs.ChangeType.Bin:
                    if (!_changeEndTimer.Enabled)
                        _changeEndTimer.Enabled = true;
                    if (!_binChanged)
                    {
                        _binChanged = true;
                    }
                    break;
                case PointChangedEventArgs.ChangeType.Location:
                    if (!_changeEndTimer.Enabled)
                        _changeEndTimer.Enabled = true;
                    if (!_locationChanged)
                    {
                        _locationChanged = true;
                    }
                    break;
                case PointChangedEventArgs.ChangeType.Selection:
                    // During bulk selection operations the report is dropped entirely, including
                    // the update to _selected.
                    if (_supressSelectionEvents) return;
                    // This is captured before Update so that OnNewSelectionStarted fires only on
                    // the change from empty to non-empty, and fires at once rather than after the
                    // timer.
                    bool firstSelection = _selected.IsEmpty;
                    _selected.Update(obj as IPointData);
                    if (!_changeEndTimer.Enabled)
                        _changeEndTimer.Enabled = true;
                    if (!_selectionChanged)
                    {
                        _selectionChanged = true;
                    }
                    if (firstSelection && !_selected.IsEmpty && OnNewSelectionStarted != null)
                    {
                        OnNewSelectionStarted(this, PointChangedEventArgs.SelectionChanged);
                    }
                    break;
            }
        }



        /// <summary>
        /// Save to file.
        /// </summary>
        public bool SaveTo(string filename)
        {
            // Layout written: the PointsCollection root element, the version "1.2", then the
            // count. When the count is above zero, it is followed by the type name of the first
            // point, then the points or their keys, then Order. Any exception returns false, and a
            // partly written file may be left behind.
            bool ok = true;
            try
            {
                System.Xml.XmlWriterSettings settings = new System.Xml.XmlWriterSettings();
                settings.Indent = true;
                settings.NewLineOnAttributes = true;
                using (System.Xml.XmlWriter xmWriter = System.Xml.XmlWriter.Create(filename, settings))
                {
                    var intSerializer = new System.Xml.Serialization.XmlSerializer(typeof(int));
                    var strSerializer = new System.Xml.Serialization.XmlSerializer(typeof(string));
                    var intArraySerializer = new System.Xml.Serialization.XmlSerializer(typeof(int[]));

                    //Write out Root Element
                    xmWriter.WriteStartElement("PointsCollection");
                    // version string
                    strSerializer.Serialize(xmWriter, "1.2");
                    // Number of points
                    intSerializer.Serialize(xmWriter, this.Count);
                    if (this.Count > 0)
                    {
                        // The first point alone decides the type. Every point is then written with
                        // that type's serializer.
                        string underlyingType = _list.Values[0].GetType().ToString();
                        strSerializer.Serialize(xmWriter, underlyingType);

                        if (underlyingType == typeof(DetachedPointData).ToString())
                        {
                            var ptSerializer = new System.Xml.Serialization.XmlSerializer(typeof(DetachedPointData));
                            for (int i = 0; i < this.Count; i++)
                            {
                                // Points are written in key order. Order is saved separately
                                // below.
                                ptSerializer.Serialize(xmWriter, _list.Values[i]);
                            }
                        }
                        else if (underlyingType == typeof(WrappedPointData).ToString())
                        {
                            var ptSerializer = new System.Xml.Serialization.XmlSerializer(typeof(WrappedPointData));
                            for (int i = 0; i < this.Count; i++)
                            {
                                ptSerializer.Serialize(xmWriter, _list.Values[i]);
                            }
                        }
                        else
                        {
                            // Points of any other type are saved as keys only. Loading them again
                            // needs the base collection.
                            int[] intarray = new int[this.Count];
                            _list.Keys.CopyTo(intarray, 0);
                            intArraySerializer.Serialize(xmWriter, intarray);
                        }

                        //Serialize _order
                        intArraySerializer.Serialize(xmWriter, _order);
                    }

                    xmWriter.WriteEndElement();
                    xmWriter.Close();
                }
            }
            catch
            {
                ok = false;
            }
            return ok;
        }

        /// <summary>
        /// Copies data from file to existing point data structure.
        /// </summary>
        public bool LoadFrom(string filename, Points basePoints)
        {
            // Points are added to this collection without clearing it first. Any exception, such
            // as a missing file, bad XML, an unknown key or a duplicate key, returns false and
            // keeps the points read so far.
            bool ok = true;
            try
            {
                using (System.IO.TextReader textReader = new System.IO.StreamReader(filename))
                {

                    System.Xml.XmlReader xmlReader = System.Xml.XmlReader.Create(textReader);

                    var intSerializer = new System.Xml.Serialization.XmlSerializer(typeof(int));
                    var strSerializer = new System.Xml.Serialization.XmlSerializer(typeof(string));
                    var intArraySerializer = new System.Xml.Serialization.XmlSerializer(typeof(int[]));

                    xmlReader.ReadStartElement();

                    //Read Version
                    string versionText = (string)strSerializer.Deserialize(xmlReader);
                    // Every version writes the point count second, so it is read before switching
                    // on the version.
                    int pointCount = (int)intSerializer.Deserialize(xmlReader);
                    switch (versionText)
                    {
                        // Version 1.0 stores no type name. Each stored number is used as a
                        // position in basePoints, and that lookup follows basePoints' Order when
                        // it is set.
                        case("1.0"):
                        if (pointCount > 0)
                        {
                            int[] indexes = (int[])intArraySerializer.Deserialize(xmlReader);

                            foreach (int index in indexes)
                            {
                                this.Add(basePoints[index]);
                            }
                        }
                        break;


                        //Add New Point Info Serialization
                        case("1.1"):
                        {
                            //Check the Underlying Type of points
                            string underlyingType = (string)strSerializer.Deserialize(xmlReader);
                            if (underlyingType == typeof(DetachedPointData).ToString())
                            {
                                //Retrieve Detached Points Array
                                var ptSerializer = new System.Xml.Serialization.XmlSerializer(typeof(DetachedPointData));
                                for (int i = 0; i < pointCount; i++)
                                {
                                    DetachedPointData basePoint = (DetachedPointData)ptSerializer.Deserialize(xmlReader);
                                    this.Add(basePoint);
                                }
                            }
                            else if (underlyingType == typeof(WrappedPointData).ToString())
                            {
                                var ptSerializer = new System.Xml.Serialization.XmlSerializer(typeof(WrappedPointData));
                                for (int i = 0; i < pointCount; i++)
                                {
                                    WrappedPointData basePoint = (WrappedPointData)ptSerializer.Deserialize(xmlReader);
                                    // Wrapped points are rebound by key to the matching point in
                                    // basePoints. GetKey throws when the key is missing there.
                                    basePoint.PointData = basePoints.GetKey(basePoint.Key);
                                    this.Add(basePoint);
                                }
                            }
                            else // _list consists of basePoints[index]
                            {
                                if (pointCount > 0)
                                {
                                    int[] indexes = (int[])intArraySerializer.Deserialize(xmlReader);

                                    foreach (int index in indexes)
                                    {
                                        this.Add(basePoints[index]);
                                    }
                                }
                            }
                        }
                        break;


                        // Version 1.2 adds Order after the points. It is assigned to the field
                        // directly, so OnLocationChanged is not raised.
                        case ("1.2"):
                        if (pointCount > 0)
                        {
                            //Check the Underlying Type of points
                            string underlyingType = (string)strSerializer.Deserialize(xmlReader);
                            if (underlyingType == typeof(DetachedPointData).ToString())
                            {
                                //Retrieve Detached Points Array
                                var ptSerializer = new System.Xml.Serialization.XmlSerializer(typeof(DetachedPointData));
                                for (int i = 0; i < pointCount; i++)
                                {
                                    DetachedPointData basePoint = (DetachedPointData)ptSerializer.Deserialize(xmlReader);
                                    this.Add(basePoint);
                                }
                            }
                            else if (underlyingType == typeof(WrappedPointData).ToString())
                            {
                                var ptSerializer = new System.Xml.Serialization.XmlSerializer(typeof(WrappedPointData));
                                for (int i = 0; i < pointCount; i++)
                                {
                                    WrappedPointData basePoint = (WrappedPointData)ptSerializer.Deserialize(xmlReader);
                                    basePoint.PointData = basePoints.GetKey(basePoint.Key);
                                    this.Add(basePoint);
                                }
                            }
                            else // _list consists of basePoints keys
                            {
                                if (pointCount > 0)
                                {
                                    int[] keys = (int[])intArraySerializer.Deserialize(xmlReader);

                                    foreach (int key in keys)
                                    {
                                        this.Add(basePoints.GetKey(key));
                                    }
                                }
                            }
                            //Deserialize _order
                            int[] tempOrder = (int[])intArraySerializer.Deserialize(xmlReader);
                            this._order = tempOrder;
                        }
                        break;

                        // Unrecognised versions are read the same way as 1.0.
                        default:

                        
                        if (pointCount > 0)
                        {
                            int[] indexes = (int[])intArraySerializer.Deserialize(xmlReader);

                            foreach (int index in indexes)
                            {
                                this.Add(basePoints[index]);
                            }
                        }
                        break;
                    }

                    xmlReader.ReadEndElement();
                    textReader.Close();
                }
            }
            catch
            {
                ok = false;
            }
            return ok;
        }
    }
}
