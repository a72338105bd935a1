using System;
using Galrono;
using Xunit;

namespace Galrono.Tests.Library
{
    public class MIConnectionTests
    {
        [Fact]
        public void HostDateNumbersConvertBothWays()
        {
            // 17 digits read as year, month, day, hour, minute, second and millisecond.
            DateTime dateTime = MIConnection.ToDateTime("20110523025504554");
            Assert.Equal(new DateTime(2011, 5, 23, 2, 55, 4, 554), dateTime);
            Assert.Equal("20110523025504554", MIConnection.ToMapInfoDateTimeNumber(dateTime));
            // Nine digits hold only a time, so the date becomes 1 January of TIME_ONLY_YEAR.
            Assert.Equal(new DateTime(MIConnection.TIME_ONLY_YEAR, 1, 1, 2, 55, 4, 554), MIConnection.ToDateTime("025504554"));
            // A dashed date is not recognised and gives DateTime.MinValue.
            Assert.Equal(DateTime.MinValue, MIConnection.ToDateTime("2011-05-23"));
        }

        [Fact]
        public void WithoutARecordedThreadEvalGoesThroughDialogsDllAndReportsItsAbsence()
        {
            MIConnection mapInfo = new MIConnection(false);

            // With no thread recorded, Eval gives an empty result, and the error names the dialogs
            // DLL.
            Assert.Equal("", mapInfo.GetTableFieldValue("Collars", "HoleID"));
            Assert.Contains("dialogs", mapInfo.LastErrorDescription(), StringComparison.OrdinalIgnoreCase);
        }

        [Fact]
        public void InProcessChannelWithTheHostClosedGivesAnEmptyResultAndTheError()
        {
            MIConnection mapInfo = new MIConnection(false);
            // Keeps a failed connection from ending the process, so the calls return empty or
            // false instead.
            mapInfo.ExitIfConnectionFails = false;

            Assert.Equal("", mapInfo.EvalUseDotNet("NumWindows()"));
            Assert.False(mapInfo.DoUseDotNet("Close All"));
            Assert.False(string.IsNullOrEmpty(mapInfo.LastErrorDescription()));
        }
    }
}
