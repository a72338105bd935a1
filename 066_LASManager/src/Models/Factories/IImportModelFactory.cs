/*
 * Factory contract whose Create method returns an IImportModel.
 */
namespace LASManager.Models.Factories
{
    using LASManager.Models.Import;

    public interface IImportModelFactory
    {
        IImportModel Create();
    }
}
