/*
 * A table row whose cells line up with the columns by index.
 */
namespace XPTable.Models
{
    public class Row
    {
        private CellCollection theCells = new CellCollection();

        public CellCollection Cells
        {
            get { return theCells; }
        }
    }
}
