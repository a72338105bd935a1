using System;

namespace Graphing
{
    /// <summary>
    /// Type of assignment for a field
    /// </summary>
    public enum FieldAssignment
    {
        /// <summary>
        /// Unknown assignment, probably won't exist
        /// </summary>
        Unknown = 0,

        /// <summary>
        /// Unassigned field
        /// </summary>
        Unassigned = 1,

        /// <summary>
        /// Field has X assignment
        /// </summary>
        X = 2,

        /// <summary>
        /// Field has Y assignment
        /// </summary>
        Y = 3,

        /// <summary>
        /// Field has Z assignment
        /// </summary>
        Z = 4,

        /// <summary>
        /// Field has group assignment
        /// </summary>
        Group = 5,

        /// <summary>
        /// Field has filter assignment
        /// </summary>
        Filter = 6,
    }

    /// <summary>
    /// Ways of grouping date and time values. The singular names take one component of the date
    /// (for example Month or Hour), while the plural names (Months to Minutes) appear to be
    /// span-based groupings.
    /// </summary>
    public enum DateTimeGrouping
    {
        /// <summary>
        /// This is the default (zero) value, for when no grouping has been chosen.
        /// </summary>
        Unknown = 0,
        Year = 1,
        Month = 2,
        DayOfYear = 3,
        DayOfMonth = 4,
        DayOfWeek = 5,
        AmPm = 6,
        Hour = 7,
        Minute = 8,
        Second = 9,
        /// <summary>
        /// Unique treats each distinct date and time value as its own group.
        /// </summary>
        Unique = 10,
        Months = 11,
        Weeks = 12,
        Days = 13,
        Hours = 14,
        Minutes = 15
    }
}

namespace Graphing.Dialogs
{
    /// <summary>
    /// Type of group mapping (distribution)
    /// </summary>
    public enum GroupType
    {
        /// <summary>
        /// Non-valid state
        /// </summary>
        Unknown = 0,
        
        /// <summary>
        /// Linear grouping
        /// </summary>
        Linear = 1,
        
        /// <summary>
        /// Non-linear grouping (a list of values allowed in a group)
        /// </summary>
        Group = 2,
        
        /// <summary>
        /// Logarithmic grouping
        /// </summary>
        Log = 3,
        
        /// <summary>
        /// Exponential grouping
        /// </summary>
        Exponential = 4,
        
        /// <summary>
        /// Mean grouping
        /// </summary>
        Mean = 5,
        
        /// <summary>
        /// Standard Deviation grouping
        /// </summary>
        StandardDeviation = 6,
        
        /// <summary>
        /// Percentile grouping
        /// </summary>
        Percentile = 7,
        
        /// <summary>
        /// Upper tail grouping
        /// </summary>
        UpperTail = 8,

        /// <summary>
        /// Ranking grouping
        /// </summary>
        Rank = 9
    }

    /// <summary>
    /// Type of linear grouping
    /// </summary>
    public enum LinearSizeType
    {
        /// <summary>
        /// No interpolation, values used directly
        /// </summary>
        Value = 0,

        /// <summary>
        /// Values use a logarithmic applied to interpolate
        /// </summary>
        Log = 1,

        /// <summary>
        /// Values use an exponential applied to interpolate
        /// </summary>
        Exp = 2,
    }
}
