/*
 * Describes, as an attribute on a column class, the width limits and the allowed width modes that
 * the column type accepts. ColumnWidth reads it from its column's class. It uses Normal, Minimum,
 * Maximum and Percent as the starting values for each mode, and AllowableModes as the modes
 * EndInit accepts and the designer drop-down offers. Field initial values come from the
 * application settings through ColumnWidth.AbsoluteDefaults, so an instance built by Default
 * carries only those settings and no allowed modes.
 */
using System;
using System.Collections;
using XPTable.AddIns;

namespace XPTable.Models
{
    [AttributeUsage( AttributeTargets.Class, Inherited = true, AllowMultiple = false )]
    public class ColumnAttribute : Attribute
    {
        private ColumnWidth.Modes[] _allowableModes;

        private string _valueProperty = Properties.Settings.Default.DataBoundColumnDefaultValueProperty;

        private int _normalWidth = ColumnWidth.AbsoluteDefaults.Normal;
        private int _maximumWidth = ColumnWidth.AbsoluteDefaults.Maximum;
        private int _minimumWidth = ColumnWidth.AbsoluteDefaults.Minimum;

        private int _resizePadding = ColumnWidth.AbsoluteDefaults.ResizePadding;

        private decimal _percent = ColumnWidth.AbsoluteDefaults.Percent;

        private bool _singleLineHeaders = ColumnWidth.AbsoluteDefaults.SingleLineHeaders;

        /// <summary>
        /// Splits the flags value into the enum members it fully contains, in the order
        /// Enum.GetValues returns them. For example, Normal | Stretch (5) keeps Normal (5&amp;1 =
        /// 1) and Stretch (5&amp;4 = 4), but not AutoSize, Percent or All (5&amp;15 = 5, not 15).
        /// Passing All (15) keeps all five members, All included.
        /// </summary>
        public ColumnAttribute( ColumnWidth.Modes allowableModes)
        {
            // which modes are allowed for this column
            ColumnWidth.Modes[] AllModes = ( ColumnWidth.Modes[] )Enum.GetValues( typeof( ColumnWidth.Modes ) );
            ArrayList tempAllowedModes = new ArrayList();
            foreach( ColumnWidth.Modes mode in AllModes )
            {
                if( ( allowableModes & mode ) == mode )
                {
                    if( !tempAllowedModes.Contains( mode ) )
                    {
                        tempAllowedModes.Add( mode );
                    }
                    else
                    {
                        throw new ArgumentException( "Mode <" + mode.ToString() + "> is specified multiple times", TableHelpers.ParameterNames()[0] );
                    }
                }
            }
            // must be less than or equal to the number of modes that could be possible
            if( tempAllowedModes.Count == 0 || tempAllowedModes.Count > AllModes.Length )
            {
                // A value that shares no bits with any member, such as 0, leaves the list empty
                // and is rejected here with an ArgumentException.
                throw new ArgumentException( "Number of modes specified must be between 1 and " + AllModes.Length.ToString() + " there are " + tempAllowedModes.Count.ToString() + " values specified", TableHelpers.ParameterNames()[0] );
            }

            // Copies the ArrayList into a typed array, which is the form AllowableModes hands to
            // Array.Exists and to StandardValuesCollection.
            _allowableModes = new ColumnWidth.Modes[tempAllowedModes.Count];
            for( int n = 0; n < tempAllowedModes.Count; n++ )
            {
                _allowableModes[n] = ( ColumnWidth.Modes )tempAllowedModes[n];
            }
 
        }

        /// <summary>
        /// Validates the modes exactly as the single-argument constructor does, then replaces the
        /// settings default for the value property name.
        /// </summary>
        public ColumnAttribute( ColumnWidth.Modes allowableModes, String valueProperty )
            : this( allowableModes ) 
        {
            _valueProperty = valueProperty;
        }

        private ColumnAttribute()
        {
        }

        /// <summary>
        /// Each read builds a fresh instance with only the settings-based field values and a null
        /// AllowableModes. ColumnWidth falls back to it when its column's class carries no
        /// ColumnAttribute.
        /// </summary>
        internal static ColumnAttribute Default
        {
            get
            {
                return new ColumnAttribute();
            }
        }

        #region public nonstatic methods
        #region overrides
        public override String ToString()
        {
            String returnValue = "Normal Width : " + this.Normal.ToString() + Environment.NewLine;
            returnValue += "Minimum Width : " + this.Minimum.ToString() + Environment.NewLine;
            returnValue += "Maximum Width : " + this.Maximum.ToString() + Environment.NewLine;
            returnValue += "Percentage : " + this.Percent.ToString() + Environment.NewLine;
            returnValue += "Resize Padding : " + this.ResizePadding.ToString() + Environment.NewLine;
            returnValue += "Value Property : " + this.ValueProperty + Environment.NewLine;
            returnValue += "Allowable Mddes : ";
            // Default leaves AllowableModes null, which lists no mode.
            foreach( ColumnWidth.Modes mode in this.AllowableModes ?? new ColumnWidth.Modes[0] )
            {
                returnValue += " " + mode.ToString() + ",";
            }
            // Drops the last character, which is the comma after the final mode, or the trailing
            // space when no mode is listed.
            return returnValue.Substring( 0, returnValue.Length - 1 );
        }
        #endregion
        #endregion
        #region properties

        public String ValueProperty
        {
            get { return _valueProperty; }
            set { _valueProperty = value; }
        }

        public bool SingleLineHeaders
        {
            get { return _singleLineHeaders; }
            set { _singleLineHeaders = value; }
        }

        /// <summary>
        /// Null for an instance from Default. Only the public constructors fill it, since there is
        /// no setter.
        /// </summary>
        public ColumnWidth.Modes[] AllowableModes
        {
            get { return _allowableModes; }
        }

        public int Normal
        {
            get { return _normalWidth; }
            set { _normalWidth = value; }
        }

        public int Minimum
        {
            get { return _minimumWidth; }
            set { _minimumWidth = value; }
        }

        public int Maximum
        {
            get { return _maximumWidth; }
            set { _maximumWidth = value; }
        }

        public int ResizePadding
        {
            get { return _resizePadding; }
            set { _resizePadding = value; }
        }

        public decimal Percent
        {
            get { return _percent; }
            set { _percent = value; }
        }
        #endregion
    }
}
