/*
 * Exercises Galrono's Windows Forms pieces: the progress bar and its nested progress groups, the
 * pen and symbol pickers, the single-instance check, UtilityControl's closing and the modal
 * ProgressWindow. Tests that reach the host swap a recording fake into private fields through
 * Reflect. The ProgressWindow test drives a pool-thread job against the window's modal loop.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Windows.Forms;
using Galrono;
using Galrono.Windows.Forms;
using Galrono.Windows;
using Interop.MapInfo;
using Xunit;
using GalronoProgressBar = Galrono.Windows.Forms.ProgressBar;

namespace Galrono.Tests.GalronoWindows
{
    public class ProgressBarTests
    {
        private static double Shown(GalronoProgressBar bar)
        {
            // Reports progress as a fraction of the bar's own range, so the checks hold whatever
            // scale the bar uses internally.
            return (bar.Value - bar.Minimum) / (double)(bar.Maximum - bar.Minimum);
        }

        [Fact]
        public void BeginClearsAbortAndStepsMoveTheBarThroughTheRange()
        {
            using (var bar = new GalronoProgressBar())
            {
                bar.IsAborting = true;
                bar.Begin(10, 20);
                Assert.False(bar.IsAborting);

                // With Begin(10, 20), step 15 is (15 - 10) / 10 = 0.5, and two more make 17, or
                // 0.7.
                bar.StepTo(15);
                Assert.Equal(0.5, Shown(bar), 3);
                bar.Increment(2);
                Assert.Equal(0.7, Shown(bar), 3);
                // Ten more would reach 27, past the end, but the bar stops at 1.0.
                bar.Increment(10);
                Assert.Equal(1.0, Shown(bar), 3);
            }
        }

        [Fact]
        public void AProgressGroupFillsTheParentsNextStepAndSharesItsAbort()
        {
            using (var bar = new GalronoProgressBar())
            {
                bar.Begin(0, 4);
                // With four steps, step 1 shows 0.25, and the group fills the span up to step 2.
                bar.StepTo(1);
                IProgressCallback group = bar.CreateProgressGroup();
                group.Begin(0, 2);
                group.Increment(1);
                // One of the group's two steps covers half of that quarter: 0.25 + 0.5 × 0.25 =
                // 0.375. End completes the step, giving 0.5.
                Assert.Equal(0.375, Shown(bar), 3);
                group.End();
                Assert.Equal(0.5, Shown(bar), 3);

                bar.IsAborting = true;
                // The group reads its abort from the parent, so setting it on the bar is seen
                // through the group.
                Assert.True(group.IsAborting);
            }
        }
    }

    public class PickPenFormTests
    {
        [Fact]
        public void PenClauseIsReadOnlyWhenWhole()
        {
            using (var form = new PickPenForm())
            {
                form.PenClause = "Pen(3, 5, 255)";
                Assert.Equal("Pen(3, 5, 255)", form.PenClause);
                // A partial clause does not replace the whole one, so the pattern is still 5 from
                // the earlier clause.
                form.PenClause = "Pen(3)";
                Assert.Equal(3, form.PenWidth);
                Assert.Equal(5, form.PenPattern);
            }
        }
    }

    public class PickSymbolFormTests
    {
        [Fact]
        public void ASymbolPastTheFacesLastCodeOpensOnTheFirstSymbol()
        {
            using (var form = new PickSymbolForm())
            {
                ((ComboBox)Reflect.Get(form, "fontNameCombo")).Items.Add("MapInfo Symbols");
                // Symbol code 70 is past the last code the face has, so the list opens at index 0.
                form.SymbolClause = "Symbol(70, 255, 12, \"MapInfo Symbols\", 0, 0)";
                form.Show();
                Assert.Equal(0, ((ListBox)Reflect.Get(form, "symbolList")).SelectedIndex);
                Assert.Equal("\u001f", form.SymbolChar);
            }
        }
    }

    public class SingleInstanceTests
    {
        // A window of this program (the test assembly), as a program's entry opens its form.
        private class ProgramWindow : System.Windows.Forms.Form
        {
        }

        [Fact]
        public void AProgramCountsAsRunningOnlyWhileAWindowOfItIsOpen()
        {
            // The host runs every program in its own process: an entry is called, its form shown
            // and closed, and the entry is called again.
            Galrono.Windows.Forms.SingleInstance.IsAlreadyRunning();
            using (ProgramWindow window = new ProgramWindow())
            {
                window.Show();
                Assert.True(Galrono.Windows.Forms.SingleInstance.IsAlreadyRunning());
                window.Close();
            }
            Assert.False(Galrono.Windows.Forms.SingleInstance.IsAlreadyRunning());
        }
    }

    public class UtilityControlTests
    {
        // Plays the host: the commands sent to its main module are recorded.
        private class Host : DMapInfo, DMBApplications, DMapBasicApplication
        {
            /// <summary>
            /// Holds commands sent through DMapBasicApplication.Do, while DMapInfo.Do discards
            /// them.
            /// </summary>
            public readonly List<string> Done = new List<string>();
            public string Eval(string expression) { return ""; }
            public void Do(string command) { }
            /// <summary>
            /// MBApplications and Item both return this object, so any application looked up lands
            /// on the same recorder.
            /// </summary>
            public object MBApplications { get { return this; } }
            public object Item(object index) { return this; }
            string DMapBasicApplication.Eval(string expression) { return ""; }
            void DMapBasicApplication.Do(string command) { Done.Add(command); }
            public object MBGlobals { get { return null; } }
        }

        [Fact]
        public void ACancelledCloseLeavesTheModuleOpen_AndALaterCloseClosesIt()
        {
            Host host = new Host();
            MIConnection mapInfo = Hosts.WithoutHost();
            Reflect.Set(mapInfo, "_mapInfoApp", host);
            using (UtilityControl control = new UtilityControl())
            {
                Reflect.Set(control, "_mapInfo", mapInfo);
                // As the control's load starts it.
                Reflect.Set(control, "stats", new Galrono.UsageStats.StatsReporter(null, "Tool"));
                bool cancel = true;
                // The handler reads cancel when each close is attempted, so flipping it between
                // the two Close calls changes the outcome.
                control.FormClosing += (sender, e) => e.Cancel = cancel;

                control.Close();
                Assert.Empty(host.Done);

                cancel = false;
                control.Close();
                // Only the uncancelled close sends a command, and exactly one that starts with
                // CloseMBX;.
                Assert.Single(host.Done, command => command.StartsWith("CloseMBX;"));
            }
        }
    }

    public class ProgressWindowTests
    {
        [Fact]
        public void CancelAsksTheJobToStop_AndTheWindowClosesWhenTheJobEnds()
        {
            // As 3D scenery is built: the job runs on a pool thread behind the modal window.
            using (ProgressWindow window = new ProgressWindow())
            {
                bool stillShownOnCancel = false, endedBeforeClose = false;
                Exception error = null;
                window.Begin(0, 10);
                window.Shown += delegate
                {
                    // BeginInvoke defers the click until the modal loop of ShowDialog is running.
                    window.BeginInvoke((MethodInvoker)delegate { Reflect.Get<Button>(window, "_cancel").PerformClick(); });
                };
                ThreadPool.QueueUserWorkItem(delegate
                {
                    try
                    {
                        // The job polls IsAborting every 10 ms for at most 500 passes, then waits
                        // 200 ms more before reading Visible. A window that closed on cancel would
                        // be caught there.
                        for (int i = 0; i < 500 && !window.IsAborting; i++)
                            Thread.Sleep(10);
                        Thread.Sleep(200);
                        stillShownOnCancel = window.Visible;
                        endedBeforeClose = true;
                        // End is called from the pool thread and is what ends the dialog.
                        window.End();
                    }
                    catch (Exception e)
                    {
                        // Exceptions are kept for the test thread to assert on, since one left
                        // unhandled on a pool thread would end the process.
                        error = e;
                    }
                });

                // Events an earlier test left queued are handled first, so that none ends the modal loop.
                System.Windows.Forms.Application.DoEvents();
                window.ShowDialog();

                Assert.True(window.IsAborting);
                Assert.True(stillShownOnCancel);
                Assert.True(endedBeforeClose);
                // Gives the job time to leave End before error is read.
                Thread.Sleep(100);
                Assert.Null(error);
            }
        }
    }
}
