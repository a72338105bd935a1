/*
 * Finds, reads and writes the LAS config file, which sits in the parent of the directory reported
 * by a GalronoConnection. The constructor captures that directory once, and GetConfigFilePath
 * joins its parent with the file name from application settings. LoadConfigSetting reads the text
 * and creates an empty file when none exists, while SaveConfigSetting overwrites it. Saving never
 * creates the file, so LoadConfigSetting must run first for a save to take effect.
 */
using Galrono.Core.MIController;
using LASManager.Properties;
using System;
using System.ComponentModel.Composition;
using System.IO;

namespace LASManager.Models.Common
{
    /// <summary>
    /// NonShared makes MEF build a separate instance for each import, so each instance does its own
    /// directory lookup.
    /// </summary>
    [Export, PartCreationPolicy(CreationPolicy.NonShared)]    
    public class LasConfigModel 
    {
        private string _configFilePath;
        private string _discoverConfigDirectory;

        [ImportingConstructor]
        public LasConfigModel()
        {
            var galronoConnection = new GalronoConnection(true);
            _discoverConfigDirectory = galronoConnection.DiscoverConfigDirectory;
        }

        private string GetConfigFilePath()
        {
            var filePath = string.Empty;
            // An empty path is returned when the directory is missing, or when Parent is null and
            // the access throws into the empty catch.
            if (Directory.Exists(_discoverConfigDirectory))
            {
                try
                {
                    var dirInfo = new DirectoryInfo(_discoverConfigDirectory);
                    filePath = dirInfo.Parent.FullName + "\\" + Settings.Default.LASConfig;
                }
                catch (Exception)
                {                    
                }
            }

            return filePath;
        }

        public string LoadConfigSetting()
        {
            string text = string.Empty;
            try
            {
                var filePath = GetConfigFilePath();
                // An empty path means the directory could not be resolved, and it is reported here
                // as a missing file.
                if (string.IsNullOrEmpty(filePath))
                    throw new FileNotFoundException("LAS config ini not found");

                if (File.Exists(filePath))
                {
                    text = File.ReadAllText(filePath);
                }
                else
                {
                    //file not found (first run), we will create an blank file
                    using (var fileStream = File.Create(filePath)) { }                    
                }
            }
            catch (Exception)
            {                
                throw;
            }
            return text;
        }

        public void SaveConfigSetting(string value)
        {
            try
            {
                // Null or empty values and a missing file are all ignored without writing
                // anything.
                if (!string.IsNullOrEmpty(value))
                {
                    var filePath = GetConfigFilePath();
                    if (File.Exists(filePath))
                    {
                        using (var streamWriter = new StreamWriter(filePath, false))
                        {
                            streamWriter.Write(value);
                        }                        
                    }
                }                
            }
            catch (Exception)
            {                
                throw;
            }
        }
    }
}
