/*
 * Holds user-adjustable peg numbering and offset settings, where numbering starts at one and steps
 * by one by default.
 */
namespace LocalGrid
{
    public class AdvancedOptions
    {
        public double Offset;
        public bool PegNumberUpDown;

        public string PegNumberPrefix = "";
        public string PegNumberSuffix = "";

        public int FirstPegNumber = 1;
        public int PegNumberIncrement = 1;
        public int FirstLineNumber = 1;
    }
}
