namespace TableValidator.UI
{
    using System.Windows.Forms;

    /// <summary>
    /// Custom tool bar renderer.
    /// </summary>
    public class ToolStripBarRenderer : ToolStripSystemRenderer
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ToolStripBarRenderer"/> class.
        /// </summary>
        public ToolStripBarRenderer()
        {
        }

        #region Overrides

        /// <summary>
        /// Renders a border around the tool strip.
        /// </summary>
        /// <param name="e">A ToolStripRenderEventArgs that contains the event data.</param>
        protected override void OnRenderToolStripBorder(ToolStripRenderEventArgs e)
        {
        }

        #endregion
    }
}
