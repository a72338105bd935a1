/*
 * Base user control for tool windows that live inside a host application reached through an
 * MIConnection. It installs a thread-level message hook so its own child controls can preprocess
 * keyboard messages. It raises activation, closing and table events for subclasses and listeners,
 * and runs a loading form on a separate UI thread until the control has been both loaded and
 * activated. Close first asks FormClosing listeners, then stops usage statistics, releases the
 * dock controller in 32-bit processes and sends the host a close command naming this executable.
 * Settings move through a shared string dictionary: the load methods fill it from the executable's
 * config file and then a per-user copy, and push values into a settings object's public properties
 * by reflection; the save methods run the other way and write the per-user copy.
 */
using System;
using System.Configuration;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.Threading;
using System.IO;
using System.Reflection;
using System.ComponentModel;
using System.Xml;

namespace Galrono.Windows.Forms
{
    /// <summary>
    /// Derived controls inherit the message hook, event plumbing, loading-form handling and
    /// settings persistence from here. InitializeComponent creates an image list, a tooltip and two
    /// error providers, one for errors and one for warnings, all owned by the components container.
    /// </summary>
    public class UtilityControl : UserControl
    {
        /// <summary>
        /// Win32 window message identifiers matched in WndProc. WM_MOUSEACTIVATE and WM_SETFOCUS
        /// lead to activation, and WM_SHOWWINDOW with a zero wParam means the window is being
        /// hidden.
        /// </summary>
        private const int WM_CREATE = 0x1;
        private const int WM_DESTROY = 0x2;
        private const int WM_SETFOCUS = 0x7;
        private const int WM_MOUSEACTIVATE = 0x0021;
        private const int WM_SHOWWINDOW = 0x18;

        /// <summary>
        /// user32 imports. IsWindowVisible is used in WndProc to decide whether a hidden control
        /// should close.
        /// </summary>
        [DllImport("user32.dll")]
        private static extern Int32 SetWindowLong(HandleRef hWnd, int nIndex, Int32 dwNewLong);

        [DllImport("user32.dll", CharSet = CharSet.Auto, ExactSpelling = true)]
        public static extern bool IsDialogMessage(IntPtr hWndDlg, [In] [Out] ref Message msg);

        [DllImport("user32.dll", CharSet = CharSet.Auto, ExactSpelling = true)]
        public static extern IntPtr GetAncestor(HandleRef hWnd, Int32 flags);

        [DllImport("user32.dll")]
        public static extern bool IsWindowVisible(IntPtr hWnd);

        /// <summary>
        /// Connection to the host, used for the main window handle, the shell name that locates
        /// per-user config, usage statistics and the close command. It is read in OnLoad, Close,
        /// ConnectMapInfo and GetCurrentUserConfigDirectory, and none of them check it for null.
        /// </summary>
        protected MIConnection _mapInfo;
        /// <summary>
        /// Created in OnLoad and cleared when a Close goes ahead. While it is non-null the control
        /// counts as loaded and not yet closed, and Close uses that as its guard.
        /// </summary>
        private Galrono.UsageStats.StatsReporter stats = null;
        
        protected ImageList _imageList;
        protected ErrorProvider _errorProvider;

        /// <summary>
        /// Raised through OnActivated, OnFormClosing and the RaiseOn methods below, each of which
        /// checks for subscribers before invoking.
        /// </summary>
        public event EventHandler Activated;
        public event FormClosingEventHandler FormClosing;
        public event EventHandler<string> TableOpened;
        public event EventHandler<string> TableClosed;
        public event EventHandler CloseAllExecuted;

        /// <summary>
        /// Main window handle of the host, filled in by ConnectMapInfo.
        /// </summary>
        protected IntPtr _hMapInfoMainWnd;
        protected ToolTip _toolTip;
        protected ErrorProvider _warningProvider;
        
        private IContainer components;
        /// <summary>
        /// Installed when the window is created and removed on WM_DESTROY or domain unload; null
        /// while no hook is installed.
        /// </summary>
        private LocalWindowsHook _localWinHook = null;
        /// <summary>
        /// Optional. OnActivated activates it, and Close in 32-bit processes closes the docked
        /// control and then clears it.
        /// </summary>
        private Galrono.Windows.Docking.IDockController _dockController = null;
        public Galrono.Windows.Docking.IDockController DockController
        {
            get
            {
                return _dockController;
            }
            set
            {
                _dockController = value;
            }
        }

        /// <summary>
        /// Directory part of the app domain's friendly name. For a bare file name such as Util.exe
        /// this is an empty string.
        /// </summary>
        public string CurrentApplicationPath
        {
            get
            {
                return Path.GetDirectoryName(AppDomain.CurrentDomain.FriendlyName);
            }
        }

        /// <summary>
        /// Re-exposes Text to the designer and property grid. As an auto-property it keeps its own
        /// value and no longer reads or writes the base control's text.
        /// </summary>
        [Browsable(true)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [EditorBrowsable(EditorBrowsableState.Always)]
        public override string Text
        {
            get;
            set;
        }

        /// <summary>
        /// Handles failed assembly loads by taking the simple name before the first comma of the
        /// full name and loading that name plus .dll from the executable's folder. For example,
        /// "Foo, Culture=neutral" looks for Foo.dll next to the executable.
        /// </summary>
        private static Assembly CurrentDomain_AssemblyResolve(object sender, ResolveEventArgs args)
        {
            string assemblyName = args.Name.Split(new char[] { ',' })[0];
            FileInfo fiEXE = new FileInfo(Application.ExecutablePath);

            string exeFolder = fiEXE.DirectoryName;
            string assemblyPath = Path.Combine(exeFolder, assemblyName + ".dll");

            if (File.Exists(assemblyPath))
            {
                return Assembly.LoadFrom(assemblyPath);
            }
            else
            {
                return null; // Return null, CLR will raise FileNotFoundException
            }
        }

        /// <summary>
        /// Removes the message hook and detaches the application and domain handlers, including
        /// this one, so nothing stays attached to a domain being unloaded. Removing with a new
        /// delegate works because delegates for the same method and target compare equal.
        /// </summary>
        private void CurrentDomain_DomainUnload(object sender, EventArgs e)
        {
            if (_localWinHook != null)
            {
                _localWinHook.Uninstall();
                _localWinHook = null;
            }

            Application.ThreadException -= new ThreadExceptionEventHandler(this.Application_ThreadException);
            AppDomain.CurrentDomain.AssemblyResolve -= new ResolveEventHandler(CurrentDomain_AssemblyResolve);
            AppDomain.CurrentDomain.UnhandledException -= new UnhandledExceptionEventHandler(Application_UnhandledException);
            AppDomain.CurrentDomain.DomainUnload -= new EventHandler(this.CurrentDomain_DomainUnload);
        }

        /// <summary>
        /// Virtual method in case of a need to terminate 
        /// the application's business process(es) or perform 
        /// specific closing cleanup.
        /// </summary>
        public virtual void CloseDockWindow()
        {
            CloseLoadingForm();
        }

        /// <summary>
        /// Called for each message retrieved from this thread's queue. The lParam points at the
        /// native message, which this handler may rewrite in place before it is dispatched.
        /// </summary>
        private void localWinHook_HookInvoked(object sender, HookEventArgs e)
        {
            // Negative hook codes are ignored. A wParam of 1 (PM_REMOVE) means the message is
            // being taken off the queue rather than peeked, so each message is preprocessed once.
            if (e.HookCode >= 0 && new IntPtr(1) == e.wParam)
            {
                // Any failure while reading, preprocessing or writing back is swallowed, and the
                // message then continues unchanged.
                try
                {
                    // The native message starts with window, message, wParam and lParam, matching
                    // the leading fields of Message. Only messages from 0x100 to 0x109, the
                    // keyboard message range, are considered.
                    Message message = (Message)Marshal.PtrToStructure(e.lParam, typeof(Message));
                    if (message.Msg >= 0x100 && message.Msg <= 0x109)
                    {
                        // Messages whose window belongs to no WinForms control give null here and
                        // pass through untouched.
                        Control msgControl = Control.FromChildHandle(message.HWnd);

                        if (msgControl != null)
                        {
                            // When the control consumed the message during preprocessing, for
                            // example as a dialog or mnemonic key, the native message is turned
                            // into message 0 (WM_NULL) with zero parameters. Its window procedure
                            // then does nothing when the message is dispatched.
                            if (msgControl.PreProcessControlMessage(ref message) == PreProcessControlState.MessageProcessed)
                            {
                                message.Msg = 0;
                                message.LParam = IntPtr.Zero;
                                message.WParam = IntPtr.Zero;

                                Marshal.StructureToPtr(message, e.lParam, true);
                            }
                        }
                    }

                }
                catch (Exception) { }
            }
        }

        protected override void WndProc(ref Message m)
        {
            if (m.Msg == WM_CREATE)
            {
                // The WH_GETMESSAGE hook sees messages retrieved by any message loop on this
                // thread, so keyboard preprocessing happens whichever loop pumps them.
                this._localWinHook = new LocalWindowsHook(HookType.WH_GETMESSAGE);
                this._localWinHook.HookInvoked += new LocalWindowsHook.HookEventHandler(localWinHook_HookInvoked);
                this._localWinHook.Install();
            }
            else if (m.Msg == WM_DESTROY)
            {
                if (_localWinHook != null)
                {
                    _localWinHook.Uninstall();
                    _localWinHook = null;
                }
            }

            // Base processing runs before activation is raised, so the control has already handled
            // focus or mouse activation when Activated listeners run.
            base.WndProc(ref m);

            if (m.Msg == WM_MOUSEACTIVATE || m.Msg == WM_SETFOCUS)
            {
                this.RaiseOnActivated();
            }

            // Only in 32-bit processes, and only after the control has been both loaded and
            // activated, does hiding the window lead to a close check.
            if (IntPtr.Size == 4)
            {
                if ((m.Msg == WM_SHOWWINDOW) && (m.WParam == IntPtr.Zero) && bActivated && bLoaded)
                {
                    Action<UtilityControl> action = delegate(UtilityControl sender)
                    {
                        IntPtr hwndParent;
                        hwndParent = NativeWIN32.GetParent(sender.Handle);
                        NativeWIN32.STRINGBUFFER item;
                        item = new NativeWIN32.STRINGBUFFER();
                        // Reads up to 500 characters of the parent window's title. The control
                        // closes only if it is still invisible and that title is empty.
                        NativeWIN32.GetWindowText(hwndParent, out item, 500);
                        if ((IsWindowVisible(sender.Handle) == false) && string.IsNullOrEmpty(item.szText))
                        {
                            Close();
                        }
                    };
                    // Posted with BeginInvoke so the check runs after the current WM_SHOWWINDOW
                    // has finished processing.
                    this.BeginInvoke(action, this);
                }
            }
        }

        /// <summary>
        /// Shows the exception in ExceptionForm, and choosing Abort exits the application. If the
        /// form itself throws, a fatal-error box is shown, and the application exits whether or not
        /// that box succeeds.
        /// </summary>
        private static void Application_UnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            try
            {
                ExceptionForm exForm = new ExceptionForm((Exception)e.ExceptionObject);

                DialogResult dr = exForm.ShowDialog();

                if (dr == System.Windows.Forms.DialogResult.Abort)
                {
                    Application.Exit();
                }
            }
            catch
            {
                try
                {
                    MessageBox.Show(Strings.LabelFatalError, Strings.LabelFatalError, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                finally
                {
                    Application.Exit();
                }
            }
        }

        /// <summary>
        /// Same handling as Application_UnhandledException, for exceptions reported on the WinForms
        /// UI thread; this one is an instance method.
        /// </summary>
        public void Application_ThreadException(object sender, ThreadExceptionEventArgs e)
        {
            try
            {
                ExceptionForm exForm = new ExceptionForm(e.Exception);

                DialogResult dr = exForm.ShowDialog();

                if (dr == System.Windows.Forms.DialogResult.Abort)
                {
                    Application.Exit();
                }
            }
            catch
            {
                try
                {
                    MessageBox.Show(Strings.LabelFatalError, Strings.LabelFatalError, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                finally
                {
                    Application.Exit();
                }
            }
        }

        /// <summary>
        /// Disposing the container also disposes the image list, tooltip and both error providers
        /// created in InitializeComponent.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UtilityControl));
            this._imageList = new System.Windows.Forms.ImageList(this.components);
            this._errorProvider = new System.Windows.Forms.ErrorProvider(this.components);
            this._toolTip = new System.Windows.Forms.ToolTip(this.components);
            this._warningProvider = new System.Windows.Forms.ErrorProvider(this.components);
            ((System.ComponentModel.ISupportInitialize)(this._errorProvider)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._warningProvider)).BeginInit();
            this.SuspendLayout();
            // 
            // _imageList
            // 
            this._imageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("_imageList.ImageStream")));
            this._imageList.TransparentColor = System.Drawing.Color.Silver;
            this._imageList.Images.SetKeyName(0, "");
            this._imageList.Images.SetKeyName(1, "");
            // 
            // _errorProvider
            // 
            this._errorProvider.ContainerControl = this;
            // 
            // _toolTip
            // 
            this._toolTip.ShowAlways = true;
            // 
            // _warningProvider
            // 
            this._warningProvider.ContainerControl = this;
            resources.ApplyResources(this._warningProvider, "_warningProvider");
            // 
            // UtilityControl
            // 
            this.Name = "UtilityControl";
            resources.ApplyResources(this, "$this");
            ((System.ComponentModel.ISupportInitialize)(this._errorProvider)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._warningProvider)).EndInit();
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Initialises the host connection with an empty argument and caches the host main window
        /// handle. It returns true in every case, so failures surface only as exceptions from the
        /// connection.
        /// </summary>
        public bool ConnectMapInfo()
        {
            _mapInfo.InitConnection("");

            _hMapInfoMainWnd = _mapInfo.GetMainWindow();

            return true;
        }

        /// <summary>
        /// Signature matching AlertUser(string), so that overload can marshal a call to itself.
        /// </summary>
        private delegate void BoolStringInvoker( string value );

        /// <summary>
        /// From another thread it re-invokes itself synchronously on the control's thread and
        /// returns. On the control's thread it closes any loading form, then shows the message
        /// captioned with the product name.
        /// </summary>
        public void AlertUser( string message )
        {
            if ( this.InvokeRequired == true )
            {
                this.Invoke( new BoolStringInvoker( AlertUser ), message );
                return;
            }

            CloseLoadingForm();

            MessageBox.Show( this, message, GetProductName() );
        }

        /// <summary>
        /// Starts from Application.ProductName and replaces it with the AssemblyProductAttribute of
        /// the first loaded assembly whose manifest module name ends in .exe, compared
        /// case-insensitively. If no such assembly is loaded, the Application value is returned.
        /// </summary>
        public static string GetProductName()
        {
            string product = Application.ProductName;

            Assembly[] assemblies;
            assemblies = AppDomain.CurrentDomain.GetAssemblies();
            
            foreach ( Assembly asm in assemblies )
            {
                if ( asm.ManifestModule.Name.ToLowerInvariant().EndsWith( ".exe" ) )
                {
                    AssemblyProductAttribute all;
                    all = (AssemblyProductAttribute)Attribute.GetCustomAttribute( asm, typeof( AssemblyProductAttribute ) );

                    product = all.Product;
                    break;
                }
            }

            return product;
        }

        /// <summary>
        /// These instance overloads close the loading form and return the button the user chose.
        /// Unlike AlertUser(string), they do not switch threads.
        /// </summary>
        public DialogResult AlertUser( string message, MessageBoxButtons buttons )
        {
            CloseLoadingForm();

            return MessageBox.Show( this, message, GetProductName(), buttons );
        }
        public DialogResult AlertUser( string message, MessageBoxButtons buttons, MessageBoxIcon icon )
        {
            CloseLoadingForm();

            return MessageBox.Show( this, message, GetProductName(), buttons, icon );
        }
        public DialogResult AlertUser( string message, string caption, MessageBoxButtons buttons, MessageBoxIcon icon )
        {
            CloseLoadingForm();

            return MessageBox.Show( this, message, caption, buttons, icon );
        }

        /// <summary>
        /// Static overloads parent the box to the given control and leave any loading form alone.
        /// </summary>
        public static void AlertUser( Control control, string message )
        {
            MessageBox.Show( control, message, GetProductName() );
        }

        public static DialogResult AlertUser( Control control, string message, MessageBoxButtons buttons )
        {
            return MessageBox.Show( control, message, GetProductName(), buttons );
        }
        public static DialogResult AlertUser( Control control, string message, MessageBoxButtons buttons, MessageBoxIcon icon )
        {
            return MessageBox.Show( control, message, GetProductName(), buttons, icon );
        }
        public static DialogResult AlertUser( Control control, string message, string caption, MessageBoxButtons buttons, MessageBoxIcon icon )
        {
            return MessageBox.Show(control, message, caption, buttons, icon);
        }


        /// <summary>
        /// Ends the process without showing anything. It tries an orderly Application.Exit and
        /// ignores any failure, and then Environment.Exit(0) terminates with exit code 0 in every
        /// case.
        /// </summary>
        public void Application_ThreadException_Ignore(object sender, ThreadExceptionEventArgs e)
        {
            try
            {
                try
                {
                    Application.Exit();
                }
                catch
                {
                }
            }
            finally
            {
                System.Environment.Exit(0);
            }
        }


        /// <summary>
        /// Static counterpart for domain-level unhandled exceptions, with the same exit sequence.
        /// </summary>
        private static void Application_UnhandledException_Ignore(object sender, UnhandledExceptionEventArgs e)
        {
            try
            {
                try
                {
                    Application.Exit();
                }
                catch
                {
                }
            }
            finally
            {
                System.Environment.Exit(0);
            }
        }

        /// <summary>
        /// Thread running the loading form's message loop. CloseLoadingForm drops it without
        /// waiting for the thread to end.
        /// </summary>
        private Thread ms_oThread = null;

        /// <summary>
        /// Runs the loading form on its own thread with its own message loop, so the form keeps
        /// painting while this thread is busy. The result of IsDiscoverRunning is taken here and
        /// passed as the thread argument.
        /// </summary>
        public void ShowLoadingForm(double startPercent)
        {
            bool isDiscover;
            if (MIConnection.IsDiscoverRunning())
            {
                isDiscover = true;
            }
            else
            {
                isDiscover = false;
            }

            ms_oThread = new Thread(new ParameterizedThreadStart(ShowForm));
            // The new thread's UI culture is copied from this thread's CurrentCulture, not its
            // CurrentUICulture.
            ms_oThread.CurrentUICulture = Thread.CurrentThread.CurrentCulture;
            ms_oThread.Start(isDiscover);
        }

        /// <summary>
        /// Runs on the loading thread. _loadingForm is assigned here and later read by
        /// CloseLoadingForm from another thread.
        /// </summary>
        private void ShowForm(object isDiscover)
        {
            _loadingForm = new LoadingForm();
            _loadingForm.StartPercent = 0; 
            
            if ((bool)isDiscover)
            {
                _loadingForm.IsDiscover = true;
            }
            else
            {
                _loadingForm.IsDiscover = false;
            }
            
            // Application.Run blocks until the form closes, and DoEvents runs only after that loop
            // has ended.
            Application.Run(_loadingForm);
            Application.DoEvents();
        }

        /// <summary>
        /// Set on the loading thread by ShowForm and cleared by CloseLoadingForm.
        /// </summary>
        private LoadingForm _loadingForm;

        /// <summary>
        /// Does nothing when no form exists or the form is already disposed. Otherwise it asks the
        /// form to close through CloseForm and drops both the form and thread references, so a
        /// second call is a no-op.
        /// </summary>
        public void CloseLoadingForm()
        {
            if (_loadingForm != null && !_loadingForm.IsDisposed)
            {
                _loadingForm.CloseForm();
                _loadingForm = null;
                ms_oThread = null;
            }
        }

        public void HookDockingEvents()
        {
        }

        /// <summary>
        /// Public entry to OnActivated, used by WndProc and by the deferred call posted from
        /// OnLoad.
        /// </summary>
        public void RaiseOnActivated()
        {
            OnActivated(new System.EventArgs());
        }

        /// <summary>
        /// Starts usage statistics with the host connection and product name, which also enables
        /// Close, then marks the control loaded. The loading form closes when both flags are set,
        /// whichever of OnLoad and OnActivated runs second. Activation is also posted with
        /// BeginInvoke so it is raised after loading completes.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            stats = Galrono.UsageStats.StatsReporter.StartNew(_mapInfo, UtilityControl.GetProductName());
            stats.Start();
            bLoaded = true;
            if (bActivated)
                CloseLoadingForm();

            Action<UtilityControl> action = delegate(UtilityControl sender)
            {
                this.RaiseOnActivated();
            };
            this.BeginInvoke(action, this);
        }

        /// <summary>
        /// Flags that gate closing the loading form and the hide check in WndProc. Each is set once
        /// and never reset.
        /// </summary>
        private bool bLoaded = false;
        private bool bActivated = false;

        /// <summary>
        /// Sets bActivated and closes the loading form once the control is loaded, then notifies
        /// Activated subscribers and activates the dock controller if one is set. It runs on every
        /// focus or mouse activation, not just the first.
        /// </summary>
        protected virtual void OnActivated(EventArgs e)
        {
            bActivated = true;
            if (bLoaded)
                CloseLoadingForm();

            if (Activated != null)
            {
                Activated(this, e);
            }

            if (_dockController != null)
            {
                _dockController.Activate();
            }
        }

        /// <summary>
        /// Subscribers can set Cancel on the arguments, and Close reads it afterwards.
        /// </summary>
        protected virtual void OnFormClosing(FormClosingEventArgs e)
        {
            if (FormClosing != null)
            {
                FormClosing(this, e);
            }
        }

        public void Close()
        {
            // Clearing stats once the close goes ahead makes Close run its body only once. Close
            // before OnLoad does nothing, because stats is created there.
            if (stats != null)
            {
                bool cancel = false;

                // Close reason is FormOwnerClosing and Cancel starts false. A subscriber that sets
                // it to true stops the close and leaves stats set, so a later Close runs its body
                // again.
                FormClosingEventArgs closingArgs = new FormClosingEventArgs(CloseReason.FormOwnerClosing, cancel);
                this.OnFormClosing(closingArgs);
                cancel = closingArgs.Cancel;

                if (cancel == false)
                {
                    stats.Stop();
                    stats = null;

                    // The dock controller is released only in 32-bit processes, matching the
                    // 32-bit-only hide check in WndProc.
                    if (IntPtr.Size == 4 && DockController != null)
                    {
                        DockController.CloseDockedUserControl();
                        DockController = null;
                    }

                    string fileName = AppDomain.CurrentDomain.FriendlyName;

                    FileInfo fInfo = new FileInfo(fileName);
                    // The host is told to close the program by file name only, so a friendly name
                    // of Util.exe sends CloseMBX;Util.exe.
                    _mapInfo.DoMBXCommand(_mapInfo.GetMainMbx(), "CloseMBX;" + fInfo.Name);
                }
            }
        }

        /// <summary>
        /// Reads a per-user registry value. Only the text "no", compared case-insensitively, gives
        /// false; a missing key or value gives true.
        /// </summary>
        private bool GetUseGalronoSettings()
        {
            bool useGalronoSettings = true;

            Microsoft.Win32.RegistryKey regKey = Microsoft.Win32.Registry.CurrentUser.OpenSubKey("Software\\Galrono\\Discover\\Setup");
            if ((regKey != null) && (regKey.GetValue("UseGalronoSettings") != null))
            {
                if (regKey.GetValue("UseGalronoSettings").ToString().ToLower(System.Globalization.CultureInfo.InstalledUICulture) == "no")
                {
                    useGalronoSettings = false;
                }
            }
            else
                useGalronoSettings = true;

            return useGalronoSettings;
        }

        /// <summary>
        /// Setting values by name shared by the load and save methods. Later sources overwrite
        /// earlier ones through the indexer.
        /// </summary>
        Dictionary<string, string> _SettingDic;

        /// <summary>
        /// Builds the dictionary in order of precedence: appSettings and userSettings from the
        /// executable's config file, then userSettings from the per-user copy, whose values replace
        /// earlier ones. Each public property whose name is a key and whose converter reads strings
        /// is then set from that invariant-culture string. If the executable's config file is
        /// missing, the method returns early and leaves the object unchanged.
        /// </summary>
        public void LoadGalronoSettings(object defaultSettingObject)
        {
            string fileName = AppDomain.CurrentDomain.FriendlyName;
            // Cuts the last three characters and appends exe.config: Util.exe (length 8) keeps
            // Util. and becomes Util.exe.config.
            string exeConfigPath = fileName.Substring(0, fileName.Length - "exe".Length) + "exe.config";
            if (!System.IO.File.Exists(exeConfigPath))
                return;

            System.Configuration.ExeConfigurationFileMap map = new System.Configuration.ExeConfigurationFileMap();
            map.ExeConfigFilename = exeConfigPath;
            System.Configuration.Configuration config = System.Configuration.ConfigurationManager.OpenMappedExeConfiguration(map, System.Configuration.ConfigurationUserLevel.None);

            foreach (System.Configuration.KeyValueConfigurationElement kvpElement in config.AppSettings.Settings)
            {
                _SettingDic.Add(kvpElement.Key, kvpElement.Value);
            }

            LoadUserSettingsSection(config, _SettingDic);

            string configDirPath = GetCurrentUserConfigDirectory();

            // The per-user directory is created if absent, even though this method only reads from
            // it.
            if (!Directory.Exists(configDirPath))
                Directory.CreateDirectory(configDirPath);

            System.IO.FileInfo fInfo = new System.IO.FileInfo(fileName);
            // Removes the extension and adds .config, so Util.exe becomes Util.config inside the
            // per-user directory.
            string exeConfigName = fInfo.Name.Substring(0, fInfo.Name.Length - fInfo.Extension.Length) + ".config";
            exeConfigPath = Path.Combine(configDirPath, exeConfigName);

            if (System.IO.File.Exists(exeConfigPath))
            {
                ExeConfigurationFileMap map2 = new ExeConfigurationFileMap();
                map2.ExeConfigFilename = exeConfigPath;
                Configuration config2 = ConfigurationManager.OpenMappedExeConfiguration(map2, ConfigurationUserLevel.None);

                LoadUserSettingsSection(config2, _SettingDic);
            }

            // Properties with no matching key, or whose converter cannot read strings, keep their
            // current values.
            System.Type defaultSettingType = defaultSettingObject.GetType();

            System.Reflection.PropertyInfo[] properties;
            properties = defaultSettingType.GetProperties();

            for (int i = 0, j = properties.Length; i < j; i++)
            {
                if (_SettingDic.ContainsKey(properties[i].Name))
                {
                    Type propType = properties[i].PropertyType;
                    TypeConverter converter = TypeDescriptor.GetConverter(propType);

                    if (converter != null && converter.CanConvertFrom(typeof(string)))
                    {
                        properties[i].SetValue(defaultSettingObject, converter.ConvertFromInvariantString(_SettingDic[properties[i].Name]), new object[0]);
                    }
                }
            }
        }

        /// <summary>
        /// Reads the directory from an ini file named after the host shell name, under a fixed
        /// subfolder of ApplicationData, in its Directories section. If that entry is missing or
        /// empty, it falls back to a folder with the same shell name beside that ini file.
        /// </summary>
        private String GetCurrentUserConfigDirectory()
        {
            String appName = _mapInfo.ShellName();

            String userIniPath = Path.Combine(
                Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData),
                "Galrono\\" + appName + ".ini");

            IniFile ini = new IniFile(userIniPath);

            String userConfigDir = ini.ReadValue("Directories", "Discover Config Directory");
            if (string.IsNullOrEmpty(userConfigDir))
            {
                // Use default config directory
                userConfigDir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Galrono\\" + appName);
            }

            return userConfigDir;
        }

        /// <summary>
        /// Reverse of LoadGalronoSettings. Convertible property values are written into the
        /// dictionary as invariant strings, but only for names already present, so names not loaded
        /// before are skipped. The per-user file is then replaced by a fresh copy of the
        /// executable's config, updated from the dictionary and saved.
        /// </summary>
        public void SaveGalronoSettings(object defaultSettingObject)
        {
            System.Type defaultSettingType = defaultSettingObject.GetType();

            System.Reflection.PropertyInfo[] properties;
            properties = defaultSettingType.GetProperties();

            for (int i = 0, j = properties.Length; i < j; i++)
            {
                if (_SettingDic.ContainsKey(properties[i].Name))
                {
                    Type propType = properties[i].PropertyType;
                    TypeConverter converter = TypeDescriptor.GetConverter(propType);

                    if (converter != null && converter.CanConvertTo(typeof(string)))
                    {
                        _SettingDic[properties[i].Name] = converter.ConvertToInvariantString(properties[i].GetValue(defaultSettingObject, new object[0]));
                    }
                }
            }

            string fileName = AppDomain.CurrentDomain.FriendlyName;
            string exeConfigPath = fileName.Substring(0, fileName.Length - "exe".Length) + "exe.config";
            if (!System.IO.File.Exists(exeConfigPath))
                return;


            string configDirPath = GetCurrentUserConfigDirectory();

            if (!Directory.Exists(configDirPath))
                Directory.CreateDirectory(configDirPath);

            System.IO.FileInfo fInfo = new System.IO.FileInfo(fileName);
            string exeConfigName = fInfo.Name.Substring(0, fInfo.Name.Length - fInfo.Extension.Length) + ".config";
            exeConfigPath = Path.Combine(configDirPath, exeConfigName);

            // The copy overwrites any existing per-user file, so only what SaveUserSettingsSection
            // writes back differs from the executable's config.
            System.IO.File.Copy(fileName.Substring(0, fileName.Length - "exe".Length) + "exe.config", exeConfigPath, true);

            ExeConfigurationFileMap map2 = new ExeConfigurationFileMap();
            map2.ExeConfigFilename = exeConfigPath;
            Configuration config2 = ConfigurationManager.OpenMappedExeConfiguration(map2, ConfigurationUserLevel.None);

            SaveUserSettingsSection(config2, _SettingDic);

            // Full mode writes every property of each section, and ForceSave set in
            // SaveUserSettingsSection writes the user sections even when they look unchanged.
            config2.Save(ConfigurationSaveMode.Full);
        }

        /// <summary>
        /// Same steps as SaveGalronoSettings, but the executable path comes from the caller instead
        /// of the domain's friendly name. The per-user directory still comes from the host shell
        /// name.
        /// </summary>
        public void SaveGalronoSettings2(object defaultSettingObject, string executableFilePath)
        {
            System.Type defaultSettingType = defaultSettingObject.GetType();

            System.Reflection.PropertyInfo[] properties;
            properties = defaultSettingType.GetProperties();

            for (int i = 0, j = properties.Length; i < j; i++)
            {
                if (_SettingDic.ContainsKey(properties[i].Name))
                {
                    Type propType = properties[i].PropertyType;
                    TypeConverter converter = TypeDescriptor.GetConverter(propType);

                    if (converter != null && converter.CanConvertTo(typeof(string)))
                    {
                        _SettingDic[properties[i].Name] = converter.ConvertToInvariantString(properties[i].GetValue(defaultSettingObject, new object[0]));
                    }
                }
            }

            string fileName = executableFilePath;
            string exeConfigPath = fileName.Substring(0, fileName.Length - "exe".Length) + "exe.config";
            if (!System.IO.File.Exists(exeConfigPath))
                return;


            string configDirPath = GetCurrentUserConfigDirectory();

            if (!Directory.Exists(configDirPath))
                Directory.CreateDirectory(configDirPath);

            System.IO.FileInfo fInfo = new System.IO.FileInfo(fileName);
            string exeConfigName = fInfo.Name.Substring(0, fInfo.Name.Length - fInfo.Extension.Length) + ".config";
            exeConfigPath = Path.Combine(configDirPath, exeConfigName);

            System.IO.File.Copy(fileName.Substring(0, fileName.Length - "exe".Length) + "exe.config", exeConfigPath, true);

            ExeConfigurationFileMap map2 = new ExeConfigurationFileMap();
            map2.ExeConfigFilename = exeConfigPath;
            Configuration config2 = ConfigurationManager.OpenMappedExeConfiguration(map2, ConfigurationUserLevel.None);

            SaveUserSettingsSection(config2, _SettingDic);

            config2.Save(ConfigurationSaveMode.Full);
        }


        /// <summary>
        /// Same steps as LoadGalronoSettings, with the executable path given by the caller.
        /// </summary>
        public void LoadGalronoSettings2(object defaultSettingObject, string executableFilePath)
        {
            string fileName = executableFilePath;
            string exeConfigPath = fileName.Substring(0, fileName.Length - "exe".Length) + "exe.config";
            if (!System.IO.File.Exists(exeConfigPath))
                return;

            System.Configuration.ExeConfigurationFileMap map = new System.Configuration.ExeConfigurationFileMap();
            map.ExeConfigFilename = exeConfigPath;
            System.Configuration.Configuration config = System.Configuration.ConfigurationManager.OpenMappedExeConfiguration(map, System.Configuration.ConfigurationUserLevel.None);

            foreach (System.Configuration.KeyValueConfigurationElement kvpElement in config.AppSettings.Settings)
            {
                _SettingDic.Add(kvpElement.Key, kvpElement.Value);
            }

            LoadUserSettingsSection(config, _SettingDic);

            string configDirPath = GetCurrentUserConfigDirectory();

            if (!Directory.Exists(configDirPath))
                Directory.CreateDirectory(configDirPath);

            System.IO.FileInfo fInfo = new System.IO.FileInfo(fileName);
            string exeConfigName = fInfo.Name.Substring(0, fInfo.Name.Length - fInfo.Extension.Length) + ".config";
            exeConfigPath = Path.Combine(configDirPath, exeConfigName);

            if (System.IO.File.Exists(exeConfigPath))
            {
                ExeConfigurationFileMap map2 = new ExeConfigurationFileMap();
                map2.ExeConfigFilename = exeConfigPath;
                Configuration config2 = ConfigurationManager.OpenMappedExeConfiguration(map2, ConfigurationUserLevel.None);

                LoadUserSettingsSection(config2, _SettingDic);
            }

            System.Type defaultSettingType = defaultSettingObject.GetType();

            System.Reflection.PropertyInfo[] properties;
            properties = defaultSettingType.GetProperties();

            for (int i = 0, j = properties.Length; i < j; i++)
            {
                if (_SettingDic.ContainsKey(properties[i].Name))
                {
                    Type propType = properties[i].PropertyType;
                    TypeConverter converter = TypeDescriptor.GetConverter(propType);

                    if (converter != null && converter.CanConvertFrom(typeof(string)))
                    {
                        properties[i].SetValue(defaultSettingObject, converter.ConvertFromInvariantString(_SettingDic[properties[i].Name]), new object[0]);
                    }
                }
            }
        }

        /// <summary>
        /// Walks every ClientSettingsSection in the userSettings group and stores each setting's
        /// value by name, overwriting any earlier entry. Sections of other types are skipped, and a
        /// missing group leaves the dictionary unchanged.
        /// </summary>
        internal static void LoadUserSettingsSection(Configuration config, Dictionary<string, string> settingDic)
        {
            ConfigurationSectionGroup csGroup = config.SectionGroups["userSettings"];
            if (csGroup != null)
            {
                foreach (ConfigurationSection configSection in csGroup.Sections)
                {
                    ClientSettingsSection userSection = configSection as ClientSettingsSection;
                    if (userSection != null)
                    {
                        SettingElementCollection settings = userSection.Settings;
                        if (settings != null)
                        {
                            foreach (SettingElement setting in settings)
                            {
                                // A value element with no child is stored as an empty string.
                                // Otherwise the first child's text goes through Escaper.Unescape,
                                // which removes the extra escaping layer added when saving.
                                if (setting.Value.ValueXml.FirstChild == null)
                                {
                                    settingDic[setting.Name] = string.Empty;
                                }
                                else
                                    settingDic[setting.Name] = Escaper.Unescape(setting.Value.ValueXml.FirstChild.InnerText);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Writes dictionary values, escaped, into every writable setting of each
        /// ClientSettingsSection under userSettings. Read-only settings are left as they are, and a
        /// missing group writes nothing.
        /// </summary>
        internal static void SaveUserSettingsSection(Configuration config, Dictionary<string, string> settingDic)
        {
            ConfigurationSectionGroup csGroup = config.SectionGroups["userSettings"];
            if (csGroup != null)
            {
                foreach (ConfigurationSection configSection in csGroup.Sections)
                {
                    ClientSettingsSection userSection = configSection as ClientSettingsSection;
                    if (userSection != null)
                    {
                        SettingElementCollection settings = userSection.Settings;
                        if (settings != null)
                        {
                            foreach (SettingElement setting in settings)
                            {
                                if (setting.IsReadOnly() == false)
                                {
                                    string escapedString = string.Empty;
                                    // Every writable setting's name must be a dictionary key,
                                    // because the indexer throws KeyNotFoundException for a
                                    // missing one. Empty and null values stay as the empty escaped
                                    // string.
                                    if (!string.IsNullOrEmpty(settingDic[setting.Name]))
                                    {
                                        escapedString = Escaper.Escape(settingDic[setting.Name]);
                                    }

                                    if (setting.Value.ValueXml.FirstChild == null)
                                    {
                                        if (!string.IsNullOrEmpty(escapedString))
                                        {
                                            // An empty value element is replaced only when there
                                            // is something to store; an empty value leaves it
                                            // childless.
                                            setting.Value.ValueXml = SerializeToXmlElement(escapedString);
                                        }
                                    }
                                    else if (setting.Value.ValueXml.FirstChild.InnerText != escapedString)
                                    {
                                        // Assigning the escaped form to InnerText escapes it once
                                        // more in the file. LoadUserSettingsSection undoes both
                                        // layers. For example, "a<b" becomes "a&lt;b" here, is
                                        // written as "a&amp;lt;b", and reads back as "a<b".
                                        setting.Value.ValueXml.FirstChild.InnerText = escapedString;
                                    }
                                }
                            }

                            // Marks the section to be written even if the configuration system
                            // sees no change to it.
                            userSection.SectionInformation.ForceSave = true;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Builds a value element in a scratch document by parsing the given text as XML content.
        /// Null becomes empty, and the first XML declaration found among the parsed children is
        /// removed.
        /// </summary>
        private static XmlNode SerializeToXmlElement(string serializedValue)
        {
            XmlDocument doc = new XmlDocument();
            XmlElement valueElement = doc.CreateElement("value");
            if (serializedValue == null)
            {
                serializedValue = string.Empty;
            }

            valueElement.InnerXml = serializedValue;
            XmlNode xmlDeclarationNode = null;
            foreach (XmlNode node in valueElement.ChildNodes)
            {
                if (node.NodeType == XmlNodeType.XmlDeclaration)
                {
                    xmlDeclarationNode = node;
                    break;
                }
            }

            if (xmlDeclarationNode != null)
            {
                valueElement.RemoveChild(xmlDeclarationNode);
            }

            return valueElement;
        }

        /// <summary>
        /// One XmlEscaper shared by all calls, created on first use.
        /// </summary>
        private static XmlEscaper Escaper
        {
            get
            {
                if (_escaper == null)
                {
                    _escaper = new XmlEscaper();
                }
                return _escaper;
            }
        }
        private static XmlEscaper _escaper;

        /// <summary>
        /// Escapes through a scratch element: setting InnerText and reading InnerXml encodes markup
        /// characters, and the reverse decodes them. For example, a&lt;b&amp;c becomes
        /// a&amp;lt;b&amp;amp;c and back. Null and empty strings are returned unchanged.
        /// </summary>
        private class XmlEscaper
        {
            XmlDocument doc;
            XmlElement temp;
            internal XmlEscaper()
            {
                this.doc = new XmlDocument();
                this.temp = this.doc.CreateElement("temp");
            }
            internal string Escape(string xmlString)
            {
                if (string.IsNullOrEmpty(xmlString))
                {
                    return xmlString;
                }

                this.temp.InnerText = xmlString;
                return this.temp.InnerXml;
            }
            internal string Unescape(string escapedString)
            {
                if (string.IsNullOrEmpty(escapedString))
                {
                    return escapedString;
                }

                this.temp.InnerXml = escapedString;
                return this.temp.InnerText;
            }
        }

        /// <summary>
        /// Raises CloseAllExecuted with empty event arguments when it has subscribers.
        /// </summary>
        public void RaiseOnCloseAllExecuted()
        {
            if (CloseAllExecuted != null)
            {
                CloseAllExecuted(this, new EventArgs());
            }
        }

        /// <summary>
        /// Raises TableOpened with the table name. Nothing is raised for a null or empty name or
        /// when there are no subscribers.
        /// </summary>
        public void RaiseOnTableOpened(string tableName)
        {
            if ((TableOpened != null) && !string.IsNullOrEmpty(tableName))
            {
                TableOpened(this, tableName);
            }
        }

        /// <summary>
        /// Same rules as RaiseOnTableOpened, for TableClosed.
        /// </summary>
        public void RaiseOnTableClosed(string tableName)
        {
            if (TableClosed != null && !string.IsNullOrEmpty(tableName))
            {
                TableClosed(this, tableName);
            }
        }	
	}
}
