/*
 * Stores a changeable pair of integers, a lower and an upper bound, which the constructor sets
 * together and each property reads or replaces on its own.
 */
namespace windowAnimator
{
    public class LUBPair
    {
        private int _LBound;
        private int _UBound;

        /// <summary>
        /// Both values are stored exactly as given, so l may be greater than u.
        /// </summary>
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
            set { this._UBound = value; }
        }
    }
}
