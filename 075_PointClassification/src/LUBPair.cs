namespace PointClassification
{
    /// <summary>
    /// A lower and upper row index bounding one class in the sorted values.
    /// </summary>
    public class LUBPair
    {
        private int _LBound;
        private int _UBound;

        public LUBPair(int l, int u)
        {
            _LBound = l;
            _UBound = u;
        }

        public int LBound
        {
            get { return _LBound; }
            set { _LBound = value; }
        }

        public int UBound
        {
            get { return _UBound; }
            set { _UBound = value; }
        }
    }
}
