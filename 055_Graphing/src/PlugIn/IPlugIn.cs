using Galrono.Graph.PointData;

namespace Graphing.PlugIn
{
    /// <summary>An add-in loaded from the Graphing\Plugins folder.</summary>
    public interface IPlugIn
    {
        IPlugInHost Host { get; set; }
        /// <summary>A ribbon item or control placed into the ribbon bar named by its Tag.</summary>
        object MainInterface { get; }
        void Initialize();
        void Dispose();
    }

    /// <summary>What the program offers its add-ins.</summary>
    public interface IPlugInHost
    {
        bool Register(IPlugIn plugin);
        void Feedback(string feedback, IPlugIn plugin);
        IGraphAxisAssignment[] SelectedFields(GraphType graphType, bool? requireXorY, bool? requireX, bool? requireY, bool? requireZ, bool? requireGroup, bool? requireFilter, bool? requireOrder, bool showErrorMessages, bool dipErrors);
        bool CreateGraph(GraphType graphType, params IGraphAxisAssignment[] axisAssignments);
        bool CreateGraph(string graphType, params IGraphAxisAssignment[] axisAssignments);
        bool CreateGraph(string graphType, string pointCreatorType, params IGraphAxisAssignment[] axisAssignments);
        Points GetPointsByName(string pointCollectionName);
        Points GetPointsByIndex(int pointCollectionIndex);
    }
}
