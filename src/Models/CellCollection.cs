using System.Collections;

namespace XPTable.Models
{
    public class CellCollection : CollectionBase
    {
        public int Add( Cell _cell )
        {
            return List.Add( _cell );
        }

        public Cell this[int _index]
        {
            // A row may hold fewer cells than there are columns: a missing cell is null.
            get { return _index < Count ? ( Cell )List[_index] : null; }
        }
    }
}
