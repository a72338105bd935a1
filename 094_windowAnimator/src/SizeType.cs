/*
 * Names size kinds: scale transforms, statistics, ranks, date and time parts, and Unique.
 */
namespace windowAnimator
{
    #region Using Directives

    using System;

    #endregion

    public enum SizeType
    {
        /// <summary>
        /// Unknown is first, so it is zero and the default.
        /// </summary>
        Unknown,
        Linear,
        Group,
        Log,
        Exponential,
        Mean,
        StandardDeviation,
        Percentile,
        UpperTail,
        Rank,
        Year,
        Month,
        YearWeek,
        YearMonth,
        DayOfMonth,
        DayOfWeek,
        AmPm,
        Hour,
        Minute,
        Second,
        Unique
    }
}
