/*
 * Dialog for choosing a SQL server connection, offering the connections behind open map tables as
 * shortcuts and storing the choice in application settings. Load restores the last stored
 * connection and the recent servers into the panel, then builds the shortcut menu. The property
 * setter, a menu pick and the panel's events all keep _connection in step with the panel. OK
 * tests, validates, writes the settings and closes, in that order.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using Galrono;
using Galrono.Windows.Forms;

using BraneTra.Database;

namespace BraneTra
{
  public partial class FormDraraniaConnection: UtilityForm
  {
    /// <summary>
    /// Connection written to settings on OK.
    /// </summary>
    ServerConnection _connection;

    #region Properties
    /// <summary>
    /// The getter reads the panel, not _connection; the setter writes both, so the value saved on
    /// OK matches what is shown.
    /// </summary>
    public ServerConnection ServerConnection
    {
      get { return serverConnectionPanel.ServerConnection; }
      set { _connection = value; serverConnectionPanel.ServerConnection = value; }
    }
    #endregion

    #region Constructor
    public FormDraraniaConnection()
    {
      InitializeComponent();

      // The map connection opened here is used later by Load to list tables and by Help to find
      // the help path.
      _mapInfo = new MIConnection(false);
      _mapInfo.InitConnection(false);
      ConnectMapInfo(true);
    }
    #endregion

    #region Event Handlers
    private void buttonOK_Click(object sender, EventArgs e)
    {
      // If the connection test or validation fails, the dialog stays open and nothing is written
      // to settings.
      if(!TestConnection())
        return;

      if(!ValidateChildren())
        return;

      // DefineConnection fills in the settings values before the settings object is handed to
      // SaveGalronoSettings.
      DefineConnection();

      SaveGalronoSettings(Properties.Settings.Default);

      Close();
    }
    #region TestConnection
    bool TestConnection()
    {
      return serverConnectionPanel.TestConenction();
    }
    #endregion
    #region DefineConnection
    void DefineConnection()
    {
      // save the last connection
      Properties.Settings.Default.LastDatabase = _connection.GetConnectionStringEncrypted(serverConnectionPanel.RememberPassword);

      // save the list of recent servers
      var servers = new StringBuilder();
      // The current server is put first only when it is not already in the list. Example: recent A
      // and B with current server C give "C;A;B"; with current server A the result stays "A;B".
      var recentServers = serverConnectionPanel.RecentServers;

      if (Array.IndexOf(recentServers, _connection.ServerName) == -1)
        servers.Append(_connection.ServerName);

      for (int ii = 0; ii < recentServers.Length; ii++)
      {
        if (servers.Length > 0)
          servers.Append(";");

        servers.Append(recentServers[ii]);
      }

      Properties.Settings.Default.RecentServers = servers.ToString();
    }

    /// <summary>
    /// Returns the connection string with User ID and Password set to empty; if the builder rejects
    /// the string, the input is returned unchanged.
    /// </summary>
    string ProcessConnectionStringForStorage(string connectionString)
    {
      var result = connectionString;

      try
      {
        var builder = new System.Data.SqlClient.SqlConnectionStringBuilder(connectionString);

        builder["User ID"] = string.Empty;
        builder["Password"] = string.Empty;

        result = builder.ToString();
      }
      catch (Exception)
      {
      }

      return result;
    }
    #endregion

    #region Cancel
    private void buttonCancel_Click(object sender, EventArgs e)
    {
      Close();
    }
    #endregion

    #region OpenDataBases
    private void buttonOpenDataBases_Click(object sender, EventArgs e)
    {
      buttonOpenDataBases.ShowContextMenuStrip();
    }
    #endregion

    private void FormDraraniaConnection_Load(object sender, EventArgs e)
    {
      // try the last connection
      try
      {
        _connection = new ServerConnection();
        // If the stored value cannot be applied, the exception is swallowed and the panel keeps
        // its previous connection.
        _connection.SetConnectionStringEncrypted(Properties.Settings.Default.LastDatabase);
        serverConnectionPanel.ServerConnection = _connection;
      }
      catch (Exception)
      {
      }

      // load the recent servers list
      serverConnectionPanel.RecentServers = Properties.Settings.Default.RecentServers.Split(new char[] {';'});

      FillDatabaseList();
    }

    private void FillDatabaseList()
    {
      var connectionList = new List<ServerConnection>();

      contextMenuStripDatabases.Items.Clear();

      // create the connection
      ServerConnection conn;

      // Tables that yield no connection are skipped, and tables with an identical connection
      // string are merged, so two tables on one database give a single menu item.
      foreach (string table in _mapInfo.GetTableArray())
      {
        conn = ServerUtils.CreateFromTable(_mapInfo, table, false);

        if (conn == null)
          continue;

        var same = false;

        for (int ii = 0; ii < connectionList.Count; ii++)
        {
          if (conn.ConnectionString == connectionList[ii].ConnectionString)
          {
            same = true;
            break;
          }
        }

        if (!same)
          connectionList.Add(conn);
      }

      // add a menu item to the context menu for each sql server db
      for (int ii = 0; ii < connectionList.Count; ii++)
      {
        var menuItem = contextMenuStripDatabases.Items.Add(connectionList[ii].ToString());
        menuItem.Tag = connectionList[ii];
      }

      // disable or enable the button
      buttonOpenDataBases.Visible = (connectionList.Count > 0);
      // Exactly one of the two buttons is visible; the plain button replaces the split button when
      // no table gives a connection.
      buttonOpenDataBasesDisabled.Visible = (connectionList.Count == 0);
    }

    private void contextMenuStripDatabases_ItemClicked(object sender, ToolStripItemClickedEventArgs e)
    {
      // Items whose Tag is not a ServerConnection are ignored.
      if (!(e.ClickedItem.Tag is ServerConnection))
        return;

      var connection = e.ClickedItem.Tag as ServerConnection;

      if (connection == null)
        return;

      _connection = connection;
      serverConnectionPanel.ServerConnection = _connection;
    }
    #endregion

    #region Support
    private void serverConnectionPanel_ConnectionChanged(object sender, EventArgs e)
    {
      _connection = serverConnectionPanel.ServerConnection;
    }

    private void serverConnectionPanel_ConnectionTestPassed(object sender, EventArgs e)
    {
      _connection = serverConnectionPanel.ServerConnection;
    }
    #endregion

    private void brandedTitleBar_HelpClick(object sender, EventArgs e)
    {
      Help.ShowHelp(this, _mapInfo.HelpPath(), HelpNavigator.TopicId, "601008");
    }
  }
}
