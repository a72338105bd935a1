/*
 * Version section result: the recognised version number, the section's items, and whether data
 * records wrap across lines.
 */
using System;
using System.Collections.Generic;

namespace Galrono.IO.LasReader
{
    public enum VersionNumber
    {
        One = 0,
        OnePointTwo,
        Two,
        Three
    }

    public interface ILasVersionInfo
    {
        VersionNumber Version { get; }

        IList<ILasItem> Items { get; }

        bool Wrap { get; }
    }
}
