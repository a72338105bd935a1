using System;

namespace Graph.Graphs
{
	/// <summary>Marks a graph property that stays editable when the graph sits inside a GraphOfGraphs.</summary>
	public class PropertyMultiGraphEditable : Attribute { }

	/// <summary>Marks a graph property as one the user may edit.</summary>
	public class PropertyGraphEditable : Attribute { }
}
