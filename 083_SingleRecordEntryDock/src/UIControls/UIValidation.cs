using System;
using System.Text;
using System.Globalization;

namespace SingleRecordEntryDock.UIControls
{
    public class UIValidation
    {
        /// <summary>
        /// Text that does not parse, or is out of decimal range, is treated as zero and then
        /// clamped like any other value.
        /// </summary>
        public static string SetDecimalValue(string format, string inValue)
        {
            decimal outValue;
            decimal parseValue = 0;

            try
            {
                parseValue = Convert.ToDecimal(inValue);
            }
            catch (FormatException)
            { }
            catch (OverflowException)
            { }

            SetParsedValue(format, parseValue, out outValue);
            return Convert.ToString(outValue);
        }

        /// <summary>
        /// Parse decimal value according to format.
        /// Format string contains two numbers separated with ',' e.g. "5,2".
        /// First number specifies maximal length of input string, corresponding to numeric type.
        /// Second number specifies length of fraction (If there is no fraction then it can be skipped along with the separator.).
        /// In example above input number can have maximal length of 5 symbols, including fraction separator and fraction length is 2.
        /// </summary>
        public static void SetParsedValue(string format, decimal inValue, out decimal outValue)
        {
            // Any early return leaves the output at zero, and an empty format also returns zero
            // rather than the input.
            outValue = 0.0M;

            if (!DBNull.Value.Equals(inValue))
            {
                // Get separator for different LCIDs
                string fractSep = CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator;
                if (!string.IsNullOrEmpty(format))
                {
                    // Split options into elements
                    string[] digitUnits = format.Split(',');
                    // A non-numeric format part makes int.Parse throw; nothing here catches it.
                    int len = int.Parse(digitUnits[0]);

                    int precise = 0;

                    // Fraction length
                    if (digitUnits.Length > 1)
                    {
                        precise = int.Parse(digitUnits[1]);
                    }

                    // Don't use unnecessary memory if precise is 0
                    StringBuilder strBuildMax = new StringBuilder();
                    StringBuilder strBuildPrec = new StringBuilder();

                    if (precise > 0)
                    {
                        strBuildPrec.Append(fractSep);

                        for (int i = 0; i < precise; i++)
                        {
                            strBuildPrec.Append('9');
                        }
                        // The integer part gets len minus the fraction digits minus one for the
                        // separator, e.g. "5,2" gives 2 integer digits and a maximum of 99.99.
                        strBuildMax.Capacity = (len - precise - 1);
                    }
                    else
                    {
                        strBuildMax.Capacity = (len);
                    }

                    // Capacity is used as the digit count, so the loop stops at the capacity
                    // actually set on the builder.
                    for (int i = 0; i < strBuildMax.Capacity; i++)
                    {
                        strBuildMax.Append('9');
                    }

                    // Get a sample of input string with maximal length (integer part)
                    decimal maxSample = 0;
                    maxSample = Convert.ToDecimal(String.Concat(strBuildMax.ToString(), strBuildPrec.ToString()));

                    // Get a sample of input string with minimal length (signed integer part)
                    decimal minSample = 0;
                    // The minimum drops one integer digit to leave room for the minus sign, e.g.
                    // "5,2" gives -9.99; with a single integer digit it falls back to -0 plus the
                    // fraction, e.g. "3,1" gives -0.9.
                    if (maxSample > 10)
                    {
                        minSample = Convert.ToDecimal(String.Concat(strBuildMax.ToString().Substring(1), strBuildPrec.ToString())) * -1;
                    }
                    else
                    {
                        minSample = Convert.ToDecimal(String.Concat("-0", strBuildPrec.ToString()));
                    }

                    //Convert input string into decimal
                    decimal Result;
                    // The decimal is turned back into text in the current culture so its separator
                    // matches fractSep in the checks below.
                    string value = Convert.ToString(inValue).Trim();

                    // Check for availability of conversion
                    if (!decimal.TryParse(value, out Result))
                    {
                        outValue = 0.0M;
                        return;
                    }

                    if (Result < minSample) // Check for min sample
                    {
                        outValue = minSample; // If min sample was exceeded, set min sample string to the output string
                        return;
                    }
                    else if (Result > maxSample) // Check for max sample
                    {
                        outValue = maxSample; // If max sample was exceeded, set maximal sample string to the output string
                        return;
                    }
                    else // Support PowerScribe input case
                    {
                        // Within range but with more fraction digits than allowed, the value is
                        // rounded to the allowed precision, e.g. 1.234 with "5,2" gives 1.23.
                        if (value.Contains(fractSep))
                        {
                            int fractionDigits = value.Substring(value.IndexOf(fractSep) + 1).Length;
                            if (fractionDigits > precise)
                            {
                                outValue = Math.Round(Result, precise);
                                return;
                            }
                        }
                    }

                    // Setting input value
                    outValue = inValue;
                }
            }
        }
        public static string SetInt32Value(string inValue)
        {
            Int32 value;
            SetParsedValue(inValue, out value);
            return value.ToString();
        }
        public static string SetInt16Value(string inValue)
        {
            Int16 value;
            SetParsedValue(inValue, out value);
            return value.ToString();
        }
        internal static void SetParsedValue(string inValue, out Int16 outValue)
        {
            outValue = 0;
            double doubleValue;

            //Perform checkout for processing on earlier steps (using of decimal causes error on large data entry)
            if (Double.TryParse(inValue, out doubleValue))
            {

                //Support PowerScribe input case, if current value is Int16
                bool isInt16 = (doubleValue == (Int16)doubleValue);
                if (isInt16)
                {
                    outValue = (Int16)doubleValue;
                    return;
                }
                else
                {
                    outValue = 0;
                }
            }
        }
        public static void SetParsedValue(string inValue, out Int32 outValue)
        {
            outValue = 0;
            double doubleValue;
            // Perform checkout on earlier steps (using of decimal causes error on large data entry)
            if (Double.TryParse(inValue, out doubleValue))
            {
                // Support PowerScribe input case, if current value is Int32
                bool isInt32 = (doubleValue == (Int32)doubleValue);
                if (isInt32)
                {
                    outValue = (Int32)doubleValue;
                    return;
                }
                else
                {
                    // if current value is not Int32, make parsing
                    try
                    {
                        Double tripValue = Math.Truncate(doubleValue);
                        Int32 tempResult;
                        tempResult = (Int32)tripValue;
                        // Because the limits are compared with strict inequalities, a truncated
                        // value equal to Int32.MinValue or Int32.MaxValue is rejected and stays
                        // zero.
                        if (tempResult < Int32.MaxValue && tempResult > Int32.MinValue)
                        {
                            outValue = tempResult;
                        }
                    }
                    catch
                    {
                    }
                }
            }
        }
        public static void SetParsedValue(string inValue, out float outValue)
        {
            outValue = 0;
            // A failed parse leaves zero, because TryParse sets the output to zero.
            float.TryParse(inValue, out outValue);
        }
    }
}
