/*
 * Names ways to join two conditions; None is zero, so it is the default.
 */
namespace windowAnimator
{
    #region Using Directives


    #endregion

    public enum RelationOperator
    {
        None,
        And,
        Or
    }
}
