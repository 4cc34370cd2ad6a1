/*
 * xUnit tests that pin down ColumnWidth behavior through small tables. NewTable makes a 450-pixel
 * table and adds the given columns, and NewColumn makes an AnyColumn so any mode can be set.
 * AddRow appends a row of text cells, and Record subscribes to a width's Change event and returns
 * the list it keeps filling. Expected numbers follow the Settings defaults: normal 75, range
 * 20-200, percent 10. Parallel execution is off for the assembly, so tests that set static state
 * such as XPTableLogger.LogPath never overlap.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using XPTable.Models;
using Xunit;
using Modes = XPTable.Models.ColumnWidth.Modes;
using ChangeType = XPTable.Models.ColumnWidth.PropertyChange.ChangeType;

[assembly: CollectionBehavior( DisableTestParallelization = true )]

namespace XPTable.Tests
{
    [Column( Modes.All )]
    public class AnyColumn : Column { }

    [Column( Modes.Normal | Modes.Stretch )]
    public class NormalOrStretchColumn : Column { }

    /// <summary>
    /// This class has no Column attribute, so tests expect its EndInit to throw
    /// ArgumentNullException and its detailed text to list no modes.
    /// </summary>
    public class PlainColumn : Column { }

    public class ColumnWidthTests
    {
        private static Table NewTable( params Column[] _columns )
        {
            Table table = new Table();
            table.Width = 450;
            table.ColumnModel = new ColumnModel();
            table.TableModel = new TableModel();
            // Columns go in only after the width and both models are set, so each one joins a
            // table that is already 450 wide.
            foreach( Column column in _columns )
            {
                table.ColumnModel.Columns.Add( column );
            }
            return table;
        }

        private static Column NewColumn( Modes _mode )
        {
            Column column = new AnyColumn();
            column.ColumnWidth.Mode = _mode;
            return column;
        }

        private static void AddRow( Table _table, params string[] _texts )
        {
            Row row = new Row();
            foreach( string text in _texts )
            {
                row.Cells.Add( new Cell( text ) );
            }
            _table.TableModel.Rows.Add( row );
        }

        private static List<ColumnWidth.PropertyChange.Data> Record( ColumnWidth _width )
        {
            List<ColumnWidth.PropertyChange.Data> changes = new List<ColumnWidth.PropertyChange.Data>();
            // The handler is never removed, so the returned list keeps growing with every later
            // change.
            _width.Change += delegate( object _sender, ColumnWidth.PropertyChange.Data _data ) { changes.Add( _data ); };
            return changes;
        }

        [Fact]
        public void WidthFollowsMode()
        {
            Column normal = NewColumn( Modes.Normal );
            Column percent = NewColumn( Modes.Percent );
            percent.ColumnWidth.Percent = 15;
            // Outside a table, a 15% column is expected to report 10 rather than a share of any
            // width.
            Assert.Equal( 10, percent.ColumnWidth.Width );

            Column stretch = NewColumn( Modes.Stretch );
            Table table = NewTable( normal, percent, stretch );
            Assert.Equal( 75, normal.ColumnWidth.Width );
            // 15% of 450 is 67.5, truncated to 67.
            Assert.Equal( 67, percent.ColumnWidth.Width );
            // The 308 pixels left (450-75-67) are capped by the default maximum of 200.
            Assert.Equal( 200, stretch.ColumnWidth.Width );
            stretch.ColumnWidth.MaximumWidth = 400;
            // With its maximum raised to 400, the stretch column takes all 308.
            Assert.Equal( 450 - 75 - 67, stretch.ColumnWidth.Width );
            Column second = NewColumn( Modes.Stretch );
            second.ColumnWidth.MaximumWidth = 400;
            table.ColumnModel.Columns.Add( second );
            // The two stretch columns split 308 evenly, 154 each.
            Assert.Equal( ( 450 - 75 - 67 ) / 2, stretch.ColumnWidth.Width );
            Assert.Equal( ( 450 - 75 - 67 ) / 2, second.ColumnWidth.Width );
            normal.ColumnWidth.NormalWidth = 440;
            // 450-440-67 leaves less than nothing, so the stretch columns drop to their minimum of
            // 20.
            Assert.Equal( 20, stretch.ColumnWidth.Width );

            Column autoSize = NewColumn( Modes.AutoSize );
            table = NewTable( autoSize );
            AddRow( table, "ab" );
            AddRow( table, "a somewhat wider text" );
            int wide = TextRenderer.MeasureText( "a somewhat wider text", table.Font ).Width;
            // This checks that the measured text lies inside the column's range, so the next
            // assertion tests measuring rather than clamping.
            Assert.True( wide > autoSize.ColumnWidth.AllowableMinimum && wide <= 200 );
            Assert.Equal( wide, autoSize.ColumnWidth.Width );
            AddRow( table, "a text that is far too wide to fit in the maximum width of this column" );
            // A cell wider than the 200 maximum is expected to leave the width at the previous
            // widest text, not to raise it to 200.
            Assert.Equal( wide, autoSize.ColumnWidth.Width );
        }

        [Fact]
        public void SettingWidthIsClampedInNormalModeAndIgnoredElsewhere()
        {
            Column normal = NewColumn( Modes.Normal );
            normal.ColumnWidth.Width = 500;
            // 500 is clamped to the default maximum and stored as NormalWidth.
            Assert.Equal( 200, normal.ColumnWidth.NormalWidth );
            normal.ColumnWidth.Width = 5;
            Assert.Equal( 20, normal.ColumnWidth.Width );

            foreach( Modes mode in new Modes[] { Modes.AutoSize, Modes.Stretch, Modes.Percent } )
            {
                Column column = NewColumn( mode );
                string before = column.ColumnWidth.ToString( true );
                column.ColumnWidth.Width = 150;
                // The detailed text is compared before and after, so any visible change in these
                // modes fails the test.
                Assert.Equal( before, column.ColumnWidth.ToString( true ) );
            }
        }

        [Fact]
        public void ChangingModeRaisesModeChangeThenWidthChanges()
        {
            Column column = NewColumn( Modes.Normal );
            List<ColumnWidth.PropertyChange.Data> changes = Record( column.ColumnWidth );
            column.ColumnWidth.Mode = Modes.AutoSize;

            // The mode change comes first, then the normal, minimum and maximum width changes, in
            // that order.
            Assert.Equal( new ChangeType[] { ChangeType.ModeChange, ChangeType.NormalWidthChange, ChangeType.MinimumWidthChange, ChangeType.MaximumWidthChange },
                changes.ConvertAll( delegate( ColumnWidth.PropertyChange.Data _data ) { return _data.ChangeType; } ).ToArray() );
            Assert.Same( column, changes[0].Column );
            Assert.Equal( Modes.Normal, changes[0].OldValue );
            // Each change carries its old value: 75 was the normal width before the switch.
            Assert.Equal( 75, changes[1].OldValue );
            // AutoSize is expected to clear Resizable and to describe itself by its 20-200 range.
            Assert.False( column.Resizable );
            Assert.Equal( "AutoSize : 20-200", column.ColumnWidth.ToString() );

            changes.Clear();
            column.ColumnWidth.Mode = Modes.AutoSize;
            // Assigning the current mode again raises no change.
            Assert.Empty( changes );
            // All combines several modes, so assigning it as the current mode must throw.
            Assert.Throws<InvalidOperationException>( delegate { column.ColumnWidth.Mode = Modes.All; } );
        }

        [Fact]
        public void PatchRollsBackACopy()
        {
            Column column = NewColumn( Modes.Normal );
            List<ColumnWidth.PropertyChange.Data> changes = Record( column.ColumnWidth );
            column.ColumnWidth.NormalWidth = 120;
            // Patch returns a copy with the recorded old value put back, while the original keeps
            // 120.
            ColumnWidth copy = column.ColumnWidth.Patch( changes[0] );
            Assert.Equal( 75, copy.NormalWidth );
            Assert.Equal( 120, column.ColumnWidth.NormalWidth );
        }

        [Fact]
        public void EndInitCorrectsInvalidSettings()
        {
            Column narrow = new NormalOrStretchColumn();
            narrow.ColumnWidth.Mode = Modes.AutoSize;
            narrow.ColumnWidth.EndInit();
            // AutoSize is not among NormalOrStretchColumn's modes, so EndInit falls back to
            // Normal.
            Assert.Equal( Modes.Normal, narrow.ColumnWidth.Mode );

            Column autoSize = NewColumn( Modes.AutoSize );
            autoSize.HeaderText = "Header";
            NewTable( autoSize );
            // The allowable minimum is read once the column, with its header text, sits in a
            // table.
            int floor = autoSize.ColumnWidth.AllowableMinimum;
            autoSize.ColumnWidth.MinimumWidth = 1;
            autoSize.ColumnWidth.EndInit();
            // A minimum of 1, below the floor, is raised to the floor.
            Assert.Equal( floor, autoSize.ColumnWidth.MinimumWidth );
            autoSize.ColumnWidth.MinimumWidth = 150;
            autoSize.ColumnWidth.MaximumWidth = 100;
            autoSize.ColumnWidth.EndInit();
            // A minimum of 150 above a maximum of 100 is lowered to 100.
            Assert.Equal( 100, autoSize.ColumnWidth.MinimumWidth );

            Column percent = NewColumn( Modes.Percent );
            percent.ColumnWidth.Percent = 150;
            percent.ColumnWidth.EndInit();
            // 150% is out of range and resets to the default 10.
            Assert.Equal( 10m, percent.ColumnWidth.Percent );

            Assert.Throws<ArgumentNullException>( delegate { new PlainColumn().ColumnWidth.EndInit(); } );
        }

        [Fact]
        public void ColumnAttributeListsItsModes()
        {
            // The flags are split into single modes in enum order.
            Assert.Equal( new Modes[] { Modes.Normal, Modes.Stretch }, new ColumnAttribute( Modes.Normal | Modes.Stretch ).AllowableModes );
            Assert.Equal( 5, new ColumnAttribute( Modes.All ).AllowableModes.Length );
            // An empty mode set is rejected, and the exception names the allowableModes parameter.
            Assert.Equal( "allowableModes", Assert.Throws<ArgumentException>( delegate { new ColumnAttribute( 0 ); } ).ParamName );
            Assert.Equal( "Text", new ColumnAttribute( Modes.Normal ).ValueProperty );
            // With no attribute, the modes label ends its line in the detailed text, with no modes
            // after it.
            Assert.Contains( "Allowable Mddes :" + Environment.NewLine, new PlainColumn().ColumnWidth.ToString( true ) );
        }

        /// <summary>
        /// Supplies only Instance, through which the Mode converter below learns which column width
        /// it serves. The other members return null or do nothing.
        /// </summary>
        private class Context : ITypeDescriptorContext
        {
            public object Instance { get; set; }
            public IContainer Container { get { return null; } }
            public PropertyDescriptor PropertyDescriptor { get { return null; } }
            public bool OnComponentChanging() { return true; }
            public void OnComponentChanged() { }
            public object GetService( Type _serviceType ) { return null; }
        }

        [Fact]
        public void DesignerSeesSortedPropertiesAndAllowedModes()
        {
            ColumnWidth width = new NormalOrStretchColumn().ColumnWidth;
            List<string> names = new List<string>();
            foreach( PropertyDescriptor property in TypeDescriptor.GetConverter( width ).GetProperties( null, width, new Attribute[] { BrowsableAttribute.Yes } ) )
            {
                names.Add( property.DisplayName );
            }
            // Only browsable properties are listed, by display name, and their order is asserted
            // too.
            Assert.Equal( new string[] { "Mode", "Single Line Headers", "Normal Width", "Minimum Width", "Allowable Minimum Width", "Maximum Width", "Percent" }, names.ToArray() );

            TypeConverter modes = TypeDescriptor.GetProperties( width )["Mode"].Converter;
            Context context = new Context();
            context.Instance = width;
            // The standard values are limited to the two modes NormalOrStretchColumn allows.
            Assert.Equal( new object[] { Modes.Normal, Modes.Stretch }, modes.GetStandardValues( context ).Cast<object>() );
            Assert.Equal( Modes.Stretch, modes.ConvertFrom( context, null, "Stretch" ) );
        }

        [Fact]
        public void WidthCacheSumsColumnsPutInTheModel()
        {
            Column autoSize = NewColumn( Modes.AutoSize );
            Column percent = NewColumn( Modes.Percent );
            Table table = NewTable( NewColumn( Modes.Normal ) );
            // The second row has one cell, so the AutoSize column's cell there reads as null
            // through CellCollection.
            AddRow( table, "one", "a somewhat wider text" );
            AddRow( table, "one" );
            table.ColumnModel.Columns.Add( autoSize );
            table.ColumnModel.Columns.Add( percent );
            // The total is normal 75, plus the measured AutoSize width, plus 10% of 450, which is
            // 45.
            Assert.Equal( 75 + autoSize.ColumnWidth.Width + 45, table.ColumnModel.Columns.TotalColumnWidth );
        }

        [Fact]
        public void EqualsAndToStringUseOnlyTheCurrentMode()
        {
            // Each description shows only what the current mode uses: a width, a range or a
            // percent.
            Assert.Equal( "Normal : 75", NewColumn( Modes.Normal ).ColumnWidth.ToString() );
            Assert.Equal( "Stretch : 20-200", NewColumn( Modes.Stretch ).ColumnWidth.ToString() );
            Assert.Equal( "Percent : 10", NewColumn( Modes.Percent ).ColumnWidth.ToString() );

            ColumnWidth width = NewColumn( Modes.Normal ).ColumnWidth;
            List<ColumnWidth.PropertyChange.Data> changes = Record( width );
            width.MinimumWidth = 30;
            width.NormalWidth = 90;
            // changes[0] restores MinimumWidth 20, which Normal mode does not compare, so the copy
            // still counts as equal.
            Assert.True( width.Equals( width.Patch( changes[0] ) ) );
            // changes[1] restores NormalWidth 75 against 90, so the copy differs.
            Assert.False( width.Equals( width.Patch( changes[1] ) ) );
        }

        [Fact]
        public void RemovedChangeHandlerIsNotCalled()
        {
            ColumnWidth width = NewColumn( Modes.Normal ).ColumnWidth;
            int removedCalls = 0;
            ColumnWidth.PropertyChange.Handler removed = delegate { removedCalls++; };
            width.Change += removed;
            List<ColumnWidth.PropertyChange.Data> changes = Record( width );
            // Removing one handler must leave the handler that Record added still attached.
            width.Change -= removed;
            width.NormalWidth = 90;
            Assert.Equal( 0, removedCalls );
            Assert.Single( changes );
        }

        [Fact]
        public void LoggerAppendsDatedLines()
        {
            string path = Path.Combine( Path.GetTempPath(), Guid.NewGuid().ToString() );
            Directory.CreateDirectory( path );
            XPTableLogger.LogPath = path;
            // With no logs folder this call must not throw, and it writes nothing, since only two
            // lines are found later.
            XPTableLogger.log( "no logs folder" );

            Directory.CreateDirectory( Path.Combine( path, "logs" ) );
            XPTableLogger.log( "first" );
            XPTableLogger.log( "second" );
            // Logs go to one file per day, named by the current date, under the logs folder.
            string[] lines = File.ReadAllLines( Path.Combine( path, "logs", "xptable-" + DateTime.Now.ToString( "yyyy-MM-dd" ) + ".log" ) );
            Assert.Equal( 2, lines.Length );
            Assert.EndsWith( ": second", lines[1] );
            // The text before ": first" must parse as a date, or Parse throws and the test fails.
            DateTime.Parse( lines[0].Substring( 0, lines[0].Length - ": first".Length ) );
        }
    }
}
