/*
 * Caliburn.Micro screen contract that adds a Clear method to IScreen.
 */
namespace LASManager.ViewModels.Template
{
    using Caliburn.Micro;

    public interface IScreenClear : IScreen
    {
        void Clear();
    }
}
