/*
 * Configures a stereo plot graph and exposes its two modes, projection and data display, as
 * editable user properties. Both modes are stored on the PointCreator, which reads and writes them
 * by property name. Changing the projection also points the display's linework background at the
 * matching XML file. The graph hides both axes and keeps a fixed aspect.
 */
using System;

using System.IO;
using System.Windows.Forms;

namespace Graphing
{
	public class GraphStereo : Graph
	{
		#region Properties

		public enum ProjectionType
		{
			EqualArea,
			EqualAngle,
		};
		public enum DataDisplayType
		{
			PolesToPlanes,
			Lineations,
		};


		public ProjectionType Projection
		{
			get 
			{
				// Without a PointCreator the getters return defaults and the setters do nothing.
				if (PointCreator != null)
					return (ProjectionType)PointCreator.GetProperty("Projection");
				return ProjectionType.EqualArea; 
			}
			set
			{
				if (PointCreator != null)
				{
					PointCreator.SetProperty("Projection", value);
					if (value == ProjectionType.EqualAngle)
						SetBackground("StereoEqAngle.xml");
					else
						SetBackground("StereoEqArea.xml");
					ChangedPosition = true;
				}
			}
		}
		public DataDisplayType DataDisplay
		{
			get 
			{
				if (PointCreator != null)
					return (DataDisplayType)PointCreator.GetProperty("DataDisplay");
				return DataDisplayType.PolesToPlanes;
			}
			set
			{
				if (PointCreator != null)
				{
					PointCreator.SetProperty("DataDisplay", value);
					ChangedPosition = true;
				}
			}
		}

		#endregion

		#region Constructors
		public GraphStereo()
		{
			int index = 0;
			// Initial values come from the getters, so they are the defaults when no PointCreator
			// is set.
			index = this._userProperties.Properties.Add(new PropertySpec("Projection", typeof(ProjectionType), "Stereo Plot", "Projection type", Projection));
			this._userProperties.Properties[index].Attributes = new Attribute[] { new global::Graph.Graphs.PropertyMultiGraphEditable() };
			index = this._userProperties.Properties.Add(new PropertySpec("DataDisplay", typeof(DataDisplayType), "Stereo Plot", "Display type", DataDisplay));
			this._userProperties.Properties[index].Attributes = new Attribute[] { new global::Graph.Graphs.PropertyMultiGraphEditable() };
			_userName = "Stereo";
			_drawingHints |= DrawHintFlags.NOXAxis | DrawHintFlags.NOYAxis | DrawHintFlags.FixedAspect;
		}
		#endregion

		protected override void UserProperties_GetValue(object sender, PropertySpecEventArgs e)
		{
			switch (e.Property.Name)
			{
				case "Projection":
					e.Value = Projection;
					break;
				case "DataDisplay":
					e.Value = DataDisplay;
					break;
			}
			base.UserProperties_GetValue(sender, e);
		}

		protected override void UserProperties_SetValue(object sender, PropertySpecEventArgs e)
		{
			switch (e.Property.Name)
			{
				case "Projection":
					Projection = (ProjectionType)e.Value;
					break;
				case "DataDisplay":
					DataDisplay = (DataDisplayType)e.Value;
					break;
			}
			base.UserProperties_SetValue(sender, e);
		}

		private void SetBackground(string filename)
		{
			int index = IndexOfGraphType(_graphDisplay, typeof(GraphLinework));
			if (index >= 0)
			{
				try
				{
					GraphLinework gl = (GraphLinework)_graphDisplay.Graphs[index];
					// Only the file name changes and the directory of the current linework file is
					// kept, so dir/StereoEqArea.xml becomes dir/StereoEqAngle.xml.
					gl.Filename = Path.Combine(Path.GetDirectoryName(gl.Filename), filename);
				}
				catch (Exception error)
				{
					// Any failure while switching the file is shown to the user in a message box
					// instead of propagating.
					MessageBox.Show(error.Message);
				}
			}
		}
		private int IndexOfGraphType(IGraphDisplay graphDisplay, Type type)
		{
			// Searches from the end, so the last graph of exactly that type wins; subclasses do
			// not match because GetType is compared directly.
			for (int i = graphDisplay.Graphs.Count - 1; i >= 0; i--)
			{
				if (graphDisplay.Graphs[i].GetType() == type)
					return i;
			}
			return -1;
		}
	}

}
