// Stands in for MapInfo.MiPro.Interop.InteropServices.MapInfoApplication, the host's in-process
// MapBasic channel (Eval/Do), present only inside a running host. Here no host is loaded, so each
// call fails the way a closed host does: with a COMException (RPC_S_SERVER_UNAVAILABLE).
using System.Runtime.InteropServices;

namespace MapInfo.MiPro.Interop.InteropServices
{
    public static class MapInfoApplication
    {
        const int RPC_S_SERVER_UNAVAILABLE = unchecked((int)0x800706BA);

        public static string Eval(string expression)
        {
            throw new COMException("The MapInfo host is not running.", RPC_S_SERVER_UNAVAILABLE);
        }

        public static void Do(string command)
        {
            throw new COMException("The MapInfo host is not running.", RPC_S_SERVER_UNAVAILABLE);
        }
    }
}
