/*
 * Defines the contract for editing a table's rows and checking them against metadata rules.
 * Callers read the rows as a DataTable and validate at cell, row or table scope. They can also
 * track unsaved edits, row-count and visibility changes, save or reload the data, and hear about
 * row problems through an event.
 */
using Galrono;
using System.Collections.Generic;
using System;
using System.Data;
using TableValidator.Events;

namespace TableValidator.Data
{
    /// <summary>
    /// Extends IDisposable, so holders should dispose implementations when finished with them.
    /// </summary>
    internal interface IDataEntryValidation : IDisposable
    {
        string ActiveTableName { get; }
        MetadataRulesCollection Rules { get; }
        DataTable GetTabFileData();
        DataTable MapInfoTable { get; }
        ColumnType GetColumnType(string tableName, string columnName);
        void CreateNewRow();
        void ApplyValidationRulesRow(int rowId);
        /// <summary>
        /// Cell-level validation returns a bool, whereas the row and table variants return nothing.
        /// </summary>
        bool ApplyValidationRulesCell(int rowId, int colOrdinal);
        void ApplyValidationRulesTable();
        bool SaveTabFileData();
        bool IsDirty();
        bool RowCountChanged();
        bool VisibleChanged(List<int> rowIds);
        bool NewRecordsContainErrors();
        void BatchDeleteRows(List<int> rows);
        void SynchroniseTable();
        bool IsUserDefinedColumn(string columnName);
        bool UpdateRecordMiProTable(int rowId, int colOrdinal);
        void ReOpenTable();
        void DeleteInvalidNewRows();
        void ListenForChanges(bool listen);

        /// <summary>
        /// Subscribers receive a RowWarningArgs for each warning that is raised.
        /// </summary>
        event EventHandler<RowWarningArgs> RowWarning;
        void UpdateRow(int RowId);
        bool RefreshServerData();
        TableMapStyle TableMapStyle { get; }
        void SetTableEditable(bool isEdit);
        bool GetMapperTableEditable();
        int GetSelectedTableRow();
        void SetSelectedTableRow(int rowID);
        void UpdateMapObjectForCell(int rowId, int colOrdinal);
    }
}
