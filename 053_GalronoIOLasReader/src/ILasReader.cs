/*
 * Contract for a reader whose Read loads a LAS file; afterwards the properties expose the raw
 * lines, parsed header sections, curve definitions, ASCII records as a DataTable, and whether
 * reading failed.
 */
using System.Collections.Generic;
using System.Data;

namespace Galrono.IO.LasReader
{
    public interface ILasReader
    {
        void Read(string filePath);

        IEnumerable<string> RawLasData { get; }

        ILasVersionInfo VersionInfo { get; }

        ILasWellInfo WellInfo { get; }

        IList<ILasItem> LasParams { get; }

        DataTable LasDataset { get; }

        string[] FieldNames { get; }

        IList<ILasItem> LasDefinitions { get; }

        IList<string> Other { get; }

        bool ReadError { get; }

        string FilePath { get; }
    }
}
