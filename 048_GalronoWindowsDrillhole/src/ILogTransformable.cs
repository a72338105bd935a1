namespace Galrono.Windows.Drillhole
{
	/// <summary>
	/// Identifies an ICanvasLogShape as supporting log transformation.  Primarily used for point shapes
	/// </summary>
	public interface ILogTransformable
	{
		/// <summary>
		/// Applies a logarithmic (base 10) transformation to the shape data
		/// </summary>
		bool LogScale { get; set; }

		/// <summary>
		/// Set when the shape sits on a log-scaled axis, apart from LogScale, which transforms the
		/// data itself.
		/// </summary>
		bool LogAxis { get; set; }
	}
}
