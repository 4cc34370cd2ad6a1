using System.Windows.Forms;

namespace XPTable.Models
{
    /// <summary>
    /// The control that holds a ColumnModel and a TableModel; its width and font are the control's own.
    /// </summary>
    public class Table : Control
    {
        private ColumnModel theColumnModel;
        private TableModel theTableModel;

        public ColumnModel ColumnModel
        {
            get { return theColumnModel; }
            set
            {
                theColumnModel = value;
                if( value != null )
                {
                    value.Table = this;
                }
            }
        }

        public TableModel TableModel
        {
            get { return theTableModel; }
            set { theTableModel = value; }
        }
    }
}
