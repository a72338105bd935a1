/*
 * Pairs a function name from a fixed enum with the list of column types it may fill. The
 * constructor turns the enum into its name string, then compares that string against each member
 * name to choose which types to add, so the list is filled once and the same instance is returned
 * by ColumnTypes.
 */
using System;
using System.Collections.Generic;

using ColumnType = Galrono.ColumnType;

namespace TableValidator.Data
{
    /// <summary>
    /// Describes a function that can supply a cell value and the column types it applies to.
    /// </summary>
    public class MiProFunction
    {
        #region "Enums"
        public enum FunctionName
        {
            MapX,
            MapY,
            CurrentDate,
            CurrentDateTime,
            CurrentTime,
            RepeatValue,
            Dip,
            DipDirection,
            DiscoverCode
        }
        #endregion
        #region "Instance variable..."
        private List<ColumnType> _columnTypes;
        #endregion
        #region "Constructor"
        internal MiProFunction(FunctionName functionName)
        {
            // Created before any branch runs, so ColumnTypes is never null.
            _columnTypes = new List<ColumnType>();

            // Name is set before the comparisons, since each branch tests this string rather than
            // the enum argument.
            this.Name = functionName.ToString();

            if (String.Compare(this.Name, FunctionName.MapX.ToString()) == 0 ||
                 String.Compare(this.Name, FunctionName.MapY.ToString()) == 0)
            {
                _columnTypes.Add(ColumnType.Float);
                _columnTypes.Add(ColumnType.Decimal);
            }
            else if (String.Compare(this.Name, FunctionName.Dip.ToString()) == 0 ||
                String.Compare(this.Name, FunctionName.DipDirection.ToString()) == 0)
            {
                // Six entries are added here, with Float and Decimal each appearing twice, so
                // ColumnTypes holds six items while only four distinct types apply.
                _columnTypes.Add(ColumnType.Float);
                _columnTypes.Add(ColumnType.Decimal);
                _columnTypes.Add(ColumnType.Integer);
                _columnTypes.Add(ColumnType.SmallInt);
                _columnTypes.Add(ColumnType.Float);
                _columnTypes.Add(ColumnType.Decimal);

            }

            else if (String.Compare(this.Name, FunctionName.DiscoverCode.ToString()) == 0)
            {
                // DiscoverCode accepts the whole-number types plus Float, but not Decimal.
                _columnTypes.Add(ColumnType.Integer);
                _columnTypes.Add(ColumnType.SmallInt);
                _columnTypes.Add(ColumnType.Float);
            }
            else if (String.Compare(this.Name, FunctionName.CurrentDate.ToString()) == 0)
            {
                _columnTypes.Add(ColumnType.Date);
            }
            else if (String.Compare(this.Name, FunctionName.CurrentDateTime.ToString()) == 0)
            {
                _columnTypes.Add(ColumnType.DateTime);
            }
            else if (String.Compare(this.Name, FunctionName.CurrentTime.ToString()) == 0)
            {
                _columnTypes.Add(ColumnType.Time);
            }
            else if (String.Compare(this.Name, FunctionName.RepeatValue.ToString()) == 0)
            {
                // RepeatValue covers every listed type except Graphic and None.
                _columnTypes.Add(ColumnType.Char);
                _columnTypes.Add(ColumnType.Date);
                _columnTypes.Add(ColumnType.DateTime);
                _columnTypes.Add(ColumnType.Decimal);
                _columnTypes.Add(ColumnType.Float);
                _columnTypes.Add(ColumnType.Integer);
                _columnTypes.Add(ColumnType.Logical);
                _columnTypes.Add(ColumnType.SmallInt);
                _columnTypes.Add(ColumnType.Time);
            }
        }
        #endregion
        #region "Properties"
        public List<ColumnType> ColumnTypes
        {
            // Returns the live list, so a caller that adds or removes entries changes the types of
            // this instance.
            get { return _columnTypes; }
        }
        /// <summary>
        /// Name has a public setter; changing it later alters ToString but leaves ColumnTypes as
        /// the constructor built it.
        /// </summary>
        public String Name { get; set; }
        #endregion
        #region "Methods"
        public override string ToString()
        {
            return this.Name;
        }
        #endregion
    }
}
