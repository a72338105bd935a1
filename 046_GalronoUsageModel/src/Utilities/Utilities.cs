/*
 * Gathers the helpers the usage client needs. It reads installation details from the registry,
 * builds per-user identifiers, keeps the client-side service process running, and stores pending
 * reports in a binary file under the user's application data. Stored reports are read through a
 * binder that admits only a fixed set of types. A failed read returns null rather than an empty
 * list, so callers can tell an unreadable file from an absent one. Most registry helpers return
 * fixed fallback values for missing data. GetUserGUID instead requires its key to exist.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Microsoft.Win32;
using System.Diagnostics;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.Resources;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Windows.Forms;
using System.Security.Cryptography;

using Galrono.UsageModel.ClientModel;
using Galrono.UsageModel.ServiceModel;
using Galrono.UsageModel.Utilities;
using Galrono.UsageModel.Transfer;
using Galrono.UsageModel.Properties;

namespace Galrono.UsageModel.Utilities
{
    public class Utilities
    {
        /// <summary>
        /// The path is a plain concatenation, so the DataDirectory setting has to supply its own
        /// leading separator.
        /// </summary>
        static string StorageLoc = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + Settings.Default.DataDirectory;

        public static int GetUsagePeriod()
        {
            return GetUsagePeriod(0);
        }

        public static int GetUsagePeriod(int offsetMonths)
        {
            string sMonth;

            DateTime dtNow = DateTime.Now;

            // The period is a two-digit year followed by a two-digit month, parsed as an int. A
            // year below 10 therefore loses its leading zero. Offsets move by whole months and
            // carry across year ends.
            sMonth = dtNow.AddMonths(offsetMonths).ToString("yyMM");

            return int.Parse(sMonth);
        }

        public static Report CreateReport(ClientReport rep, string sid)
        {
            return new Report
                {
                    RawID = (rep.MenuCode > 0) ? rep.MenuCode.ToString() : rep.FeatureCode,
                    Frequency = rep.Frequency,
                    Uptime = rep.Uptime,
                    ReportingPeriod = rep.ReportingPeriod,
                    SystemID = sid
                };
        }

        public static string GetDiscoverVersion()
        {
            // Returns "0" when the value is missing and null when the key is missing. A value
            // stored as a non-string type fails the cast.
            return (string)Registry.GetValue(Settings.Default.DISCOVER_HKLM_BASE, Constants.VERSION_KEY, "0");
        }

        
        public static string SpoofUserID()
        {
            MD5 md5 = MD5.Create();
            // The only hash input is the milliseconds since system start. The ID therefore changes
            // with the tick count and has no link to the user.
            byte[] hashBytes = md5.ComputeHash(Encoding.ASCII.GetBytes(Environment.TickCount.ToString()));
            return ByteArrayToString(hashBytes);
        }

        public static string ByteArrayToString(byte[] arrInput)
        {
            // Padding is stripped, so a 16-byte MD5 hash gives 22 characters instead of 24.
            return Convert.ToBase64String(arrInput).Replace("=", "");
        }

        

        public static bool GetRunningProcess()
        {
            bool run = false;

            var processes = from proc in Process.GetProcesses()
                         where proc.ProcessName.Equals("Galrono.UsageService.ClientSideService",StringComparison.CurrentCultureIgnoreCase)
                         select proc;

            // Exactly one match counts as running. With zero or several matches, all of them are
            // killed and a new process is started, and the result of that start is returned.
            if (processes.Count() == 1)
            {
                run = true;
            }
            else
            {
                foreach (Process p in processes)
                {
                    p.Kill();
                }
            }

            if (!run)
            {
                run = StartProcess();
            }
            
            return run;
        }
        public static string GetUserGUID()
        {
            string guid;
            object storedGuid = null;

            // The key is opened writable so a new GUID can be stored. OpenSubKey returns null for
            // a missing key, so the key must already exist.
            RegistryKey key = Registry.CurrentUser.OpenSubKey(Settings.Default.USER_GUID_REG_KEY, true);

            //Write a GUID to the registry for the current user 
            string path = Settings.Default.USER_GUID_REG_VALUE;
           
            storedGuid = key.GetValue(path);

            // The GUID is created once and reused afterwards, so it stays the same for the user
            // across runs.
            if (storedGuid == null)
            {       
                //write a new guid
                storedGuid = Guid.NewGuid().ToString();            
                key.SetValue(path, storedGuid);
            }
            guid = storedGuid.ToString();
            
            return guid;
        }

        private static bool StartProcess()
        {
            Process p = null;
            bool processRunning = true;
            
            try
            {
                ProcessStartInfo pStartInfo = new ProcessStartInfo();
                // The relative file name resolves against the current working directory.
                FileInfo info = new FileInfo("Galrono.UsageService.ClientSideService.exe");

                if (!info.Exists)
                {
                    return false;
                }

                pStartInfo.FileName = info.FullName;

                p = Process.Start(pStartInfo);

            }
            catch
            {
                processRunning = false;
            }
            
            // Process.Start can return null without throwing, and that also counts as not running.
            if (p == null)
            {
                processRunning = false;
            }

            return processRunning;
        }

        public static List<ClientReport> ReadFromStorage()
        {
            return ReadFromStorage(StorageLoc);
        }

        public static List<ClientReport> ReadFromStorage(string location)
        {
            List<ClientReport> reports;

            try
            {
                // A missing file gives an empty list. Any read or type-binding failure gives null.
                if (File.Exists(location))
                {
                    StreamReader buf = new StreamReader(location);
                    BinaryFormatter formatter = new BinaryFormatter();
                    // The binder limits which types the stream may create; see StorageBinder.
                    formatter.Binder = new StorageBinder();
                    reports = (List<ClientReport>)formatter.Deserialize(buf.BaseStream);
                    buf.Close();
                }
                else
                {
                    reports = new List<ClientReport>();
                }
            }
            catch (Exception)
            {
                reports = null;
            }


            return reports;
        }

        public static void WriteToStorage(List<ClientReport> reports)
        {
            if (reports != null)
            {
                // Overwrites the whole file. A null list leaves the existing file untouched.
                StreamWriter buf = new StreamWriter(StorageLoc, false);
                BinaryFormatter formatter = new BinaryFormatter();
                formatter.Serialize(buf.BaseStream, reports);
                buf.Close();
            }
        }

        internal static ClientConfiguration.BundleStatus GetBundleStatus()
        {
            try{
                // A missing key gives null and STANDALONE, and a missing value gives the default 0
                // and STANDALONE. Only a value that parses to 1 means BUNDLE, and an unparsable
                // value leaves x at 0. Any exception gives UNKNOWN.
                object result = Registry.GetValue(Settings.Default.DISCOVER_HKLM_BASE, Settings.Default.INSTALLTION_TYPE_REG_VALUE, 0);
                
                if(result == null)
                    return ClientConfiguration.BundleStatus.STANDALONE;
                
                int x;
                int.TryParse(result.ToString(), out x);
                return (x == 1 ? ClientConfiguration.BundleStatus.BUNDLE : ClientConfiguration.BundleStatus.STANDALONE);
            }
            catch(Exception px)
            {
                return ClientConfiguration.BundleStatus.UNKNOWN;
            }

        }

        internal static int GetProVersion()
        {
            int retVal = -1;
            try
            {
                // A missing key or value gives -1. A value that does not parse gives 0, because
                // TryParse sets x to 0.
                object result = Registry.GetValue(Settings.Default.PRO_VERSION_REG_KEY, Settings.Default.PRO_VERSION_REG_VALUE, -1);

                if (result == null)
                    return retVal;

                int x;
                int.TryParse(result.ToString(), out x);
                retVal = x;
            }
            catch (Exception px)
            {
                retVal = -1;
            }

            return retVal;
        }

        /// <summary>
        /// Resolves each type named in the stream and throws SerializationException for an unknown
        /// or disallowed one, which ReadFromStorage turns into null.
        /// </summary>
        private sealed class StorageBinder : SerializationBinder
        {
            public override Type BindToType(string assemblyName, string typeName)
            {
                Type type = Type.GetType(typeName + ", " + assemblyName, false);
                if (type == null || !IsAllowed(type))
                    throw new SerializationException("Unexpected type in report storage: " + typeName);
                return type;
            }

            private static bool IsAllowed(Type type)
            {
                // Arrays are checked by their element type and generics by their arguments, and
                // only the List<> and Nullable<> definitions pass. List<ClientReport> passes
                // through ClientReport's assembly, while a Dictionary is rejected.
                if (type.IsArray)
                    return IsAllowed(type.GetElementType());
                if (type.IsGenericType)
                {
                    Type definition = type.GetGenericTypeDefinition();
                    if (definition != typeof(List<>) && definition != typeof(Nullable<>))
                        return false;
                    return type.GetGenericArguments().All(IsAllowed);
                }
                // Any other type must come from ClientReport's assembly, or be a primitive, an
                // enum, string, or one of the listed value types.
                return type.Assembly == typeof(ClientReport).Assembly
                    || type.IsPrimitive || type.IsEnum
                    || type == typeof(string) || type == typeof(DateTime) || type == typeof(TimeSpan)
                    || type == typeof(decimal) || type == typeof(Guid);
            }
        }
    }
}
