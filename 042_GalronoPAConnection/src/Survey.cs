using Galrono.PAConnection;
using System.Linq;

namespace Galrono.PAConnection
{
	/// <summary>
	/// Survey is reached through its own ProgId and is separate from the application interface.
	/// Disconnect returns a plain int rather than RCResult, and IsDatasetValid returns a bool, so
	/// these two are not checked against Success the way the other methods are.
	/// </summary>
	[ComProgId("PA.InterfaceSurveyCOM")]
	internal interface Survey
	{
		/* RCResult Connect()
		Launches Profile Analyst. */
		RCResult Connect();

		/* Disconnect()
		Closes a survey object */
		int Disconnect();

		/* RCResult CloseDataset(int nDataset)
		Closes a dataset in a survey */
		RCResult CloseDataset(int nDataset);

		/* RCResult Flush()
		Flush changes to survey - all changes in the open datasets are lost when the survey is flushed */
		RCResult Flush();

		/*  RCResult GetDatasetTotal(ref int pnDatasetTotal)
		Returns the Total number of Datasets (files) in the project.*/
		RCResult GetDatasetTotal(ref int pnDatasetTotal);

		/*  RCResult GetName(ref object pvName)
		Returns the name of the survey.*/
		RCResult GetName(ref object pvName);

		/*  RCResult GetValidDatasetTotal(ref int pnValidDatasetTotal)
		Gets the total number of valid datasets, which can then be reloaded using ReloadDataset().*/
		RCResult GetValidDatasetTotal(ref int pnValidDatasetTotal);

		/*  bool IsDatasetValid(int nDataset)
		Returns whether the dataset is valid, which can then be reloaded using ReloadDataset()*/
		bool IsDatasetValid(int nDataset);

		/*  RCResult ReloadDataset(int nDataset)
		Recovers the survey's state if the datafile linked to a dataset is missing or corrupt (ie. the file has been deleted or 
		modified since opening) without the need to call CloseSurvey and then OpenSurveyFile again. The paths and filenames for 
		the datafiles can be obtained from the survey header.*/
		RCResult ReloadDataset(int nDataset);
	}
}
