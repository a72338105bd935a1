using System;
using System.Text.RegularExpressions;

namespace TableValidator.Data
{
    /// <summary>
    /// Role    : Add the input alphanumeric value based on the incement value and return alphanumeric value.
    /// </summary>
    public class AlphaNumericIncrement
    {
        //Added fix to adjust if the input value is zero padded.
        private static bool IsStringZeroPadded(string inputString)
        {
            bool isZeroPadded = false;
            // Strings of one character are never treated as zero padded, so "0" and "5" return
            // false here.
            if (!string.IsNullOrEmpty(inputString) && inputString.Length > 1)
            {
                //This expression cover the string format like "0000000004","-0000004",
                Match match = Regex.Match(inputString, @"^[0]+[0-9]+$|^-[0]+[0-9]+$");
                if (match.Success)
                {
                    isZeroPadded = true;
                }
            }
            return isZeroPadded;
        }
        //Added optimised method to increment with the valid values as per alphanumeric display.
        public static string GetAlphaNumericToken(string inputString, int incrementValue)
        {
            int intvalue;
            int incrementedValue = 0;
            string prefix = string.Empty;
            string incrementToken = string.Empty;
            string alphaToken = string.Empty;
            string numericToken = string.Empty;
            int numericTokenLength = 0;
            bool isZeroPadded = false;
            char c = '-';
            string formatString = "D";
            try
            {
                // Empty input or a zero or negative increment returns an empty string, which
                // callers get as the "no result" value.
                if (!string.IsNullOrEmpty(inputString) && incrementValue > 0)
                {
                    alphaToken = inputString.Trim();
                    // The split keeps any non-digit prefix so it can be put back in front of the
                    // incremented number.
                    bool result = SplitAlphaNumericToken(alphaToken, out numericToken, out prefix);
                    if (result)
                    {
                        if (int.TryParse(numericToken, out intvalue))
                        {
                            // Comparing with the parsed value's own text shows whether the digits
                            // carry leading zeros: "12" round trips, "0012" does not.
                            if (string.Compare(numericToken, intvalue.ToString()) == 0)
                            {
                                // This sum is unchecked, so an overflow wraps to a negative number
                                // instead of failing.
                                incrementedValue = incrementValue + intvalue;
                                incrementToken = prefix + incrementedValue;
                            }
                            else //Checking if zero padded
                            {
                                // Text that parses but does not round trip, and is not zero
                                // padded, leaves the result empty.
                                isZeroPadded = IsStringZeroPadded(numericToken);
                                if (isZeroPadded)
                                {
                                    try
                                    {
                                        // Checked arithmetic makes an overflow return an empty
                                        // string instead of a wrapped value.
                                        incrementedValue = checked(incrementValue + intvalue);
                                    }
                                    catch (OverflowException)
                                    {
                                        return incrementToken;
                                    }
                                    //Added code to check if the string is negetive value.
                                    if (numericToken[0] == c)
                                    {
                                        //Reducing the negetive sign length
                                        numericTokenLength = numericToken.Length - 1;
                                    }
                                    else
                                    {
                                        // The padded width is the digit count without the sign, so
                                        // "A0009" plus 2 gives "A0011" and "-0009" plus 2 gives
                                        // "-0007".
                                        numericTokenLength = numericToken.Length;
                                    }
                                    //Appending up to zero padded length instead of numericToken.Length
                                    incrementToken = prefix + incrementedValue.ToString(formatString + numericTokenLength);
                                }
                            }
                        }

                    }
                }
            }
            catch (Exception)
            {
            }
            // Any exception inside the try is swallowed and the empty string is returned.
            return incrementToken;
        }
        //Added optimised method
        // Read string using both regex pattern to get all unique prefix and numeric token.
        private static bool SplitAlphaNumericToken(string alphaNumericToken, out string numericToken, out string prefix)
        {
            bool isValidToken = false;
            prefix = string.Empty;
            numericToken = string.Empty;

            if (!string.IsNullOrEmpty(alphaNumericToken))
            {
                //This is to match complete value whether string has alphabets or numeric.(i.e. only number w/wo negetive value )
                Match match = Regex.Match(alphaNumericToken, @"^-[0-9]+$|^[0-9]+$");
                if (!match.Success)
                {
                    // Otherwise only the trailing digits count, so the minus in "AB-12" is part of
                    // the prefix and 12 is incremented.
                    match = Regex.Match(alphaNumericToken, @"[0-9]+$");
                }
                if (match.Success)
                {
                    numericToken = match.Value;
                    if (alphaNumericToken.Length > numericToken.Length)
                        prefix = alphaNumericToken.Substring(0, alphaNumericToken.Length - numericToken.Length);
                    isValidToken = true;
                }
            }

            return isValidToken;
        }
    }
}
