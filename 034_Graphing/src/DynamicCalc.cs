using Galrono.Graph.PointData;

namespace Graphing
{
	/// <summary>
	/// Base of the formula classes DynamicColumn compiles at run time: Eval gives a row's value;
	/// Start and Finish bracket a pass over a table.
	/// </summary>
	public abstract class DynamicCalc
	{
		public virtual void Start(ITableStore table) { }
		public abstract double Eval(IRowStore row);
		public virtual void Finish() { }
	}
}
