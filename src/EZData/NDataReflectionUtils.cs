/*
 * Thin static wrappers over System.Reflection calls on Type and Delegate, each passing its
 * arguments straight through and returning the result unchanged, so callers have one place to
 * reach reflection.
 */
using System;
using System.Reflection;

namespace EZData
{
    public static class NDataReflectionUtils
    {
        public static bool IsValueType(Type type)
        {
            return type.IsValueType;
        }

        /// <summary>
        /// The lookups by name use the default public binding and return null when no member
        /// matches; GetMethod and GetProperty throw AmbiguousMatchException when several members
        /// share the name.
        /// </summary>
        public static PropertyInfo GetProperty(Type type, string name)
        {
            return type.GetProperty(name);
        }

        public static MethodInfo GetMethod(Type type, string name)
        {
            return type.GetMethod(name);
        }

        public static bool IsEnum(Type type)
        {
            return type.IsEnum;
        }

        public static FieldInfo GetField(Type type, string name)
        {
            return type.GetField(name);
        }

        public static Delegate CreateDelegate(Type type, object target, MethodInfo method)
        {
            return Delegate.CreateDelegate(type, target, method);
        }
    }
}
