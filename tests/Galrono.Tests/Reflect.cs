using System;
using System.Reflection;

namespace Galrono.Tests
{
    /// <summary>Reaches the members a test drives that the class keeps to itself (private fields, handlers).</summary>
    internal static class Reflect
    {
        private const BindingFlags Any = BindingFlags.Instance | BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public;

        /// <summary>The field of that name on the target's type or the nearest base type declaring it.</summary>
        public static FieldInfo Field(object target, string name)
        {
            for (Type type = target.GetType(); type != null; type = type.BaseType)
            {
                FieldInfo field = type.GetField(name, Any | BindingFlags.DeclaredOnly);
                if (field != null)
                    return field;
            }
            throw new MissingFieldException(target.GetType().FullName, name);
        }

        public static void Set(object target, string name, object value)
        {
            Field(target, name).SetValue(target, value);
        }

        public static object Get(object target, string name)
        {
            return Field(target, name).GetValue(target);
        }

        public static T Get<T>(object target, string name)
        {
            return (T)Get(target, name);
        }

        /// <summary>A static field, for tests that set a singleton and restore it.</summary>
        public static FieldInfo Static(Type type, string name)
        {
            return type.GetField(name, BindingFlags.Static | BindingFlags.NonPublic);
        }

        public static object Property(object target, string name)
        {
            return target.GetType().GetProperty(name, Any).GetValue(target);
        }

        /// <summary>
        /// Calls the method of that name on the target's type or the nearest base type declaring it (among overloads, the
        /// one taking as many arguments). A method taking arguments called without any is a handler: it gets (null, EventArgs.Empty).
        /// </summary>
        public static object Call(object target, string name, params object[] args)
        {
            args = args ?? new object[] { null };
            for (Type type = target.GetType(); type != null; type = type.BaseType)
            {
                MethodInfo[] methods = Array.FindAll(type.GetMethods(Any | BindingFlags.DeclaredOnly), m => m.Name == name);
                MethodInfo method = methods.Length == 1 ? methods[0] : Array.Find(methods, m => m.GetParameters().Length == args.Length);
                if (method != null)
                    return Invoke(target, method, args);
            }
            throw new MissingMethodException(target.GetType().FullName, name);
        }

        /// <summary>Calls the method that type itself declares: a static one (target null), or one a base type also holds under that name.</summary>
        public static object CallDeclared(object target, Type type, string name, params object[] args)
        {
            return Invoke(target, type.GetMethod(name, Any | BindingFlags.DeclaredOnly), args ?? new object[] { null });
        }

        private static object Invoke(object target, MethodInfo method, object[] args)
        {
            int count = method.GetParameters().Length;
            return method.Invoke(target, count == 0 ? null : args.Length == 0 ? new object[] { null, EventArgs.Empty } : args);
        }
    }
}
