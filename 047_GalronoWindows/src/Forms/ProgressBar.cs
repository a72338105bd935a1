using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace Galrono.Windows.Forms
{
    /// <summary>
    /// A progress bar that a job reports to through IProgressCallback. Begin sets the job's range
    /// and clears IsAborting; a form's cancel button sets IsAborting, which the job polls.
    /// A progress group spans the parent's next step, so nested jobs move the bar smoothly.
    /// </summary>
    public class ProgressBar : System.Windows.Forms.ProgressBar, IProgressCallback
    {
        private const int Resolution = 1000;

        private int _minimum;
        private int _maximum;
        private int _position;

        [DefaultValue(false)]
        public bool IsAborting { get; set; }

        public void Begin(int minimum, int maximum)
        {
            IsAborting = false;
            _minimum = minimum;
            _maximum = maximum;
            _position = minimum;
            ShowFraction(0.0);
        }

        public void SetText(string text)
        {
            Text = text;
        }

        public void StepTo(int value)
        {
            _position = value;
            ShowFraction(Fraction(_minimum, _maximum, _position));
        }

        public void Increment(int value)
        {
            StepTo(_position + value);
        }

        public IProgressCallback CreateProgressGroup()
        {
            double start = Fraction(_minimum, _maximum, _position);
            return new ProgressGroup(this, start, Fraction(_minimum, _maximum, _position + 1) - start);
        }

        public void End()
        {
            ShowFraction(1.0);
        }

        /// <summary>
        /// Where value lies in minimum..maximum, from 0 to 1.
        /// </summary>
        private static double Fraction(int minimum, int maximum, int value)
        {
            if (maximum <= minimum)
                return 0.0;
            return Math.Max(0.0, Math.Min(1.0, (value - minimum) / (double)(maximum - minimum)));
        }

        /// <summary>
        /// Moves the bar to a fraction of its length; from another thread the move is posted to
        /// the bar's thread, on its own thread pending messages are handled so the bar paints and
        /// a cancel click gets through.
        /// </summary>
        private void ShowFraction(double fraction)
        {
            if (InvokeRequired)
            {
                BeginInvoke(new Action<double>(ShowFraction), fraction);
                return;
            }
            Minimum = 0;
            Maximum = Resolution;
            Value = (int)Math.Round(fraction * Resolution);
            Application.DoEvents();
        }

        private class ProgressGroup : IProgressCallback
        {
            private ProgressBar _bar;
            private double _start;
            private double _span;
            private int _minimum;
            private int _maximum;
            private int _position;

            public ProgressGroup(ProgressBar bar, double start, double span)
            {
                _bar = bar;
                _start = start;
                _span = span;
            }

            public bool IsAborting
            {
                get { return _bar.IsAborting; }
            }

            public void Begin(int minimum, int maximum)
            {
                _minimum = minimum;
                _maximum = maximum;
                _position = minimum;
                _bar.ShowFraction(_start);
            }

            public void SetText(string text)
            {
                _bar.SetText(text);
            }

            public void StepTo(int value)
            {
                _position = value;
                _bar.ShowFraction(_start + _span * Fraction(_minimum, _maximum, _position));
            }

            public void Increment(int value)
            {
                StepTo(_position + value);
            }

            public IProgressCallback CreateProgressGroup()
            {
                double start = Fraction(_minimum, _maximum, _position);
                return new ProgressGroup(_bar, _start + _span * start,
                    _span * (Fraction(_minimum, _maximum, _position + 1) - start));
            }

            public void End()
            {
                _bar.ShowFraction(_start + _span);
            }
        }
    }
}
