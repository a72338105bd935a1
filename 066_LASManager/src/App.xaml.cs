namespace LASManager
{
    using System.Windows;

    public partial class App : Application
    {

    }
}
