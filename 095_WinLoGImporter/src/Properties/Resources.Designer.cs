namespace WinLoGImporter.Properties
{
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    internal class Resources
    {
        private static global::System.Resources.ResourceManager resourceMan;

        private static global::System.Globalization.CultureInfo resourceCulture;

        internal Resources()
        {
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if (object.ReferenceEquals(resourceMan, null))
                {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("WinLoGImporter.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture
        {
            get { return resourceCulture; }
            set { resourceCulture = value; }
        }

        internal static string AskOverwriteProject_0
        {
            get { return ResourceManager.GetString("AskOverwriteProject_0", resourceCulture); }
        }

        internal static string AskTemplateSourceMismatch
        {
            get { return ResourceManager.GetString("AskTemplateSourceMismatch", resourceCulture); }
        }

        internal static string ErrorCollarTableAsDownholeTable_0
        {
            get { return ResourceManager.GetString("ErrorCollarTableAsDownholeTable_0", resourceCulture); }
        }

        internal static string ErrorFieldAlreadyAssigned_0
        {
            get { return ResourceManager.GetString("ErrorFieldAlreadyAssigned_0", resourceCulture); }
        }

        internal static string ErrorFieldUsedMoreThanOnce
        {
            get { return ResourceManager.GetString("ErrorFieldUsedMoreThanOnce", resourceCulture); }
        }

        internal static string ErrorLoadingFile_0
        {
            get { return ResourceManager.GetString("ErrorLoadingFile_0", resourceCulture); }
        }

        internal static string ErrorNoTableOpen
        {
            get { return ResourceManager.GetString("ErrorNoTableOpen", resourceCulture); }
        }

        internal static string ErrorNotValidFile
        {
            get { return ResourceManager.GetString("ErrorNotValidFile", resourceCulture); }
        }

        internal static string ErrorSavingFile_0
        {
            get { return ResourceManager.GetString("ErrorSavingFile_0", resourceCulture); }
        }

        internal static string ErrorSurveyTableAsDownholeTable_0
        {
            get { return ResourceManager.GetString("ErrorSurveyTableAsDownholeTable_0", resourceCulture); }
        }

        internal static string HelpPage
        {
            get { return ResourceManager.GetString("HelpPage", resourceCulture); }
        }

        internal static string InfoNewEndFieldWillBeCreated_0
        {
            get { return ResourceManager.GetString("InfoNewEndFieldWillBeCreated_0", resourceCulture); }
        }

        internal static string ToolipRecordCount_0
        {
            get { return ResourceManager.GetString("ToolipRecordCount_0", resourceCulture); }
        }

        internal static global::System.Drawing.Bitmap WinLoG
        {
            get
            {
                object obj = ResourceManager.GetObject("WinLoG", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
    }
}
