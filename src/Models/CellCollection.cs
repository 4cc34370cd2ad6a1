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
            get { return ( Cell )List[_index]; }
        }
    }
}
