/*
 * Defaults for column widths, column attributes and designer errors, reached through one shared
 * Default instance. Each getter reads its value by name through the base indexer and casts it to
 * the property's type. Without a config value, the DefaultSettingValue text is converted to that
 * type, so "75" becomes int 75 and "Normal" becomes a Modes value. No property has a setter.
 */
using System.Configuration;

namespace XPTable.Properties
{
    /// <summary>
    /// Application-scoped defaults; a program's config file can override each of them.
    /// </summary>
    public sealed class Settings : ApplicationSettingsBase
    {
        /// <summary>
        /// Created once in the static initializer and wrapped by Synchronized for use from several
        /// threads.
        /// </summary>
        private static Settings theDefault = ( Settings )Synchronized( new Settings() );

        public static Settings Default
        {
            get { return theDefault; }
        }

        [ApplicationScopedSetting]
        [DefaultSettingValue( "Text" )]
        public string DataBoundColumnDefaultValueProperty
        {
            // ColumnWidthTests expects ColumnAttribute's default ValueProperty to equal this
            // "Text".
            get { return ( string )this["DataBoundColumnDefaultValueProperty"]; }
        }

        [ApplicationScopedSetting]
        [DefaultSettingValue( "Normal" )]
        public Models.ColumnWidth.Modes ColumnWidthAbsoluteDefaultMode
        {
            get { return ( Models.ColumnWidth.Modes )this["ColumnWidthAbsoluteDefaultMode"]; }
        }

        [ApplicationScopedSetting]
        [DefaultSettingValue( "True" )]
        public bool ColumnWidthAbsoluteDefaultSingleLineHeaders
        {
            get { return ( bool )this["ColumnWidthAbsoluteDefaultSingleLineHeaders"]; }
        }

        /// <summary>
        /// ColumnWidthTests relies on these values: a Normal column is 75 wide, and ranges read
        /// 20-200.
        /// </summary>
        [ApplicationScopedSetting]
        [DefaultSettingValue( "75" )]
        public int ColumnWidthAbsoluteDefaultNormal
        {
            get { return ( int )this["ColumnWidthAbsoluteDefaultNormal"]; }
        }

        [ApplicationScopedSetting]
        [DefaultSettingValue( "20" )]
        public int ColumnWidthAbsoluteDefaultMinimum
        {
            get { return ( int )this["ColumnWidthAbsoluteDefaultMinimum"]; }
        }

        [ApplicationScopedSetting]
        [DefaultSettingValue( "200" )]
        public int ColumnWidthAbsoluteDefaultMaximum
        {
            get { return ( int )this["ColumnWidthAbsoluteDefaultMaximum"]; }
        }

        [ApplicationScopedSetting]
        [DefaultSettingValue( "8" )]
        public int ColumnWidthAbsoluteDefaultResizePadding
        {
            get { return ( int )this["ColumnWidthAbsoluteDefaultResizePadding"]; }
        }

        /// <summary>
        /// This is a decimal, so the EndInit test compares against 10m, and a Percent of 150 is
        /// expected to fall back to it.
        /// </summary>
        [ApplicationScopedSetting]
        [DefaultSettingValue( "10" )]
        public decimal ColumnWidthAbsoluteDefaultPercent
        {
            get { return ( decimal )this["ColumnWidthAbsoluteDefaultPercent"]; }
        }

        [ApplicationScopedSetting]
        [DefaultSettingValue( "False" )]
        public bool ShowDesignerErrors
        {
            get { return ( bool )this["ShowDesignerErrors"]; }
        }
    }
}
