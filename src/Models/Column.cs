/*
 * Base for every column type, keeping header text, a name and a resize flag that starts true. Its
 * ColumnWidth is built in the constructor with a reference back to this column. Its ColumnModel
 * can only be assigned inside the assembly, as ColumnCollection.Add does, and each assignment
 * raises PropertyChanged with ColumnModelChanged.
 */
using XPTable.Events;

namespace XPTable.Models
{
    /// <summary>
    /// Column types subclass this and declare their allowed width modes with [Column(...)].
    /// </summary>
    public class Column
    {
        public event ColumnEventHandler PropertyChanged;

        #region private data
        private string theHeaderText;
        private string theName;
        private bool theResizable = true;
        private ColumnModel theColumnModel;
        private ColumnWidth theColumnWidth;
        #endregion

        public Column()
        {
            theColumnWidth = new ColumnWidth( this );
        }

        #region properties
        public string HeaderText
        {
            get { return theHeaderText; }
            set { theHeaderText = value; }
        }

        public string Name
        {
            get { return theName; }
            set { theName = value; }
        }

        public bool Resizable
        {
            get { return theResizable; }
            set { theResizable = value; }
        }

        public ColumnWidth ColumnWidth
        {
            get { return theColumnWidth; }
        }

        public ColumnModel ColumnModel
        {
            get { return theColumnModel; }
            internal set
            {
                theColumnModel = value;
                // The event is null when nobody subscribes. It still fires when the same model is
                // assigned again.
                if( PropertyChanged != null )
                {
                    PropertyChanged( this, new ColumnEventArgs( ColumnEventType.ColumnModelChanged ) );
                }
            }
        }
        #endregion
    }
}
