/*
 * Result payloads for finished work: TaskCompleteEvent carries a success flag and error text, and
 * TableEvent adds the affected table's name and an IsStructure flag that defaults to false.
 */
using Galrono.Core.MIController;
namespace SingleRecordEntryDock.Events
{
    public class TaskCompleteEvent
    {
        public TaskCompleteEvent(bool success, string error)
        {
            Success = success;
            Error = error;
        }

        public bool Success { get; set; }
        public string Error { get; set; }
    }
    public class TableEvent : TaskCompleteEvent
    {
        public TableEvent(bool success, string error, string tableName, bool isStructure = false)
            : base(success, error)
        {
            TableName = tableName;
            IsStructure = isStructure;
        }
        public string TableName { get; set; }
        public bool IsStructure { get; set; }
    }


}
