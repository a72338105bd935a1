namespace Galrono.GraphicsStream
{
	/// <summary>
	/// Values for IGraphicsStream.FillPattern (the host's brush pattern numbers).
	/// </summary>
	public static class FillPatterns
	{
		/// <summary>
		/// Solid fill in the foreground colour.
		/// </summary>
		public const int ksolid = 2;

		/// <summary>
		/// No fill (hollow).
		/// </summary>
		public const int knone = 1;
	}
}
