using System;

namespace XPTable.AddIns
{
    /// <summary>
    /// The position of a property in a property grid, read by SortedPropertiesConverter.
    /// </summary>
    [AttributeUsage( AttributeTargets.Property )]
    public class PropertyOrderAttribute : Attribute
    {
        private int _order;

        public PropertyOrderAttribute( int order )
        {
            _order = order;
        }

        public int Order
        {
            get { return _order; }
        }
    }
}
