/*
 * Shows a horizontal strip of tab buttons keyed by string, one per table, and keeps it fitted to
 * the control's width by hiding tabs that overflow and bringing hidden ones back when room frees
 * up. The control is itself the dictionary of its tabs: adding a pair also wires the tab's events
 * and docks it at the right end of pnlTabs, and removing one undocks and disposes it. Selecting,
 * dragging, closing and the dropdown menu all lead to AddRemoveTabs, which measures tab positions
 * and uses recentlySeen and lastKnownWidth to pick what to hide or restore. Because every tab is
 * docked Left, their left-to-right order comes from z-order.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using TableValidator.Data;
using TableValidator.Events;

namespace TableValidator.UI
{
    public class SelectionControl : UserControl, IDictionary<string, TabButton>
    {
        public SelectionControl()
        {
            InitializeComponent();
            // Scrolling stays off so overflowing tabs are clipped; AddRemoveTabs then hides them
            // instead.
            pnlTabs.AutoScroll = false;
        }

        #region IDictionary Members

        private Dictionary<string, TabButton> Tabs = new Dictionary<string, TabButton>();
        /// <summary>
        /// Keys in the order used for restoring hidden tabs: new tabs are appended, a tab hidden
        /// for overflow moves to index 0, and restored tabs are dropped from the list.
        /// </summary>
        private List<string> recentlySeen = new List<string>();

        /// <summary>
        /// Null when no tab is active, because FirstOrDefault then yields a default pair whose Key
        /// is null.
        /// </summary>
        public string ActiveTab
        {
            get { return this.FirstOrDefault(e => e.Value.IsActive).Key; }
        }

        private void tab_TabClickSelect(object sender, TabButtonArgs e)
        {
            HandleTabSelect(e.Tab);
        }
        private void tab_TabDropped(object sender, TabButtonArgs e)
        {
            HandleTabDropped(((TabButton)sender).Key, e.Tab);
        }

        /// <summary>
        /// With Dock Left, BringToFront puts a tab at the right end of the row, so the source goes
        /// to the end and then every tab from the target onward is sent after it. Dropping D on B
        /// in A,B,C,D gives A,D,B,C; dropping A on C raises the target index to 3 and gives
        /// B,C,A,D. A null target (a drop on empty panel space) leaves the loop empty and moves the
        /// source to the far right.
        /// </summary>
        private void HandleTabDropped(string target, string source)
        {
            if (source == null || !ContainsKey(source)) { return; }

            //get our target index
            List<TabButton> ordered = this.GetTabsByPosition(true);
            // Indexes come from the order taken before any tab is moved, so the loop below still
            // walks the original positions.
            int targetIndex = target == null ? ordered.Count : ordered.IndexOf(this[target]);

            //get our source tab inded
            int sourceIndex = ordered.IndexOf(this[source]);

            //update our source index in case we are bringing it over.
            if(sourceIndex < targetIndex) { targetIndex++; }

            //bring everything after the target forward...
            this[source].BringToFront();
            for (int i = targetIndex; i < ordered.Count; i++)
            {
                if (ordered[i] != this[source])
                {
                    ordered[i].BringToFront();
                }
            }
        }

        /// <summary>
        /// Throws through the indexer if key is unknown. The early return means the event is not
        /// raised again for a tab that is already active.
        /// </summary>
        private void HandleTabSelect(string key)
        {
            //if this one is already active, don't worry...
            if (this[key].IsActive) { return; }

            foreach (var item in Values)
            {
                item.SetInactive();
            }
            
            this[key].SetActive();

            RaiseTabClickSelect(key);

            // Activating a tab can change which tabs fit, so the strip is refitted.
            AddRemoveTabs();
        }

        public event EventHandler<TabButtonArgs> TabClickSelect;
        protected void RaiseTabClickSelect(string tab)
        {
            if(TabClickSelect != null) { TabClickSelect(this, new TabButtonArgs(tab)); }
        }

        private void tab_TabClickClose(object sender, TabButtonArgs e)
        {
           RaiseTabClickClose(e.Tab);
        }

        /// <summary>
        /// Raising this does not remove anything; the tab goes away only when closeTab is called.
        /// </summary>
        public event EventHandler<TabButtonArgs> TabClickClose;
        protected void RaiseTabClickClose(string key)
        {
            if (TabClickClose != null) { TabClickClose(this, new TabButtonArgs(key)); }
        }

        /// <summary>
        /// When the closed tab was active, the tab that slides into its position is selected, or
        /// the last tab if it was at the far right; e.g. closing the active third of four tabs
        /// selects the former fourth.
        /// </summary>
        public void closeTab(string tab)
        {
            bool isActive = this[tab].IsActive;
            int eleLocation = this.GetTabsByPosition(true).IndexOf(this[tab]);

            //remove the item
            this.Remove(tab);
            // Refit before choosing a successor so positions reflect tabs restored into the freed
            // space.
            AddRemoveTabs();

            string selectedElement = null;
            if (isActive)
            {
                List<TabButton> ordered = GetTabsByPosition(true);
                if (eleLocation < ordered.Count)
                {
                    selectedElement = ordered[eleLocation].Key;
                }
                else if (ordered.Count > 0)
                {
                    selectedElement = ordered.Last().Key;
                }
                if (selectedElement != null) { this.Select(selectedElement); }

            }
        }

        /// <summary>
        /// Keyed by TableName; a table already present is ignored and its existing tab kept.
        /// </summary>
        public void Add(SelectedTable table)
        {
            TabButton val = new TabButton(table);
            if (!ContainsKey(table.TableName))
            {
                this.Add(table.TableName, val);
            }
        }

        /// <summary>
        /// Width left for tabs once the dropdown panel is taken out; e.g. 622 - 25 = 597, or the
        /// full width when the dropdown is collapsed to 0.
        /// </summary>
        private int maxSize
        {
            get { return this.Width - panel2.Width; }
        }

        /// <summary>
        /// Does nothing while there are no tabs; otherwise the key must exist or the indexer
        /// throws.
        /// </summary>
        public void Select(string tab)
        {
            if (this.Count > 0)
            {
                //update tabs?
                ReshuffleTabs(tab);
            }
        }

        #region IDictionary<string,TabButton> Members

        /// <summary>
        /// Dictionary.Add throws on a duplicate key before any event is wired. Only the select and
        /// drop events are hooked here, and the new tab is docked at the right end and then the
        /// strip refitted.
        /// </summary>
        public void Add(string key, TabButton value)
        {
            Tabs.Add(key, value);

            value.TabClickSelect += new EventHandler<TabButtonArgs>(tab_TabClickSelect);
            value.TabDropped += new EventHandler<TabButtonArgs>(tab_TabDropped);

            recentlySeen.Add(key);

            AddToPanel(value);
            AddRemoveTabs();
        }
        
        public bool ContainsKey(string key)
        {
            return Tabs.ContainsKey(key);
        }
        
        public ICollection<string> Keys
        {
            get { return Tabs.Keys; }
        }
        
        /// <summary>
        /// Unlike Dictionary.Remove this throws on an unknown key and otherwise returns true. The
        /// button is disposed, so callers must not use it afterwards.
        /// </summary>
        public bool Remove(string key)
        {
            TabButton val = this[key];

            //drop it from the display panel...
            this.pnlTabs.Controls.Remove(val);

            //now do the work.
            Tabs.Remove(key);

            //dispose of them?
            val.Dispose();
            val = null;

            //remove it from this spot...
            recentlySeen.Remove(key);

            return true;
        }
        
        public bool TryGetValue(string key, out TabButton value)
        {
            return Tabs.TryGetValue(key, out value);
        }
        
        public ICollection<TabButton> Values
        {
            get { return Tabs.Values; }
        }
        
        public TabButton this[string key]
        {
            get { return Tabs[key]; }
            // The setter only swaps the dictionary entry; it does not touch the panel, event
            // wiring or recentlySeen.
            set { Tabs[key] = value; }
        }

        #endregion

        #region ICollection<KeyValuePair<string,TabButton>> Members

        public void Add(KeyValuePair<string, TabButton> item)
        {
            this.Add(item.Key, item.Value);
        }

        public void Clear()
        {
            // Keys are copied first because Remove changes the dictionary during the loop.
            foreach (string key in Keys.ToList())
            {
                this.Remove(key);
            }
        }

        public bool Contains(KeyValuePair<string, TabButton> item)
        {
            return ((ICollection<KeyValuePair<string, TabButton>>)Tabs).Contains(item);
        }

        public void CopyTo(KeyValuePair<string, TabButton>[] array, int arrayIndex)
        {
            ((ICollection<KeyValuePair<string, TabButton>>)Tabs).CopyTo(array, arrayIndex);
        }

        public int Count
        {
            get { return Tabs.Count; }
        }

        public bool IsReadOnly
        {
            get { return false; }
        }

        public bool Remove(KeyValuePair<string, TabButton> item)
        {
            // Removes only when both key and button match the stored pair.
            return Contains(item) && this.Remove(item.Key);
        }

        #endregion

        #region IEnumerable<KeyValuePair<string,TabButton>> Members

        public IEnumerator<KeyValuePair<string, TabButton>> GetEnumerator()
        {
            return Tabs.GetEnumerator();
        }

        #endregion

        #region IEnumerable Members

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        #endregion

        #endregion

        /// <summary>
        /// Menu order is visible tabs left to right, then hidden tabs sorted by key, shown with
        /// ButtonFace; the active tab is highlighted. Item names are tab Names, which
        /// ToolButton_Click uses as keys, so each tab's Name must equal its key.
        /// </summary>
        private void btnDropDown_Click(object sender, EventArgs e)
        {
            ContextMenuStrip menu = new ContextMenuStrip();

            List<TabButton> tabList = GetTabsByPosition(true);

            var missingTabs = from tab in this.Select(pair => pair.Value)
                              where !tabList.Contains(tab)
                              orderby tab.Key
                              select tab;

            tabList.AddRange(missingTabs);


            foreach (TabButton tab in tabList)
            {
                // The 1x1 bitmap only fills the image slot until the table image is assigned.
                ToolStripMenuItem item = new ToolStripMenuItem(tab.Name, new Bitmap(1, 1), ToolButton_Click);
                item.Name = tab.Name;
                item.DisplayStyle = ToolStripItemDisplayStyle.ImageAndText;
                item.BackColor = !pnlTabs.Controls.Contains(tab) ? SystemColors.ButtonFace : item.BackColor;
                if (tab.IsActive)
                {
                    item.BackColor = SystemColors.Highlight;
                    item.ForeColor = SystemColors.Window;
                }
                item.Image = tab.Table.Image;

                menu.Items.Add(item);
            }

            // Opens at the button's top right edge in screen coordinates.
            menu.Show(this.btnDropDown.PointToScreen(new Point(this.btnDropDown.Width, 0)));
        }

        private void ToolButton_Click(object sender, EventArgs e)
        {
            ReshuffleTabs(((ToolStripMenuItem)sender).Name);
        }


        /// <summary>
        /// A hidden tab is first docked at the right end, then selected; the refit that follows
        /// hides tabs from the right until the row fits, keeping the active one. The visible case
        /// still refits because HandleTabSelect returns early for an already active tab.
        /// </summary>
        private void ReshuffleTabs(string key)
        {
            if (this.pnlTabs.Controls.ContainsKey(key))
            {
                HandleTabSelect(key);
                AddRemoveTabs();
                return;
            }
            else
            {
                //put this tab in front
                TabButton val = this[key];

                //activate it
                AddToPanel(val);
                HandleTabSelect(key);
                AddRemoveTabs();
            }
        }

        private List<TabButton> GetTabsByPosition()
        {
            return GetTabsByPosition(false);
        }

        /// <summary>
        /// Sorts by X, negated when descending, so the parameterless overload lists the rightmost
        /// tab first. The cast assumes pnlTabs holds only TabButtons.
        /// </summary>
        private List<TabButton> GetTabsByPosition(bool asc)
        {
            int mod = asc ? 1 : -1;
            var ordered = from Control control in this.pnlTabs.Controls
                               orderby mod * control.Location.X
                          select (TabButton)control;

            return ordered.ToList();
        }

        /// <summary>
        /// Walks tabs from the right and hides each whose midpoint lies past maxSize, stopping at
        /// the first that fits. With maxSize 597, a tab spanning 520-680 (midpoint 600) is hidden,
        /// while one spanning 500-690 (midpoint 595) stays though clipped. Only when nothing
        /// overflowed does it try to bring hidden tabs back.
        /// </summary>
        private void AddRemoveTabs()
        {
            //grab the tabs in order...
            List<TabButton> ordered = GetTabsByPosition();
            
            //do nothing if there are no controls..
            if(ordered.Count() == 0) { return; }

            //if we need to remove stuff, do this.
            bool doneProcessing = false;
            bool itemsRemoved = false;

            // Ends as the last tab examined; when nothing overflowed the loop stops at once, so
            // this is the rightmost visible tab that restored tabs are placed after.
            Control nextTab = null;

            foreach (TabButton tab in ordered)
            {
                nextTab = tab;
                doneProcessing = false;

                // The active tab is never hidden: the tab to its left is moved past it to the
                // overflowing end, and itemsRemoved is still set so no tab is restored this pass.
                if ((tab.Right + tab.Left) / 2 > maxSize)
                {
                    if (tab.IsActive)
                    {
                        int lastPos = ordered.IndexOf(tab);
                        if (lastPos < (ordered.Count - 1))
                        {
                            ordered[lastPos + 1].BringToFront();
                        }

                        //drop the tab from the recently seen list...
                        recentlySeen.Remove(tab.Name);
                    }
                    else
                    {
                        // Width is saved because a hidden tab has no position; the restore step
                        // needs it to predict whether the tab fits again.
                        if (!lastKnownWidth.ContainsKey(tab.Name))
                            lastKnownWidth.Add(tab.Name, tab.Width);
                        else lastKnownWidth[tab.Name] = tab.Width;

                        //this control needs to be removed...
                        this.pnlTabs.Controls.Remove(tab);

                        //add/update the recently seen list...
                        recentlySeen.Remove(tab.Name);
                        // Index 0 makes the most recently hidden tab the first candidate for
                        // restoring.
                        recentlySeen.Insert(0, tab.Name);
                    }

                    doneProcessing = true;
                    itemsRemoved = true;
                }

                if (!doneProcessing) //no more tabs?
                    break;
            }

            if (!itemsRemoved) //no need to do this part...
            {
                List<string> processed = new List<string>();
                // A tab comes back only if it is not shown, has a saved width, and its midpoint
                // would fit after nextTab: with Right 500 and maxSize 597, width 160 gives 580 and
                // is restored, width 200 gives 600 and stays hidden.
                for (int i = 0; i < recentlySeen.Count; i++)
                {
                    string toAdd = recentlySeen[i];

                    bool exists = ordered.Any(e => e.Name == toAdd);

                    if (!exists && lastKnownWidth.ContainsKey(toAdd))
                    {
                        if ((nextTab.Right + lastKnownWidth[toAdd]/2) < maxSize)
                        {
                            TabButton hidden = this[toAdd];
                            AddToPanel(hidden);
                            nextTab = hidden;
                            lastKnownWidth.Remove(toAdd);
                            processed.Add(toAdd);
                        }
                    }
                }

                // Removals wait until after the loop so indexes into recentlySeen stay valid while
                // it is walked.
                foreach (string item in processed)
                {
                    if (recentlySeen.Contains(item))
                        recentlySeen.Remove(item);
                }

                processed.Clear();
            }

            // The dropdown appears only while some tab is hidden; its width feeds maxSize on the
            // next pass.
            this.panel2.Width = pnlTabs.Controls.Count < Count ? 25 : 0;
                      
        }

        /// <summary>
        /// Saved width of each tab hidden for overflow, keyed by tab Name; an entry is dropped when
        /// its tab is restored.
        /// </summary>
        private Dictionary<string, int> lastKnownWidth = new Dictionary<string, int>();

        private void SelectionControl_Resize(object sender, EventArgs e)
        {
            AddRemoveTabs();
        }

        /// <summary>
        /// The tab stays invisible until added, brought to the right end and docked, so it is first
        /// shown in its docked spot.
        /// </summary>
        private void AddToPanel(TabButton tab)
        {
            tab.Visible = false;
            this.pnlTabs.Controls.Add(tab);
            tab.BringToFront();
            tab.Dock = DockStyle.Left;
            tab.Visible = true;
        }

        private void pnlTabs_DragDrop(object sender, DragEventArgs e)
        {
            // Anything other than a string key yields null, which HandleTabDropped ignores.
            HandleTabDropped(null, e.Data.GetData(typeof(string)) as string);
        }

        private void pnlTabs_DragOver(object sender, DragEventArgs e)
        {
            // Every drag over the panel is accepted; an unknown key is ignored on drop.
            e.Effect = DragDropEffects.Move;
        }

        #region Component Designer generated code

        private IContainer components = null;
        private Panel panel2;
        private Button btnDropDown;
        private Panel pnlTabs;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// pnlTabs is added before panel2, so panel2 docks right first and pnlTabs fills only the
        /// space left of the dropdown; AllowDrop on pnlTabs enables the drag events wired here.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(SelectionControl));
            this.panel2 = new Panel();
            this.btnDropDown = new Button();
            this.pnlTabs = new Panel();
            this.panel2.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.btnDropDown);
            this.panel2.Dock = DockStyle.Right;
            this.panel2.Location = new Point(597, 0);
            this.panel2.Name = "panel2";
            this.panel2.Size = new Size(25, 29);
            this.panel2.TabIndex = 0;
            // 
            // btnDropDown
            // 
            this.btnDropDown.Dock = DockStyle.Fill;
            this.btnDropDown.FlatStyle = FlatStyle.Popup;
            this.btnDropDown.Font = new Font("Microsoft Sans Serif", 7.8F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            this.btnDropDown.Image = ((Image)(resources.GetObject("btnDropDown.Image")));
            this.btnDropDown.Location = new Point(0, 0);
            this.btnDropDown.Name = "btnDropDown";
            this.btnDropDown.Size = new Size(25, 29);
            this.btnDropDown.TabIndex = 0;
            this.btnDropDown.UseVisualStyleBackColor = true;
            this.btnDropDown.Click += new EventHandler(this.btnDropDown_Click);
            // 
            // pnlTabs
            // 
            this.pnlTabs.AllowDrop = true;
            this.pnlTabs.Dock = DockStyle.Fill;
            this.pnlTabs.Location = new Point(0, 0);
            this.pnlTabs.Name = "pnlTabs";
            this.pnlTabs.Size = new Size(597, 29);
            this.pnlTabs.TabIndex = 0;
            this.pnlTabs.DragDrop += new DragEventHandler(this.pnlTabs_DragDrop);
            this.pnlTabs.DragOver += new DragEventHandler(this.pnlTabs_DragOver);
            // 
            // SelectionControl
            // 
            this.AllowDrop = true;
            this.AutoScaleDimensions = new SizeF(8F, 16F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.pnlTabs);
            this.Controls.Add(this.panel2);
            this.Name = "SelectionControl";
            this.Size = new Size(622, 29);
            this.Resize += new EventHandler(this.SelectionControl_Resize);
            this.panel2.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
