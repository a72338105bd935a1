/*
 * Names three scale kinds (plain value, log, exp); Value is zero, the default.
 */
namespace windowAnimator
{
    #region Using Directives


    #endregion

    public enum LinearSizeType
    {
        Value,
        Log,
        Exp,
    }
}
