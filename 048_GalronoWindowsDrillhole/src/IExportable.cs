using Galrono.GraphicsStream;
using System.Collections;

namespace Galrono.Windows.Drillhole
{
	/// <summary>
	/// Identifies a LogShape as supporting export via the Galrono.GraphicsStream library
	/// </summary>
	public interface IExportable
	{
		/// <summary>
		/// Tells the LogShape to export itself to an IGraphicsStream object
		/// </summary>
		/// <param name="gs">The graphics stream to export to</param>
        /// <param name="metadata">metadata for the export</param>
		void Export(IGraphicsStream gs, ArrayList metadata);
	}
}
