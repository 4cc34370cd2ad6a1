/*
 * One table cell whose text can be changed; rows keep their cells in column order.
 */
namespace XPTable.Models
{
    public class Cell
    {
        private string theText;

        public Cell( string _text )
        {
            theText = _text;
        }

        public string Text
        {
            get { return theText; }
            set { theText = value; }
        }
    }
}
