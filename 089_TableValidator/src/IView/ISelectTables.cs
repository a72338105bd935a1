/*
 * View contract for a dialog that binds SelectedTable items, exposes those chosen, shows string
 * warnings and closes with a DialogResult.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using TableValidator.Data;

namespace TableValidator.IView
{
    public interface ISelectTables
    {
        IList<SelectedTable> Datasource { get; set; }
        void chooseOpenTable();
        IList<SelectedTable> Selectedtables { get; }
        void closeDialog(DialogResult dr);
        void showWarning(IList<string> items);
        void SetDialogResult(DialogResult dr);
    }
}
