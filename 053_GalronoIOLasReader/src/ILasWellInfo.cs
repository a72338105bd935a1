/*
 * Well section result: all items, the start, stop, step and null values, and the well identifiers
 * keyed by mnemonic.
 */
using System.Collections.Generic;

namespace Galrono.IO.LasReader
{
    public interface ILasWellInfo
    {
        IList<ILasItem> Items { get; }

        string Start { get; }

        string Stop { get; }

        string Step { get; }

        string Null { get; }

        Dictionary<string, string> WellHoleId { get; }
    }
}
