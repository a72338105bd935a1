/*
 * Names comparison kinds; None comes first, so it is zero and the default.
 */
namespace windowAnimator
{
    #region Using Directives


    #endregion

    public enum CompareOperator
    {
        None,
        IsEqual,
        IsNotEqual,
        IsGreaterThan,
        IsGreaterThanOrEqual,
        IsLessThan,
        IsLessThanOrEqual
    }
}
