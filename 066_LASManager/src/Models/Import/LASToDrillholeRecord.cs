namespace LASManager.Models.Import
{
    /// <summary>
    /// Maps one LAS field (FromField, found at LASColumnIndex) to a drillhole table field (ToField).
    /// An ignored record takes no LAS value: the well's hole ID when IsWell, else null.
    /// </summary>
    public class LASToDrillholeRecord
    {
        public LASToDrillholeRecord(string fromField, string toField, bool lasToIgnore, bool isWell)
        {
            FromField = fromField;
            ToField = toField;
            LASToIgnore = lasToIgnore;
            IsWell = isWell;
        }

        public string FromField { get; set; }
        public string ToField { get; set; }
        public bool LASToIgnore { get; set; }
        public bool IsWell { get; set; }
        public int LASColumnIndex { get; set; }
    }
}
