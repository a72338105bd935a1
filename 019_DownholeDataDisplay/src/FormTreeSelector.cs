/*
 * Shows saved downhole display settings as a tree and lets the user pick, apply, name or manage
 * them on disk. SetupTree builds up to three top-level parts in order: the last-used settings file
 * (when ShowSystemSettings is set), a group of section names taken from AvailableSections, and a
 * user group mirroring the files and folders under FormDownholeData.Instance.SavedSettingsPath.
 * Node tags tell the kinds apart: a file node holds its full path, a section node holds the
 * section marker string, and folder and group nodes hold no tag. GetStoreForNode turns a selected
 * node into a DownholeStore for OK and Apply. Delete, rename, new folder, drag-and-drop and import
 * change the file system and then rebuild only the user group through SetupUserTree. The Show*
 * properties and SelectedStore must be set before the form loads, because Load reads them to build
 * the tree and pick the first selection.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;
using Galrono.Windows.Forms;
using Galrono.IO.Drillholes;
using Galrono.Drillholes.Downhole;

namespace DownholeDataDisplay
{
    public partial class FormTreeSelector : Form
    {
        private Color _groupNodeColor = Color.DarkBlue;
        private Color _groupDirColor = Color.Blue;
        /// <summary>
        /// Set from the form's font in the constructor, after InitializeComponent has applied the
        /// resource settings; used for the group heading nodes.
        /// </summary>
        private Font _groupNodeFont;
        private Color _dropTargetColor = Color.Lavender;
        /// <summary>
        /// Root node of the user group. SetupUserTree replaces it on every rebuild, and the
        /// permission checks use it to tell user nodes from system and section nodes.
        /// </summary>
        private TreeNode _parentNodeUser;
        /// <summary>
        /// Node currently highlighted as a drop target during a drag, or null when none is, so the
        /// highlight can be cleared as the mouse moves on.
        /// </summary>
        private TreeNode _lastDropTarget;
        /// <summary>
        /// File names, without extension, that are left out of the user group's root listing; the
        /// last-setting file is shown at top level instead.
        /// </summary>
        private string[] _systemFiles = { Properties.Resources.LabelLastSetting };
        private List<string> _sections = new List<string>();
        private DownholeStore _selectedStore;
        /// <summary>
        /// Set by the caller to preselect the node whose text matches the store's Name, and set by
        /// the OK button to the store the user chose.
        /// </summary>
        public DownholeStore SelectedStore
        {
            get { return _selectedStore; }
            set
            {
                _selectedStore = value;
            }
        }
        /// <summary>
        /// The setter copies the given names into the form's own list, replacing any earlier names;
        /// SetupSectionTree reads this list when the form loads.
        /// </summary>
        public IEnumerable<string> AvailableSections
        {
            get
            {
                return _sections;
            }
            set
            {
                _sections.Clear();
                _sections.AddRange(value);
            }
        }
        /// <summary>
        /// The Show* setters below change button visibility directly, so they take effect whenever
        /// they are set.
        /// </summary>
        public bool ShowDelete
        {
            set
            {
                buttonRemoveSettings.Visible = value;
            }
        }
        public bool ShowDelete2
        {
            set
            {
                buttonDelete2.Visible = value;
            }
        }
        public bool ShowRename
        {
            set
            {
                buttonRename.Visible = value;
            }
        }
        public bool ShowNewFolder
        {
            set
            {
                buttonNewFolder.Visible = value;
            }
        }
        public bool ShowImport
        {
            set
            {
                buttonImport.Visible = value;
            }
        }
        /// <summary>
        /// Read only by SetupTree while the form loads; the constructor turns it on by default.
        /// </summary>
        public bool ShowSystemSettings
        {
            get;
            set;
        }
        /// <summary>
        /// Read only in the Load handler, which hides the OK button when this is false; the
        /// constructor turns it on by default.
        /// </summary>
        public bool ShowOK
        {
            get;
            set;
        }
        public bool ShowApply
        {
            set
            {
                buttonApply.Visible = value;
            }
        }
        public bool ShowButtonPanel
        {
            get { return panelLeft.Visible; }
            set
            {
                panelLeft.Visible = value;
            }
        }
        public bool ShowNewName
        {
            get
            {
                return panelNewName.Visible;
            }
            set
            {
                panelNewName.Visible = value;
            }
        }
        /// <summary>
        /// In new-name mode the OK button saves under this name, relative to the saved settings
        /// folder.
        /// </summary>
        public string NewName
        {
            get
            {
                // The name typed by the user is joined to the read-only category. With an empty
                // category the name alone is returned.
                return textBoxCategory.Text.Length > 0 ? textBoxCategory.Text + @"\" + textBoxNewName.Text : textBoxNewName.Text;
            }
            set
            {
                string text = value;
                // A leading user-group label is removed so node paths from the tree become paths
                // relative to the settings folder, e.g. "<group>\Logs\Plot" becomes "Logs\Plot".
                if (text.IndexOf(Properties.Resources.LabelUserSettingsGroup) == 0)
                {
                    text = text.Replace(Properties.Resources.LabelUserSettingsGroup, string.Empty);
                    text = text.TrimStart(new char[] { '\\' });
                }
                // Splits at the last backslash: "A\B\name" puts "A\B" in the read-only category
                // box and "name" in the editable box; text with no backslash leaves the category
                // empty.
                int index = text.LastIndexOf('\\');
                string cat = string.Empty;
                if (index != -1)
                {
                    cat = text.Substring(0, index);
                    text = text.Substring(index + 1, text.Length - (index + 1));
                }
                textBoxCategory.Text = cat;
                textBoxNewName.Text = text;
                // A start index beyond the text places the caret after the last character.
                textBoxNewName.SelectionStart = 9999;
            }
        }

        public FormTreeSelector()
        {
            InitializeComponent();
            _groupNodeFont = this.Font;
            this.ShowSystemSettings = true;
            this.ShowOK = true;
            // New-name mode is off unless the caller turns it on.
            this.ShowNewName = false;
        }

        private void FormTreeSelector_Load(object sender, EventArgs e)
        {
            if (!this.ShowOK)
            {
                okBtn.Visible = false;
            }
            SetupTree();
            // The store's Name is the file name without extension or the section name (see
            // GetStoreForNode), so it matches the text of the node it came from; the search
            // ignores case.
            if (SelectedStore != null)
            {
                TreeNode node = SearchTree(treeView.Nodes, SelectedStore.Name);
                if (node != null)
                {
                    node.ExpandAll();
                    treeView.SelectedNode = node;
                }
            }
            else
            {
                // With no preselected store, the first top-level node is selected.
                treeView.SelectedNode = treeView.Nodes[0];
            }
            if (this._parentNodeUser != null)
            {
                // When the user group has no files or folders at all, settings are imported first
                // and the user group is rebuilt so the imports appear.
                if (this._parentNodeUser.Nodes.Count == 0)
                {
                    Util.ImportDiscoverCfg();
                    SetupUserTree();
                }
            }
        }
        /// <summary>
        /// The order of the three calls sets the order of the top-level nodes: system settings,
        /// then sections, then the user group.
        /// </summary>
        private void SetupTree()
        {

            if (this.ShowSystemSettings)
            {
                SetupSystemTree();
            }
            SetupSectionTree();
            SetupUserTree();
       }

        private void SetupSystemTree()
        {
            // With a null parent the matching file is added at top level; the pattern is the
            // resource file format filled with the last-setting label.
            PopulateTreeViewFiles(FormDownholeData.Instance.SavedSettingsPath, null, string.Format(Properties.Resources.ItemDownholeFile_0, Properties.Resources.LabelLastSetting), null);
        }

        private void SetupSectionTree()
        {
            if (_sections.Count > 0)
            {
                // The section group is added only when there is at least one section name.
                TreeNode sectionNode = treeView.Nodes.Add(Properties.Resources.LabelSectionSettingsGroup);
                TreeNode subSection;
                foreach (string section in _sections)
                {
                    subSection = sectionNode.Nodes.Add(section);
                    // The marker string in the tag is what GetStoreForNode checks to load section
                    // settings instead of a file.
                    subSection.Tag = "MapInfoDrillholeSection";
                }
                sectionNode.NodeFont = _groupNodeFont;
                sectionNode.ForeColor = _groupNodeColor;
            }
        }

        /// <summary>
        /// Rebuilds the whole user group from disk. The old group node is removed first and the new
        /// one is added after every other top-level node, so the user group always comes last.
        /// </summary>
        private void SetupUserTree()
        {
            if (_parentNodeUser != null)
            {
                treeView.Nodes.Remove(_parentNodeUser);
            }
            _parentNodeUser = treeView.Nodes.Add(Properties.Resources.LabelUserSettingsGroup);
            _parentNodeUser.NodeFont = _groupNodeFont;
            _parentNodeUser.ForeColor = _groupNodeColor;

            // Files come first, then the folders under them; the last-setting file is skipped here
            // because SetupSystemTree shows it at top level.
            PopulateTreeViewFiles(FormDownholeData.Instance.SavedSettingsPath, _parentNodeUser, Properties.Resources.ItemDownholeFiles, _systemFiles);
            PopulateTreeViewFromDir(FormDownholeData.Instance.SavedSettingsPath, _parentNodeUser, Properties.Resources.ItemDownholeFiles);
            _parentNodeUser.Expand();
        }

        /// <summary>
        /// Adds a node for every subdirectory, fills it with the files matching filePattern and
        /// then recurses into it, so the tree mirrors the whole folder hierarchy. Folder nodes get
        /// no tag, which is how the other handlers tell them from file nodes.
        /// </summary>
        public void PopulateTreeViewFromDir(string rootDirectory, TreeNode parentNode, string filePattern)
        {
            // Get all subdirectories
            string[] subdirectoryEntries = Directory.GetDirectories(rootDirectory);
            // An access error while reading any folder below this one ends this level's loop and
            // adds a single error node under parentNode; an error reading rootDirectory itself is
            // raised by the call above, outside the try.
            try
            {
                foreach (string subdirectory in subdirectoryEntries)
                {
                    string directoryName = Path.GetFileNameWithoutExtension(subdirectory);
                    TreeNode node = new TreeNode(directoryName);
                    node.ForeColor = _groupDirColor;
                    parentNode.Nodes.Add(node);
                    if (filePattern != null)
                    {
                        PopulateTreeViewFiles(subdirectory, node, filePattern, null);
                    }
                    PopulateTreeViewFromDir(subdirectory, node, filePattern);
                }
            }
            catch (UnauthorizedAccessException)
            {
                parentNode.Nodes.Add(Properties.Resources.LabelDirError);
            }
        }

        /// <summary>
        /// Adds one node per matching file, labelled with the file name without extension and
        /// tagged with the full path. With a null parent the nodes go at top level. The returned
        /// count includes files skipped through ignoreFiles.
        /// </summary>
        public int PopulateTreeViewFiles(string rootDirectory, TreeNode parentNode, string pattern, string[] ignoreFiles)
        {
            string[] fileEntries = Directory.GetFiles(rootDirectory, pattern);
            TreeNode node;
            foreach (string fileName in fileEntries)
            {
                string name = System.IO.Path.GetFileNameWithoutExtension(fileName);
                if ((ignoreFiles == null) || !ignoreFiles.Contains(name))
                {
                    if (parentNode != null)
                    {
                        node = parentNode.Nodes.Add(name);
                    }
                    else
                    {
                        node = treeView.Nodes.Add(name);
                    }
                    node.Tag = fileName;
                }
            }
            return fileEntries.Length;
        }
        /// <summary> 
        /// A recursive search that finds a node within the Treeview that matches the 
        /// text parameter. It returns that node as a TreeNode type. 
        /// </summary> 
        public System.Windows.Forms.TreeNode SearchTree(TreeNodeCollection nodes, string searchtext)
        {
            // Depth-first, parent before children, so the first match in tree order wins.
            foreach (TreeNode node in nodes)
            {
                if (String.Compare(node.Text, searchtext, true) == 0)  // ignore case search
                {
                    return node;
                }
                TreeNode foundNode = this.SearchTree(node.Nodes, searchtext);
                if (foundNode != null)
                {
                    return foundNode;
                }
            }
            return null;
        }

        /// <summary>
        /// Same walk as SearchTree, but compares tags with the object == operator, which is
        /// reference equality, so a string tag matches only the very same string instance.
        /// </summary>
        public System.Windows.Forms.TreeNode SearchTreeTags(TreeNodeCollection nodes, object tagObject)
        {
            foreach (TreeNode node in nodes)
            {
                if (node.Tag == tagObject)
                {
                    return node;
                }
                TreeNode foundNode = this.SearchTreeTags(node.Nodes, tagObject);
                if (foundNode != null)
                {
                    return foundNode;
                }
            }
            return null;
        }

        private void okBtn_Click(object sender, EventArgs e)
        {
            // The store is loaded before the mode is checked, so in new-name mode the selected
            // file is read even though its store is not used.
            TreeNode selectedNode = treeView.SelectedNode;
            DownholeStore store = GetStoreForNode(selectedNode);
            if (ShowNewName)
            {
                // An empty name leaves the dialog open without a message.
                if (this.NewName.Length > 0)
                {
                    // The target file is the name, category included, placed under the settings
                    // folder with the resource file format; an existing file is replaced only
                    // after the user confirms.
                    string filePath = Path.Combine(FormDownholeData.Instance.SavedSettingsPath, string.Format(Properties.Resources.ItemDownholeFile_0, this.NewName));
                    if (File.Exists(filePath))
                    {
                        if (UtilityForm.AlertUser(this, string.Format(Properties.Resources.AskConfirmOverwrite_0, this.NewName), MessageBoxButtons.OKCancel) != DialogResult.OK)
                        {
                            return;
                        }
                    }
                    // The caller reads NewName after the dialog closes; SelectedStore is not
                    // changed in this mode.
                    this.DialogResult = DialogResult.OK;
                    this.Close();
                }
            }
            else
            {
                if (store != null)
                {
                    SelectedStore = store;
                    this.DialogResult = DialogResult.OK;
                    this.Close();
                }
                else
                {
                    UtilityForm.AlertUser(this, Properties.Resources.ErrorNotValidSetting);
                }
            }
        }

        /// <summary>
        /// Replaces the contents of the main form's current store with the selected store's items
        /// and refreshes the grid, keeping this dialog open.
        /// </summary>
        private void buttonApply_Click(object sender, EventArgs e)
        {
            TreeNode selectedNode = treeView.SelectedNode;
            DownholeStore store = GetStoreForNode(selectedNode);
            if (store != null)
            {
                bool hasDepth = false;
                foreach (IDownholeDisplay controller in store.Items)
                {
                    // Every item is marked dirty so the grid redraws all of them after the swap.
                    controller.IsDirty = true;
                    // Only an item of exactly this type counts; a derived type does not set
                    // hasDepth.
                    if (controller.GetType() == typeof(DownholeDepthDisplay))
                    {
                        hasDepth = true;
                    }
                }
                FormDownholeData.Instance.CurrentStore.Clear();
                // When the chosen settings carry no depth display, a default depth annotation is
                // added first so it comes before the store's items.
                if (!hasDepth)
                {
                    DownholeDepthDisplay depthAnno = Galrono.Drillholes.Downhole.Util.LoadDefaultAnnotation(FormDownholeData.Instance.DrillholeProject, false);
                    if (depthAnno != null)
                    {
                        FormDownholeData.Instance.CurrentStore.Add(depthAnno);
                    }
                }
                FormDownholeData.Instance.CurrentStore.AddRange(store.Items);
                FormDownholeData.Instance.UpdateGrid();
            }
            else
            {
                UtilityForm.AlertUser(this, Properties.Resources.ErrorNotValidSetting);
            }
        }

        /// <summary>
        /// Chooses how to get a store from the node's tag: a DownholeStore tag is returned as is,
        /// the section marker loads that section's settings by node text, and any other string is
        /// treated as an XML file path. Null nodes, untagged folder and group nodes, and other tag
        /// types give null.
        /// </summary>
        private DownholeStore GetStoreForNode(TreeNode selectedNode)
        {
            if (selectedNode == null)
            {
                return null;
            }
            object tag = selectedNode.Tag;
            if (tag == null)
            {
                return null;
            }
            if (tag is DownholeStore)
            {
                return tag as DownholeStore;
            }
            else if (tag is string && (string)tag == "MapInfoDrillholeSection")
            {
                // add the section stuff
                DownholeStore store = Util.LoadSectionSettings(selectedNode.Text, true);
                // Naming the store after the node lets a later Load find this node again through
                // SearchTree.
                store.Name = selectedNode.Text;
                return store;
            }
            else if (tag is string)
            {
                // add the XML file path
                string path = tag as string;
                DownholeStore store = Galrono.Drillholes.Downhole.Util.LoadFromXML(path, true);
                if (store != null)
                {
                    // The file name without extension equals the node's text, so SearchTree can
                    // find this node again from the store's Name.
                    store.Name = Path.GetFileNameWithoutExtension(path);
                }
                return store;
            }
            else
            {
                return null;
            }
        }

        private void treeView_DoubleClick(object sender, EventArgs e)
        {
            // Only leaf nodes react, so double-clicking a folder still just expands or collapses
            // it. When only Apply is visible, the OK handler still runs.
            if (buttonApply.Visible || okBtn.Visible)
            {
                if (treeView.SelectedNode != null && treeView.SelectedNode.Nodes.Count == 0)
                {
                    okBtn_Click(sender, e);
                }
            }
        }

        private void buttonImport_Click(object sender, EventArgs e)
        {
            ImportDiscoverSettings();
        }

        /// <summary>
        /// Loads stores through Util.LoadDiscoverSettings and writes each one as "&lt;store
        /// name&gt;.downhole" into a "Discover Imported" folder under the settings folder, creating
        /// the folder when needed. The user group is then rebuilt so the new files show.
        /// </summary>
        private void ImportDiscoverSettings()
        {
            List<DownholeStore> stores = new List<DownholeStore>();
            Util.LoadDiscoverSettings(Galrono.MIConnection.Instance, stores);
            string installPath = Path.Combine(FormDownholeData.Instance.SavedSettingsPath, "Discover Imported");
            if (!Directory.Exists(installPath))
            {
                Directory.CreateDirectory(installPath);
            }
            string filePath;
            foreach (DownholeStore store in stores)
            {
                filePath = Path.Combine(installPath, string.Format("{0}.downhole", store.Name));
                Galrono.Drillholes.Downhole.Util.SaveToXML(store, filePath);
            }
            SetupUserTree();
        }

        #region tree management
        /// <summary>
        /// Walks up from the child's parent, so a node is never its own child and top-level nodes
        /// are never children. Callers that also accept the user group root test for it separately.
        /// </summary>
        private bool IsChild(TreeNode child, TreeNode parent)
        {
            if (child.Parent != null)
            {
                TreeNode tmp = child.Parent;
                do
                {
                    if (tmp == parent)
                    {
                        return true;
                    }
                    tmp = tmp.Parent;
                } while (tmp != null);
            }
            return false;
        }

        private void treeView_ItemDrag(object sender, ItemDragEventArgs e)
        {
            // Set the drag node and initiate the DragDrop 
            if (this.IsChild((TreeNode)e.Item, _parentNodeUser))
            {
                this.DoDragDrop(e.Item, DragDropEffects.Move);
            }
        }

        /// <summary>
        /// Move is offered on entry, and DragOver then narrows it to the valid targets.
        /// </summary>
        private void treeView_DragEnter(object sender, DragEventArgs e)
        {
            e.Effect = DragDropEffects.Move;
        }

        private void treeView_DragOver(object sender, DragEventArgs e)
        {
            // Retrieve the client coordinates of the mouse position.
            Point targetPoint = ((TreeView)sender).PointToClient(new Point(e.X, e.Y));
            TreeNode node = ((TreeView)sender).GetNodeAt(targetPoint);
            // Drops are allowed onto the user group root or any node under it; anywhere else shows
            // the no-drop cursor.
            if (node != null && (IsChild(node, _parentNodeUser) || node == _parentNodeUser))
            {
                e.Effect = DragDropEffects.Move;
                // The old highlight is cleared before the new one is set; when the node has not
                // changed, the same node is cleared and then highlighted again.
                this.SetDropTarget(_lastDropTarget, false);
                this.SetDropTarget(node, true);
            }
            else
            {
                e.Effect = DragDropEffects.None;
            }
        }

        private void SetDropTarget(TreeNode node, bool target)
        {
            if (node != null)
            {
                if (target)
                {
                    node.BackColor = _dropTargetColor;
                    _lastDropTarget = node;
                }
                else
                {
                    // The first top-level node's background is taken as the tree's normal colour
                    // when the highlight is removed.
                    node.BackColor = treeView.Nodes[0].BackColor;
                    if (_lastDropTarget == node)
                    {
                        _lastDropTarget = null;
                    }
                }
            }
        }

        /// <summary>
        /// Moves the dragged file or folder on disk into the folder under the drop point after the
        /// user confirms, then rebuilds the user group and reselects the moved item by name. Any
        /// exception from the move is shown to the user, and the tree is rebuilt either way.
        /// </summary>
        private void treeView_DragDrop(object sender, DragEventArgs e)
        {
            // Retrieve the client coordinates of the drop location.
            if (e.Data.GetDataPresent("System.Windows.Forms.TreeNode", false))
            {
                Point targetPoint = ((TreeView)sender).PointToClient(new Point(e.X, e.Y));

                // Retrieve the node at the drop location.
                TreeNode draggedNode = ((TreeNode)e.Data.GetData(typeof(TreeNode)));
                TreeNode targetNode = ((TreeView)sender).GetNodeAt(targetPoint);
                string searchText = null;
                // Dropping a node on itself does nothing.
                if (draggedNode == targetNode)
                {
                    return;
                }

                try
                {
                    SetDropTarget(_lastDropTarget, false);
                    _lastDropTarget = null;
                    if (draggedNode.Tag is string)
                    {
                        // Dropping onto a file puts the item into that file's folder.
                        if (targetNode.Tag is string)
                        {
                            targetNode = targetNode.Parent; // can't put a "file" into a file, get the directory
                        }
                        string source = draggedNode.Tag as string;
                        string destDir = NodeToPath(targetNode);
                        string dest = Path.Combine(destDir, Path.GetFileName(source));
                        if (UtilityForm.AlertUser(this, string.Format(Properties.Resources.AskConfirmMove_0_1, draggedNode.FullPath, targetNode.FullPath), MessageBoxButtons.OKCancel) == DialogResult.OK)
                        {
                            System.IO.Directory.Move(source, dest);
                            // The file name without extension is the text the rebuilt node will
                            // have, used below to select it again.
                            searchText = Path.GetFileNameWithoutExtension(dest);
                        }
                    }
                    else
                    {
                        if (targetNode.Tag is string)
                        {
                            targetNode = targetNode.Parent; // can't put a "file" into a file, get the directory
                        }
                        // A folder node has no tag, so its path on disk is rebuilt from its place
                        // in the tree.
                        string source = NodeToPath(draggedNode);
                        string dest = Path.Combine(NodeToPath(targetNode), Path.GetFileName(source));
                        if (UtilityForm.AlertUser(this, string.Format(Properties.Resources.AskConfirmMove_0_1, draggedNode.FullPath, targetNode.FullPath), MessageBoxButtons.OKCancel) == DialogResult.OK)
                        {
                            System.IO.Directory.Move(source, dest);
                            searchText = Path.GetFileNameWithoutExtension(dest);
                        }
                    }
                }
                catch (Exception ex)
                {
                    UtilityForm.AlertUser(this, ex.Message);
                }
                SetupUserTree();
                if (searchText != null)
                {
                    // The first node in tree order whose text matches, ignoring case, is selected
                    // and expanded.
                    TreeNode node = SearchTree(treeView.Nodes, searchText);
                    if (node != null)
                    {
                        node.ExpandAll();
                        treeView.SelectedNode = node;
                    }
                }
            }
        }

        /// <summary>
        /// Gives the path on disk for a node. File nodes use their tagged path. Folder and group
        /// nodes take the tree path, drop the user group label and leading backslashes, and join
        /// the rest to the settings folder: "&lt;group&gt;\Logs\Old" becomes "&lt;settings
        /// folder&gt;\Logs\Old", and the group root itself becomes the settings folder.
        /// </summary>
        private string NodeToPath(TreeNode node)
        {
            string fileName;
            if (node.Tag is string)
            {
                fileName = node.Tag as string;
            }
            else
            {
                fileName = node.FullPath.Replace(Properties.Resources.LabelUserSettingsGroup, "");
                fileName = Path.Combine(FormDownholeData.Instance.SavedSettingsPath, fileName.TrimStart(new char[] { '\\' }));
            }
            return fileName;
        }

        /// <summary>
        /// Also handles the second delete button. Only nodes under the user group can be removed,
        /// after the user confirms.
        /// </summary>
        private void buttonRemoveSettings_Click(object sender, EventArgs e)
        {
            if (treeView.SelectedNode == null)
            {
                return;
            }
            if (!IsChild(treeView.SelectedNode, _parentNodeUser))
            {
                UtilityForm.AlertUser(this, Properties.Resources.ErrorCanOnlyDeleteUserSettings);
                return;
            }
            string fileName = NodeToPath(treeView.SelectedNode);
            if (UtilityForm.AlertUser(this, string.Format(Properties.Resources.AskConfirmDelete_0, treeView.SelectedNode.FullPath), MessageBoxButtons.OKCancel) == DialogResult.OK)
            {
                try
                {
                    if (treeView.SelectedNode.Tag is string)
                    {
                        File.Delete(fileName);
                    }
                    else
                    {
                        // A folder that still has files or subfolders is not removed; the
                        // resulting error is shown to the user and the tree is rebuilt.
                        Directory.Delete(fileName);
                    }
                }
                catch (Exception ex)
                {
                    UtilityForm.AlertUser(this, ex.Message);
                }
                SetupUserTree();
            }
        }

        private void buttonRename_Click(object sender, EventArgs e)
        {
            if (treeView.SelectedNode != null)
            {
                if (IsChild(treeView.SelectedNode, _parentNodeUser))
                {
                    Rename(treeView.SelectedNode);
                }
                else
                {
                    UtilityForm.AlertUser(this, Properties.Resources.ErrorCanOnlyRenameUserSettings);
                }
            }
        }

        /// <summary>
        /// A new folder goes inside the selected folder, the user group root, or the folder holding
        /// the selected file.
        /// </summary>
        private void buttonNewFolder_Click(object sender, EventArgs e)
        {
            if (treeView.SelectedNode != null)
            {
                if (IsChild(treeView.SelectedNode, _parentNodeUser) || treeView.SelectedNode == _parentNodeUser)
                {
                    TreeNode folderNode;
                    if (treeView.SelectedNode.Tag is string)
                    {
                        folderNode = treeView.SelectedNode.Parent;
                    }
                    else
                    {
                        folderNode = treeView.SelectedNode;
                    }
                    NewFolder(folderNode);
                }
                else
                {
                    UtilityForm.AlertUser(this, Properties.Resources.ErrorCanOnlyCreateFolderInUserSettings);
                }
            }
        }

        private void Rename(TreeNode node)
        {
            FormFileOperation dialog = new FormFileOperation();
            dialog.OperationName = Properties.Resources.LabelOperationRename;
            dialog.OldPrompt = Properties.Resources.LabelRenameOldPrompt;
            dialog.OldValue = node.Text;
            dialog.NewPrompt = Properties.Resources.LabelRenameNewPrompt;
            dialog.NewValue = node.Text;
            if (dialog.ShowDialog(this) == DialogResult.OK)
            {
                try
                {
                    string fileName = NodeToPath(node);
                    // The new name keeps the old extension, so a file stays a settings file; the
                    // item stays in the same parent folder.
                    string newFile = Path.Combine(Path.GetDirectoryName(fileName), string.Format("{0}{1}", dialog.NewValue, Path.GetExtension(fileName)));
                    Directory.Move(fileName, newFile);
                }
                catch (Exception ex)
                {
                    UtilityForm.AlertUser(this, ex.Message);
                }
                SetupUserTree();
            }
        }

        private void NewFolder(TreeNode node)
        {
            FormFileOperation dialog = new FormFileOperation();
            dialog.OperationName = Properties.Resources.LabelOperationNewFolder;
            dialog.OldPrompt = Properties.Resources.LabelNewFolderOldPrompt;
            dialog.OldValue = node.Text;
            dialog.NewPrompt = Properties.Resources.LabelNewFolderNewPrompt;
            dialog.NewValue = Properties.Resources.ItemNewFolderDefaultName;
            if (dialog.ShowDialog(this) == DialogResult.OK)
            {
                try
                {
                    string fileName = NodeToPath(node);
                    // The new folder is created inside the chosen folder's path on disk.
                    string newFolder = Path.Combine(fileName, dialog.NewValue);
                    Directory.CreateDirectory(newFolder);
                }
                catch (Exception ex)
                {
                    UtilityForm.AlertUser(this, ex.Message);
                }
                SetupUserTree();
            }
        }
        #endregion

        /// <summary>
        /// Keeps the new-name boxes in step with the selection. A file node puts its own tree path
        /// into NewName. A folder or group node keeps the typed name and moves it under that node:
        /// typing "Plot" and then selecting "&lt;group&gt;\Logs" gives category "Logs" and name
        /// "Plot".
        /// </summary>
        private void treeView_AfterSelect(object sender, TreeViewEventArgs e)
        {
            TreeNode node = this.treeView.SelectedNode;
            if (node == null)
            {
                return;
            }
            else if (node.Tag is string)
            {
                // The NewName setter strips the user group label and splits the path into the
                // category and the name.
                this.NewName = node.FullPath;
                return;
            }
            string newFilePart = System.IO.Path.GetFileNameWithoutExtension(textBoxNewName.Text);
            string newNewName = Path.Combine(node.FullPath, newFilePart);
            this.NewName = newNewName;
        }

        private void textBoxNewName_TextChanged(object sender, EventArgs e)
        {
            // Setting Text here raises TextChanged again; that nested call changes nothing more
            // once FixFilename returns the text as it stands.
            string fixName = Util.FixFilename(textBoxNewName.Text, true);
            if (fixName != textBoxNewName.Text)
            {
                textBoxNewName.Text = fixName;
                textBoxNewName.SelectionStart = 9999;
            }
        }

    }
}
