using System;

namespace Graphing
{
	/// <summary>The display that asks to be drawn on its own.</summary>
	public class RenderSingleViewEventArgs : EventArgs
	{
		public RenderSingleViewEventArgs(IRenderSurface view) { View = view; }
		public IRenderSurface View { get; private set; }
	}
}
