/*
 * Declares a field attribute that records a type, object by default, and a helper that gathers
 * public and non-public instance fields from a type and from each of its base types.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace Attributes
{   
    [AttributeUsage(AttributeTargets.Field)]
    public class RequireAttribute : Attribute
    {
        public Type Type { get; private set; }

        public RequireAttribute()
        {
            Type = typeof(object);
        }

        public RequireAttribute(Type t)
        {
            Type = t;
        }
    }

    public static class Utilities
    {
        public static IEnumerable<FieldInfo> GetAllFields(Type t)
        {
            if (t == null)
            {
                return Enumerable.Empty<FieldInfo>();
            }

            BindingFlags flags = BindingFlags.Public | BindingFlags.NonPublic |
                                 BindingFlags.Instance;
            // Recursion stops when BaseType is null, and the null check above turns that into an
            // empty sequence.
            return t.GetFields(flags).Concat(GetAllFields(t.BaseType));
        }
    }
}
