/*
 * Dialog that lists the open map tables of linked type and, on OK or a double-click, deletes each
 * selected table: first its map catalog entry on its server, then the table itself. Errors are
 * reported for each table on its own, and the remaining selections are still processed.
 */
using System;
using System.Windows.Forms;
using Galrono;
using Galrono.Windows.Forms;

using BraneTra.Database;

namespace BraneTra
{
  public partial class FormDraraniaDelete: UtilityForm
  {
    #region Constructor
    public FormDraraniaDelete()
    {
      InitializeComponent();

      _mapInfo = new MIConnection(false);
      _mapInfo.InitConnection(false);
      ConnectMapInfo(true);
    }
    #endregion

    #region Event Handlers
    private void buttonCancel_Click(object sender, EventArgs e)
    {
      Close();
    }
    private void buttonOK_Click(object sender, EventArgs e)
    {
      foreach(object table in listBoxTables.SelectedItems)
        Delete(table.ToString());

      Close();
    }
    #region Delete
    void Delete(string table)
    {

      string tablePath = this._mapInfo.GetTablePath(table);
      ServerConnection conn = ServerUtils.CreateFromTable(this._mapInfo, table, true);

      try
      {
        // The catalog entry goes first; if that throws, the map table is kept and the message is
        // shown.
        conn.DeleteMapCatalogEntry(table);

        this._mapInfo.DeleteTable(table);
      }
      catch (Exception ex)
      {
        AlertUser(ex.Message);
      }
    }
    #endregion

    private void FormDraraniaDelete_Load(object sender, EventArgs e)
    {
      string[] tableArray = _mapInfo.GetTableArray();

      for (int ii = 0; ii < tableArray.Length; ii++)
      {
        // Only linked tables are offered.
        if (_mapInfo.GetTableType(tableArray[ii]) != TableType.Linked)
          continue;

        listBoxTables.Items.Add(tableArray[ii]);
      }
    }
    #endregion

    private void brandedTitleBar_HelpClick(object sender, EventArgs e)
    {
      Help.ShowHelp(this, _mapInfo.HelpPath(), HelpNavigator.TopicId, "601080");
    }

    private void listBoxTables_DoubleClick(object sender, EventArgs e)
    {
      buttonOK_Click(sender, e);
    }
  }
}
