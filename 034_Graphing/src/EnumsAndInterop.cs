namespace Graphing
{
    #region Enums

    /// <summary>An algorithmic shortcut to view setup.</summary>
    public enum GraphScaleMode
    {
        ///<summary>Scale data to fit entirely in the view</summary>
        FitToWindow = 0,
        ///<summary>Scale data 1:1 with pixels.</summary>
        OneToOne = 1,
        ///<summary>Retain width:height of window.</summary>
        FixedAspect = 2,
    }

    /// <summary>
    /// Winding order of a polygon; Unknown is the zero default.
    /// </summary>
    public enum PolygonDirection
    {
        Unknown = 0,
        Clockwise = 1,
        Count_Clockwise = 2
    }

    public enum SortType
    {
        /// <summary>Sort by the Y value of the points.</summary>
        YValues = 0,
        /// <summary>Sort by the X value of the points.</summary>
        XValues = 1,
    }

    #endregion


    #region Interop

    /// <summary>
    /// Flag values passed to the Win32 PeekMessage call; the numbers must match that API.
    /// </summary>
    internal enum PeekMessageFlags : int
    {
          NoRemove = 0,
          Remove   = 1,
          Yield    = 2
    }

    #endregion


    #region Delegates

    /// <summary>
    /// Event signatures for property spec changes and single-view rendering.
    /// </summary>
    public delegate void PropertySpecEventHandler(object sender, PropertySpecEventArgs e);
    public delegate void RenderSingleViewHandler(object sender, RenderSingleViewEventArgs e);

    #endregion
}
