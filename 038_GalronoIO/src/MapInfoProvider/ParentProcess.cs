/*
 * Finds the process that started the current one and exposes it, plus a window wrapper that
 * dialogs can use as their owner. The search runs once, on first access to the lazily created
 * singleton. It takes a Toolhelp snapshot of all processes, finds the entry for the current
 * process ID and resolves its parent ID to a `Process`. If any step fails, `Process` stays null
 * and `Win32Window` returns null.
 */
namespace Galrono.IO.MapInfoProvider {

	using System;
	using System.Diagnostics;
	using System.Windows.Forms;
	using System.Runtime.InteropServices;

	public class ParentProcess {
		private static object _lock = new object();
		/// <summary>
		/// Double-checked locking: the outer test avoids taking the lock after creation, and the
		/// inner test stops two threads that both saw null from building two instances.
		/// </summary>
		private static ParentProcess _instance = null;
		private Process _parentProcess;

		#region "Interoperation P/Invoke members"

		/// <summary>
		/// Sequential layout mirroring the native process-entry record; `szExeFile` is a fixed
		/// 260-character buffer.
		/// </summary>
		[StructLayoutAttribute(LayoutKind.Sequential)]
		public struct PROCESSENTRY32 {
			public uint dwSize;
			public uint cntUsage;
			public uint th32ProcessID;
			public IntPtr th32DefaultHeapID;
			public uint th32ModuleID;
			public uint cntThreads;
			public uint th32ParentProcessID;
			public Int32 pcPriClassBase;
			public uint dwFlags;
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 260)]
			public String szExeFile;
		}

		[DllImport("kernel32.dll", SetLastError = true)]
		static extern IntPtr CreateToolhelp32Snapshot(uint dwFlags, uint th32ProcessID);
		[DllImport("kernel32.dll")]
		static extern bool Process32First(IntPtr hSnapshot, ref PROCESSENTRY32 lppe);
		[DllImport("kernel32.dll")]
		static extern bool Process32Next(IntPtr hSnapshot, ref PROCESSENTRY32 lppe);
		/// <summary>
		/// Flag asking the snapshot to include every process in the system.
		/// </summary>
		static uint TH32CS_SNAPPROCESS = 0x00000002;

		#endregion

		public static ParentProcess Instance {
			get {
				if (null == _instance) {
					lock (_lock) {
						if (null == _instance) {
							_instance = new ParentProcess();
						}
					}
				}
				return _instance;
			}
		}

		private ParentProcess() {
			PROCESSENTRY32 entry;
			int ppid = 0;
			int pid = Process.GetCurrentProcess().Id;
			entry = new PROCESSENTRY32();
			// The native API checks this size, so it must be set before `Process32First`.
			entry.dwSize = (uint)Marshal.SizeOf(typeof(PROCESSENTRY32));
			IntPtr snapshot = CreateToolhelp32Snapshot(TH32CS_SNAPPROCESS, 0);
			// A failed snapshot or an empty walk leaves `_parentProcess` null.
			if (IntPtr.Zero == snapshot) {
				return;
			}
			if (!Process32First(snapshot, ref entry)) {
				return;
			}
			do {
				if (pid == entry.th32ProcessID) {
					ppid = (int)entry.th32ParentProcessID;
				}
			} while ((ppid == 0) && (Process32Next(snapshot, ref entry)));
			if (ppid > 0) {
				try {
					_parentProcess = Process.GetProcessById(ppid);
				} catch (ArgumentException) {
					// The parent has already exited; Process stays null.
				}
			}
		}

		public Process Process {
			get { return _parentProcess; }
		}

		/// <summary>
		/// If parent process is known for system we create an IWin32Window for it
		/// In order to allow dialog boxes to be displayed with ownership of parent process
		/// E.G.: form.ShowDialog(ParentProcess.Instance.Win32Window);
		/// </summary>
		public IWin32Window Win32Window {
			get {
				// With no known parent, callers get null, which `ShowDialog` treats as "no owner".
				if (null == _parentProcess) {
					return null;
				}
				// A new wrapper on each call. `MainWindowHandle` can be zero when the parent has
				// no visible main window.
				return new WinWrapper(_parentProcess.MainWindowHandle);
			}
		}

		private class WinWrapper : IWin32Window {
			private IntPtr _oHwnd;

			public WinWrapper(IntPtr oHandle) {
				_oHwnd = oHandle;
			}

			public IntPtr Handle {
				get { return _oHwnd; }
			}
		}
	}
}
