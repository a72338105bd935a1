using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Text;

namespace Galrono.Windows.Forms
{
    public delegate void DDEExecuteEventHandler(object sender, string[] commands);

    /// <summary>
    /// A DDE server (DDEML) named AppName with topic ActionName. Each DDE execute a client sends,
    /// e.g. a MapBasic DDEExecute, raises OnDDEExecute with its commands: the bracketed parts of
    /// "[cmd1][cmd2]", or the whole string when it has no brackets. The server registers once
    /// both names are set.
    /// </summary>
    public class DDEListener : Component
    {
        public event DDEExecuteEventHandler OnDDEExecute;

        private string _appName = "";
        private string _actionName = "";
        private int _instance;
        private IntPtr _hszApp = IntPtr.Zero;
        private IntPtr _hszTopic = IntPtr.Zero;
        private DdeCallback _callback;

        public DDEListener()
        {
        }

        public DDEListener(IContainer container)
        {
            container.Add(this);
        }

        public string AppName
        {
            get { return _appName; }
            set { _appName = value ?? ""; Register(); }
        }

        public string ActionName
        {
            get { return _actionName; }
            set { _actionName = value ?? ""; Register(); }
        }

        private void Register()
        {
            Unregister();
            if (_appName.Length == 0 || _actionName.Length == 0) return;
            try
            {
                _callback = new DdeCallback(Callback);
                if (DdeInitializeW(ref _instance, _callback, CBF_FAIL_POKES | CBF_FAIL_REQUESTS | CBF_SKIP_ALLNOTIFICATIONS, 0) != 0)
                {
                    _instance = 0;
                    return;
                }
                _hszApp = DdeCreateStringHandleW(_instance, _appName, CP_WINUNICODE);
                _hszTopic = DdeCreateStringHandleW(_instance, _actionName, CP_WINUNICODE);
                DdeNameService(_instance, _hszApp, IntPtr.Zero, DNS_REGISTER);
            }
            catch (DllNotFoundException)
            {
                // No DDEML (not Windows): the server stays unregistered and hears nothing.
                _instance = 0;
            }
            catch (EntryPointNotFoundException)
            {
                _instance = 0;
            }
        }

        private void Unregister()
        {
            if (_instance == 0) return;
            DdeNameService(_instance, _hszApp, IntPtr.Zero, DNS_UNREGISTER);
            DdeFreeStringHandle(_instance, _hszApp);
            DdeFreeStringHandle(_instance, _hszTopic);
            DdeUninitialize(_instance);
            _instance = 0;
        }

        private IntPtr Callback(int uType, int uFmt, IntPtr hConv, IntPtr hsz1, IntPtr hsz2, IntPtr hData, IntPtr dwData1, IntPtr dwData2)
        {
            switch (uType)
            {
                case XTYP_CONNECT:
                    return new IntPtr(DdeCmpStringHandles(hsz1, _hszTopic) == 0 && DdeCmpStringHandles(hsz2, _hszApp) == 0 ? 1 : 0);
                case XTYP_EXECUTE:
                    int size = DdeGetData(hData, null, 0, 0);
                    byte[] data = new byte[size];
                    DdeGetData(hData, data, size, 0);
                    string text = (uFmt == CF_UNICODETEXT ? Encoding.Unicode : Encoding.Default).GetString(data).TrimEnd('\0');
                    if (OnDDEExecute != null)
                    {
                        string[] commands = text.IndexOf('[') >= 0
                            ? text.Split(new char[] { '[', ']' }, StringSplitOptions.RemoveEmptyEntries)
                            : new string[] { text };
                        OnDDEExecute(this, commands);
                    }
                    return new IntPtr(DDE_FACK);
            }
            return IntPtr.Zero;
        }

        protected override void Dispose(bool disposing)
        {
            Unregister();
            base.Dispose(disposing);
        }

        private delegate IntPtr DdeCallback(int uType, int uFmt, IntPtr hConv, IntPtr hsz1, IntPtr hsz2, IntPtr hData, IntPtr dwData1, IntPtr dwData2);

        private const int CBF_FAIL_POKES = 0x10000;
        private const int CBF_FAIL_REQUESTS = 0x20000;
        private const int CBF_SKIP_ALLNOTIFICATIONS = 0x3C0000;
        private const int CP_WINUNICODE = 1200;
        private const int DNS_REGISTER = 1;
        private const int DNS_UNREGISTER = 2;
        private const int XTYP_CONNECT = 0x1062;
        private const int XTYP_EXECUTE = 0x4050;
        private const int CF_UNICODETEXT = 13;
        private const int DDE_FACK = 0x8000;

        [DllImport("user32.dll")]
        private static extern int DdeInitializeW(ref int pidInst, DdeCallback pfnCallback, int afCmd, int ulRes);

        [DllImport("user32.dll")]
        private static extern bool DdeUninitialize(int idInst);

        [DllImport("user32.dll", CharSet = CharSet.Unicode)]
        private static extern IntPtr DdeCreateStringHandleW(int idInst, string psz, int iCodePage);

        [DllImport("user32.dll")]
        private static extern bool DdeFreeStringHandle(int idInst, IntPtr hsz);

        [DllImport("user32.dll")]
        private static extern IntPtr DdeNameService(int idInst, IntPtr hsz1, IntPtr hsz2, int afCmd);

        [DllImport("user32.dll")]
        private static extern int DdeCmpStringHandles(IntPtr hsz1, IntPtr hsz2);

        [DllImport("user32.dll")]
        private static extern int DdeGetData(IntPtr hData, byte[] pDst, int cbMax, int cbOff);
    }
}
