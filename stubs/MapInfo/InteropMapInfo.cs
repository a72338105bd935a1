// Stands in for the host's COM interop assembly Interop.MapInfo (the MapInfo.Application
// automation interfaces). Only the members the code calls. No host runs here, so nothing
// implements them: the code gets them from the running object table, which holds none.
namespace Interop.MapInfo
{
    public interface DMapInfo
    {
        string Eval(string expression);
        void Do(string command);
        object MBApplications { get; }
    }

    public interface DMBApplications
    {
        object Item(object index);
    }

    public interface DMapBasicApplication
    {
        string Eval(string expression);
        void Do(string command);
        object MBGlobals { get; }
    }

    public interface DMBGlobals
    {
        object Item(object index);
    }

    public interface DMBGlobal
    {
        string Value { get; set; }
    }
}
