/*
 * Clips drillhole survey traces against solid models by calling a native clipping library through
 * P/Invoke. The constructor stores the model path and the progress sink. Clip then runs Prepare,
 * which clears native state, imports the models, gathers their combined bounds and adds three
 * survey polylines. DoWork runs only if Prepare succeeds: it clips each line against model 0, then
 * reads the nodes of each line's solid-to-polyline result, and finally clears models, lines and
 * results. All working state lives inside the native library between these calls, so the steps
 * must run in this order.
 */
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Galrono.Windows.Forms;

using Galrono;
using Galrono.Drillholes;
using Galrono.Drillholes.Desurvey;
using Galrono.IO;
using DownholeSolidClip;

namespace DownholeSolidClip
{
	public class SurveyClipper
	{

		//
		// galrono survey clipper library stuff
		public enum GEOMETRY_TYPE : int { SC_GEOMETRY_EMPTY = -1, SC_GEOMETRY_Point = 0, SC_GEOMETRY_PointCloud = 0x64, SC_GEOMETRY_Polyline = 0x3e8, SC_GEOMETRY_Polygon = 0x3e9, SC_GEOMETRY_Surface = 0x7d0, SC_GEOMETRY_Solid = 0x7d1, SC_GEOMETRY_Complex = 0x2710 };
		/// <summary>
		/// Tells where a result node lies relative to the solid. Exit is -1, not 3, so the values
		/// do not form an ascending sequence.
		/// </summary>
		public enum NODE_TYPE : int { Outside = 0, Entry = 1, Inside = 2, Exit = -1 };

		/// <summary>
		/// Every import uses Cdecl with default marshaling, so strings reach the library as ANSI
		/// char pointers and bool as a four-byte Win32 BOOL.
		/// </summary>
		[DllImport(strSCDll, CallingConvention = CallingConvention.Cdecl)]
		public static extern void SCClearInputModels();
		[DllImport(strSCDll, CallingConvention = CallingConvention.Cdecl)]
		public static extern int SCGetInputModelCount();
		[DllImport(strSCDll, CallingConvention = CallingConvention.Cdecl)]
		public static extern int SCGetInputModelType(int nModel);
		/// <summary>
		/// Returns the model's extent through six ref outputs in min/max pairs per axis, and
		/// GetModelBound relies on that order.
		/// </summary>
		[DllImport(strSCDll, CallingConvention = CallingConvention.Cdecl)]
		public static extern int SCGetInputModelRange(int nModel, ref double dXMin, ref double dXMax, ref double dYMin, ref double dYMax, ref double dZMin, ref double dZMax);

		[DllImport(strSCDll, CallingConvention = CallingConvention.Cdecl)]
		public static extern void SCClearInputLines();
		[DllImport(strSCDll, CallingConvention = CallingConvention.Cdecl)]
		public static extern int SCGetInputLineCount();
		[DllImport(strSCDll, CallingConvention = CallingConvention.Cdecl)]
		public static extern int SCAddInputLine(int nPointCount, double[] pvX, double[] pvY, double[] pvZ);

		[DllImport(strSCDll, CallingConvention = CallingConvention.Cdecl)]
		public static extern void SCClearInputSections();
		[DllImport(strSCDll, CallingConvention = CallingConvention.Cdecl)]
		public static extern int SCGetInputSectionCount();
		[DllImport(strSCDll, CallingConvention = CallingConvention.Cdecl)]
		public static extern int SCAddInputSection(double dOrgX, double dOrgY, double dAzimuth, double dXS, double dZExagg, double dZExaggBase);

		[DllImport(strSCDll, CallingConvention = CallingConvention.Cdecl)]
		public static extern int SCSetCoordSys(string sCoordSysUnit, string sLengthUnit);
		[DllImport(strSCDll, CallingConvention = CallingConvention.Cdecl)]
		public static extern int SCSetProjection(string sProjection);

		[DllImport(strSCDll, CallingConvention = CallingConvention.Cdecl)]
		public static extern int SCImportModels(string sInputPath);
		[DllImport(strSCDll, CallingConvention = CallingConvention.Cdecl)]
		public static extern int SCSetStyle(string sInputPath, int nPenColour, int nPenWidth, int nPenStyle, int nBrushForeColour, int nBrushBackColour, int nBrushPattern, int nTransparency);
		[DllImport(strSCDll, CallingConvention = CallingConvention.Cdecl)]
		public static extern int SCProcessLine(int nModel, int nLine);
		[DllImport(strSCDll, CallingConvention = CallingConvention.Cdecl)]
		public static extern int SCProcessAllLines();
		[DllImport(strSCDll, CallingConvention = CallingConvention.Cdecl)]
		public static extern int SCProcessSection(int nModel, int nSection);
		[DllImport(strSCDll, CallingConvention = CallingConvention.Cdecl)]
		public static extern int SCProcessAllSections();
		[DllImport(strSCDll, CallingConvention = CallingConvention.Cdecl)]
		public static extern void SCClearResults();
		[DllImport(strSCDll, CallingConvention = CallingConvention.Cdecl)]
		public static extern int SCGetResultCount();
		[DllImport(strSCDll, CallingConvention = CallingConvention.Cdecl)]
		public static extern int SCFindResult(int nSourceType, int nSourceID, int nTargetType, int nTargetID);
		[DllImport(strSCDll, CallingConvention = CallingConvention.Cdecl)]
		public static extern int SCGetResultType(int nResult);
		[DllImport(strSCDll, CallingConvention = CallingConvention.Cdecl)]
		public static extern int SCGetResultNodeCount(int nResult);
		[DllImport(strSCDll, CallingConvention = CallingConvention.Cdecl)]
		public static extern int SCGetResultNode(int nResult, int nNode, ref int pnType, ref double pdX, ref double pdY, ref double pdZ, ref double pdD);
		[DllImport(strSCDll, CallingConvention = CallingConvention.Cdecl)]
		public static extern int SCExportResult(int nResult, string sOutputPath, bool b2D);
		[DllImport(strSCDll, CallingConvention = CallingConvention.Cdecl)]
		public static extern void SCSetCallbackFunction(long lAddress);

		[UnmanagedFunctionPointer(CallingConvention.StdCall)]
		private delegate void ProgressCallback(int value);
		private ProgressCallback callback;

		//
		// class member start
		//
		public const int SC_SUCCESS = 0;
		public const int SC_CANCELLED = 1;
		public const int SC_ERR_UNKNOWN = 2;
		public const int SC_ERR_INPUT = 3;
		public const int SC_ERR_OUTPUT = 4;
		public const int SC_ERR_RESULT = 5;
		public const int SC_ERR_NO_MODEL = 100;
		public const int SC_ERR_UNSUPPORTED_MODEL = 101;
		public const int SC_ERR_NO_CLIP_RESULT = 102;
		public const int SC_ERR_MIXED_MODEL_TYPE = 103;
		public const int SC_ERR_NO_SURVEY_HOLES = 104;
		public const int SC_ERR_CANNOT_CONNECT_CACHE = 105;
		public const int SC_ERR_3D_CLIPPING_RESULT = 106;

		/// <summary>
		/// Every import above names this library, which is loaded by the normal DLL search on the
		/// first native call.
		/// </summary>
		private const string strSCDll = "ETSectionClipAPI.dll";

		Galrono.IProgressCallback	_progress	 = null;
		string _strInputPath = null;

		/// <summary>
		/// progress must not be null, because Begin is called on it straight away.
		/// </summary>
		public SurveyClipper(string strInputPath, Galrono.IProgressCallback progress)
		{
			_strInputPath = strInputPath;
			_progress = progress;
			_progress.Begin(0, SC_ERR_NO_MODEL);

			callback = new ProgressCallback(SetProgressValue);
		}

		public void Clip()
		{
			// When Prepare fails, because the import returned a nonzero status or no model was
			// loaded, Clip returns without running DoWork and reports no status.
			if (Prepare())
			{
				DoWork();
			}
		}

		void SetProgressValue(int value)
		{
		}

		private int ImportModels(string inputPath)
		{
			int nResult = 0;

			// Models, lines and results are cleared before the import so data from an earlier run
			// does not mix with the new models. Sections are not cleared here.
			SCClearInputModels();
			SCClearInputLines();
			SCClearResults();

			nResult = SCImportModels(inputPath);

			return nResult;
		}

		private bool Prepare()
		{
			int nResult = 0;
			nResult = ImportModels(_strInputPath);
			// Any nonzero status stops preparation, including SC_CANCELLED.
			if (nResult != SC_SUCCESS)
			{
				return false;
			}

			int nModelCount = SCGetInputModelCount();
			if (nModelCount == 0)
			{
				return false;
			}

			// The extremes start inverted so the first model's range replaces them. Example: X
			// ranges [10,20] and [5,15] give dXMin 5 and dXMax 20.
			double dXMin = double.MaxValue;
			double dXMax = double.MinValue;
			double dYMin = double.MaxValue;
			double dYMax = double.MinValue;
			double dZMin = double.MaxValue;
			double dZMax = double.MinValue;
			GetModelBound(nModelCount, ref dXMin, ref dXMax, ref dYMin, ref dYMax, ref dZMin, ref dZMax);

			GenerateAndAddSurveyPolylines(dXMin, dXMax, dYMin, dYMax, dZMin, dZMax);
			return true;
		}

		private static void GetModelBound(int nModelCount,
			ref double dXMin, ref double dXMax, ref double dYMin, ref double dYMax, ref double dZMin, ref double dZMax)
		{
			// Each model widens the running bounds. The caller has already rejected a zero count,
			// so the sentinel values never come back unchanged.
			for (int i = 0; i < nModelCount; ++i)
			{
				int nModelType = SCGetInputModelType(i);

				double dX1=0, dX2=0, dY1=0, dY2=0, dZ1=0, dZ2=0;
				SCGetInputModelRange(i, ref dX1, ref dX2, ref dY1, ref dY2, ref dZ1, ref dZ2);
				if (dX1 < dXMin) {dXMin = dX1;}
				if (dX2 > dXMax) {dXMax = dX2;}
				if (dY1 < dYMin) {dYMin = dY1;}
				if (dY2 > dYMax) {dYMax = dY2;}
				if (dZ1 < dZMin) {dZMin = dZ1;}
				if (dZ2 > dZMax) {dZMax = dZ2;}
			}
		}

		/// <summary>
		/// Adds three polylines to the library as parallel X, Y and Z arrays. DoWork later
		/// addresses them by index from 0 up to the line count.
		/// </summary>
		private void GenerateAndAddSurveyPolylines(double dXMin, double dXMax,
			double dYMin, double dYMax, double dZMin, double dZMax)
		{
			int nPointCount = 0;

			nPointCount = 8;
			double[] dXs = new double[] {641467.98556481,641453.936860819,641420.694923226,641375.910276806,641327.664161963,641276.492050045,641249.46522238,641249.014337658};
			double[] dYs = new double[] {8141584.7576515,8141580.99331261,8141572.08616228,8141561.74681197,8141552.36871725,8141543.34569326,8141540.50505921,8141540.38424501};
			double[] dZs = new double[] {200.8717956543,227.110386868482,276.259509525821,314.826766107014,349.241352288076,379.241352288076,393.088062530133,393.267246504905};
			// Arrays marshal as bare pointers with no length, so nPointCount tells the library how
			// many elements to read. It must match the arrays, which here hold 8, 19 and 10
			// points.
			SCAddInputLine(nPointCount, dXs, dYs, dZs);

			nPointCount = 19;
			dXs = new double[] {641634.97276697,641632.889697209,641624.557418167,641611.366234139,641596.020174949,641579.96260208,641568.124020841,641560.076366746,641552.028712651,641544.36428018,641536.84445807,641529.619543451,641522.242691453,641515.043496049,641505.767755313,641494.45954538,641486.458047437,641483.741474451,641483.711622001};
			dYs = new double[] {8141789.3467376,8141790.36271861,8141794.42664263,8141802.35270563,8141812.318553,8141825.32171912,8141837.58092886,8141846.2109813,8141854.84103374,8141863.06013131,8141871.41173985,8141880.33376637,8141889.44341993,8141898.99707491,8141912.74892608,8141931.56894785,8141947.27277177,8141952.8425718,8141952.9037784};
			dZs = new double[] {209.98974609375,202.856822221536,174.325126732682,128.331429455181,78.057874243135,22.7942150774795,-20.4702018336846,-49.6764932525384,-78.8827846713922,-106.698300308396,-134.513815945399,-162.230201920738,-189.845347524311,-217.357149755865,-253.755600590927,-299.78745009277,-335.13735737605,-347.299596431221,-347.433247409849};
			SCAddInputLine(nPointCount, dXs, dYs, dZs);

			nPointCount = 10;
			dXs = new double[] {642160.40812866,642145.636012365,642122.400826313,642103.308200054,642079.315168555,642057.484860037,642037.33675046,642018.524237512,642004.382101888,641997.741549238};
			dYs = new double[] {8142112.6120906,8142115.21681326,8142120.58107864,8142126.78464896,8142140.63703216,8142159.61382983,8142181.99057248,8142206.95562037,8142231.4505178,8142244.48333619};
			dZs = new double[] {220,194.019237886467,155.857073559428,127.186752009313,91.7262680970105,57.2542681566565,23.8127510101737,-8.55754000506557,-36.8418112525275,-50.4817784537774};
			SCAddInputLine(nPointCount, dXs, dYs, dZs);
		}

		private bool DoWork()
		{
			bool bCancel = false;
			bool bException = false;

			// Counts every line held by the library, which includes the three added in Prepare.
			int nLineCount = SCGetInputLineCount();
			for (int nLine=0; nLine < nLineCount; ++nLine)
			{
				// Each line is clipped against model 0 only, so when several models are imported
				// the others are not clipped here.
				SCProcessLine(0, nLine);
			}

			if (!bException && !bCancel)
			{
				int nResultCount = SCGetResultCount();
				// When there are no results at all, the node lookups are skipped and the method
				// goes straight to cleanup.
				if (nResultCount > 0)
				{
					for (int nLine=0; nLine < nLineCount; ++nLine)
					{
						// The result is looked up by line index, so the order of SCAddInputLine
						// calls decides which survey each result belongs to.
						int nResult = SCFindResult((int)GEOMETRY_TYPE.SC_GEOMETRY_Solid, 0, (int)GEOMETRY_TYPE.SC_GEOMETRY_Polyline, nLine);

						int nNodeCount = SCGetResultNodeCount(nResult);
						// A count of zero or less means the line has no clip nodes, so that line
						// is skipped.
						if (nNodeCount <= 0)
						{
							continue;
						}

						// Nodes are read in index order. Their type codes follow NODE_TYPE, as
						// Outside, Entry, Inside and Exit.
						for (int nNode = 0; nNode < nNodeCount; ++nNode)
						{
							int nNodeType = 0;
							double dX=0, dY=0, dZ=0, dD=0;
							int nNodeResult = SCGetResultNode(nResult, nNode, ref nNodeType, ref dX, ref dY, ref dZ, ref dD);
						}
					}
				}
			}

			// Native state is cleared after the run so nothing is carried over to the next Clip
			// call. ImportModels clears the same state again before it imports.
			SCClearInputModels();
			SCClearInputLines();
			SCClearResults();

			// Returns the cancel flag. Clip does not use this return value.
			return bCancel;
		}
	}
}
