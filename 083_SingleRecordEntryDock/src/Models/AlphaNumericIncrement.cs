/*
 * Increments the trailing number of a string while keeping its prefix and, when there is one, its
 * leading-zero width. GetAlphaNumericToken trims the input, has SplitAlphaNumericToken separate
 * the prefix from the numeric tail, and parses the tail as an Int32. It then either adds plainly
 * or, for tails IsStringZeroPadded accepts, adds under overflow checking and pads back to the old
 * digit count. Any case it cannot handle returns an empty string.
 */
using System;
using System.Text.RegularExpressions;

namespace SingleRecordEntryDock.Models
{
    public class AlphaNumericIncrement
    {
        /// <summary>
        /// True only for strings of two or more characters made wholly of digits that start with 0,
        /// optionally after one leading minus, such as "007" or "-05"; "0" and "-0" do not qualify.
        /// </summary>
        private static bool IsStringZeroPadded(string inputString)
        {
            bool stringZeroPadded = false;

            if (!string.IsNullOrEmpty(inputString) && inputString.Length > 1)
            {
                // When the string is preceded by 0's, always take the first string.
                Match anyTokenMatch = Regex.Match(inputString, @"^[0]+[0-9]+$|^-[0]+[0-9]+$");


                if (anyTokenMatch.Success == true)
                {
                    stringZeroPadded = true;
                }
            }
            return stringZeroPadded;
        }

        public static string GetAlphaNumericToken(string inputString, int incrementValue)
        {
            int previousNumericValue;
            int newNumericValue = 0;
            string numericPrefix = string.Empty;
            string newToken = string.Empty;
            string numericData = string.Empty;
            string tokenNumeric = string.Empty;
            int digitsCount = 0;
            bool isTokenZeroPadded = false;
            char negativeValueSeparator = '-';
            string formatString = "D";

            // 00125 -> 00126
            try
            {
                // Null or empty input and zero or negative increments skip all work and return the
                // empty string.
                if (string.IsNullOrEmpty(inputString) == false && incrementValue > 0)
                {
                    numericData = inputString.Trim();
                    bool successfulSplit = SplitAlphaNumericToken(numericData, out tokenNumeric, out numericPrefix);

                    // Parsing fails for tails beyond the Int32 range, which also yields an empty
                    // result.
                    if (successfulSplit == true && Int32.TryParse(tokenNumeric, out previousNumericValue) == true)
                    {
                        // No 0 Padded
                        if (String.Compare(tokenNumeric, previousNumericValue.ToString()) == 0)
                        {
                            // Unpadded tail: "ITEM9" with increment 1 splits into "ITEM" and "9",
                            // so the result is "ITEM10".
                            newNumericValue = incrementValue + previousNumericValue;
                            newToken = numericPrefix + newNumericValue; // Essentially, an Int32.ToString()
                        }
                        else
                        {
                            // The text and the parsed value differ only when the tail has leading
                            // zeros; a tail that differs but is not padded leaves the result
                            // empty.
                            isTokenZeroPadded = IsStringZeroPadded(tokenNumeric);

                            if (isTokenZeroPadded == true)
                            {
                                try
                                {
                                    newNumericValue = checked(incrementValue + previousNumericValue);
                                }
                                catch (OverflowException)
                                {
                                    return newToken;
                                }

                                // The width excludes the minus sign: "AB0099" plus 1 gives 100,
                                // formatted "D4" as "0100", so "AB0100"; "-005" plus 1 gives -4,
                                // formatted "D3" as "-004".
                                if (tokenNumeric[0] == negativeValueSeparator)
                                    digitsCount = tokenNumeric.Length - 1;
                                else
                                    digitsCount = tokenNumeric.Length;

                                // Left pad the digit...
                                newToken = numericPrefix + newNumericValue.ToString(formatString + digitsCount);
                            }
                        }
                    }
                }
            }
            catch (Exception)
            {
            }
            // Exceptions in the outer try are swallowed, so the caller gets the empty string in
            // those cases.
            return newToken;
        }

        /// <summary>
        /// Splits a string into its numeric tail and the text before it, and returns false when the
        /// string does not end in a digit. A string made wholly of digits, with or without a
        /// leading minus, is taken entire, so "-12" keeps its sign, while "A-5" gives tail "5" and
        /// prefix "A-".
        /// </summary>
        private static bool SplitAlphaNumericToken(string alphaNumericToken, out string numericToken, out string prefix)
        {
            bool successfulSplit = false;
            prefix = string.Empty;
            numericToken = string.Empty;

            if (!string.IsNullOrEmpty(alphaNumericToken))
            {
                // When the string is negative or a numeric only string, always take the entire string.
                Match anyTokenMatch = Regex.Match(alphaNumericToken, @"^-[0-9]+$|^[0-9]+$");


                if (anyTokenMatch.Success == false) // Grab the largest numeric value at the end of the input
                {
                    anyTokenMatch = Regex.Match(alphaNumericToken, @"[0-9]+$");
                }


                if (anyTokenMatch.Success)
                {
                    numericToken = anyTokenMatch.Value;
                    if (alphaNumericToken.Length > numericToken.Length)
                    {
                        prefix = alphaNumericToken.Substring(0, alphaNumericToken.Length - numericToken.Length);
                    }
                    successfulSplit = true;
                }
            }
            return successfulSplit;
        }
    }
}
