/*
 * Finds the process that started the current one by walking a Toolhelp process snapshot, and
 * exposes it both as a Process and as an IWin32Window wrapping its main window handle. A lazily
 * created singleton does the lookup once, in the private constructor; after that, Process and
 * Win32Window only read the stored result. If the snapshot, the walk or GetProcessById fails, the
 * parent stays null and Win32Window returns null.
 */
using System;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace Galrono
{
  public class ParentProcess
  {
    #region Win32
    private class WinWrapper : IWin32Window
    {
      private IntPtr _oHwnd;
      public WinWrapper(IntPtr oHandle) { _oHwnd = oHandle; }
      public IntPtr Handle { get { return _oHwnd; } }
    }
 
    [DllImport("kernel32.dll", SetLastError = true)]
    private static extern IntPtr CreateToolhelp32Snapshot
      (uint dwFlags, uint th32ProcessID);
 
    [DllImport("kernel32.dll")]
    private static extern bool Process32First(IntPtr hSnapshot,
      ref PROCESSENTRY32 lppe);
 
    [DllImport("kernel32.dll")]
    private static extern bool Process32Next(IntPtr hSnapshot,
      ref PROCESSENTRY32 lppe);
 
    public struct PROCESSENTRY32
    {
      public uint dwSize;
      public uint cntUsage;
      public uint th32ProcessID;
      public IntPtr th32DefaultHeapID;
      public uint th32ModuleID;
      public uint cntThreads;
      public uint th32ParentProcessID;
      public int pcPriClassBase;
      public uint dwFlags;
      [MarshalAs(UnmanagedType.ByValTStr, SizeConst=260)]
      public string szExeFile;
    }
 
    /// <summary>
    /// Toolhelp flag that makes the snapshot include every process in the system.
    /// </summary>
    private static uint TH32CS_SNAPPROCESS = 2;
    #endregion
 
    #region Instance
    private static object _lock = new object();
 
    private static ParentProcess _instance = null;
 
    public static ParentProcess Instance
    {
      get
      {
        // The outer check skips the lock once the instance exists; the inner check stops two
        // threads that both passed the outer check from each building an instance.
        if(_instance == null)
        {
          lock(_lock)
          {
            if(_instance == null)
            {
              _instance = new ParentProcess();
            }
          }
        }

        return _instance;
      }
    }
    #endregion
 
    #region Constructor
    private ParentProcess()
    {
      try
      {
        int iParentPID = 0;
        int iCurrentPID = Process.GetCurrentProcess().Id;
        IntPtr hSnapshot = CreateToolhelp32Snapshot(TH32CS_SNAPPROCESS, 0);
        if (hSnapshot == IntPtr.Zero)
          return;
        PROCESSENTRY32 procInfo = new ParentProcess.PROCESSENTRY32();
        // Process32First needs dwSize set to the marshalled struct size before the call, or it
        // fails.
        procInfo.dwSize =
          (uint)Marshal.SizeOf(typeof(PROCESSENTRY32));
        if (Process32First(hSnapshot, ref procInfo) == false)
          return;
        do
        {
          if (iCurrentPID == procInfo.th32ProcessID)
            iParentPID = (int)procInfo.th32ParentProcessID;
        } while (iParentPID == 0 && Process32Next(hSnapshot, ref procInfo));
        if (iParentPID > 0)
        {
          _parentProcess = Process.GetProcessById(iParentPID);
        }
    }
      catch
      {
        _parentProcess = null;
      }
}
    #endregion

    #region Properties
    System.Diagnostics.Process _parentProcess;

    public Process Process { get { return _parentProcess; } }

    public IWin32Window Win32Window
    {
      get
      {
        if (_parentProcess == null)
          return null;

        // If the parent has no main window, the handle is IntPtr.Zero and the wrapper holds zero.
        return new WinWrapper(_parentProcess.MainWindowHandle);
      }
    }
    #endregion
  }
}
