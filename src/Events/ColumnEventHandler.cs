/*
 * Listener signature for Column.PropertyChanged, given the column and change kind.
 */
namespace XPTable.Events
{
    public delegate void ColumnEventHandler( object sender, ColumnEventArgs e );
}
