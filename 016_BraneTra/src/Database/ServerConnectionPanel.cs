/*
 * A Windows Forms panel that collects SQL Server connection settings (server, authentication mode,
 * user, password, database), turns them into a ServerConnection and tests it. Every edit goes
 * through SetConnectionChanged, which hides the old test status and raises ConnectionChanged. The
 * Test button runs TestConnection on a worker thread through a delegate's BeginInvoke, and the
 * callback marshals the result back to the UI thread. _recentServers feeds the server drop-down
 * and grows whenever a server is picked or a connection is built. A non-null _testResult marks a
 * test in flight.
 */
using Galrono.Windows.Controls;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Data.SqlClient;
using System.Drawing;
using System.Windows.Forms;
namespace BraneTra.Database
{
    public class ServerConnectionPanel : UserControl
    {
        /// <summary>
        /// Kept free of duplicates by the RecentServers setter. Both the server browse handler and
        /// BuildConnection append to it.
        /// </summary>
        private List<string> _recentServers = new List<string>();
        /// <summary>
        /// These three fields describe the test in flight. All are null when no test is running,
        /// and all are cleared together.
        /// </summary>
        private ServerConnection _testServerConnection;
        private IAsyncResult _testResult;
        private DelegateTestConenction _delegateTestConnection;

        /// <summary>
        /// Signature of TestConnection, so that it can be started asynchronously with BeginInvoke
        /// and finished with EndInvoke.
        /// </summary>
        public delegate bool DelegateTestConenction(ServerConnection connection);

        /// <summary>
        /// Raised after each user edit and browse pick. It is also raised by the control changes
        /// that UpdateInterface makes.
        /// </summary>
        public event EventHandler ConnectionChanged = null;
        /// <summary>
        /// Raised on the UI thread, and only after an asynchronous test opens the connection.
        /// </summary>
        public event EventHandler ConnectionTestPassed = null;

        private IContainer components = null;
        private Label labelConnectionStatus;
        private Button buttonDatabaseBrowse;
        private Button buttonServerBrowse;
        private ComboBox comboBoxServers;
        private Button buttonTest;
        private TextBox textBoxDatabase;
        private Label label5;
        private TextBox textBoxPassword;
        private TextBox textBoxUser;
        private Label label6;
        private Label label7;
        private Label label8;
        private Label label1;
        private ComboBox comboBoxAuthentation;
        private CheckBox checkBoxRememberPassword;

        private ServerConnection _serverConnection;
        /// <summary>
        /// Each read rebuilds the connection from the current control values through
        /// BuildConnection. A read returns null while the fields are incomplete, and it also adds
        /// the server to the recent list. A write pushes the given connection's values into the
        /// controls.
        /// </summary>
        public ServerConnection ServerConnection 
        {
            get
            {
                _serverConnection = BuildConnection();
                return _serverConnection;
            }
            set
            {
                _serverConnection = value;
                UpdateInterface(_serverConnection);
            }
        }

        public string[] RecentServers
        {
            get
            {
                return _recentServers.ToArray();
            }
            // Appends rather than replaces. The backward scan removes entry i whenever its trimmed
            // text first occurs at a different index. For example, ["a","b","a"] becomes
            // ["a","b"], because at i=2 IndexOf("a") is 0. An entry with surrounding spaces whose
            // trimmed form is not itself in the list gets -1 and is dropped.
            set
            {
                _recentServers.AddRange(value);
                for (int i = _recentServers.Count - 1; i >= 0; i--)
                {
                    int index = _recentServers.IndexOf(_recentServers[i].Trim());
                    if (index != i)
                        _recentServers.RemoveAt(i);
                }
                UpdateInterface(_serverConnection);
            }
        }

        private bool _rememberPassword;
        public bool RememberPassword 
        {
            get
            {
                // Reads the checkbox directly. UpdateInterface sets that checkbox from whether the
                // connection carries a password.
                _rememberPassword = checkBoxRememberPassword.CheckState == CheckState.Checked ? true : false;
                return _rememberPassword;
            }
            set
            {
                _rememberPassword = value;
                UpdateInterface(_serverConnection);
            }
        }

        public ServerConnectionPanel()
        {
            InitializeComponent();
        }

        private void ServerConnectionPanel_Load(object sender, EventArgs e)
        {
            UpdateInterface(_serverConnection);
        }

        /// <summary>
        /// Rebuilds the server drop-down and resets authentation to index 0, which BuildConnection
        /// maps to integrated security. Index 1 means user and password. Setting these controls can
        /// fire their change handlers and so raise ConnectionChanged.
        /// </summary>
        private void UpdateInterface(ServerConnection serverConnection)
        {
            comboBoxServers.Items.Clear();
            comboBoxServers.Items.AddRange(_recentServers.ToArray());
            comboBoxAuthentation.SelectedIndex = 0;
            if (serverConnection != null)
            {
                comboBoxAuthentation.SelectedIndex = 0;
                comboBoxServers.Text = serverConnection.ServerName;
                comboBoxAuthentation.SelectedIndex = serverConnection.IntegratedSecurity ? 0 : 1;
                // Credentials can be edited only under index 1. The checkbox's enabled state
                // follows the SelectedIndexChanged handler.
                textBoxUser.Enabled = comboBoxAuthentation.SelectedIndex == 1;
                textBoxPassword.Enabled = comboBoxAuthentation.SelectedIndex == 1;
                textBoxUser.Text = serverConnection.UserName;
                textBoxPassword.Text = serverConnection.Password;
                textBoxDatabase.Text = serverConnection.DatabaseName;
                if (serverConnection.Password.Length > 0)
                    checkBoxRememberPassword.Checked = true;
                else
                    checkBoxRememberPassword.Checked = false;
            }
        }

        private void buttonServerBrowse_Click(object sender, EventArgs e)
        {
            // An empty result means nothing was picked. Text from the first "(" onward is cut and
            // trimmed, so "SRV1 (x)" becomes "SRV1". A name that starts with "(" has index 0 and
            // is kept whole.
            string server = PickServer();
            int index = 0;
            if (server.Length > 0)
            {
                if ((index = server.IndexOf("(")) > 0)
                    server = server.Remove(index).Trim();
                if (!_recentServers.Contains(server))
                    _recentServers.Add(server);
                comboBoxServers.Text = server;
                comboBoxServers.Focus();
                SetConnectionChanged();
            }
        }

        private void buttonDatabaseBrowse_Click(object sender, EventArgs e)
        {
            // An empty result covers incomplete fields, a server with no databases, and a dialog
            // closed without a choice.
            string datatabase = PickDatabase();
            if (datatabase.Length > 0)
            {
                textBoxDatabase.Text = datatabase;
                textBoxDatabase.Focus();
                SetConnectionChanged();
            }
        }

        private void buttonTest_Click(object sender, EventArgs e)
        {
            // Acts as a toggle. If a test is pending, clearing the fields makes
            // TestConnectionCompleteCallBack ignore its eventual result, and the label goes back
            // to its normal text.
            if(CanTestServer())
            {
                if (_testResult != null)
                {
                    _testServerConnection = null;
                    _delegateTestConnection = null;
                    _testResult = null;
                    buttonTest.Text = Properties.Resources.LabelTestConnection;
                }
                else
                {
                    buttonTest.Text = Properties.Resources.LabelTestConnectionCancel;
                    _testServerConnection = BuildConnection();
                    _delegateTestConnection = new DelegateTestConenction(TestConnection);
                    // TestConnection runs on a thread-pool thread. The connection is passed both
                    // as the argument and as AsyncState, so the callback can read its LastError.
                    _testResult = this._delegateTestConnection.BeginInvoke
                        (_testServerConnection, new AsyncCallback(TestConnectionCompleteCallBack), _testServerConnection);
                }
            }
        }

        private void TestConnectionCompleteCallBack(IAsyncResult ar)
        {
            // Skips results from tests that were abandoned with the Test button, or superseded by
            // a later test.
            if (ar == _testResult)
            {
                ServerConnection testServerConnection = (ServerConnection)ar.AsyncState;
                // The delegate is recovered from the result object so that EndInvoke can return
                // TestConnection's bool.
                DelegateTestConenction delegateTestConnection = (DelegateTestConenction)((System.Runtime.Remoting.Messaging.AsyncResult)ar).AsyncDelegate;
                bool state = delegateTestConnection.EndInvoke(ar);
                if (state)
                {
                    MethodInvoker mi = new MethodInvoker(
                    delegate
                    {
                        labelConnectionStatus.Visible = true;
                        labelConnectionStatus.Text = Properties.Resources.LabelConnectionSuccess;
                        labelConnectionStatus.ForeColor = Color.Green;
                        buttonTest.Text = Properties.Resources.LabelTestConnection;
                        if (ConnectionTestPassed != null)
                            ConnectionTestPassed(this, new EventArgs());
                    }
                    );
                    // The callback runs on the worker thread. Invoke runs the UI updates, the
                    // event and the message box on the control's thread, and it blocks until they
                    // finish.
                    if (labelConnectionStatus.InvokeRequired)
                        labelConnectionStatus.Invoke(mi);
                    else
                        mi();
                }
                else
                {
                    MethodInvoker mi = new MethodInvoker(
                    delegate
                    {
                        labelConnectionStatus.Visible = true;
                        labelConnectionStatus.Text = Properties.Resources.LabelConnectionFailed;
                        labelConnectionStatus.ForeColor = Color.Red;
                        buttonTest.Text = Properties.Resources.LabelTestConnection;
                        MessageBox.Show(this, testServerConnection.LastError, Properties.Resources.ErrorServerConnection);
                    }
                    );
                    if (labelConnectionStatus.InvokeRequired)
                        labelConnectionStatus.Invoke(mi);
                    else
                        mi();
                }
                // Cleared only after Invoke returns, because Invoke waits for the delegate.
                _testServerConnection = null;
                _delegateTestConnection = null;
                _testResult = null;
            }
        }

        /// <summary>
        /// Needs a non-blank server, plus a non-blank user when index 1 is chosen. An empty
        /// password is accepted.
        /// </summary>
        protected bool CanGetDatabases()
        {
            if (comboBoxServers.Text.Trim().Length > 0 &&
                (comboBoxAuthentation.SelectedIndex == 0 ||
                    (comboBoxAuthentation.SelectedIndex == 1 && textBoxUser.Text.Trim().Length > 0)))
                return true;
            else
                return false;
        }

        /// <summary>
        /// A test also needs a database name, whereas database browsing does not.
        /// </summary>
        protected bool CanTestServer()
        {
            if (CanGetDatabases() && (textBoxDatabase.Text.Trim().Length > 0))
                return true;
            else
                return false;
        }

        /// <summary>
        /// Runs on the worker thread during an asynchronous test, so it must not touch controls.
        /// Success means the returned connection is in the Open state. The connection is closed and
        /// disposed either way.
        /// </summary>
        public bool TestConnection(ServerConnection serverConnection)
        {
            bool connectionOK = false;
            SqlConnection connection = serverConnection.Connection(false);
            if (connection != null)
            {
                if (connection.State == System.Data.ConnectionState.Open)
                {
                    connection.Close();
                    connectionOK = true;
                }
                connection.Dispose();
                connection = null;
            }
            return connectionOK;
        }

        /// <summary>
        /// The synchronous variant, run on the caller's thread. It returns false without a message
        /// when the fields are incomplete, and shows LastError only when no SqlConnection is
        /// returned.
        /// </summary>
        public bool TestConenction()
        {
            if (CanTestServer())
            {
                bool connectionOK = false;
                ServerConnection serverConnection = BuildConnection();
                SqlConnection connection = serverConnection.Connection(false);
                if (connection != null)
                {
                    if (connection.State == System.Data.ConnectionState.Open)
                    {
                        connectionOK = true;
                    }
                    connection.Dispose();
                    connection = null;
                }
                else
                    MessageBox.Show(this, serverConnection.LastError, Properties.Resources.ErrorServerConnection);
                return connectionOK;
            }
            else
                return false;
        }

        public string PickDatabase()
        {
            // Shows a wait cursor while the database list is fetched, which blocks the UI thread.
            this.Cursor = Cursors.WaitCursor;
            string[] databases = null;
            ServerConnection serverConnection = BuildConnection();
            if (serverConnection != null)
                databases = serverConnection.GetDatabases();
            this.Cursor = Cursors.Default;

            if (databases != null && databases.Length > 0)
                return FormPickServer.DoPickDatabase(databases);
            else
                return string.Empty;
        }

        public string PickServer()
        {
            this.Cursor = Cursors.WaitCursor;
            // A null result shows the no-servers message. An empty array is still handed to the
            // picker.
            string[] servers = SqlLocator.GetServers(); 
            this.Cursor = Cursors.Default;
            if (servers == null)
            {
                MessageBox.Show(Properties.Resources.ErrorNoServers, Properties.Resources.LabelServerSearch);
                return string.Empty;
            }
            else
                return FormPickServer.DoPickServer(servers);
        }

        /// <summary>
        /// Returns null unless CanGetDatabases passes. The "(" suffix is removed here without
        /// trimming afterwards, so "SRV1 (x)" becomes "SRV1 " with its trailing space kept. Index 0
        /// of authentation becomes integrated security.
        /// </summary>
        private ServerConnection BuildConnection()
        {
            ServerConnection serverConnection = null;
            int index = 0;
            if (CanGetDatabases())
            {
                string server = comboBoxServers.Text.Trim();
                if ((index = server.IndexOf("(")) > 0)
                    server = server.Remove(index);
                // A side effect of every ServerConnection read: the built server name joins the
                // recent list.
                if (!_recentServers.Contains(server))
                    _recentServers.Add(server);
                serverConnection = new ServerConnection(
                    server, 
                    textBoxDatabase.Text.Trim(), 
                    comboBoxAuthentation.SelectedIndex == 0, 
                    textBoxUser.Text.Trim(), 
                    textBoxPassword.Text.Trim(),
                    string.Empty);
            }
            return serverConnection;
        }

        /// <summary>
        /// Index 1 is user and password authentication, so only then are the credential fields and
        /// remember-password enabled.
        /// </summary>
        private void comboBoxAuthentation_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (comboBoxAuthentation.SelectedIndex == 1)
            {
                textBoxUser.Enabled = true;
                textBoxPassword.Enabled = true;
                checkBoxRememberPassword.Enabled = true;
            }
            else
            {
                textBoxUser.Enabled = false;
                textBoxPassword.Enabled = false;
                checkBoxRememberPassword.Enabled = false;
            }
            SetConnectionChanged();
        }

        /// <summary>
        /// Fires only when an item is selected from the list. Typing a server name does not raise
        /// ConnectionChanged.
        /// </summary>
        private void comboBoxServers_SelectedIndexChanged(object sender, EventArgs e)
        {
            SetConnectionChanged();
        }

        private void textBoxUser_TextChanged(object sender, EventArgs e)
        {
            SetConnectionChanged();
        }

        private void textBoxPassword_TextChanged(object sender, EventArgs e)
        {
            SetConnectionChanged();
        }

        private void textBoxDatabase_TextChanged(object sender, EventArgs e)
        {
            SetConnectionChanged();
        }

        /// <summary>
        /// Hides the status label so that a result from the earlier settings is not left showing.
        /// </summary>
        private void SetConnectionChanged()
        {
            labelConnectionStatus.Visible = false;
            if (ConnectionChanged != null)
                ConnectionChanged(this, new EventArgs());
        }

        /// <summary>
        /// Disposes the designer components container before the base control.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout. The order of the two authentation items fixes the meaning of index 0
        /// and index 1 that the rest of the class relies on.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(ServerConnectionPanel));
            this.labelConnectionStatus = new Label();
            this.buttonDatabaseBrowse = new Button();
            this.buttonServerBrowse = new Button();
            this.comboBoxServers = new ComboBox();
            this.buttonTest = new Button();
            this.textBoxDatabase = new TextBox();
            this.label5 = new Label();
            this.textBoxPassword = new TextBox();
            this.textBoxUser = new TextBox();
            this.label6 = new Label();
            this.label7 = new Label();
            this.label8 = new Label();
            this.label1 = new Label();
            this.comboBoxAuthentation = new ComboBox();
            this.checkBoxRememberPassword = new CheckBox();
            this.SuspendLayout();
            // 
            // labelConnectionStatus
            // 
            resources.ApplyResources(this.labelConnectionStatus, "labelConnectionStatus");
            this.labelConnectionStatus.BackColor = Color.Transparent;
            this.labelConnectionStatus.Name = "labelConnectionStatus";
            // 
            // buttonDatabaseBrowse
            // 
            resources.ApplyResources(this.buttonDatabaseBrowse, "buttonDatabaseBrowse");
            this.buttonDatabaseBrowse.Name = "buttonDatabaseBrowse";
            this.buttonDatabaseBrowse.UseVisualStyleBackColor = true;
            this.buttonDatabaseBrowse.Click += new EventHandler(this.buttonDatabaseBrowse_Click);
            // 
            // buttonServerBrowse
            // 
            resources.ApplyResources(this.buttonServerBrowse, "buttonServerBrowse");
            this.buttonServerBrowse.Name = "buttonServerBrowse";
            this.buttonServerBrowse.UseVisualStyleBackColor = true;
            this.buttonServerBrowse.Click += new EventHandler(this.buttonServerBrowse_Click);
            // 
            // comboBoxServers
            // 
            resources.ApplyResources(this.comboBoxServers, "comboBoxServers");
            this.comboBoxServers.FormattingEnabled = true;
            this.comboBoxServers.Name = "comboBoxServers";
            this.comboBoxServers.SelectedIndexChanged += new EventHandler(this.comboBoxServers_SelectedIndexChanged);
            // 
            // buttonTest
            // 
            resources.ApplyResources(this.buttonTest, "buttonTest");
            this.buttonTest.MinimumSize = new Size(115, 23);
            this.buttonTest.Name = "buttonTest";
            this.buttonTest.UseVisualStyleBackColor = true;
            this.buttonTest.Click += new EventHandler(this.buttonTest_Click);
            // 
            // textBoxDatabase
            // 
            resources.ApplyResources(this.textBoxDatabase, "textBoxDatabase");
            this.textBoxDatabase.Name = "textBoxDatabase";
            this.textBoxDatabase.TextChanged += new EventHandler(this.textBoxDatabase_TextChanged);
            // 
            // label5
            // 
            this.label5.BackColor = Color.Transparent;
            resources.ApplyResources(this.label5, "label5");
            this.label5.Name = "label5";
            // 
            // textBoxPassword
            // 
            resources.ApplyResources(this.textBoxPassword, "textBoxPassword");
            this.textBoxPassword.Name = "textBoxPassword";
            this.textBoxPassword.TextChanged += new EventHandler(this.textBoxPassword_TextChanged);
            // 
            // textBoxUser
            // 
            resources.ApplyResources(this.textBoxUser, "textBoxUser");
            this.textBoxUser.Name = "textBoxUser";
            this.textBoxUser.TextChanged += new EventHandler(this.textBoxUser_TextChanged);
            // 
            // label6
            // 
            this.label6.BackColor = Color.Transparent;
            resources.ApplyResources(this.label6, "label6");
            this.label6.Name = "label6";
            // 
            // label7
            // 
            this.label7.BackColor = Color.Transparent;
            resources.ApplyResources(this.label7, "label7");
            this.label7.Name = "label7";
            // 
            // label8
            // 
            this.label8.BackColor = Color.Transparent;
            resources.ApplyResources(this.label8, "label8");
            this.label8.Name = "label8";
            // 
            // label1
            // 
            this.label1.BackColor = Color.Transparent;
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // comboBoxAuthentation
            // 
            resources.ApplyResources(this.comboBoxAuthentation, "comboBoxAuthentation");
            this.comboBoxAuthentation.DropDownStyle = ComboBoxStyle.DropDownList;
            this.comboBoxAuthentation.FormattingEnabled = true;
            this.comboBoxAuthentation.Items.AddRange(new object[] {
                resources.GetString("comboBoxAuthentation.Items"),
                resources.GetString("comboBoxAuthentation.Items1")});
            this.comboBoxAuthentation.Name = "comboBoxAuthentation";
            this.comboBoxAuthentation.SelectedIndexChanged += new EventHandler(this.comboBoxAuthentation_SelectedIndexChanged);
            // 
            // checkBoxRememberPassword
            // 
            resources.ApplyResources(this.checkBoxRememberPassword, "checkBoxRememberPassword");
            this.checkBoxRememberPassword.Name = "checkBoxRememberPassword";
            this.checkBoxRememberPassword.UseVisualStyleBackColor = true;
            // 
            // ServerConnectionPanel
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = Color.Transparent;
            this.Controls.Add(this.checkBoxRememberPassword);
            this.Controls.Add(this.comboBoxAuthentation);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.buttonDatabaseBrowse);
            this.Controls.Add(this.buttonServerBrowse);
            this.Controls.Add(this.comboBoxServers);
            this.Controls.Add(this.buttonTest);
            this.Controls.Add(this.textBoxDatabase);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.textBoxPassword);
            this.Controls.Add(this.textBoxUser);
            this.Controls.Add(this.label6);
            this.Controls.Add(this.label7);
            this.Controls.Add(this.label8);
            this.Controls.Add(this.labelConnectionStatus);
            this.Name = "ServerConnectionPanel";
            this.Load += new EventHandler(this.ServerConnectionPanel_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
