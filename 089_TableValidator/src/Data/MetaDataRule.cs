/*
 * Pairs a rule name with a value and, at construction, builds an error message from them. The
 * message is chosen by comparing the rule name with rule names held in application settings, then
 * filling a resource format string with the formatted value; a name that matches none gives an
 * empty description. The two-argument constructor formats the value with Convert.ToString, while
 * the three-argument one lets the caller supply the text shown in the message. The description is
 * computed only once, so a later change to Value through its internal setter leaves
 * ErrorDescription as it was.
 */
using System;

namespace TableValidator.Data
{
    public class MetadataRule
    {
        private string _ruleName;
        private string _errorDescription;

        /// <summary>
        /// Sets the name and value, which Initialise then sets again; Convert.ToString turns a null
        /// value into an empty string and formats numbers and dates with the current culture.
        /// </summary>
        public MetadataRule(string ruleName, object value)
        {
            this._ruleName = ruleName;
            this.Value = value;
            this.Initialise(ruleName, value, Convert.ToString(value));
        }

        /// <summary>
        /// Use this overload when the message should show text other than the default string form
        /// of the value, such as a date in a chosen format.
        /// </summary>
        public MetadataRule(string ruleName, object value, string formattedValue)
        {
            this.Initialise(ruleName, value, formattedValue);
        }

        private void Initialise(string ruleName, object value, string formattedValue)
        {
            this._ruleName = ruleName;
            this.Value = value;
            // The description is built from formattedValue, not from Value, so the two can differ.
            this._errorDescription = this.GetFormattedErrorDescription(this._ruleName, formattedValue);
        }

        public string RuleName
        {
            get { return this._ruleName; }
        }

        public object Value
        {
            get;
            internal set;
        }

        public string ErrorDescription
        {
            get { return this._errorDescription; }
        }

        /// <summary>
        /// Compares ruleName with each setting in turn, using ordinal, case-sensitive string
        /// equality, and the first match wins. The value goes to string.Format as argument {0}; for
        /// example, a rule whose name equals the MetadataRuleMaxNumericValue setting, with
        /// formatted value "100", gets the FieldValueLessThanMaxNumericValue text formatted with
        /// "100".
        /// </summary>
        private string GetFormattedErrorDescription(string ruleName, object value)
        {
            string returnValue = string.Empty;
            if (ruleName == Properties.Settings.Default.MetadataRuleMaxDateValue)
            {
                returnValue = string.Format(Properties.Resources.FieldValueLessThanMaxDateValue, value);
            }
            else if (ruleName == Properties.Settings.Default.MetadataRuleMinDateValue)
            {
                returnValue = string.Format(Properties.Resources.FieldValueGreaterThanMinDateValue, value);
            }
            else if (ruleName == Properties.Settings.Default.MetadataRuleMaxDateTimeValue)
            {
                returnValue = string.Format(Properties.Resources.FieldValueLessThanMaxDateTimeValue, value);
            }
            else if (ruleName == Properties.Settings.Default.MetadataRuleMinDateTimeValue)
            {
                returnValue = string.Format(Properties.Resources.FieldValueGreaterThanMinDateTimeValue, value);
            }
            else if (ruleName == Properties.Settings.Default.MetadataRuleMaxTimeValue)
            {
                returnValue = string.Format(Properties.Resources.FieldValueLessThanMaxTimeValue, value);
            }
            else if (ruleName == Properties.Settings.Default.MetadataRuleMinTimeValue)
            {
                returnValue = string.Format(Properties.Resources.FieldValueGreaterThanMinTimeValue, value);
            }
            else if (ruleName == Properties.Settings.Default.MetadataRuleMaxNumericValue)
            {
                returnValue = string.Format(Properties.Resources.FieldValueLessThanMaxNumericValue, value);
            }
            else if (ruleName == Properties.Settings.Default.MetadataRuleMinNumericValue)
            {
                returnValue = string.Format(Properties.Resources.FieldValueGreaterThanMinNumericValue, value);
            }
            else if (ruleName == Properties.Settings.Default.MetadataRuleExclusive)
            {
                // The exclusive rule reports its value through the default-value message.
                returnValue = string.Format(Properties.Resources.FieldValueDefaultValue, value);
            }
            else if (ruleName == Properties.Settings.Default.MetadataRuleVisible)
            {
                // The visible and nullable rules use fixed messages that take no value.
                returnValue = Properties.Resources.FieldMustBeVisible;
            }
            else if (ruleName == Properties.Settings.Default.MetadataRuleNullable)
            {
                returnValue = Properties.Resources.FieldValueNull;
            }

            // Empty when no setting matched, so a rule with an unknown name has a blank
            // ErrorDescription.
            return returnValue;
        }
    }
}
