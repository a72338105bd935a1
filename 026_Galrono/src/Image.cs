/*
 * Static helpers that forward image registration and tab-file requests to the Grid class, plus one
 * native grid-cell lookup through platform invoke; no state is kept between calls.
 */
using System.Runtime.InteropServices;
using MapInfo;
using System.Drawing;

namespace Galrono
{
	/// <summary>
	/// Image registration and grid value helper methods.
	/// </summary>
	public class ImageRegistration
	{
		public static int GetImageRegoPoints(string strTablePath, 
												out int[] imagePixelX, 
												out int[] imagePixelY, 
												out double[] imageLocX, 
												out double[] imageLocY)
		{
            return Grid.GetImageRegoPoints (
					strTablePath,
					out imagePixelX,
					out imagePixelY,	
					out imageLocX,
					out imageLocY
					);
		}

		public static bool CreateImageTabFile(string strTabPath, 
											string strRasterPath,
											int nX,
											int nY,
											double dMinX,
											double dMinY,
											double dMaxX,
											double dMaxY,
											string strCoordSys)
		{

			// The last argument is always false, so callers cannot set the true-colour option
			// through this wrapper.
			return Grid.CreateImageTabFile (
					strTabPath , 
					strRasterPath,
					nX,
					nY,
					dMinX,
					dMinY,
					dMaxX,
					dMaxY,
					strCoordSys,
					false		// bTrueColor
					);
		}

		/// <summary>
		/// The cell value and null flag come back through the ref arguments.
		/// </summary>
		[DllImport("ETgrid2.dll", EntryPoint = "GetAnyGridValue", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
		public static extern int GetAnyGridValue (int hGridHandle, int nX, int nY, ref double dCellValue, ref int bIsNull); 
	}
}
