/*
 * Reflection helpers that report on whichever method calls them. Three of them read the caller
 * from the stack frame one above their own and return its parameter names, one of those names, or
 * a "Type.Method : " prefix. The fourth checks a string against an enum's names.
 */
using System;
using System.Diagnostics;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace XPTable.AddIns
{
    /// <summary>
    /// Each method reads its caller from the stack, so none of them may be inlined.
    /// </summary>
    public static class TableHelpers
    {
        [MethodImpl( MethodImplOptions.NoInlining )]
        public static string[] ParameterNames()
        {
            return parameterNames( new StackFrame( 1, false ).GetMethod() );
        }

        [MethodImpl( MethodImplOptions.NoInlining )]
        public static string ParameterName( int n )
        {
            // An n outside the parameter range throws IndexOutOfRangeException.
            return parameterNames( new StackFrame( 1, false ).GetMethod() )[n];
        }

        [MethodImpl( MethodImplOptions.NoInlining )]
        public static string MethodIdentity()
        {
            MethodBase method = new StackFrame( 1, false ).GetMethod();
            return method.DeclaringType.FullName + "." + method.Name + " : ";
        }

        public static bool IsEnumName<T>( string _name )
        {
            // The match is exact and case-sensitive: "Stretch" is a name of Modes, "stretch" is
            // not.
            return Array.IndexOf( Enum.GetNames( typeof( T ) ), _name ) >= 0;
        }

        private static string[] parameterNames( MethodBase _method )
        {
            ParameterInfo[] parameters = _method.GetParameters();
            string[] names = new string[parameters.Length];
            for( int n = 0; n < parameters.Length; n++ )
            {
                names[n] = parameters[n].Name;
            }
            return names;
        }
    }
}
