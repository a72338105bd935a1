using Galrono.IO.Drillholes;

namespace Galrono.Windows.Drillhole
{
    /// <summary>
    /// A control that reads its data from a drillhole project.
    /// </summary>
    public interface IDrillholeProjectConsumer
    {
        DrillholeProject DrillholeProject { get; set; }
    }
}
