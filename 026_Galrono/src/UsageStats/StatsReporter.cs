/*
 * Reports tool usage by launching an external usage client found beside the running assembly: once
 * with -START when timing begins, and once with the whole elapsed seconds when it ends. The
 * constructor asks MapInfo through a DISCOVER query whether stats reporting is on, and only a
 * reply of "T" allows launches. A Stopwatch shared by Start and Stop measures the span, so Start
 * must come first; StartNew constructs and starts in one call.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;

namespace Galrono.UsageStats
{
    public class StatsReporter
    {
        private const string USAGE_EXE = "Galrono.UsageClient.exe";
        private bool doStats;
        private Stopwatch usageTimer = new Stopwatch();
        private MIConnection _mapInfo;
        private string friendlyName = "";


        public StatsReporter(MIConnection miCon, string friendlyName)
        {
            _mapInfo = miCon;
            //Folder names have spaces in them. We will use underscore as our official space naming convention.
            this.friendlyName = friendlyName;
            // With a null connection doStats stays false, so nothing is ever launched.
            if (_mapInfo != null)
            {
                doStats = _mapInfo.DoMBXQuery("DISCOVER", "isStatReporting;").Equals("T");
            }
        }

        public void Start()
        {
            if (doStats)
            {
                var assemblyDir = Assembly.GetExecutingAssembly().Location;
                assemblyDir = Path.GetDirectoryName(assemblyDir);
                assemblyDir += string.Format("\\{0}", USAGE_EXE);
                if (File.Exists(assemblyDir))
                {
                    // Spaces become underscores, so "My Tool" is passed as My_Tool.
                    Process.Start(assemblyDir, string.Format("-RAWID {0} -START", friendlyName.Replace(" ", "_")));
                }
            }
            usageTimer.Start();
        }

        public static StatsReporter StartNew(MIConnection micon, string friendlyName)
        {
            var sr = new StatsReporter(micon, friendlyName);
            sr.Start();
            return sr;
        }

        public void Stop()
        {
            if (doStats)
            {
                usageTimer.Stop();
                TimeSpan duration = usageTimer.Elapsed;

                var assemblyDir = Assembly.GetExecutingAssembly().Location;
                assemblyDir = Path.GetDirectoryName(assemblyDir);
                assemblyDir += string.Format("\\{0}", USAGE_EXE);
                if (File.Exists(assemblyDir))
                {
                    // Floor truncates, so 2.7 s reports 2, and anything under one second is raised
                    // to 1.
                    int seconds = (int) Math.Floor(duration.TotalSeconds);
                    seconds = (seconds == 0) ? 1 : seconds;
                    Process.Start(assemblyDir,
                                  string.Format("-RAWID {0} -UPTIME \"{1}\"", friendlyName.Replace(" ", "_"),
                                                seconds));
                }
            }
        }
    }
}
