using System;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;

namespace Galrono.Core.MIController
{
    /// <summary>
    /// The native calls MIConnCore makes: the running object table (ole32.dll) and the host
    /// channel of dialogs.dll, the same entry points 026's MIConnection imports. The string
    /// calls report failure through ok (0), and then return the error text.
    /// </summary>
    internal static class NativeMethods
    {
        /// <summary>
        /// GetRunningObjectTable and CreateBindCtx return an HRESULT, and their reserved argument
        /// must be 0.
        /// </summary>
        [DllImport("ole32.dll")]
        internal static extern int GetRunningObjectTable(int reserved, out IRunningObjectTable prot);

        [DllImport("ole32.dll")]
        internal static extern int CreateBindCtx(int reserved, out IBindCtx ppbc);

        /// <summary>
        /// The string-returning imports are private because they return a native char pointer; the
        /// public wrappers below turn it into a managed string.
        /// </summary>
        [DllImport("dialogs.dll", EntryPoint = "MapInfoEval", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
        private static extern IntPtr MapInfoEval0(Interop.MapInfo.DMapInfo hMapInfo, string strCommand, out int ok);

        [DllImport("dialogs.dll", EntryPoint = "MapInfoDo", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
        private static extern int MapInfoDo0(Interop.MapInfo.DMapInfo hMapInfo, string strCommand);

        [DllImport("dialogs.dll", EntryPoint = "MapInfoLastError", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
        private static extern IntPtr MapInfoLastError0();

        /// <summary>
        /// A bool return marshals as a 4-byte Win32 BOOL by default.
        /// </summary>
        [DllImport("dialogs.dll", EntryPoint = "DoDDECommand", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
        internal static extern bool DoDDECommand(Interop.MapInfo.DMapInfo hMapInfo, string strMbxApp, string strCommand);

        [DllImport("dialogs.dll", EntryPoint = "GetDDEQuery", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
        private static extern IntPtr GetDDEQuery0(Interop.MapInfo.DMapInfo hMapInfo, string strMbxApp, string strQuery, out int ok);

        [DllImport("dialogs.dll", EntryPoint = "GetMBXVariable", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
        private static extern IntPtr GetMBXVariable0(Interop.MapInfo.DMapInfo hMapInfo, string strMbxApp, string strVariable, out int ok);

        internal static string MapInfoEval(Interop.MapInfo.DMapInfo hMapInfo, string strCommand, out int ok)
        {
            // PtrToStringAnsi copies the native text and returns null for a null pointer. The
            // native buffer is never released here.
            return Marshal.PtrToStringAnsi(MapInfoEval0(hMapInfo, strCommand, out ok));
        }

        internal static bool MapInfoDo(Interop.MapInfo.DMapInfo hMapInfo, string strCommand)
        {
            // The native call returns a C int, and any non-zero value counts as success.
            return MapInfoDo0(hMapInfo, strCommand) != 0;
        }

        internal static string MapInfoLastError()
        {
            return Marshal.PtrToStringAnsi(MapInfoLastError0());
        }

        internal static string GetDDEQuery(Interop.MapInfo.DMapInfo hMapInfo, string strMbxApp, string strQuery, out int ok)
        {
            return Marshal.PtrToStringAnsi(GetDDEQuery0(hMapInfo, strMbxApp, strQuery, out ok));
        }

        internal static string GetMBXVariable(Interop.MapInfo.DMapInfo hMapInfo, string strMbxApp, string strVariable, out int ok)
        {
            return Marshal.PtrToStringAnsi(GetMBXVariable0(hMapInfo, strMbxApp, strVariable, out ok));
        }
    }
}
