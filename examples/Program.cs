/*
 * Builds a 450-pixel table with one column per width mode, fills three rows of text, then prints
 * each column's header, its ColumnWidth description and the width it ends up with. Columns are
 * added before rows, and widths are read only after all rows exist.
 */
using System;
using XPTable.Models;

namespace XPTable.Example
{
    [Column( ColumnWidth.Modes.All )]
    public class TextColumn : Column
    {
    }

    public static class Program
    {
        public static void Main()
        {
            Table table = new Table();
            table.Width = 450;
            table.ColumnModel = new ColumnModel();
            table.TableModel = new TableModel();

            // Modes.All is left out, because ColumnWidthTests expects assigning it as a column's
            // mode to throw.
            ColumnWidth.Modes[] modes = { ColumnWidth.Modes.Normal, ColumnWidth.Modes.AutoSize, ColumnWidth.Modes.Percent, ColumnWidth.Modes.Stretch };
            foreach( ColumnWidth.Modes mode in modes )
            {
                TextColumn column = new TextColumn();
                column.HeaderText = mode.ToString();
                column.ColumnWidth.Mode = mode;
                if( mode == ColumnWidth.Modes.Percent )
                {
                    // ColumnWidthTests expects 15% of a 450-pixel table to give 67, since 67.5 is
                    // truncated.
                    column.ColumnWidth.Percent = 15;
                }
                table.ColumnModel.Columns.Add( column );
            }

            foreach( string text in new string[] { "one", "a longer cell text", "three" } )
            {
                Row row = new Row();
                foreach( ColumnWidth.Modes mode in modes )
                {
                    row.Cells.Add( new Cell( text ) );
                }
                table.TableModel.Rows.Add( row );
            }

            foreach( Column column in table.ColumnModel.Columns )
            {
                Console.WriteLine( column.HeaderText + " : " + column.ColumnWidth.ToString() + " gives width " + column.ColumnWidth.Width );
            }
        }
    }
}
