namespace Galrono.Windows.Drillhole
{
	/// <summary>
	/// Identifies those controls that need the ability to show a 'preview' mode.
	/// </summary>
	public interface IPreviewMode
	{
		/// <summary>
		/// If the control is in 'preview mode'
		/// </summary>
		bool PreviewMode { get; set; }
		/// <summary>
		/// Refresh the 'look' of the control in
		/// preview mode.
		/// </summary>
		void UpdatePreview();
	}
}
