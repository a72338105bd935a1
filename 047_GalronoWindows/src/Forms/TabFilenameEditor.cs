using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace Galrono.UITypeEditorClasses
{
    /// <summary>
    /// Property-grid file picker for a colour table: a MapInfo table (.tab) or a legend (.leg).
    /// </summary>
    public class TabFilenameEditor : FileNameEditor
    {
        protected override void InitializeDialog(OpenFileDialog openFileDialog)
        {
            base.InitializeDialog(openFileDialog);
            openFileDialog.Filter = "Colour tables (*.tab;*.leg)|*.tab;*.leg|All files (*.*)|*.*";
        }
    }
}
