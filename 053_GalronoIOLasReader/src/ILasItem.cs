/*
 * Read-only view of one header line, split into mnemonic, unit, value and description.
 */
namespace Galrono.IO.LasReader
{
    public interface ILasItem
    {
        string Name { get; }

        string Unit { get; }

        string Value { get; }

        string Description { get; }
    }
}
