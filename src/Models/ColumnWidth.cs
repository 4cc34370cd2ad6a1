/*
 * Holds and computes the width of one column under one of four modes, with limits and allowed
 * modes taken from the ColumnAttribute on the column's class. The constructor binds the column,
 * picks its constraints and applies the configured default mode. Changing Mode clears the width
 * fields the old mode used and reloads the ones the new mode needs from the constraints. Each
 * property setter raises Change with the old value, which Patch can use to build a copy with that
 * change undone. Width is worked out on demand: a fixed value, the widest cell text, a share of
 * the table width, or what the other columns leave, while EndInit corrects designer-set values
 * against the constraints and may report problems in a message box.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Windows.Forms;
using XPTable.AddIns;
using XPTable.Events;
using XPTable.Properties;

namespace XPTable.Models
{
    /// <summary>
    /// A ColumnWidth is a heirarchical structure containing width properties enclosing the full set of
    /// constraints defining how column width will be defined. There is one ColumnWidth for each Column in
    /// ColumnModel.Columns
    /// </summary>
	[TypeConverter( typeof( AddIns.SortedPropertiesConverter ) )]
    public class ColumnWidth : ISupportInitialize
	{
        /// <summary>
        /// Handlers are stored in the PropertyChange held by ChangeEvent, which is created on first
        /// use by either a subscription or a raise.
        /// </summary>
        public event TableEventStandard<PropertyChange.Data>.Handler Change
		{
			add { ChangeEvent.Event += value; }
			remove { ChangeEvent.Event -= value; }
		}

		#region classes
        /// <summary>
        /// Event holder for width changes. Raise wraps the column, the kind of change and the
        /// previous value in Data, and fires with the column as sender. Only the old value travels
        /// in Data; the current value stays on the ColumnWidth.
        /// </summary>
        public class PropertyChange : TableEventStandard<PropertyChange.Data>
		{
			public class Data : EventArgs
			{
				#region private data
				private object theOldValue;
				private ChangeType theChangeType;
                private Column theColumn;
				#endregion

				#region public data

                public Column Column
                {
                    get { return theColumn; }
                }

				public ChangeType ChangeType
				{
					get { return theChangeType; }
				}


				/// <summary>
				/// Boxed value from before the change. Its type follows ChangeType: int for the
				/// three width kinds, Modes for ModeChange, decimal for PercentChange and bool for
				/// SingleLineHeadersChanged. Patch relies on these types when it unboxes.
				/// </summary>
				public object OldValue
				{
					get { return theOldValue; }
				}
				#endregion

                internal Data(Column _column, ChangeType _changeType, object _oldValue)
				{
                    theColumn = _column;
					theChangeType = _changeType;
					theOldValue = _oldValue;
				}

			}

			#region enums
			public enum ChangeType
			{
			    SingleLineHeadersChanged,
                ModeChange,
                NormalWidthChange,
				MinimumWidthChange,
				MaximumWidthChange,
				PercentChange
			}
			#endregion

            internal void Raise( Column _column, ChangeType _changeType, object _oldValue ) 
			{
				OnEvent( _column, new Data( _column, _changeType, _oldValue ) );
			}



		}
		#endregion

		#region private nonstatic data
        /// <summary>
        /// The pixel width getPercentWidth returns when the column has no model or table.
        /// </summary>
        private const int DefaultPercentWidth = 10;
		/// <summary>
		/// Set once in the constructor, either to the ColumnAttribute found on the column's class
		/// or to ColumnAttribute.Default, and held by reference.
		/// </summary>
		private ColumnAttribute theConstraints;
		private bool theSingleLineHeaders = true;
        private PropertyChange theChangeEvent;
        private int theMaximumWidth;
        private int theMinimumWidth;
        private int theNormalWidth;
        /// <summary>
        /// Starts at 0, which is no named mode, until the constructor assigns the configured
        /// default.
        /// </summary>
        private Modes theMode;
        private decimal thePercent;
        private Column theColumn;
        #endregion



        #region public nonstatic data

        [PropertyOrder(5)]
        [DesignerSerializationVisibility( DesignerSerializationVisibility.Visible )]
        // setting for Column containing this ColumnWidthStyle
        [TypeConverter( typeof( modeList ) )]
        [Description(
"Defines how width is set" +
"\n\rNormal    - width of column is fixed as specified" +
"\n\rAutosize - width of widest object within range of Minimum and Maximum Widths" +
"\n\rStretch  - width is stretched to fill available space after other columns widths have been set, but will not less than Minimum Width" +
"\n\rPercent  - width is expressed as a percentage of the table width, sum of percent columns cannot exceed 100" )]
		[Browsable( true )]
		[DisplayName( "Mode" )]
		public Modes Mode
		{
			get { return theMode; }
			set
			{
				if( value != theMode )
				{
					Modes oldValue = theMode;
					theMode = value;
					// Any mode other than Normal sets Resizable to false on the column. Switching
					// back to Normal does not set it true again.
					if( theMode != Modes.Normal )
					{
						this.Column.Resizable = false;
					}
					// ModeChange fires before the fields below are reset. Each reset that alters a
					// value then raises its own change event, so one mode switch can produce
					// several events.
					ChangeEvent.Raise( this.Column, PropertyChange.ChangeType.ModeChange, oldValue );
					// Example: switching to Percent zeroes MinimumWidth, MaximumWidth and
					// NormalWidth, then copies Constraints.Percent, replacing any earlier Percent.
					// A value that is not one of the four single modes, such as All, reaches the
					// default branch and throws after theMode is already stored and ModeChange has
					// fired.
					switch( theMode )
					{
                        case Modes.AutoSize:
                        case Modes.Stretch:
                            // need to clear other values
                            Percent = 0;
                            NormalWidth = 0;
                            // then pick up in line with a new mode
                            MinimumWidth = Constraints.Minimum;
                            MaximumWidth = Constraints.Maximum;
                            break;
                        case Modes.Normal:
                            // need to clear other values
                            Percent = 0;
                            MinimumWidth = 0;
                            MaximumWidth = 0;
                            // then pick up in line with new mode
                            NormalWidth = Constraints.Normal;
                            break;
                        case Modes.Percent:
                            // need to clear other values
                            MinimumWidth = 0;
                            MaximumWidth = 0;
                            NormalWidth = 0;
                            // then pick up in line with new mode
                            Percent = Constraints.Percent;
                            break;
                        default:
							throw new InvalidOperationException( TableHelpers.MethodIdentity() + "bad value <" + theMode.ToString() + ">" );
					}
				}
			}
		}


        [PropertyOrder(10)]
		[DesignerSerializationVisibility( DesignerSerializationVisibility.Visible )]
		[ DisplayName( "Single Line Headers" ) ]
		[Browsable( true )]
		[DefaultValueAttribute( true )]
		[Description( "Set to True if Single LIne Headers are desired" )]
		public bool SingleLineHeaders
		{
			get { return theSingleLineHeaders; }
			set
			{
				// Each setter raises only on a real change, so assigning the current value fires
				// nothing.
				if( value != theSingleLineHeaders )
				{
					bool oldValue = theSingleLineHeaders;
					theSingleLineHeaders = value;

					ChangeEvent.Raise( this.Column, PropertyChange.ChangeType.SingleLineHeadersChanged, oldValue );
				}
			}
    	}


        [DisplayName( "Normal Width" )]
        [Description( "The Width of a Normal Width Column" )]
        [Browsable( true )]
		[DesignerSerializationVisibility( DesignerSerializationVisibility.Visible )]
        [PropertyOrder(15)]
		public int NormalWidth
		{
			get { return theNormalWidth; }
			set
			{
				if( value != theNormalWidth )
				{
					int oldValue = theNormalWidth;
					theNormalWidth = value;
					ChangeEvent.Raise( this.Column, PropertyChange.ChangeType.NormalWidthChange, oldValue );

				}
			}
		}

        [DesignerSerializationVisibility( DesignerSerializationVisibility.Visible )]
        [Browsable( true )]
        [Description( "The Minimum Width of an Autosize or Stretch Width Column" )]
        [DisplayName( "Minimum Width" )]
        [PropertyOrder(20)]
        public int MinimumWidth
        {
            get { return theMinimumWidth; }
            set
            {
                if( value != theMinimumWidth )
                {
                    int oldValue = theMinimumWidth;
                    theMinimumWidth = value;
                    ChangeEvent.Raise( this.Column, PropertyChange.ChangeType.MinimumWidthChange, oldValue );

                }
            }
        }


        [Browsable( true )]
        [Description( "The Maximum Width of an Autosize or Stretch Width Column" )]
		[DesignerSerializationVisibility( DesignerSerializationVisibility.Visible )]
        [DisplayName( "Maximum Width" )]
        [PropertyOrder(25)]
        public int MaximumWidth
		{
			get { return theMaximumWidth; }
			set
			{
				if( value != theMaximumWidth )
				{
					int oldValue = theMaximumWidth;
					theMaximumWidth = value;
					ChangeEvent.Raise( this.Column, PropertyChange.ChangeType.MaximumWidthChange, oldValue );

				}
			}
		}


		[DesignerSerializationVisibility( DesignerSerializationVisibility.Visible )]
		[PropertyOrder( 30 )]
		[Description( "The Percentage of the Table Width that is to be allocated to the Column" )]
		[Browsable( true )]
		[DisplayName( "Percent" )]
		public decimal Percent
		{
			get { return thePercent; }
			set
			{
				if( value != thePercent )
				{
					decimal oldValue = thePercent;
					thePercent = value;
					ChangeEvent.Raise( this.Column, PropertyChange.ChangeType.PercentChange, oldValue );
				}
			}
		}


        #endregion

        #region nonpublic/nonstatic data

        [DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden )]
		[Browsable( false )]
		public int Width
		{
			get
			{
                // Computed on each read. The AutoSize and Stretch branches measure text or walk
                // the model's columns every time.
                switch( Mode )
                {
					case Modes.Normal:
						return NormalWidth;
                    case Modes.AutoSize:
						return getAutoSizeWidth();
                    case Modes.Stretch:
						return getStretchWidth();
                    case Modes.Percent:
						return getPercentWidth();
                    default:
                        throw new InvalidOperationException( "Invalid ColumnWidthMode : " + Mode.ToString() );
                }
			}
            set
            {
                switch( Mode )
                {
                    case Modes.Normal:
                        // Only Normal mode stores a width here. It is clamped to the constraints'
                        // limits rather than to MinimumWidth and MaximumWidth, which Normal mode
                        // holds at 0. With Minimum 20 and Maximum 200, a value of 250 stores 200
                        // and a value of 5 stores 20. Other modes ignore the assignment.
                        NormalWidth = Math.Min( Math.Max( value, Constraints.Minimum ), Constraints.Maximum );
                        break;
                    case Modes.AutoSize:
                    case Modes.Stretch:
                    case Modes.Percent:
                        break;
                    default:
                        throw new InvalidOperationException( "Invalid ColumnWidthMode : " + Mode.ToString() );
                }

            }
		}

        [PropertyOrder( 21 )]
        [DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden )]
        [Description( "The Allowable Minimum Width of an Autosize or Stretch Width Column - Minimum Width cannot be less than this value" )]
        [DisplayName( "Allowable Minimum Width" )]
        public int AllowableMinimum
        {
            get
            {
                // When a model and table are present and single-line headers are on, the floor is
                // the header text plus two spaces, measured in the model's header font. Otherwise
                // the floor is the constraint minimum.
                if( this.Column.ColumnModel != null && this.Column.ColumnModel.Table != null && this.SingleLineHeaders )
                {
                    return TextRenderer.MeasureText( this.Column.HeaderText + "  ", this.Column.ColumnModel.HeaderFont ).Width;
                }
                else
                {
                    return Constraints.Minimum;
                }
            }
        }


        [Browsable( false )]
		[DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden )]
        internal ColumnAttribute Constraints
		{
			get { return theConstraints; }
            private set { theConstraints = value; }
		}

		[Browsable( false )]
		[DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden )]
		private PropertyChange ChangeEvent
		{
			get
			{
				// CompareExchange stores the new PropertyChange only if the field is still null.
				// Concurrent first uses therefore share one instance and one handler list.
				if( theChangeEvent == null )
				{
					System.Threading.Interlocked.CompareExchange( ref theChangeEvent, new PropertyChange(), null );
				}
				return theChangeEvent;
			}
		}

		[DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden )]
		[Browsable( false )]
		private Column Column
		{
			get { return theColumn; }
			set { theColumn = value; }
		}
		#endregion


		#region ctor & init

		public ColumnWidth( Column _column )
		{
            if( _column == null )
            {
                throw new ArgumentNullException( TableHelpers.ParameterName( 0 ) );
            }
            this.Column = _column;
            // Attributes are requested with inherit set to true, so a column class without its own
            // ColumnAttribute can use one from a base class.
            foreach( Object o in _column.GetType().GetCustomAttributes( true ) )
            {
                if( o is ColumnAttribute )
                {
                    Constraints = o as ColumnAttribute;
                }
            }
            if( Constraints == null )
            {
                Constraints = ColumnAttribute.Default;
            }

            Column.PropertyChanged += new ColumnEventHandler( column_PropertyChanged );
			// theMode is still 0 here, so unless the setting is itself 0 the assignment runs the
			// full Mode setter. That setter fills the width fields from Constraints, raises change
			// events and, for a non-Normal default, sets the column's Resizable to false.
			Mode = Settings.Default.ColumnWidthAbsoluteDefaultMode;
		}

		public void BeginInit()
		{ }

		/// <summary>
		/// Validates the loaded state in two stages: first the mode against
		/// Constraints.AllowableModes, then the width fields that mode uses.
		/// </summary>
		public void EndInit()
		{

            /////////////////////////////////////////////////<summary>////////////////////////////////////////////////
            /// Check each mode is allowed                                                                          ///
            /// if this is not allowed by the column emit an error message and reset to Normal                      ///
            ///  </summary>                                                                                         ///
            string messagePrefix = TableHelpers.MethodIdentity() + "[" + Column.Name + "]" + Environment.NewLine + Environment.NewLine;
            try
            {
                // A mode missing from the allowed list is replaced by Normal, which reloads
                // NormalWidth from Constraints through the Mode setter. When ShowDesignerErrors is
                // set, the throw that follows skips the width checks below.
                if( !Array.Exists( Constraints.AllowableModes,
                    delegate( Modes _match )
                    {
                        return Mode.Equals( _match );
                    } )
                    )
                {
                    Modes currentMode = Mode;
                    Mode = Modes.Normal;
                    if( Properties.Settings.Default.ShowDesignerErrors )
                    {
                        throw new Exception( messagePrefix
                        + "Mode <" + currentMode.ToString() + "> is not allowed for <" + Column.GetType().Name + "> columns, reset to Normal" );
                    }
                }

                switch( Mode )
                {
                    case Modes.Normal:
                        {

                            /////////////////////////////////////////////////<summary>////////////////////////////////////////////////
                            /// Normal : Need to check      AllowableMinimum <= NormalWidth                                         ///
                            ///  </summary>                                                                                         ///
                            if( NormalWidth < AllowableMinimum )
                            {
                                // The width is raised to the floor before any error is reported,
                                // so the correction stays in place even when a message is shown.
                                NormalWidth = AllowableMinimum;
                                if( Properties.Settings.Default.ShowDesignerErrors )
                                {
                                    throw new Exception( messagePrefix
                                        + "Normal width columns must have a Normal Width greater than Allowable Minimum" );
                                }
                            }
                        }
                        break;
                    case Modes.AutoSize:
                    case Modes.Stretch:
                        {

                            /////////////////////////////////////////////////<summary>////////////////////////////////////////////////
                            /// Autosize/Stretch... Need to check  AllowableMinimum <= minimumWidth <= MaximumWidth                 ///
                            ///  </summary>                                                                                         ///
                            if( MinimumWidth < AllowableMinimum )
                            {
                                // Two corrections run in order: MinimumWidth is raised to
                                // AllowableMinimum, then lowered to MaximumWidth. With
                                // AllowableMinimum 60, MinimumWidth 40 and MaximumWidth 50, it
                                // goes 40 to 60 to 50 when errors are hidden. When errors are
                                // shown, the first throw leaves it at 60 and the second check is
                                // never reached.
                                int nMinimumWidth = MinimumWidth;
                                MinimumWidth = AllowableMinimum;
                                if( Properties.Settings.Default.ShowDesignerErrors )
                                {
                                    throw new InvalidOperationException( messagePrefix
                                        + "Autosize & Stretch width columns must have a Minimum Width <" + nMinimumWidth
                                        + "> greater than Allowable Minimum <" + AllowableMinimum + ">" );
                                }
                            }
                            if( MinimumWidth > MaximumWidth )
                            {
                                int nMinimumWidth = MinimumWidth;
                                MinimumWidth = MaximumWidth;
                                if( Properties.Settings.Default.ShowDesignerErrors )
                                {
                                    throw new Exception( messagePrefix
                                        + "Autosize & Stretch width columns must have a Minimum Width <" + nMinimumWidth
                                        + "> not greater than Maximum Width <" + MaximumWidth + ">" );
                                }
                            }
                        }
                        break;
                    case Modes.Percent:
                        {

                            /////////////////////////////////////////////////<summary>////////////////////////////////////////////////
                            /// Percentage : Need to check  1 <= Percent <= 100                                                    ///
                            ///  </summary>                                                                                         ///
                            if( Percent < 1 || Percent > 100 )
                            {
                                // Unlike the other cases, an out-of-range Percent is reset only
                                // when designer errors are hidden. With errors shown, the value is
                                // reported and left as it is.
                                if( Properties.Settings.Default.ShowDesignerErrors )
                                {
                                    throw new Exception( messagePrefix
                                        + "Percentage Width <" + Percent.ToString() + "> must be between 1 and 100 inclusive" );
                                }
                                else // silently reset it
                                {
                                    Percent = Settings.Default.ColumnWidthAbsoluteDefaultPercent;
                                }
                            }
                        }
                        break;
                    default:
                        throw new Exception( messagePrefix
                            + "Invalid Width Mode - <" + Mode.ToString() + ">" );
                }
            }
            catch( Exception _e )
            {
                // Messages built in this method all begin with messagePrefix, which is how they
                // are told apart from exceptions raised elsewhere, such as in setters or text
                // measuring. Only the prefixed messages are shown in a message box; the rest
                // propagate.
                if( _e.Message.StartsWith( messagePrefix ) )
                {
                    MessageBox.Show( _e.Message );
                }
                else
                {
                    throw _e;
                }
            }

		}


		#region ctor helpers
        /// <summary>
        /// Each property reads the application settings on every access rather than caching a
        /// value. ColumnAttribute takes its field initial values from here.
        /// </summary>
        internal struct AbsoluteDefaults
        {
            public static Modes Mode
            {
                get
                {
                    return Settings.Default.ColumnWidthAbsoluteDefaultMode;
                }
            }

			public static bool SingleLineHeaders
			{
				get
				{
					return Settings.Default.ColumnWidthAbsoluteDefaultSingleLineHeaders;
				}
			}

			public static int Normal
			{
				get
				{
					return Settings.Default.ColumnWidthAbsoluteDefaultNormal;
				}
			}

			public static int Maximum
			{
				get
				{
					return Settings.Default.ColumnWidthAbsoluteDefaultMaximum;
				}
			}

			public static int Minimum
			{
				get
				{
					return Settings.Default.ColumnWidthAbsoluteDefaultMinimum;
				}
			}

			public static int ResizePadding
			{
				get
				{
					return Settings.Default.ColumnWidthAbsoluteDefaultResizePadding;
				}
			}

			public static decimal Percent
			{
				get
				{
					return Settings.Default.ColumnWidthAbsoluteDefaultPercent;
				}
			}
		}

		#region enums
        /// <summary>
        /// The values are powers of two, so ColumnAttribute can combine allowed modes in one value,
        /// and All (15) is the union of the four. Only the four single values are handled by the
        /// Mode setter, Width, ToString and Equals.
        /// </summary>
        [Flags]
        public enum Modes
        {
            Normal = 1,
            AutoSize = 2,
            Stretch = 4,
            Percent = 8,
            All = 15
        }
		#endregion


		#region typeconverters
		/// <summary>
		/// Designer converter for Mode. It converts between text and Modes and limits the drop-down
		/// to the modes in the instance's Constraints.AllowableModes, with free entry disallowed.
		/// </summary>
		private class modeList : System.ComponentModel.TypeConverter
		{
			public override bool CanConvertFrom( ITypeDescriptorContext _context, Type _sourceType )
			{
                if( _sourceType.Equals( typeof( String ) ) || _sourceType.Equals( typeof( Modes ) ) )
                {
                    return true;
                }
                else
                {
                    return base.CanConvertFrom( _context, _sourceType );
                }
            }

            public override bool CanConvertTo( ITypeDescriptorContext _context, Type _destinationType )
            {
                if( _destinationType.Equals( typeof( String ) ) || _destinationType.Equals( typeof( Modes ) ) )
                {
                    return true;
                }
                else
                {
                    return base.CanConvertTo( _context, _destinationType );
                }
            }

            /// <summary>
            /// Works in both directions. A string accepted by TableHelpers.IsEnumName is parsed to
            /// Modes, and a Modes value becomes its name. ConvertTo reuses this method for the two
            /// pairs it supports.
            /// </summary>
            public override object ConvertFrom( ITypeDescriptorContext _context, CultureInfo _culture, object _value )
            {
                if( _value is string )
                {
                    if( TableHelpers.IsEnumName<Modes>( ( string )_value ) )
                    {
                        return Enum.Parse( typeof( Modes ), ( string )_value );
                    }
                    else
                    {
                        return base.ConvertFrom( _context, _culture, _value );
                    }
                }
                else if( _value is Modes )
                {
                    return ( ( Modes )_value ).ToString();
                }
                else
                {
                    return base.ConvertFrom( _context, _culture, _value );
                }
            }

            public override object ConvertTo( ITypeDescriptorContext _context, CultureInfo _culture, object _value, Type _destinationType )
            {
                if( ( _value is string && _destinationType == typeof( Modes ) ) || ( _value is Modes && _destinationType == typeof( string ) ) )
                {
                    return ConvertFrom( _context, _culture, _value );
                }
                else
                {
                    return base.ConvertTo( _context, _culture, _value, _destinationType );
                }
            }

            public override bool GetStandardValuesSupported( ITypeDescriptorContext _context )
            {
                if( _context.Instance is ColumnWidth )
                {
                    return true;
                }
                else
                {
                    return base.GetStandardValuesSupported( _context );
                }
            }

            public override bool GetStandardValuesExclusive( ITypeDescriptorContext _context )
            {
                if( _context.Instance is ColumnWidth )
                {
                    return true;
                }
                else
                {
                    return base.GetStandardValuesExclusive( _context );
                }
            }

            public override System.ComponentModel.TypeConverter.StandardValuesCollection GetStandardValues( ITypeDescriptorContext _context )
            {
                if( _context.Instance is ColumnWidth )
                {
                    // Offers exactly the modes in the constraint's AllowableModes, in their stored
                    // order.
                    return new StandardValuesCollection(((ColumnWidth)_context.Instance).Constraints.AllowableModes);
                }
                else
                {
                    return base.GetStandardValues( _context );
                }
            }
        }




		#endregion
		#endregion

		#region nonpublic statics

		/// <summary>
		/// Returns the given percent of the table's width, truncated toward zero: a 450-pixel table
		/// at 33.5 percent gives 450 × 33.5 / 100 = 150.75, returned as 150. Without a model or
		/// table, the fixed DefaultPercentWidth is returned.
		/// </summary>
		private int getPercentWidth()
		{
			if( this.Column.ColumnModel != null && this.Column.ColumnModel.Table != null )
			{
				decimal percentWidth =
					decimal.Divide(
						( this.Column.ColumnModel.Table.Width * this.Percent ),
						100 );

				return ( int )Math.Truncate( percentWidth );
			}
			else
			{
				return DefaultPercentWidth;
			}
		}

		/// <summary>
		/// Stretch takes whatever the other columns leave. It reads the Width of each other column
		/// that is not in Stretch mode; the Stretch columns of a model share what is left equally.
		/// </summary>
		private int getStretchWidth()
		{
			// Without a model or table, availWidth stays 0, so for a non-negative MinimumWidth the
			// result falls back to MinimumWidth.
			int availWidth = 0;
			int stretchColumns = 1;
			if( this.Column.ColumnModel != null && this.Column.ColumnModel.Table != null )
			{
				availWidth = this.Column.ColumnModel.Table.Width;
				// Other Stretch columns are counted, not subtracted, which also keeps them from
				// reading each other's Width. Example: a 500-pixel table with a 100-pixel Normal
				// column, a 20 percent column (100 pixels) and one other Stretch column leaves 300
				// for 2 Stretch columns, 150 each.
				foreach( Column column in this.Column.ColumnModel.Columns )
				{
					if( !column.Equals( this.Column ) )
					{
						if( column.ColumnWidth.Mode == Modes.Stretch )
						{
							stretchColumns++;
						}
						else
						{
							availWidth -= column.ColumnWidth.Width;
						}
					}
				}
			}

			// The result is capped at the larger of MaximumWidth and AllowableMinimum and is never
			// less than MinimumWidth, even when the other columns already fill the table.
			return Math.Max( MinimumWidth, Math.Min( availWidth / stretchColumns, Math.Max( MaximumWidth, AllowableMinimum ) ) );
		}

		/// <summary>
		/// Starts from the larger of AllowableMinimum and MinimumWidth and grows to the widest cell
		/// text. A text wider than MaximumWidth is skipped rather than clamped. With
		/// AllowableMinimum 50, MinimumWidth 30, MaximumWidth 120 and texts of 80, 140 and 100
		/// pixels, the result is 100.
		/// </summary>
		private int getAutoSizeWidth()
		{
			if( this.Column.ColumnModel == null )
			{
				return MinimumWidth;
			}

			int columnIndex = this.Column.ColumnModel.Columns.IndexOf( this.Column );
			if( columnIndex >= 0 )
			{
                int width = Math.Max( AllowableMinimum, MinimumWidth );

				if(
					this.Column.ColumnModel != null
					&& this.Column.ColumnModel.Table != null
					&& this.Column.ColumnModel.Table.TableModel != null )
				{
					foreach( Row row in this.Column.ColumnModel.Table.TableModel.Rows )
					{
						// The cell is looked up by the column's position; a row with fewer cells
						// gives null and is skipped.
						Cell cell = row.Cells[columnIndex];
						if( cell != null )
						{
							// Cells are measured in the table's font, not in the header font that
							// AllowableMinimum uses.
							int w = TextRenderer.MeasureText( cell.Text, this.Column.ColumnModel.Table.Font ).Width;

							if( w > width && w <= this.MaximumWidth)
							{
								width = w;
							}
						}
					}
				}

				return Math.Max( width, MinimumWidth );
			}
			else
			{
				// Reached when the column's model does not list the column, so IndexOf returned
				// -1.
				throw new InvalidOperationException( "failed to locate column : " + this.Column.HeaderText + " in the Column Model" );
			}
		}


		#endregion

        /// <summary>
        /// Builds a shallow copy and sets one property back to the event's OldValue, leaving this
        /// instance's fields unchanged. The copy shares Column, Constraints and any PropertyChange
        /// holder already created, so the restoring assignment raises on the original's handlers.
        /// For ModeChange, the restore goes through the Mode setter, which reloads widths from
        /// Constraints and may change Resizable on the shared column.
        /// </summary>
        public ColumnWidth Patch( PropertyChange.Data _patchData )
        {
            ColumnWidth newValue = ( ColumnWidth )this.MemberwiseClone();

            switch( _patchData.ChangeType )
            {
                case PropertyChange.ChangeType.NormalWidthChange:
                    // Each cast must match the boxed type stored by the setter that raised the
                    // event. A mismatched OldValue throws InvalidCastException.
                    newValue.NormalWidth = ( int )_patchData.OldValue;
                    break;
                case PropertyChange.ChangeType.MaximumWidthChange:
                    newValue.MaximumWidth = ( int )_patchData.OldValue;
                    break;
                case PropertyChange.ChangeType.MinimumWidthChange:
                    newValue.MinimumWidth = ( int )_patchData.OldValue;
                    break;
                case PropertyChange.ChangeType.ModeChange:
                    newValue.Mode = ( Modes )_patchData.OldValue;
                    break;
                case PropertyChange.ChangeType.PercentChange:
                    newValue.Percent = ( decimal )_patchData.OldValue;
                    break;
                case PropertyChange.ChangeType.SingleLineHeadersChanged:
                    newValue.SingleLineHeaders = ( bool )_patchData.OldValue;
                    break;
                default:
					throw new InvalidOperationException( TableHelpers.MethodIdentity() + Environment.NewLine + "unknown ColumnWidthStyle.changeEvent.changeType value <" + _patchData.ChangeType.ToString() + ">" );
            }
            return newValue;
        }

		/// <summary>
		/// Shows the mode and only the values that mode uses, for example Stretch : 20-300 or
		/// Percent : 25.
		/// </summary>
		public override string ToString()
		{
            string stringValue = Mode.ToString() + " : ";
			switch( Mode )
			{
					case Modes.Normal:
						return stringValue + NormalWidth.ToString();
					case Modes.AutoSize:
					case Modes.Stretch:
						return stringValue + MinimumWidth.ToString() + "-" + MaximumWidth.ToString();
					case Modes.Percent:
						return stringValue + Percent.ToString();
					default:
						throw new InvalidOperationException( TableHelpers.MethodIdentity() + " - bad column mode, can't process value of  <" + Mode.ToString() + ">" );
			}
		}


        /// <summary>
        /// With _full, every field is listed on its own line, with the constraints formatted by
        /// ColumnAttribute.ToString. Otherwise the short form is returned.
        /// </summary>
        public string ToString( bool _full )
        {
            if( _full )
            {
                String returnValue = String.Empty;
                returnValue += "Column = " + Column.ToString() + Environment.NewLine;
                returnValue += "Constraints = " + Constraints.ToString() + Environment.NewLine;
                returnValue += "NormalWidth = " + NormalWidth.ToString() + Environment.NewLine;
                returnValue += "MaximumWidth = " + MaximumWidth.ToString() + Environment.NewLine;
                returnValue += "MinimumWidth = " + MinimumWidth.ToString() + Environment.NewLine;
                returnValue += "Mode = " + Mode.ToString() + Environment.NewLine;
                returnValue += "Percent = " + Percent.ToString() + Environment.NewLine;
                returnValue += "SingleLineHeaders = " + SingleLineHeaders.ToString() + Environment.NewLine;
                return returnValue;
            }
            else
            {
                return ToString();
            }
        }
		#endregion


		/// <summary>
		/// Two widths match only if they share the same Column and Constraints objects, mode and
		/// SingleLineHeaders. After that, only the fields their mode uses are compared, so two
		/// Normal widths with NormalWidth 80 are equal even if their MinimumWidth values differ.
		/// Objects of other types fall through to the base class comparison.
		/// </summary>
		public override bool Equals( object _other )
		{
            if( _other != null && _other is ColumnWidth )
            {
                ColumnWidth o = _other as ColumnWidth;
				if( o.Mode != Mode || !object.ReferenceEquals( o.Column, this.Column ) || !object.ReferenceEquals( o.Constraints, Constraints ) || o.SingleLineHeaders != SingleLineHeaders )
				{
					return false;
				}

				switch( Mode )
				{
					case Modes.Normal:
						return o.NormalWidth == NormalWidth;
					case Modes.AutoSize:
					case Modes.Stretch:
						return o.MinimumWidth == MinimumWidth && o.MaximumWidth == MaximumWidth;
					case Modes.Percent:
						return o.Percent == Percent;
					default:
						throw new InvalidOperationException( TableHelpers.MethodIdentity() + " - bad column mode, can't process value of  <" + Mode.ToString() + ">" );
				}
			}

			return base.Equals( _other );
		}

		public override int GetHashCode()
		{
			return base.GetHashCode();
		}

		/// <summary>
		/// When the column moves to another model, a non-Normal width depends on that model's other
		/// columns or rows, so the model's Columns are asked to RecalcWidthCache. Normal widths
		/// depend on nothing else and skip it.
		/// </summary>
		void column_PropertyChanged( object sender, ColumnEventArgs _eventData )
		{
			if( _eventData.EventType == ColumnEventType.ColumnModelChanged )
			{
				if( Mode != Modes.Normal )
				{
					Column.ColumnModel.Columns.RecalcWidthCache();
				}
			}
		}



	}
}
