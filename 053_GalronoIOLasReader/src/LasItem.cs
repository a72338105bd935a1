/*
 * Holds one header line as four strings; Split parses a line into them and throws
 * LasReaderException when it can't, and equality compares all four fields ordinally so items can
 * be compared or used as hash keys.
 */
using System;
using Galrono.IO.LasReader.Properties;

namespace Galrono.IO.LasReader
{
    public class LasItem : ILasItem, IEquatable<LasItem>
    {
        string _name;
        string _unit;
        string _value;
        string _description;
        
        /// <summary>
        /// Leaves all four fields null.
        /// </summary>
        internal LasItem()
        {
        }

        internal LasItem(string name, string unit, string value, string description)
        {
            _name = name;
            _unit = unit;
            _value = value;
            _description = description;
        }

        /// <summary>
        /// Parse the line into mnemonic, unit, data, description
        /// </summary>
        /// <param name="line"></param>
        /// <returns></returns>
        internal static LasItem Split(string line)
        {
            string name = string.Empty;
            string value = string.Empty;
            string unit = string.Empty;
            string descr = string.Empty;

            /* 
             * locate first . that will be the seperator for mnemonic to unit 
             * locate first : that will be the seperator for value to description
            */
            int periodPos = line.IndexOf(Constants.PERIOD);
            // Only the first period and first colon count; a description may hold more colons,
            // since everything after the first colon is taken as description.
            int colonPos = line.IndexOf(Constants.COLON);

            /* first period should occur before : & : must be present in each line */
            if (periodPos == -1 || colonPos == -1 || colonPos < periodPos)
            {
                throw new LasReaderException(
                    string.Format(Resources.INVALID_SECTIONLINE));
            }

            /* 
             * possible las file format
             * MNEM.UNIT  VALUE : Description
             * MNEM.UNIT    : Description
             * MNEM.    : Description
             * MNEM.UNIT  VALUE :
            */
            try
            {
                // Example: "DEPT.M 1500.0 : Depth" gives periodPos 4 and colonPos 14, so the
                // description is "Depth" and the name is "DEPT".
                descr = line.Substring(colonPos + 1).TrimStart();

                name = line.Substring(0, periodPos).TrimEnd();

                // Text strictly between the period and the colon; in the example, "M 1500.0 ".
                string rest = line.Substring(periodPos + 1, colonPos - periodPos - 1);

                // The unit ends at the first space, so it can't itself contain spaces; for "MNEM.
                // : Description" spacePos is 0, giving an empty unit and an empty value.
                int spacePos = rest.IndexOf(Constants.SPACE);

                // With no space at all (e.g. "DEPT.M:x"), spacePos is -1 and Substring throws; the
                // catch turns that into LasReaderException.
                unit = rest.Substring(0, spacePos);

                // In the example this yields unit "M" and value "1500.0".
                value = rest.Substring(spacePos).Trim();
            }
            catch (Exception)
            {
                throw new LasReaderException(
                    string.Format(Resources.INVALID_SECTIONLINE));
            }

            return new LasItem(name, unit, value, descr);
        }

        public string Name
        {
            get { return _name; }
        }

        public string Unit
        {
            get { return _unit; }
        }

        public string Value
        {
            get { return _value; }
        }

        public string Description
        {
            get { return _description; }
        }

        /// <summary>
        /// Compares all four strings with ordinal string equality; nulls on both sides count as
        /// equal.
        /// </summary>
        public bool Equals(LasItem other)
        {
            if(other == null)
            {
                return false;
            }

            if (Name == other.Name && 
                Unit == other.Unit &&
                Value == other.Value &&
                Description == other.Description)
            {
                return true;
            }

            return false;
        }
        
        public override bool Equals(object obj)
        {
            if(obj==null)
            {
                return false;
            }

            LasItem tobj = obj as LasItem;

            if(tobj==null)
            {
                return false;
            }

            return this.Equals(tobj);
        }
        
        /// <summary>
        /// Rolling 17/23 hash over Name, Value, Unit and Description, skipping nulls, so items
        /// equal under Equals always hash alike.
        /// </summary>
        public override int GetHashCode()
        {
            int hash=17;
            if(this.Name != null)
            {
                hash=hash*23 + this.Name.GetHashCode();
            }
            if(this.Value != null)
            {
                hash=hash*23 + this.Value.GetHashCode();
            }
            if(this.Unit != null)
            {
                hash=hash*23 + this.Unit.GetHashCode();
            }
            if(this.Description != null)
            {
                hash=hash*23 + this.Description.GetHashCode();
            }
            return hash;
        }
    }
}
