namespace Graphing
{
	/// <summary>A graph drawn on a Direct3D graph display.</summary>
	public interface IDXDisplayGraph
	{
	}
}
