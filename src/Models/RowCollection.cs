/*
 * Rows of a TableModel; Add returns the new row's index.
 */
using System.Collections;

namespace XPTable.Models
{
    public class RowCollection : CollectionBase
    {
        public int Add( Row _row )
        {
            return List.Add( _row );
        }
    }
}
