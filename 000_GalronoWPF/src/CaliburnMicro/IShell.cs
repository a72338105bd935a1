namespace Galrono.WPF.CaliburnMicro
{
    /// <summary>The contract a program's root view model is exported under.</summary>
    public interface IShell
    {
    }
}
