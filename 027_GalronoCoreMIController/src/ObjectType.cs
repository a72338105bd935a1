namespace Galrono.Core.MIController
{
    /// <summary>
    /// Object types as ObjectInfo(obj, OBJ_INFO_TYPE) returns them; Invalid stands for a reply
    /// that is not a number.
    /// </summary>
    public enum ObjectType
    {
        Invalid = -1,
        None = 0, Empty = 0, MI_OBJECT_NONE = 0,
        Arc = 1,
        Ellipse = 2,
        Line = 3,
        Pline = 4, Polyline = 4,
        Point = 5,
        Frame = 6,
        Region = 7,
        Rectangle = 8,
        RoundedRectangle = 9,
        Text = 10,
        MultiPoint = 11
    }
}
