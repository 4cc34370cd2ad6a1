/*
 * Supplies a property grid with an object's properties in PropertyOrder sequence. GetProperties
 * takes the base converter's list and sorts a copy by the order value the static helper reads from
 * each descriptor. It then returns the sorted copy as a read-only collection.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace XPTable.AddIns
{
    /// <summary>
    /// Expands an object in a property grid with its properties sorted by PropertyOrder; those
    /// without one come last.
    /// </summary>
    public class SortedPropertiesConverter : ExpandableObjectConverter
    {
        public override PropertyDescriptorCollection GetProperties( ITypeDescriptorContext _context, object _value, Attribute[] _attributes )
        {
            List<PropertyDescriptor> properties = new List<PropertyDescriptor>();
            foreach( PropertyDescriptor property in base.GetProperties( _context, _value, _attributes ) )
            {
                properties.Add( property );
            }
            // The sort is unstable, so properties with equal order values can come out in any
            // order.
            properties.Sort( delegate( PropertyDescriptor _a, PropertyDescriptor _b )
            {
                return order( _a ).CompareTo( order( _b ) );
            } );
            return new PropertyDescriptorCollection( properties.ToArray(), true );
        }

        private static int order( PropertyDescriptor _property )
        {
            PropertyOrderAttribute attribute = _property.Attributes[typeof( PropertyOrderAttribute )] as PropertyOrderAttribute;
            // int.MaxValue puts unmarked properties last, so orders 2, none, 1 sort as 1, 2, none.
            return attribute == null ? int.MaxValue : attribute.Order;
        }
    }
}
