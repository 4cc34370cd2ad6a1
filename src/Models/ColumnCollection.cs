/*
 * Columns of one ColumnModel plus a cached sum of their widths. Add appends the column, adds its
 * width at that moment to the sum, then assigns the owner model to it. Later width changes leave
 * the sum stale until RecalcWidthCache recomputes it.
 */
using System.Collections;

namespace XPTable.Models
{
    /// <summary>
    /// The columns of one ColumnModel, with a cached total of their widths.
    /// </summary>
    public class ColumnCollection : CollectionBase
    {
        private ColumnModel theOwner;
        private int theTotalColumnWidth;

        public ColumnCollection( ColumnModel _owner )
        {
            theOwner = _owner;
        }

        public int TotalColumnWidth
        {
            get { return theTotalColumnWidth; }
        }

        public int Add( Column _column )
        {
            int index = List.Add( _column );
            theTotalColumnWidth += _column.ColumnWidth.Width;
            _column.ColumnModel = theOwner;
            return index;
        }

        public int IndexOf( Column _column )
        {
            return List.IndexOf( _column );
        }

        public void RecalcWidthCache()
        {
            // Counts from zero each time, so an empty collection gives 0.
            int total = 0;
            foreach( Column column in List )
            {
                total += column.ColumnWidth.Width;
            }
            theTotalColumnWidth = total;
        }
    }
}
