using System.Reflection;
using System.Runtime.Serialization;
using DistanceCalculator;
using Xunit;

namespace Galrono.Tests.DistanceCalculator
{
    public class DistanceCalculatorTests
    {
        // The bearing written to the Angle column: degrees clockwise from north, 0 to 360.
        [Theory]
        [InlineData(0, 10, 0)]
        [InlineData(10, 10, 45)]
        [InlineData(10, 0, 90)]
        [InlineData(0, -10, 180)]
        [InlineData(-10, 0, 270)]
        [InlineData(-10, 10, 315)]
        public void Bearing_IsNorthBasedClockwise(double dx, double dy, double expected)
        {
            // The form's constructor connects to the host; the bearing needs none of it.
            object form = FormatterServices.GetUninitializedObject(typeof(DistCalcForm));
            MethodInfo getRotation = typeof(DistCalcForm).GetMethod("GetRotation", BindingFlags.Instance | BindingFlags.NonPublic);
            double bearing = (double)getRotation.Invoke(form, new object[] { 100.0, 200.0, 100.0 + dx, 200.0 + dy });
            Assert.Equal(expected, bearing, 6);
        }
    }
}
