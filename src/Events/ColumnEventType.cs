/*
 * Kinds of column change; Column raises ColumnModelChanged on model assignment.
 */
namespace XPTable.Events
{
    public enum ColumnEventType
    {
        ColumnModelChanged
    }
}
