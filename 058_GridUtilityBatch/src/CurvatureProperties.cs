/*
 * Holds the settings for one curvature job and shows them as a list view row, with the output path
 * derived from the input and the curvature type shared between jobs.
 */
using System.Windows.Forms;
using System.IO;

namespace GridUtilityBatch
{
	public class CurvatureProperties : GridUtilityProperties
	{
		public string		sOutputGridFile;
		public string		sOutputFormat;
		public int			nCurvatureType;

		public CurvatureProperties()
		{
			sUtilityName		= "Curvature";
			sInputGridFile		= "";
			sOutputGridFile		= "";
			sOutputFormat		= "ERMapper";
			nCurvatureType		= 0;	// Surface, profile, or plan
		}

		public void SetInputGrid(string sInputPath)
		{
			sInputGridFile	= sInputPath;
			// The output goes in the input's folder with "_curvature.ers" added, so
			// "C:\grids\dem.grd" gives "C:\grids\dem_curvature.ers".
			sOutputGridFile	= Path.GetDirectoryName(sInputPath) + "\\" + Path.GetFileNameWithoutExtension(sInputPath) + "_curvature.ers";
		}

		public void CopySharableProperties(CurvatureProperties props)
		{
			bOpenOutputFiles		= props.bOpenOutputFiles;
			nCurvatureType			= props.nCurvatureType;
		}

		public void SetListItem(ref ListViewItem lvi)
		{
			lvi.SubItems.Clear();

			lvi.SubItems.Add(Path.GetFileName(sInputGridFile));
			lvi.SubItems.Add(Path.GetFileName(sOutputGridFile));
			string sCurvatureType = "";
			// Only 0, 1 and 2 have a label; any other value leaves the column empty.
			switch (nCurvatureType)
			{
				case 0:
					sCurvatureType = "Surface curvature";
					break;
				case 1:
					sCurvatureType = "Profile curvature";
					break;
				case 2:
					sCurvatureType = "Plan curvature";
					break;
			}
			lvi.SubItems.Add(sCurvatureType);
			lvi.Text = sUtilityName;
		}
	}
}
