/*
 * A plain list of LogView items, adding nothing beyond List's own members.
 */
using System.Collections.Generic;

namespace Galrono.Windows.Drillhole
{
    public class DrillholeViewCollection : List<LogView>
    {
        public DrillholeViewCollection()
        {
        }
    }
}
