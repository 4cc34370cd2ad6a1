/*
 * Holds a table's rows, one collection created per model.
 */
namespace XPTable.Models
{
    public class TableModel
    {
        private RowCollection theRows = new RowCollection();

        public RowCollection Rows
        {
            get { return theRows; }
        }
    }
}
