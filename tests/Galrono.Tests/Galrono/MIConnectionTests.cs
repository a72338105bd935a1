/*
 * Tests MIConnection's date conversion, its failure paths when no host is reachable, and the
 * MapBasic it sends to a host. The host-facing tests build the connection without a host. They
 * then put a recording CommandHost into its private _mapInfoApp field and set _threadID, so that
 * Do and Eval reach that object. Eval answers come from the Answers dictionary, and every Do is
 * kept in Commands in order.
 */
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
            // The 17 digits split as year, month, day, hour, minute, second and milliseconds:
            // 2011, 05, 23, 02, 55, 04, 554. Converting the DateTime back gives the same string.
            DateTime dateTime = MIConnection.ToDateTime("20110523025504554");
            Assert.Equal(new DateTime(2011, 5, 23, 2, 55, 4, 554), dateTime);
            Assert.Equal("20110523025504554", MIConnection.ToMapInfoDateTimeNumber(dateTime));
            // Nine digits hold only a time, which lands on 1 January of TIME_ONLY_YEAR. Text with
            // separators is not a host number and yields DateTime.MinValue.
            Assert.Equal(new DateTime(MIConnection.TIME_ONLY_YEAR, 1, 1, 2, 55, 4, 554), MIConnection.ToDateTime("025504554"));
            Assert.Equal(DateTime.MinValue, MIConnection.ToDateTime("2011-05-23"));
        }

        [Fact]
        public void WithoutARecordedThreadEvalGoesThroughDialogsDllAndReportsItsAbsence()
        {
            MIConnection mapInfo = new MIConnection(false);

            // Built without a host and with no thread recorded, a table field read returns an
            // empty string and leaves an error whose text mentions dialogs.
            Assert.Equal("", mapInfo.GetTableFieldValue("Collars", "HoleID"));
            Assert.Contains("dialogs", mapInfo.LastErrorDescription(), StringComparison.OrdinalIgnoreCase);
        }

        [Fact]
        public void InProcessChannelWithTheHostClosedGivesAnEmptyResultAndTheError()
        {
            MIConnection mapInfo = new MIConnection(false);
            // With ExitIfConnectionFails off, each in-process call is expected to fail through its
            // result: an empty string from Eval, false from Do, and a non-empty error description.
            mapInfo.ExitIfConnectionFails = false;

            Assert.Equal("", mapInfo.EvalUseDotNet("NumWindows()"));
            Assert.False(mapInfo.DoUseDotNet("Close All"));
            Assert.False(string.IsNullOrEmpty(mapInfo.LastErrorDescription()));
        }

        /// <summary>Plays the host's part: keeps the MapBasic it is sent.</summary>
        private class CommandHost : Interop.MapInfo.DMapInfo
        {
            public System.Collections.Generic.List<string> Commands = new System.Collections.Generic.List<string>();
            public System.Collections.Generic.Dictionary<string, string> Answers = new System.Collections.Generic.Dictionary<string, string>();
            /// <summary>
            /// Unknown expressions answer an empty string, so only the expressions a test primes
            /// return anything.
            /// </summary>
            public string Eval(string expression) { string answer; return Answers.TryGetValue(expression, out answer) ? answer : ""; }
            public void Do(string command) { Commands.Add(command); }
            public object MBApplications { get { return null; } }
        }

        [Fact]
        public void FileMenuCommandsRunTheirOwnHostCodes()
        {
            CommandHost host = new CommandHost();
            MIConnection mapInfo = new MIConnection(false);
            Reflect.Set(mapInfo, "_mapInfoApp", host);
            Reflect.Set(mapInfo, "_threadID", -2);

            mapInfo.RunMenuCommand(MenuCommand.FilePrint);
            mapInfo.RunMenuCommand(MenuCommand.FileExit);
            // Each menu command is sent as two statements: Set Command Info 8 with the command's
            // code, then Run Menu Command with the same code. Here Print uses 112 and Exit 113.
            Assert.Equal(new[] { "Set Command Info 8 to 112", "Run Menu Command 112", "Set Command Info 8 to 113", "Run Menu Command 113" }, host.Commands);

            host.Commands.Clear();
            mapInfo.RunMenuCommand(MenuCommand.FileRevert);
            mapInfo.RunMenuCommand(MenuCommand.FileRun);
            Assert.Equal(new[] { "Set Command Info 8 to 107", "Run Menu Command 107", "Set Command Info 8 to 110", "Run Menu Command 110" }, host.Commands);
        }

        [Fact]
        public void ReadingAMapsScale_PutsBackTheSessionsDistanceAndPaperUnits()
        {
            CommandHost host = new CommandHost();
            // The map's distance unit is answered with its quotes, the session's paper unit
            // without them.
            host.Answers["MapperInfo(3, 12)"] = "\"m\"";
            host.Answers["SessionInfo(4)"] = "in";
            host.Answers["Format$(MapperInfo(3, 2), \"0.0000000000\")"] = "25000";
            MIConnection mapInfo = new MIConnection(false);
            Reflect.Set(mapInfo, "_mapInfoApp", host);
            Reflect.Set(mapInfo, "_threadID", -2);

            Assert.Equal(25000, mapInfo.GetMapperScale(3));
            // Reading the scale first switches distance and page units to cm, then restores both.
            // The quoted "m" is sent back exactly as answered, while the bare in is quoted.
            Assert.Equal(new[] { "Set Distance units \"cm\"", "Set Page units \"cm\"", "Set Distance Units \"m\"", "Set Paper Units \"in\"" }, host.Commands);
        }
    }
}
