using System.Reflection;
using System.Threading;
using Galrono;

namespace Galrono.Tests
{
    /// <summary>Host connections that the tests hand to the programs.</summary>
    internal static class Hosts
    {
        /// <summary>
        /// A connection of this thread with no host behind it, so the host's answers are empty. The
        /// program's own connection (the singleton) is left as it was.
        /// </summary>
        public static MIConnection WithoutHost()
        {
            FieldInfo instance = Reflect.Static(typeof(MIConnection), "_instance");
            object previous = instance.GetValue(null);
            MIConnection mapInfo = new MIConnection(false);
            instance.SetValue(null, previous);
            Reflect.Set(mapInfo, "_threadID", Thread.CurrentThread.ManagedThreadId);
            return mapInfo;
        }
    }
}
