using System;
using System.Reflection;

namespace Galrono.Windows.Design
{
    /// <summary>
    /// Calls a (possibly non-public) instance method by name.
    /// </summary>
    public static class ReflectionRunner
    {
        public static object RunInstanceMethod(Type type, string method, object instance, object[] parameters)
        {
            MethodInfo info = type.GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            return info.Invoke(instance, parameters);
        }
    }
}
