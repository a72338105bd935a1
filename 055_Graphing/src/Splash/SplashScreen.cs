namespace Graphing.Splash
{
    /// <summary>
    /// The event handler for handling the customize event
    /// </summary>
    /// <param name="surface"></param>
    public delegate void SplashScreenCustomizerEventHandler(SplashScreenSurface surface);
}
