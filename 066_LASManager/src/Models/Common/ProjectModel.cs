using System;
using System.IO;
using Galrono.Core.MIController;
using LASManager.Properties;

namespace LASManager.Models.Common
{
	/// <summary>
	/// This class is used to retrieve information about the current Galrono Discover project, including tables, table names and design symbols.
	/// </summary>
	public class ProjectModel:IProjectModel
	{
		private GalronoConnection _mapInfo;


		/// <summary>
		/// Constructor allows MI instance to be passed from calling class therefore there is no need to initialise an MI instance here.
		/// </summary>
		/// <param name="mapInfo"> The current instance of MapInfo</param>
		public ProjectModel(GalronoConnection mapInfo)
		{
			_mapInfo = mapInfo;
		}
					
		#region Properties

		/// <summary>
		/// Gets the Discover Project name.
		/// </summary>
		public string Name
		{
			get { return _mapInfo.GetProject(); }
		}

		/// <summary>
		/// Gets the Discover Project directory path.
		/// </summary>
		public string Path
		{
			get
			{
				// The project path is the process's current working directory, so it follows any
				// later change to that directory.
				return Directory.GetCurrentDirectory();				
			}
		}

        public string LASTemplateDirectoryPath
        {
            get 
            {
                // The folder name is appended with no separator added, so one side must supply it.
                string directoryPath = Path + Settings.Default.LASTemplatesDirectoryName;
                try
                {
                    // Runs on every read; CreateDirectory does nothing when the folder already
                    // exists.
                    Directory.CreateDirectory(directoryPath);
                }
                catch (Exception)
                {
                    
                    throw;
                }
                return directoryPath;
            }
        }
		
		
		#endregion
		
	}
}
