/*
 * Holds the settings for one grid conversion job and shows them as a list view row. SetInputGrid
 * sets the input path and derives an output path beside it. CopySharableProperties copies output
 * options from another job. SetListItem writes the file names, the data type and the null setting
 * into the row.
 */
using System;
using System.Windows.Forms;
using System.IO;

namespace GridUtilityBatch
{
	public class ConvertProperties : GridUtilityProperties
	{
		public string		sOutputGridFile;
		public string		sOutputFormat;
		public int			nOutputDataType;
		public int			nOverrideOutputNull;
		public float		fOutputNull;

		public ConvertProperties()
		{
			sUtilityName		= "Convert";
			sInputGridFile		= "";
			sOutputGridFile		= "";
			sOutputFormat		= "ERMapper";
			nOutputDataType		= 6;	// single precision float
			nOverrideOutputNull	= 0;
			fOutputNull			= 0.0F;
		}

		public void SetInputGrid(string sInputPath)
		{
			sInputGridFile	= sInputPath;
			// The output goes in the input's folder with "_converted.ers" added, so
			// "C:\grids\dem.grd" gives "C:\grids\dem_converted.ers".
			sOutputGridFile	= Path.GetDirectoryName(sInputPath) + "\\" + Path.GetFileNameWithoutExtension(sInputPath) + "_converted.ers";
		}

		/// <summary>
		/// The file paths, output format and utility name are not copied, so each job keeps its own
		/// input and output files.
		/// </summary>
		public void CopySharableProperties(ConvertProperties props)
		{
			bOpenOutputFiles		= props.bOpenOutputFiles;
			nOutputDataType			= props.nOutputDataType;
			nOverrideOutputNull		= props.nOverrideOutputNull;
			fOutputNull				= props.fOutputNull;
		}

		public void SetListItem(ref ListViewItem lvi)
		{
			lvi.SubItems.Clear();

			lvi.SubItems.Add(Path.GetFileName(sInputGridFile));
			lvi.SubItems.Add(Path.GetFileName(sOutputGridFile));
			string sDataType = "";
			// Codes run from 0 to 7; any other value leaves the description empty.
			switch (nOutputDataType)
			{
				case 0:
					sDataType = "signed byte";
					break;
				case 1:
					sDataType = "unsigned byte";
					break;
				case 2:
					sDataType = "signed short integer";
					break;
				case 3:
					sDataType = "unsigned short integer";
					break;
				case 4:
					sDataType = "signed integer";
					break;
				case 5:
					sDataType = "unsigned integer";
					break;
				case 6:
					sDataType = "single precision float";
					break;
				case 7:
					sDataType = "double precision float";
					break;
			}
			string sOutputNull = ", default null";
			// Only the value 1 shows the custom null; any other value reads as the default null.
			if (nOverrideOutputNull == 1)
			{
				sOutputNull = ", null = " + fOutputNull.ToString();
			}
			lvi.SubItems.Add(sDataType + sOutputNull);
			lvi.Text = sUtilityName;
		}
	}
}
