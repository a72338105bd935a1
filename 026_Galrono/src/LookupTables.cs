/*
 * Keeps five static string-to-integer dictionaries that every caller in the program shares.
 */
using System.Collections.Generic;
#pragma warning disable 618

internal class LookupTables {
    #region Static Dictionaries

    /// <summary>
    /// Declared without an initializer, so it stays null until assigned, and any lookup before that
    /// throws.
    /// </summary>
    internal static Dictionary<string, int> FirstTable;
    internal static Dictionary<string, int> SecondTable;

    internal static Dictionary<string, int> ThirdTable;

    internal static Dictionary<string, int> FourthTable;

    internal static Dictionary<string, int> FifthTable;

    #endregion
}
#pragma warning restore 618
