namespace GridUtilityBatch.EnvPages
{
    /// <summary>
    /// Choices of the Statistics job; StatisticsProperties stores them as ints and the run loop in
    /// MainForm reads them as those ints (input type 1 regionizes a vector file, 2 uses an integer
    /// grid; output type 1 makes a grid; grid output properties 0 to 9 name a statistics field).
    /// </summary>
    public class Statistics
    {
        public enum eInputType { InputGridBBox = 0, InputVectorFile = 1, UseIntegerGrid = 2 }
        public enum eObjectsToProcess { AllObjects = 0, OnlyBiggestObject = 1 }
        public enum eOutputType { OutputToVectorFile = 0, OutputToGrid = 1 }
        public enum eGridOutputProperty { TotalCells = 0, ValidCells, NullCells, Min, Max, Mean, Range, Variance, StdDev, Sum, DominantValue }
    }

    public class SurfaceArea
    {
        public enum eSurfaceAreaType { SurfaceArea = 0, SurfaceRoughness = 1 }
    }

    /// <summary>
    /// Choices of the Vectorize job; eState values go to the engine as 0/1 flags.
    /// </summary>
    public class Vectorize
    {
        public enum eMode { EveryGridCell = 0, EveryDiscreteValue = 1, NonNullRegions = 2, GridExtents = 3 }
        public enum eState { No = 0, Yes = 1 }
    }
}
