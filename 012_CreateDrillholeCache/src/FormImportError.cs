/*
 * A fixed dialog with a message label and Cancel, Validate and Retry buttons that return Cancel,
 * OK and Retry. Retry's visibility is set through the constructor or ShowRetry.
 */
using System.Windows.Forms;

namespace CreateDrillholeCache
{
  public partial class FormImportError : Form
  {
    public string Message
    {
      get { return labelMessage.Text; }
      set { labelMessage.Text = value; }
    }

    public FormImportError()
    {
      InitializeComponent();
    }

    public FormImportError(bool showRetry)
    {
      InitializeComponent();

      this.buttonRetry.Visible = showRetry;
    }

    public bool ShowRetry
    {
      get { return this.buttonRetry.Visible;}
      set { this.buttonRetry.Visible = value; }
    }
  }
}
