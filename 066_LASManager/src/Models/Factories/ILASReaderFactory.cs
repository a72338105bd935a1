/*
 * Factory contract whose Create method returns an ILasReader for LAS files.
 */
namespace LASManager.Models.Factories
{
    using Galrono.IO.LasReader;

    public interface ILASReaderFactory
    {
        ILasReader Create();
    }
}
