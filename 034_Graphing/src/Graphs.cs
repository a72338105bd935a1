/*
 * Keeps an ordered collection of graphs, forwards each member's change events upward and announces
 * collection changes through a debounced notification. Add, Insert and the indexer setter give
 * each new graph the stored display when it accepts one, subscribe to its OnGraphChanged and
 * immediately raise OnGraphChanged with the graph. Every structural or member change also calls
 * RaiseOnChanged, which starts a one-shot timer so a burst of changes ends in a single OnChanged.
 * Lookups match graphs by exact runtime type or by name, and the type lookups can pick the nth
 * match counted from either end.
 */
using System;
using System.Timers;
using System.Collections;
using System.Collections.Generic;
using Galrono.Graph.PointData;


namespace Graphing
{
    public class Graphs : CollectionBase, IDisposable
    {
        #region event handling

        /// <summary>
        /// Debounce timer: one-shot (AutoReset is false in the constructor), it fires OnChanged 200
        /// ms after the first change in a burst.
        /// </summary>
        private Timer _changeEndTimer = new Timer(200);
        public event GraphChangedHandler OnGraphChanged;
        public event EventHandler OnChanged;

        #endregion

        #region variables
        /// <summary>
        /// Display handed to graphs as they are added or inserted; setting Display does not update
        /// graphs already in the list.
        /// </summary>
        private IGraphDisplay _graphDisplay;
        private bool _isDisposed = false;

        #endregion

        #region properties

        public IDXGraphDisplay Display
        {
            set { _graphDisplay = value; }
        }
        public IGraph this[int index]
        {
            get
            {
                return List[index] as IGraph;
            }
            // The old graph is unhooked before being replaced so it stops forwarding its change
            // events through this collection.
            set
            {
                UnhookGraph(List[index] as IGraph);
                List[index] = value;
                RaiseOnChanged();
                HookGraph(value);
                //pass change events up the hierarch
                if (OnGraphChanged != null)
                    OnGraphChanged(this, new GraphChangedEventArgs(value, null));
            }
        }

        #endregion

        #region constructors/destructors

        public Graphs()
        {
            _changeEndTimer.AutoReset = false;
            // Elapsed is marshalled onto the viewport's thread, so OnChanged subscribers run there
            // rather than on a thread-pool thread.
            _changeEndTimer.SynchronizingObject = DeviceManager.Instance.Viewport;
            _changeEndTimer.Elapsed += new ElapsedEventHandler(changeEndTimer_Elapsed);
        }

        ~Graphs()
        {
            Dispose(false);
        }

        /// <summary>
        /// With disposing true, the handler is detached and the list cleared, which unhooks every
        /// graph; the timer is disposed on both paths, and the flag makes repeated calls do
        /// nothing.
        /// </summary>
        protected void Dispose(bool disposing)
        {
            if (!_isDisposed)
            {
                if (disposing)
                {
                    _changeEndTimer.Elapsed -= new ElapsedEventHandler(changeEndTimer_Elapsed);
                    this.Clear();
                }
                _changeEndTimer.Dispose();
                _isDisposed = true;
            }
        }

        #endregion

        #region Public Methods

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        private void changeEndTimer_Elapsed(object sender, ElapsedEventArgs e)
        {
            if (OnChanged != null)
                OnChanged(this, EventArgs.Empty);
        }
        /// <summary>
        /// Only the first call in a window starts the timer; later calls find it enabled and are
        /// merged into the same single OnChanged. With no OnChanged subscribers, nothing is
        /// scheduled.
        /// </summary>
        protected void RaiseOnChanged()
        {
            if (OnChanged != null)
            {
                if (_changeEndTimer.Enabled == false)
                    _changeEndTimer.Enabled = true;
            }

        }
        public int IndexOf(IGraph item)
        {
            return List.IndexOf(item);
        }
        public int Add(IGraph item)
        {
            // IDXDisplayHosted is checked first and gets the display cast to IDXGraphDisplay,
            // which is null if the stored display is not one.
            if (item is IDXDisplayHosted)
                ((IDXDisplayHosted)item).Display = _graphDisplay as IDXGraphDisplay;
            else if (item is IDisplayHosted)
                ((IDisplayHosted)item).Display = _graphDisplay;

            int i = List.Add(item);
            RaiseOnChanged();
            HookGraph(item);
            //pass change events up the hierarch
            if (OnGraphChanged != null)
                OnGraphChanged(this, new GraphChangedEventArgs(item, null));
            return i;
        }

        public int Insert(int nIndex, IGraph item)
        {
            if (item is IDXDisplayHosted)
                ((IDXDisplayHosted)item).Display = _graphDisplay as IDXGraphDisplay;
            else if (item is IDisplayHosted)
                ((IDisplayHosted)item).Display = _graphDisplay;
            // Returns the requested position, not a position looked up after insertion.
            int Index = nIndex;
            List.Insert(nIndex, item);
            RaiseOnChanged();
            HookGraph(item);
            //pass change events up the hierarch
            if (OnGraphChanged != null)
                OnGraphChanged(this, new GraphChangedEventArgs(item, null));
            return Index;
        }
        public void Clear()
        {
            for (int i = 0; i < List.Count; i++)
                UnhookGraph(List[i] as Graph);
            List.Clear();
        }        

        private void HookGraph(IGraph item)
        {
            if (item == null)
                return;
            item.OnGraphChanged += new GraphChangedHandler(OnGraphChangedHandler);
        }
        private void UnhookGraph(IGraph item)
        {
            if (item == null)
                return;

            item.OnGraphChanged -= new GraphChangedHandler(OnGraphChangedHandler);
        }

        public void Remove(IGraph item)
        {
            UnhookGraph(item);

            List.Remove(item);
            RaiseOnChanged();
        }

        /// <summary>
        /// Relays a member's change with this collection as sender, keeping the original graph and
        /// point object, and also schedules the debounced OnChanged.
        /// </summary>
        public void OnGraphChangedHandler(object obj, GraphChangedEventArgs args)
        {
            RaiseOnChanged();
            if (OnGraphChanged != null)
                OnGraphChanged(this, new GraphChangedEventArgs(args.graph, args.pointObj));
        }
        /// <summary>
        /// Walks from the end so RemoveAt does not shift indices still to be visited. Matching is
        /// by exact runtime type, so subclasses of the given type are kept. Disposable matches are
        /// disposed before removal.
        /// </summary>
        public int RemoveGraphType(Type type)
        {
            int removedCount = 0;
            for (int i = (this.Count - 1); i >= 0; i--)
            {
                if (this[i].GetType() == type)
                {
                    if (this[i] is IDisposable)
                        ((IDisposable)this[i]).Dispose();
                    this.RemoveAt(i);
                    removedCount++;
                }
            }

            return removedCount;
        }
        /// <summary>
        /// Gets all graphs of type given type
        /// </summary>
        /// <param name="drillGroups">If true will go inside GraphOfGraphs and find all graphs of type</param>
        /// <param name="types">List of types</param>
        /// <returns></returns>
        public IGraph[] AllGraphsOfTypes(bool drillGroups, params Type[] types)
        {
            List<IGraph> returnGraphs = new List<IGraph>();

            for (int i = 0; i < this.Count; i++)
            {
                if (drillGroups == true && this[i].GetType() == typeof(GraphOfGraphs))
                    returnGraphs.AddRange(((GraphOfGraphs)this[i]).GetAllGraphTypes(types));
                foreach (var type in types)
                {
                    if (this[i].GetType() == type)
                        returnGraphs.Add(this[i]);
                }
                
            }

            return returnGraphs.ToArray();
        }

        /// <summary>
        /// Gets the first graph of a given type where the graph types are in precedence order
        /// </summary>
        /// <param name="types">Type list in desiered precedence order</param>
        /// <returns></returns>
        public IGraph FirstGraphOfType(params Type[] types)
        {
            foreach (var type in types)
            {
                var index = IndexOfGraphType(type, 1);
                if (index >= 0)
                    return this[index];
            }

            return null;
        }

        public IGraph LastGraphOfType(params Type[] types)
        {
            foreach (var type in types)
            {
                var index = IndexOfGraphType(type, -1);
                if (index >= 0)
                    return this[index];
            }

            return null;
        }

        /// <summary>
        /// A positive index n picks the nth match from the start and a negative index -n the nth
        /// from the end; zero acts like 1. Example with types [A, B, A, A] and index 2: i=0 matches
        /// and index drops to 1, i=2 matches and 2 is returned. With index -2: i=3 matches and
        /// index rises to -1, i=2 matches and 2 is returned. The result is -1 when there are too
        /// few matches.
        /// </summary>
        public int IndexOfGraphType(Type type, int index)
        {
            if (index < 0)
            {
                for (int i = (this.Count - 1); i >= 0; i--)
                {
                    if (this[i].GetType() == type)
                    {
                        if (index >= -1)
                            return i;
                        else
                            index++;
                    }                       
                }
            }
            else
            {
                for (int i = 0; i < this.Count; i++)
                {
                    if (this[i].GetType() == type)
                    {
                        if (index <= 1)
                            return i;
                        else
                            index--;
                    }
                }
            }

            return -1;
        }
        /// <summary>
        /// Removes only the match returned by IndexOfGraphName, disposing it first when it is
        /// disposable, and reports whether anything was removed.
        /// </summary>
        public bool RemoveGraphName(string name)
        {
            int index = this.IndexOfGraphName(name);
            if (index >= 0)
            {
                if (this[index] is IDisposable)
                    ((IDisposable)this[index]).Dispose();
                this.RemoveAt(index);

                return true;
            }
            return false;
        }
        /// <summary>
        /// Searches from the end, so with duplicate names the last one is found.
        /// </summary>
        public int IndexOfGraphName(string name)
        {
            for (int i = (this.Count - 1); i >= 0; i--)
            {
                if (this[i].Name == name)
                    return i;
            }

            return -1;
        }

        #endregion
    }
}
