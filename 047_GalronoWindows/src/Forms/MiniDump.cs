using System;
using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;

namespace Galrono.Windows.Forms
{
    /// <summary>
    /// The values match the MINIDUMP_TYPE bits that MiniDumpWriteDump reads, so each must keep its
    /// number. Combine them with |.
    /// </summary>
    [Flags]
    public enum MiniDumpType : int
    {
        Normal = 0x00000000,
        WithDataSegs = 0x00000001,
        WithFullMemory = 0x00000002,
        WithHandleData = 0x00000004,
        FilterMemory = 0x00000008,
        ScanMemory = 0x00000010,
        WithUnloadedModules = 0x00000020,
        WithIndirectlyReferencedMemory = 0x00000040,
        FilterModulePaths = 0x00000080,
        WithProcessThreadData = 0x00000100,
        WithPrivateReadWriteMemory = 0x00000200
    }

    /// <summary>
    /// Writes a minidump of the current process through dbghelp.dll.
    /// </summary>
    public static class MiniDump
    {
        [DllImport("dbghelp.dll", SetLastError = true)]
        private static extern bool MiniDumpWriteDump(IntPtr hProcess, int processId, IntPtr hFile,
            MiniDumpType dumpType, IntPtr exceptionParam, IntPtr userStreamParam, IntPtr callbackParam);

        /// <summary>
        /// Returns whether the dump was written.
        /// </summary>
        public static bool TryDump(string fileName, MiniDumpType dumpType)
        {
            // Create overwrites an existing file. The using block keeps the handle open until the
            // native call has returned.
            using (FileStream stream = new FileStream(fileName, FileMode.Create, FileAccess.ReadWrite, FileShare.Write))
            {
                Process process = Process.GetCurrentProcess();
                // No exception, user-stream or callback data goes into the dump. On false,
                // Marshal.GetLastWin32Error gives the reason because SetLastError is set.
                return MiniDumpWriteDump(process.Handle, process.Id, stream.SafeFileHandle.DangerousGetHandle(),
                    dumpType, IntPtr.Zero, IntPtr.Zero, IntPtr.Zero);
            }
        }
    }
}
