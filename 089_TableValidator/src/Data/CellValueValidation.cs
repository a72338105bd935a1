using System;
using System.Globalization;
using System.Text;

namespace TableValidator.Data
{
    /// <summary>
    /// This class provides all functionality relating to validating the contents of cell values in a TableValidator document.
    /// </summary>
    internal static class CellValueValidation
    {
        /// <summary>
        /// Returns true when the value does not fit the column's width and decimal limits. When
        /// possible, outCellValue holds the nearest allowed value.
        /// </summary>
        internal static bool IsDecimalValueInvalid(string columnAttributes, decimal inputCellValue, out decimal outCellValue)
        {
            bool isInvalid = false;
            outCellValue = 0.0m;

            if (!DBNull.Value.Equals(inputCellValue))
            {
                String decimalSeparator = CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator;
                if (!String.IsNullOrEmpty(columnAttributes))
                {
                    // The attributes are "width" or "width,decimals"; a non-numeric part makes
                    // Int32.Parse throw.
                    String[] attributes = columnAttributes.Split(',');
                    Int32 nonDecimalLength = Int32.Parse(attributes[0]);
                    Int32 decimalLength = 0;
                    if (attributes.Length > 1)
                    {
                        decimalLength = Int32.Parse(attributes[1]);
                    }

                    StringBuilder decimalPart = new StringBuilder();
                    StringBuilder nonDecimalPart = new StringBuilder();

                    if (decimalLength > 0)
                    {
                        // Build the decimal part: the separator followed by the maximum decimal digits.
                        decimalPart.Append(decimalSeparator);
                        for (int x = 0; x < decimalLength; x++)
                        {
                            decimalPart.Append(9);
                        }
                        // The width includes the decimal digits and the separator, so "8,3" leaves
                        // 4 integer digits and a maximum of 9999.999.
                        nonDecimalPart.Capacity = nonDecimalLength - decimalLength - 1;
                    }
                    else
                    {
                        nonDecimalPart.Capacity = nonDecimalLength;
                    }
                    for (int x = 0; x < nonDecimalPart.Capacity; x++)
                    {
                        nonDecimalPart.Append(9);
                    }

                    Decimal maxVal = new Decimal(0);
                    // Convert.ToDecimal uses the current culture, which is why the separator comes
                    // from the same culture.
                    maxVal = Convert.ToDecimal(nonDecimalPart.ToString() + decimalPart.ToString());

                    Decimal minVal = new Decimal(0);
                    if (maxVal > 10)
                    {
                        // One digit is dropped for the minus sign, so a maximum of 9999.999 gives
                        // a minimum of -999.999.
                        minVal = Convert.ToDecimal(nonDecimalPart.ToString().Substring(1) + decimalPart.ToString()) * -1;
                    }
                    else
                    {
                        // With a single integer digit there is no room for a sign plus a digit, so
                        // the minimum is -0.99 style.
                        minVal = Convert.ToDecimal("-0" + decimalPart.ToString());
                    }

                    Decimal outValue;
                    String inputStr = Convert.ToString(inputCellValue).Trim();
                    if (!Decimal.TryParse(inputStr, out outValue))
                    {
                        isInvalid = true;
                    }
                    else if (outValue < minVal)
                    {
                        outCellValue = minVal;
                        isInvalid = true;
                    }
                    else if (outValue > maxVal)
                    {
                        outCellValue = maxVal;
                        isInvalid = true;
                    }
                    else if ((inputStr.Contains(decimalSeparator) && inputStr.Substring(inputStr.IndexOf(decimalSeparator) + 1).Length > decimalLength))
                    {
                        outCellValue = Math.Round(outValue, decimalLength);
                        isInvalid = true;
                    }
                }
            }

            return isInvalid;
        }

        //Determines and returns a Boolean value indicating that the input string cell value has been truncated to the specified width of the column.
        //Parameter name   : OwningColumnName
        //Description      : Selected table column name.
        //Parameter name   : ColumnWidth
        //Description      : Selected column width.
        //Parameter name   : InputCellValue
        //Description      : Actual value of the cell.
        //Parameter name   : OutCellValue
        //Description      : Truncated string value of the cell.
        //Method           : Bool IsStringValueTruncated
        //Description      : Returns Bool:True if value of the cell truncated, else return false.
        internal static bool IsStringValueTruncated(string owningColumnName, int columnWidth, string inputCellValue, out string outCellValue)
        {
            bool isTruncated = false;
            outCellValue = inputCellValue;
            if (!String.IsNullOrEmpty(inputCellValue))
            {
                if (inputCellValue.Length > columnWidth)
                {
                    // Truncation keeps the first columnWidth characters. A null or empty value is
                    // returned unchanged and is never flagged.
                    outCellValue = inputCellValue.Substring(0, columnWidth);
                    isTruncated = true;
                }
            }
            return isTruncated;
        }
    }
}
