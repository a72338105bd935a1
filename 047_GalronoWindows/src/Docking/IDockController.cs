namespace Galrono.Windows.Docking
{
    /// <summary>
    /// The host's docking window that holds a UtilityControl.
    /// </summary>
    public interface IDockController
    {
        void Activate();
        void CloseDockedUserControl();
    }
}
