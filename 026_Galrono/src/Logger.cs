/*
 * Appends tab-separated log lines to a file. The constructor tries to create the file and its
 * directory, disables logging by setting the option to None when the file still does not exist,
 * and otherwise writes a start line with the product name and time. Each Write call then reopens
 * the file in append mode.
 */
using System;
using System.Reflection;
using System.IO;
namespace Galrono
{
        public class Logger
        {
                private string strLogFilePath;
                private LogOption _logOption;

                public Logger(string pathFile,LogOption logOption)
                {
                        this.strLogFilePath = pathFile;
                        _logOption = logOption;
                        // For a null or empty path nothing is created, and File.Exists returns
                        // false below, so logging ends up disabled.
                        if (!String.IsNullOrEmpty(this.strLogFilePath))
                        {
                                if (!File.Exists(strLogFilePath))
                                {
                                        if (CheckDirectory(strLogFilePath))
                                        {
                                                using (FileStream f = new FileStream(strLogFilePath, FileMode.OpenOrCreate, FileAccess.ReadWrite))
                                                {
                                                        f.Close();
                                                }
                                        }
                                }
                        }
                        // This checks again after the creation attempt, so a failed directory or
                        // file creation silently turns logging off.
                        if (!File.Exists(strLogFilePath))
                        {
                                _logOption = LogOption.None;
                        }
                        else
                        {
                                this.Write(GetProductName(),"starts on",System.DateTime.Now.ToString("yyyyMMdd HH:mm:ss"),"****","****");
                        }
                }
                public static string GetProductName()
                {
                        string strProductname = string.Empty;
                        Assembly[] aAssemblies = AppDomain.CurrentDomain.GetAssemblies();

                        foreach (Assembly aAssembly in aAssemblies)
                        {
                                // Takes the first loaded assembly whose manifest module ends in
                                // ".exe", compared case-insensitively, and reads its product
                                // attribute.
                                if (aAssembly.ManifestModule.Name.ToLowerInvariant().EndsWith(".exe"))
                                {
                                        System.Reflection.AssemblyProductAttribute aAttribute
                                                = (System.Reflection.AssemblyProductAttribute)System.Attribute.GetCustomAttribute(aAssembly, typeof(System.Reflection.AssemblyProductAttribute));
                                        strProductname = aAttribute.Product;
                                        break;
                                }
                        }

                        return strProductname;
                }
                public void Write(string type, string method, string command, string result, string exception)
                {
                        // Any option other than None enables writing.
                        if (_logOption != LogOption.None)
                        {
                                // Passing true appends, so earlier lines are kept; the file is
                                // opened and closed on every call.
                                using (StreamWriter sw = new StreamWriter(strLogFilePath, true))
                                {


                                        sw.WriteLine(type + "\t" + method + "\t" + command + "\t" + result+"\t"+exception);
                                        sw.Close();

                                }
                        }

                }

                
                private static bool CheckDirectory(string strLogPath)
                {
                        try
                        {
                                // Only backslash separators are recognised; for "C:\logs\app.log"
                                // the last one is at index 7, giving "C:\logs".
                                int nlastindex = strLogPath.Trim().LastIndexOf("\\");
                                string pathdd = strLogPath.Trim().Substring(0, nlastindex);

                                if (!Directory.Exists(pathdd))
                                {
                                        Directory.CreateDirectory(pathdd);
                                }
                                return true;
                        }
                        catch (Exception)
                        {
                                // A path with no backslash makes LastIndexOf return -1, and
                                // Substring then throws; that exception lands here, so the
                                // constructor creates no file.
                                return false;
                        }
                }
        }
}
