using Galrono;
using Galrono.Windows;
using Xunit;
using GalronoProgressBar = Galrono.Windows.Forms.ProgressBar;

namespace Galrono.Tests.GalronoWindows
{
    public class ProgressBarTests
    {
        private static double Shown(GalronoProgressBar bar)
        {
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

                bar.StepTo(15);
                Assert.Equal(0.5, Shown(bar), 3);
                bar.Increment(2);
                Assert.Equal(0.7, Shown(bar), 3);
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
                bar.StepTo(1);
                IProgressCallback group = bar.CreateProgressGroup();
                group.Begin(0, 2);
                group.Increment(1);
                Assert.Equal(0.375, Shown(bar), 3);
                group.End();
                Assert.Equal(0.5, Shown(bar), 3);

                bar.IsAborting = true;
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
                form.PenClause = "Pen(3)";
                Assert.Equal(3, form.PenWidth);
                Assert.Equal(5, form.PenPattern);
            }
        }
    }

    public class SingleInstanceTests
    {
        [Fact]
        public void ASecondCheckFromTheSameProgramFindsItRunning()
        {
            Galrono.Windows.Forms.SingleInstance.IsAlreadyRunning();
            Assert.True(Galrono.Windows.Forms.SingleInstance.IsAlreadyRunning());
        }
    }
}
