/*
 * Copies the command-line arguments into the static Settings configuration, then shows
 * WindowSettings as a modal dialog whose native owner is the window handle returned by
 * MIConnection.GetMainWindow.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using QuickSettingsEditor.Model;
using System.Windows.Interop;
using Galrono;

namespace QuickSettingsEditor
{
    /// <summary>
    /// App
    /// </summary>
    public partial class App : Application
    {
        protected override void OnStartup(StartupEventArgs e)
        {
            // The first argument is the settings option file; any further arguments are lowercased
            // and stored as OtherFiles, which is left unset when only one argument is given.
            if (e.Args != null && (e.Args.Count<string>()>0))
            {
                Settings.SettingOptionFile = e.Args[0];
                if (e.Args.Count<string>()>1)
                {
                    List<string> others = new List<string>();
                    for (int i = 1; i < e.Args.Count<string>(); i++)
                    {
                        others.Add(e.Args[i].ToLower());
                    }
                    Settings.OtherFiles = others;
                }
            }
            MIConnection mi2 = new MIConnection(true);
            WindowSettings dlg = new WindowSettings();
            WindowInteropHelper wndmapinfo = new WindowInteropHelper(dlg);
            wndmapinfo.Owner = mi2.GetMainWindow();
            dlg.ShowDialog();
        }
    }
}
