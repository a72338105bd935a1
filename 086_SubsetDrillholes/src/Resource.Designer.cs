using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;
using System.Resources;

namespace SubsetDrillholes
{
	[GeneratedCode("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
	[DebuggerNonUserCode]
	internal class Resource
	{
		private static ResourceManager resourceMan;

		private static CultureInfo resourceCulture;

		internal Resource()
		{
		}

		[EditorBrowsable(EditorBrowsableState.Advanced)]
		internal static ResourceManager ResourceManager
		{
			get
			{
				bool flag = object.ReferenceEquals(SubsetDrillholes.Resource.resourceMan, null);
				if (flag)
				{
					ResourceManager resourceManager = new ResourceManager("SubsetDrillholes.Resource", typeof(Resource).Assembly);
					SubsetDrillholes.Resource.resourceMan = resourceManager;
				}
				return SubsetDrillholes.Resource.resourceMan;
			}
		}

		[EditorBrowsable(EditorBrowsableState.Advanced)]
		internal static CultureInfo Culture
		{
			get
			{
				return SubsetDrillholes.Resource.resourceCulture;
			}
			set
			{
				SubsetDrillholes.Resource.resourceCulture = value;
			}
		}

		internal static string DrillholeFilesNotOpen
		{
			get
			{
				return Resource.ResourceManager.GetString("DrillholeFilesNotOpen", SubsetDrillholes.Resource.resourceCulture);
			}
		}

		internal static string DrillholeMustBeRunning
		{
			get
			{
				return Resource.ResourceManager.GetString("DrillholeMustBeRunning", SubsetDrillholes.Resource.resourceCulture);
			}
		}

		internal static string DrillholeProjectChanged
		{
			get
			{
				return Resource.ResourceManager.GetString("DrillholeProjectChanged", SubsetDrillholes.Resource.resourceCulture);
			}
		}

		internal static string FrameTitleNoProject
		{
			get
			{
				return Resource.ResourceManager.GetString("FrameTitleNoProject", SubsetDrillholes.Resource.resourceCulture);
			}
		}

		internal static string FrameTitleWithProject_0
		{
			get
			{
				return Resource.ResourceManager.GetString("FrameTitleWithProject_0", SubsetDrillholes.Resource.resourceCulture);
			}
		}

		internal static string HelpPage
		{
			get
			{
				return Resource.ResourceManager.GetString("HelpPage", SubsetDrillholes.Resource.resourceCulture);
			}
		}

		internal static string KeyTextCOPIED
		{
			get
			{
				return Resource.ResourceManager.GetString("KeyTextCOPIED", SubsetDrillholes.Resource.resourceCulture);
			}
		}

		internal static string KeyTextERROR
		{
			get
			{
				return Resource.ResourceManager.GetString("KeyTextERROR", SubsetDrillholes.Resource.resourceCulture);
			}
		}

		internal static string KeyTextINTO
		{
			get
			{
				return Resource.ResourceManager.GetString("KeyTextINTO", SubsetDrillholes.Resource.resourceCulture);
			}
		}

		internal static string KeyTextSUBSETTED
		{
			get
			{
				return Resource.ResourceManager.GetString("KeyTextSUBSETTED", SubsetDrillholes.Resource.resourceCulture);
			}
		}

		internal static string LoadDrillholeProjectFirst
		{
			get
			{
				return Resource.ResourceManager.GetString("LoadDrillholeProjectFirst", SubsetDrillholes.Resource.resourceCulture);
			}
		}

		internal static string MissingCollarSelection
		{
			get
			{
				return Resource.ResourceManager.GetString("MissingCollarSelection", SubsetDrillholes.Resource.resourceCulture);
			}
		}

		internal static string MissingProjectDir
		{
			get
			{
				return Resource.ResourceManager.GetString("MissingProjectDir", SubsetDrillholes.Resource.resourceCulture);
			}
		}

		internal static string MissingProjectName
		{
			get
			{
				return Resource.ResourceManager.GetString("MissingProjectName", SubsetDrillholes.Resource.resourceCulture);
			}
		}

		internal static string OneOrMoreFilesExist
		{
			get
			{
				return Resource.ResourceManager.GetString("OneOrMoreFilesExist", SubsetDrillholes.Resource.resourceCulture);
			}
		}

		internal static string ProjectExists
		{
			get
			{
				return Resource.ResourceManager.GetString("ProjectExists", SubsetDrillholes.Resource.resourceCulture);
			}
		}

		internal static string ProjectTableNoOpen
		{
			get
			{
				return Resource.ResourceManager.GetString("ProjectTableNoOpen", SubsetDrillholes.Resource.resourceCulture);
			}
		}

		internal static string ReportCOPIED_0_1
		{
			get
			{
				return Resource.ResourceManager.GetString("ReportCOPIED_0_1", SubsetDrillholes.Resource.resourceCulture);
			}
		}

		internal static string ReportCreateCollor_ERROR_0_1
		{
			get
			{
				return Resource.ResourceManager.GetString("ReportCreateCollor_ERROR_0_1", SubsetDrillholes.Resource.resourceCulture);
			}
		}

		internal static string ReportINSERT_ERROR_0_1
		{
			get
			{
				return Resource.ResourceManager.GetString("ReportINSERT_ERROR_0_1", SubsetDrillholes.Resource.resourceCulture);
			}
		}

		internal static string ReportSELECT_ERROR_0_1
		{
			get
			{
				return Resource.ResourceManager.GetString("ReportSELECT_ERROR_0_1", SubsetDrillholes.Resource.resourceCulture);
			}
		}

		internal static string ReportSUBSET_ERROR_0_1
		{
			get
			{
				return Resource.ResourceManager.GetString("ReportSUBSET_ERROR_0_1", SubsetDrillholes.Resource.resourceCulture);
			}
		}

		internal static string ReportSUBSET_FINISHED
		{
			get
			{
				return Resource.ResourceManager.GetString("ReportSUBSET_FINISHED", SubsetDrillholes.Resource.resourceCulture);
			}
		}

		internal static string ReportSUBSET_OK_0_1_2_3
		{
			get
			{
				return Resource.ResourceManager.GetString("ReportSUBSET_OK_0_1_2_3", SubsetDrillholes.Resource.resourceCulture);
			}
		}

		internal static Bitmap SubsetDrillhole
		{
			get
			{
				object obj = Resource.ResourceManager.GetObject("SubsetDrillhole", SubsetDrillholes.Resource.resourceCulture);
				return (Bitmap)obj;
			}
		}

		internal static string SubsetPostfix
		{
			get
			{
				return Resource.ResourceManager.GetString("SubsetPostfix", SubsetDrillholes.Resource.resourceCulture);
			}
		}
	}
}
