using System;
using Xunit;

namespace Galrono.Tests.MIController
{
    using Galrono.Core.MIController;

    public class ColumnUtilityTests
    {
        [Fact]
        public void ColumnDeclarationsMapToColumnTypes()
        {
            // Type names match regardless of case, and an unknown declaration falls back to Float.
            Assert.Equal(new[] { ColumnType.Char, ColumnType.Decimal, ColumnType.SmallInt, ColumnType.DateTime, ColumnType.Float },
                MIColumnUtility.ColumnTypeToColumnType("Char(20)", "Decimal(10,2)", "SmallInt", "datetime", "bogus"));
        }

        [Fact]
        public void HostDateTimeValuesRoundTrip()
        {
            // Seventeen digits read as year, month, day, hour, minute, second and milliseconds.
            DateTime value = MIColumnUtility.ToDateTime("20210307140509250");
            Assert.Equal(new DateTime(2021, 3, 7, 14, 5, 9, 250), value);
            Assert.Equal("#03/07/2021 14:05:09.250#", MIColumnUtility.ToUSDateTimeString(value));
            // A nine-digit value has a time only, and its year becomes TimeOnlyYear.
            Assert.Equal(MIColumnUtility.TimeOnlyYear, MIColumnUtility.ToDateTime("140509250").Year);
        }

        [Fact]
        public void CharValuesComeBackAsStored()
        {
            // The static method is called with no instance, and an embedded quote comes back
            // untouched.
            Assert.Equal("12\" core", Reflect.CallDeclared(null, typeof(MICurrentRow), "GetTypedColumnValue", ColumnType.Char, "12\" core"));
        }
    }
}
