/*
 * Works out which licence type the installed product runs under by asking a native library about
 * each licence file in a folder under common application data. The product's major build number is
 * read from the registry first. It is passed to the native check with each candidate file, in the
 * priority order that GetLicencingFiles yields. The first file that does not return FAIL decides
 * the type. An empty set of files, or a set where every check fails and no disk licence file is
 * present, is reported as CONCURRENT.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Win32;
using System.IO;
using System.Runtime.InteropServices;

using Galrono.UsageModel.ClientModel;
using Galrono.UsageModel.ServiceModel;
using Galrono.UsageModel.Utilities;
using Galrono.UsageModel.Properties;


namespace Galrono.UsageModel.Utilities
{
    class SecurityCall
    {
        /// <summary>
        /// The int result of this native check is cast straight to Constants.LicenceType, so -1
        /// maps to FAIL and 0 upward maps to the enum's members in order.
        /// </summary>
        [DllImport("Secure32Wrapper.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        static extern int GetLicenceType(string sSecFile, int majorV, int minorV);

        internal static Constants.LicenceType GetLicenceType()
        {
            Constants.LicenceType licenceType = Constants.LicenceType.FAIL;

            try
            {
                int discoverVersion;
                // If the build number does not parse, no file is checked and FAIL is returned.
                if (GetDiscoverVersion(out discoverVersion))
                {
                    // GetLicencingFiles is an iterator, so the directory is listed inside Any()
                    // and listed again by the foreach. A missing folder throws at that point, and
                    // the catch turns it into FAIL.
                    var secFiles = GetLicencingFiles();

                    if (secFiles.Any())
                    {

                        bool foundDisk = false;
                        foreach (var secFile in secFiles)
                        {
                            Constants.LicenceType returnedLicenceType = (Constants.LicenceType)GetLicenceType(secFile, discoverVersion, 0);
                            // This is an exact file-name match, unlike the substring match used
                            // when ordering the files.
                            if (Path.GetFileName(secFile).ToUpper().Equals(ETDISK))
                                foundDisk = true;
                            if (returnedLicenceType != Constants.LicenceType.FAIL)
                            {
                                licenceType = returnedLicenceType;
                                break;
                            }
                        }

                        // For example, a lone roam file that fails gives CONCURRENT, while a
                        // failing disk file leaves the result at FAIL.
                        if (licenceType == Constants.LicenceType.FAIL && !foundDisk)
                            licenceType = Constants.LicenceType.CONCURRENT;
                    }
                    else
                        licenceType = Constants.LicenceType.CONCURRENT;
                }

                
            }
            catch (Exception)
            {
                // Any exception, whether from the registry, the file system or the native call,
                // gives FAIL.
                licenceType = Constants.LicenceType.FAIL;
            }

            return licenceType;

        }

        private static bool GetDiscoverVersion(out int maj)
        {
            object discoverInstallLocation = null;
            bool success = true;
            
            // Registry.GetValue returns the default 99 when the value is missing, and the text
            // before the first dot then parses as 99. A missing key returns null, which throws in
            // ToString and is caught by GetLicenceType. A build value of 12.4.300 gives major
            // version 12.
            discoverInstallLocation = Registry.GetValue(Settings.Default.DISCOVER_HKLM_BASE, Constants.BUILD_KEY, 99);
            if (int.TryParse(discoverInstallLocation.ToString().Split('.')[0], out maj))
                success = true;
            else
            {
                success = false;
                maj = 99;
            }

            return success;
        }

        const string ETROAM = "ETROAM.SEC",
                      ETDISK = "ETDISK.SEC",
                      ETDUSER = "ETDUSER";
        const string SECFIND = "*.SEC";

        private static IEnumerable<string> GetLicencingFiles()
        {
            // The priority order is the disk file, then the roam file, then the current user's
            // file, then the remaining files in directory order.
            List<string> files = Directory.EnumerateFiles(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + "\\Galrono", SECFIND).ToList();

            //do disk first
            string etFile = (from f in files
                             where f.ToUpper().Contains(ETDISK)
                             select f).FirstOrDefault();
            if (etFile != null)
            {
                files.Remove(etFile);
                yield return etFile;
            }

            //do roam second
            etFile = (from f in files
                      where f.ToUpper().Contains(ETROAM)
                      select f).FirstOrDefault();
            if (etFile != null)
            {
                files.Remove(etFile);
                yield return etFile;
            }

            //do the current user's file last
            etFile = (from f in files
                      where f.ToUpper().Contains(ETDUSER)
                      select f).FirstOrDefault();
            // Only the first ETDUSER match is taken here. It is dropped when its path lacks the
            // user name, while any further ETDUSER files stay in the list and are yielded with the
            // rest.
            if (etFile != null)
            {
                files.Remove(etFile);
                if(etFile.ToUpper().Contains(Environment.UserName.ToUpper()))
                    yield return etFile;
            }

            //Everything Else
            foreach (var f in files)
            {
                yield return f;
            }
        }
        
    }
}
