/*
 * Lets the user pick a drillhole project and one of its saved sessions, then runs the session's
 * MapInfo workspace and opens the project. Sessions are stored as file pairs in a "Sessions"
 * folder under the directory shown in labelDirectory: an XML .dwor holding a serialized
 * DrillholeSessionInfo, and a .wor workspace. Only names that have both files are listed or
 * counted. Choosing a project resets the session list to a placeholder entry, and opening the
 * session dropdown rescans the folder. Picking an entry reads its .dwor into _sessionInfo, which
 * gates OK, edit, delete and save; new and edit go through FormSaveSession, save rewrites both
 * files and delete removes them. The event broker is created at the end of Load, announces a
 * successful project open and is closed on FormClosing.
 */
using Galrono;
using Galrono.Drillholes.Core;
using Galrono.IO;
using Galrono.IO.Drillholes;
using Galrono.Windows;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using DrillholeSetup.Properties;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using Galrono.IO.MapInfoProvider;
using System.Data.Common;

namespace DrillholeSetup
{
	/// <summary>
	/// Form to select an existing drillhole project or open/create a CSV project
	/// </summary>
	public partial class FormLoadSession : FormDrillholeBase
    {
        /// <summary>
        /// Starts true and is set false only in the Load handler when PickStore fails, just before
        /// Application.Exit is requested.
        /// </summary>
        public bool LoadedSuccessfully { get { return _loadedSuccessfully; } }
        bool _loadedSuccessfully = true;

        public FormLoadSession()
        {
            InitializeComponent();

            // The MapInfo connection is created before ConnectMapInfo(true) is called, and is used
            // later for table lists, raw commands, workspaces and the help path.
            _mapInfo = new Galrono.MIConnection();

            ConnectMapInfo(true);
        }

        #region Form Event Handlers

        /// <summary>
        /// Load the form and load a PropertySheet found in the MapInfo table
        /// </summary>
        private void FormLoadSession_Load(object sender, EventArgs e)
        {
            // Without a data store the form cannot work, so the flag is cleared and the
            // application is asked to exit; the return skips project loading and broker setup.
            if (!PickStore())
            {
                _loadedSuccessfully = false;
                Application.Exit();
                return;
            }

            // Filling the project list selects a project, which raises
            // comboBoxProjects_SelectedIndexChanged and so also resets the session list and count
            // before Load goes on.
            LoadProjects();

            CheckAndModifyXSMngrProjectNameColumnLength();

            // The broker is created last, so RaiseProjectChangedEvent has nothing to raise on
            // until Load has got this far.
            ConnectToEventBroker();
        }

        /// <summary>
        /// Load the projects in the drillhole database
        /// </summary>
        protected override void LoadProjects()
        {
            // Clearing first keeps the list from holding duplicates when LoadProjects is called
            // again.
            comboBoxProjects.Items.Clear();
            comboBoxProjects.Items.AddRange(_drillholeProjectManager.ProjectNames);
            // If the last used project is not in the list, SelectedItem stays null and the first
            // project is chosen instead; with an empty list nothing is selected.
            comboBoxProjects.SelectedItem = _drillholeProjectManager.LastUsedProject;
            if ((comboBoxProjects.SelectedItem == null) && (comboBoxProjects.Items.Count > 0))
            {
                comboBoxProjects.SelectedIndex = 0;
            }
        }

        /// <summary>
        /// Handle project SelectedIndexChanged
        /// </summary>
        private void comboBoxProjects_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Session details belong to the previous project, so they are cleared before the
            // preview for the new one is drawn.
            ClearSessionInfo();
            if (comboBoxProjects.SelectedItem != null)
            {
                string projectName = comboBoxProjects.SelectedItem.ToString();
                UpdatePreview(projectName, false, false);
            }
            // Runs after the preview update and reads labelDirectory.Text, so the count reflects
            // the Sessions folder under whatever directory is shown at that point.
            UpdateSessionCount();
        }

        /// <summary>
        /// Clear our session information
        /// </summary>
        private void ClearSessionInfo()
        {
            // The list is reset to a single placeholder entry rather than left empty; setting
            // SelectedIndex to 0 raises comboBoxSessions_SelectedIndexChanged, which looks for a
            // .dwor named after the placeholder text and leaves _sessionInfo null unless such a
            // file exists.
            comboBoxSessions.Items.Clear();
            textBoxSessionDescription.Text = "";
            textBoxSessionComments.Text = "";
            textBoxSessionModified.Text = "";
            _sessionInfo = null;
            comboBoxSessions.Items.Add(Resources.SelectASession);
            comboBoxSessions.SelectedIndex = 0;
        }

        /// <summary>
        /// Populate our session list
        /// </summary>
        private void comboBoxSessions_DropDown(object sender, EventArgs e)
        {
            // The list is rebuilt each time it opens, so files added or removed since the last
            // scan show up; the clear also drops the placeholder entry.
            if (comboBoxProjects.SelectedItem != null)
            {
                comboBoxSessions.Items.Clear();
                string projectName = comboBoxProjects.SelectedItem.ToString();
                // Sessions come from the Sessions subfolder of the directory shown in
                // labelDirectory; if that folder is missing the list stays empty.
                string directory = Path.Combine(labelDirectory.Text, "Sessions");
                if (Directory.Exists(directory))
                {
                    DirectoryInfo info = new DirectoryInfo(directory);
                    FileInfo[] files = info.GetFiles("*.dwor");
                    int fileCount = files.Length;
                    if (fileCount > 0)
                    {
                        for (int j = 0; j < fileCount; j++)
                        {
                            string filename = files[j].Name;
                            string extension = files[j].Extension;
                            string windowFile = files[j].FullName;
                            // Swaps the extension for .wor: for Sessions\Pit1.dwor this checks
                            // Sessions\Pit1.wor, and only if it exists is "Pit1" added.
                            windowFile = windowFile.Substring(0, windowFile.Length - extension.Length) + ".wor";
                            if (File.Exists(windowFile))
                            {
                                comboBoxSessions.Items.Add(filename.Substring(0, filename.Length - extension.Length));
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Show a session's information
        /// </summary>
        private void comboBoxSessions_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Cleared first so that a selection whose file is missing or unreadable leaves no
            // earlier session info behind.
            _sessionInfo = null;
            if (comboBoxSessions.SelectedIndex > -1)
            {
                string directory = Path.Combine(labelDirectory.Text, "Sessions");
                if (Directory.Exists(directory))
                {
                    string name = comboBoxSessions.Text;
                    // The entry text is the session name without extension, as listed by
                    // comboBoxSessions_DropDown, so adding ".dwor" finds its file.
                    string filename = Path.Combine(directory, name + ".dwor");
                    if (File.Exists(filename))
                    {
                        ShowSessionInfo(filename);
                    }
                }
            }
            else
            {
                // An index of -1 restores the placeholder; ClearSessionInfo sets the index back to
                // 0, which re-enters this handler once with a non-negative index.
                ClearSessionInfo();
            }
        }

        private void ShowSessionInfo(string filename)
        {
            // CanDeserialize only checks that the root element matches DrillholeSessionInfo; any
            // other XML leaves _sessionInfo null and the text boxes unchanged.
            using (XmlReader reader = XmlReader.Create(filename))
            {
                XmlSerializer serializer = new XmlSerializer(typeof(DrillholeSessionInfo));
                if (serializer.CanDeserialize(reader))
                {
                    _sessionInfo = serializer.Deserialize(reader) as DrillholeSessionInfo;
                    if (_sessionInfo != null)
                    {
                        // Fill in the session info
                        textBoxSessionDescription.Text = _sessionInfo.Description;
                        // Comments are shown in a multiline TextBox, which breaks lines only on CR
                        // LF, so stored "a\nb" becomes "a\r\nb" and shows as two lines.
                        textBoxSessionComments.Text = _sessionInfo.Comments.Replace("\n", "\r\n");
                        textBoxSessionModified.Text = _sessionInfo.Modified.ToShortDateString();
                    }
                }
                reader.Close();
            }
        }

        /// <summary>
        /// Click the OK button
        /// </summary>
        private void okButton_Click(object sender, EventArgs e)
        {
            // If no project selected alert user
            if (comboBoxProjects.SelectedIndex == -1)
            {
                AlertUser(Resources.ErrorSelectProject, Resources.SessionManager, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
            // Or no session selected
            else if ((comboBoxSessions.SelectedIndex == -1) || (comboBoxSessions.Text == Resources.SelectASession))
            {
                // Index 0 holding the placeholder text counts as no selection, the same as -1.
                AlertUser(Resources.SelectSessionName, Resources.SessionManager, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
            else
            {
                string[] tables = _mapInfo.GetTableArray();
                int numTables = tables.Length;
                // Open MapInfo tables must be closed before the workspace runs; the user can
                // decline, and the load is then abandoned with nothing changed.
                if (numTables > 0)
                {
                    if (AlertUser(Resources.CloseAllOpenTable, Resources.SessionManager, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
                    {
                        return;
                    }
                    _mapInfo.DoRaw("Close All Interactive");
                }
                // Load the workspace and project
                if (_sessionInfo != null)
                {
                    // Without session info read from disk nothing is loaded, even though open
                    // tables may already have been closed above.
                    LoadDrillholeSession();
                }
            }
        }

        private bool LoadDrillholeSession()
        {
            string directory = Path.Combine(labelDirectory.Text, "Sessions");
            if (Directory.Exists(directory))
            {
                string name = _sessionInfo.Name;
                // The workspace path uses _sessionInfo.Name, not the combo text, so it follows the
                // name stored inside the .dwor.
                string filename = Path.Combine(directory, name + ".wor");
                if (File.Exists(filename))
                {
                    // The project is opened only after the workspace ran; a missing folder or .wor
                    // returns false with no message, while a failed run reports MapInfo's last
                    // error.
                    if (LoadMapInfoWorkspace(filename))
                    {
                        return OpenDrillholeProject();
                    }
                    else
                    {
                        string error = _mapInfo.LastErrorDescription();
                        AlertUser(string.Format(Resources.CantOpenWorkspace, error), Resources.SessionManager, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                }
            }
            return false;
        }

        private bool LoadMapInfoWorkspace(string filename)
        {
            return _mapInfo.RunApplication(filename);
        }

        private bool OpenDrillholeProject()
        {
            try
            {
                // The wait cursor is reset in the finally block, so each early return and any
                // exception still restore the default cursor.
                Cursor = Cursors.WaitCursor;
                string projectName = comboBoxProjects.SelectedItem.ToString();
                // Both checks are inherited from the base form; failing either stops the open
                // before the project manager is asked to open anything.
                if (CheckDrillholeProject(projectName, false) == false)
                {
                    return false;
                }

                if (CheckProjectTableFieldType(projectName) == false)
                {
                    return false;
                }

                _drillholeProject = _drillholeProjectManager.OpenProject(projectName);
                // LastUsedProject is written before the null check, so it records this name even
                // when OpenProject returns null.
                _drillholeProjectManager.LastUsedProject = projectName;

                if (_drillholeProject == null)
                {
                    AlertUser(Resources.ErrorProjectMissing, Resources.SessionManager, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    return false;
                }
                DisplayProject(_drillholeProject);

                // Listeners hear of the open only after the project is displayed; the broker call
                // is skipped if Load never created it.
                RaiseProjectChangedEvent(DrillholeProjectOperation.Open, _drillholeProject.Name);

                // An unwritable project directory only triggers a warning; the project stays open
                // and true is returned.
                if (!string.IsNullOrEmpty(labelDirectory.Text) && !GalronoDirectoryUtility.CanWriteTo(labelDirectory.Text))
                {
                    AlertUser(Resources.WarningProjectPathNotWritable, Resources.SessionManager, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                }
               
                return true;
            }
            finally
            {
                Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// Click on the Cancel button
        /// </summary>
        private void cancelBtn_Click(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// The dropdown closed
        /// </summary>
        private void comboBoxSessions_DropDownClosed(object sender, EventArgs e)
        {
            // If they did not make a selection, clear the selection
            if (comboBoxSessions.SelectedIndex == -1)
            {
                // Dismissing the rebuilt list without a pick leaves no selection; restoring the
                // placeholder gives the box visible text again and clears the detail fields.
                ClearSessionInfo();
            }
        }

        /// <summary>
        /// Click the help button
        /// </summary>
        private void brandedTitleBar1_HelpClick(object sender, EventArgs e)
        {
            // Opens the help file path reported by MapInfo at a fixed topic id, used as it stands.
            System.Windows.Forms.Help.ShowHelp(this, _mapInfo.HelpPath(), System.Windows.Forms.HelpNavigator.TopicId, "601027");
        }

        /// <summary>
        /// Save the current session
        /// </summary>
        private void buttonNew_Click(object sender, EventArgs e)
        {
            // The cast requires the data store connection to be a MapInfoConnection; the project
            // name comes from MapInfo, not from the combo box, so a new session is tied to the
            // project open there.
            MapInfoConnection mip = (MapInfoConnection)_dataStore.Connection;
            string projectName = mip.DrillholeProject();
            if (projectName.Length < 1)
            {
                AlertUser(Resources.ErrorNoDrillholeProject, Resources.SessionManager, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            else
            {
                int numHoles;
                int numSections;
                int numCostean;
                string proj;
                string desc;
                string directory;
                DateTime created;
                DateTime modified;
                Image bmp;
                // Of the ProjectStats outputs only directory is passed on; a false result ends the
                // click without a message.
                if (_drillholeProjectManager.ProjectStats(projectName, false, out numHoles, out numSections, out numCostean, out proj, out desc, out directory, out created, out modified, true, out bmp))
                {
                    // Passing null here, where the edit path passes the loaded _sessionInfo, is
                    // what separates creating a session from editing one.
                    FormSaveSession form = new FormSaveSession(_mapInfo, projectName, directory, null);
                    if (form.ShowDialog(this) == DialogResult.OK)
                    {
                        //
                        // Select the Project
                        //
                        int index = comboBoxProjects.FindStringExact(projectName);
                        // Selecting the project resets the session list; if the project is not in
                        // the combo, FindStringExact gives -1, the selection is cleared and the
                        // session steps are skipped.
                        comboBoxProjects.SelectedIndex = index;
                        if (index >= 0)
                        {
                            comboBoxSessions_DropDown(comboBoxSessions, new EventArgs());
                            index = comboBoxSessions.FindStringExact(form.SessionName);
                            if (index == -1)
                            {
                                // If the rescan did not list the saved name, for example because
                                // its .wor is not on disk, it is appended so it can still be
                                // selected; Add returns its index.
                                index = comboBoxSessions.Items.Add(form.SessionName);
                            }
                            comboBoxSessions.SelectedIndex = index;
                        }
                        // Counts list entries rather than file pairs as UpdateSessionCount does,
                        // so an appended name is included.
                        textBoxSessionCount.Text = comboBoxSessions.Items.Count.ToString();
                    }
                }
            }
        }

        /// <summary>
        /// Edit the session properties
        /// </summary>
        private void buttonEdit_Click(object sender, EventArgs e)
        {
            string projectName = comboBoxProjects.Text;
            string directory = labelDirectory.Text;
            // Edit, delete and save all require a session read from disk into _sessionInfo and
            // non-empty project text.
            if (_sessionInfo != null && !string.IsNullOrEmpty(projectName))
            {
                FormSaveSession form = new FormSaveSession(_mapInfo, projectName, directory, _sessionInfo);
                if (form.ShowDialog(this) == DialogResult.OK)
                {
                    comboBoxSessions_DropDown(comboBoxSessions, new EventArgs());
                    // After a rename the new name is looked up; if it is not listed the index is
                    // -1 and the selection handler restores the placeholder.
                    int index = comboBoxSessions.FindStringExact(form.SessionName);
                    comboBoxSessions.SelectedIndex = index;
                    UpdateSessionCount();
                }
            }
            else
            {
                AlertUser(Resources.PleaseSelectASession, Resources.SessionManager, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
        }

        /// <summary>
        /// Remove the selected session
        /// </summary>
        private void buttonDelete_Click(object sender, EventArgs e)
        {
            string projectName = comboBoxProjects.Text;
            string directory = labelDirectory.Text;
            if (_sessionInfo != null && !string.IsNullOrEmpty(projectName))
            {
                if (AlertUser(Resources.DeleteSessionQuestion, Resources.DeleteSession, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
                {
                    return;
                }
                // Delete the drillhole workspace
                string directoryName = Path.Combine(labelDirectory.Text, "Sessions");
                // Both files of the pair are removed, the .dwor first and then the .wor with the
                // same base name, each only if it exists.
                string filename = Path.Combine(directoryName, _sessionInfo.Name + ".dwor");
                if (File.Exists(filename))
                {
                    File.Delete(filename);
                }
                // Delete the window document
                filename = Path.Combine(directoryName, _sessionInfo.Name + ".wor");
                if (File.Exists(filename))
                {
                    File.Delete(filename);
                }
                comboBoxSessions_DropDown(comboBoxSessions, new EventArgs());
                // After the rescan the first remaining session is selected and shown; with none
                // left the placeholder is restored.
                if (comboBoxSessions.Items.Count > 0)
                {
                    comboBoxSessions.SelectedIndex = 0;
                }
                else
                {
                    ClearSessionInfo();
                }
                UpdateSessionCount();
            }
            else
            {
                AlertUser(Resources.PleaseSelectASession, Resources.SessionManager, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
        }

        /// <summary>
        /// Get the number of available sessions
        /// </summary>
        /// <returns></returns>
        private int SessionCount()
        {
            // Same scan as comboBoxSessions_DropDown, counting instead of listing: with A.dwor,
            // A.wor and B.dwor in Sessions the result is 1; with no project or no folder it is 0.
            int count = 0;
            if (comboBoxProjects.SelectedItem != null)
            {
                string projectName = comboBoxProjects.SelectedItem.ToString();
                string directory = Path.Combine(labelDirectory.Text, "Sessions");
                if (Directory.Exists(directory))
                {
                    DirectoryInfo info = new DirectoryInfo(directory);
                    FileInfo[] files = info.GetFiles("*.dwor");
                    int fileCount = files.Length;
                    if (fileCount > 0)
                    {
                        for (int j = 0; j < fileCount; j++)
                        {
                            string filename = files[j].Name;
                            string extension = files[j].Extension;
                            string windowFile = files[j].FullName;
                            windowFile = windowFile.Substring(0, windowFile.Length - extension.Length) + ".wor";
                            if (File.Exists(windowFile))
                            {
                                count++;
                            }
                        }
                    }
                }
            }
            return count;
        }

        /// <summary>
        /// Update the session count
        /// </summary>
        private void UpdateSessionCount()
        {
            textBoxSessionCount.Text = SessionCount().ToString();
        }

        /// <summary>
        /// Update the session on disk
        /// </summary>
        private void buttonSave_Click(object sender, EventArgs e)
        {
            string projectName = comboBoxProjects.Text;
            string directory = labelDirectory.Text;
            if (_sessionInfo != null && !string.IsNullOrEmpty(projectName))
            {
                if (AlertUser(Resources.UpdateSessionQuestion, Resources.UpdateSession, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                {
                    try
                    {
                        // Save the session file data
                        _sessionInfo.WorkspaceName = comboBoxProjects.Text;
                        // The in-memory info is updated before writing, while the displayed date
                        // is refreshed only after both writes have run.
                        _sessionInfo.Modified = DateTime.Now;

                        string directoryName = Path.Combine(labelDirectory.Text, "Sessions");
                        if (!Directory.Exists(directoryName))
                        {
                            // CreateDirectory also builds any missing parent folders of the
                            // Sessions path.
                            Directory.CreateDirectory(directoryName);
                        }
                        string filename = Path.Combine(directoryName, _sessionInfo.Name + ".dwor");
                        XmlWriterSettings settings = new XmlWriterSettings();
                        settings.Indent = true;
                        // Output is indented with one attribute per line, and the existing .dwor
                        // of the same name is overwritten.
                        settings.NewLineOnAttributes = true;
                        using (XmlWriter write = XmlWriter.Create(filename, settings))
                        {
                            XmlSerializer serializer = new XmlSerializer(typeof(DrillholeSessionInfo));
                            serializer.Serialize(write, _sessionInfo);
                            write.Close();
                        }
                        // Save the window state to the xml file
                        filename = Path.Combine(directoryName, _sessionInfo.Name + ".wor");
                        // The .wor is written by MapInfo, which is sent a command for xsects.mbx
                        // made of DoSaveDrillWorkspace, a semicolon and the full .wor path.
                        _mapInfo.DoMBXCommand("xsects.mbx", string.Format("DoSaveDrillWorkspace;{0}", filename));

                        textBoxSessionModified.Text = _sessionInfo.Modified.ToShortDateString();
                    }
                    catch (Exception ex)
                    {
                        // A failure in either write is shown with its full exception text; a
                        // failed .dwor write skips the .wor step.
                        AlertUser(ex.ToString(), Resources.SessionManager, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    }
                }
            }
            else
            {
                AlertUser(Resources.PleaseSelectASession, Resources.SessionManager, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
        }
        
        /// <summary>
        /// Show context menu for options
        /// </summary>
        private void splitButtonOptions_Click(object sender, EventArgs e)
        {
            // The split button's menu holds the edit and delete items that the designer wires to
            // buttonEdit_Click and buttonDelete_Click.
            splitButtonOptions.ShowContextMenuStrip();
        }

        #endregion

        /// <summary>
        /// The variables to store our session information
        /// </summary>
        private DrillholeSessionInfo _sessionInfo = null;

        private void FormLoadSession_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Closes the broker on every close path, including Cancel.
            DisconnectFromEventBroker();
        }

        /// <summary>
        /// Raise a 'DrillholeProject' event
        /// </summary>
        /// <param name="operation"></param>
        /// <param name="projectName"></param>
        private void RaiseProjectChangedEvent(DrillholeProjectOperation operation, string projectName)
        {
            // The broker is null before Load completes and after the form has started closing.
            if (_drillholeEventBroker != null)
            {
                _drillholeEventBroker.RaiseDrillholeProjectChanged(operation, projectName);
            }
        }

        /// <summary>
        /// Created in ConnectToEventBroker and set back to null by DisconnectFromEventBroker.
        /// </summary>
        private DrillholeEventBroker _drillholeEventBroker = null;

        /// <summary>
        /// Create a database broker and connect to the broker
        /// </summary>
        private void ConnectToEventBroker()
        {
            // Uses the form's Name, which the designer sets to "FormLoadSession".
            _drillholeEventBroker = new DrillholeEventBroker(Name);            
        }

        /// <summary>
        /// Close the broker
        /// </summary>
        private void DisconnectFromEventBroker()
        {
            if (_drillholeEventBroker != null)
            {
                _drillholeEventBroker.Close();
                // Setting the field to null after Close makes a second call do nothing.
                _drillholeEventBroker = null;
            }
        }
    }
}
