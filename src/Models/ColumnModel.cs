/*
 * Holds a table's columns, the header font and a link back to its Table. The font starts as
 * Control.DefaultFont. The collection is created with this model as owner, and the Table link is
 * set by Table's ColumnModel setter.
 */
using System.Drawing;
using System.Windows.Forms;

namespace XPTable.Models
{
    public class ColumnModel
    {
        #region private data
        private ColumnCollection theColumns;
        private Table theTable;
        private Font theHeaderFont = Control.DefaultFont;
        #endregion

        public ColumnModel()
        {
            theColumns = new ColumnCollection( this );
        }

        #region properties
        public ColumnCollection Columns
        {
            get { return theColumns; }
        }

        public Table Table
        {
            get { return theTable; }
            internal set { theTable = value; }
        }

        public Font HeaderFont
        {
            get { return theHeaderFont; }
            set { theHeaderFont = value; }
        }
        #endregion
    }
}
