/*
 * Holds a fixed list of nine MiProFunction entries, built once in the static constructor, and
 * filters it by column type. When the column is mappable, the method keeps functions that support
 * the column type and removes any in toExclude, matched by name through MiProFunctionComparer.
 * Otherwise it drops MapX, MapY, Dip, DipDirection and DiscoverCode by name, ignoring case, and
 * does not use toExclude.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace TableValidator.Data
{
    public class MiProFunctions
    {
        private static readonly List<MiProFunction> _miProFunctions;

        static MiProFunctions()
        {
            _miProFunctions = new List<MiProFunction>();
            // The order set here is the order in which filtered results are returned.
            _miProFunctions.Add(new MiProFunction(MiProFunction.FunctionName.MapX));
            _miProFunctions.Add(new MiProFunction(MiProFunction.FunctionName.MapY));
            _miProFunctions.Add(new MiProFunction(MiProFunction.FunctionName.CurrentDate));
            _miProFunctions.Add(new MiProFunction(MiProFunction.FunctionName.CurrentDateTime));
            _miProFunctions.Add(new MiProFunction(MiProFunction.FunctionName.CurrentTime));
            _miProFunctions.Add(new MiProFunction(MiProFunction.FunctionName.Dip));
            _miProFunctions.Add(new MiProFunction(MiProFunction.FunctionName.DipDirection));
            _miProFunctions.Add(new MiProFunction(MiProFunction.FunctionName.DiscoverCode));
            _miProFunctions.Add(new MiProFunction(MiProFunction.FunctionName.RepeatValue));
        }

        public static List<MiProFunction> GetMiProFunctionListByType(Galrono.ColumnType columnType, bool isMappable, List<MiProFunction> toExclude)
        {
            if (isMappable)
            {
                // toExclude must not be null here, because Except throws ArgumentNullException
                // when its second sequence is null.
                return _miProFunctions.Where(r => r.ColumnTypes.Contains(columnType)).Except(toExclude, new MiProFunctionComparer()).ToList();
            }

            // This branch does not read toExclude, so it may be null, and functions listed in it
            // can still come back.
            return _miProFunctions.Where(f=> 
                    string.Compare(f.Name, MiProFunction.FunctionName.MapX.ToString(), true) != 0
                    && string.Compare(f.Name, MiProFunction.FunctionName.MapY.ToString(), true) != 0
                    && string.Compare(f.Name, MiProFunction.FunctionName.Dip.ToString(), true) != 0
                    && string.Compare(f.Name, MiProFunction.FunctionName.DipDirection.ToString(), true) != 0
                    && string.Compare(f.Name, MiProFunction.FunctionName.DiscoverCode.ToString(), true) != 0
                    ).Where(r => r.ColumnTypes.Contains(columnType)).ToList();
        }
    }
}
