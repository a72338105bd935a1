using System;
using System.Drawing;
using System.Reflection;
using System.Runtime.Serialization;
using StateGrid;
using Xunit;

namespace Galrono.Tests.StateGridTests
{
    public class StateGridTests
    {
        [Fact]
        public void Polygon_HitsInsideTheOutlineOnly()
        {
            // Tasmania's outline on the state picture, and a notched (concave) shape.
            Polygon tas = new Polygon(new[] { 143, 153, 150, 156, 156, 150, 159, 152, 159, 162, 153, 169, 145, 163 });
            Assert.True(tas.Contains(new Point(152, 160)));
            Assert.False(tas.Contains(new Point(140, 150)));

            // Vertices are x,y pairs. The notch runs from (10,10) down to (5,5) and up to (0,10),
            // so (5,8) lies in the notch and is outside. At x = 2 the edge is at y = 8, so (2,6)
            // is inside.
            Polygon notched = new Polygon(new[] { 0, 0, 10, 0, 10, 10, 5, 5, 0, 10 });
            Assert.True(notched.Contains(new Point(2, 6)));
            Assert.False(notched.Contains(new Point(5, 8)));
        }

        /// <summary>
        /// A zone gives a Transverse Mercator clause whose central meridian is 6 * zone - 183, so
        /// zone 55 gives 147 and zone 54 gives 141. With no zone the clause has no such parameters.
        /// </summary>
        [Theory]
        [InlineData("WA", "AGD84", "", "Coordsys Earth Projection 1, 13")]
        [InlineData("VIC", "GDA94", "55", "Coordsys Earth Projection 8, 116, \"m\", 147, 0, 0.9996, 500000, 10000000")]
        [InlineData("TAS", "AGD66", "54", "Coordsys Earth Projection 8, 12, \"m\", 141, 0, 0.9996, 500000, 10000000")]
        public void CoordSysClause_FollowsDatumStateAndZone(string state, string datum, string zone, string clause)
        {
            // Only the three fields GetCoordSysClause reads are set.
            FormStateGrid form = (FormStateGrid)FormatterServices.GetUninitializedObject(typeof(FormStateGrid));
            BindingFlags any = BindingFlags.Instance | BindingFlags.NonPublic;
            typeof(FormStateGrid).GetField("_strSelectedState", any).SetValue(form, state);
            typeof(FormStateGrid).GetField("_strDatum", any).SetValue(form, datum);
            typeof(FormStateGrid).GetField("_strUTMZone", any).SetValue(form, zone);
            Assert.Equal(clause, typeof(FormStateGrid).GetMethod("GetCoordSysClause", any).Invoke(form, null));
        }

        [Fact]
        public void DatumChangedBackToTheStateDefault_LeavesNoOverride()
        {
            FormStateGrid form = (FormStateGrid)FormatterServices.GetUninitializedObject(typeof(FormStateGrid));
            typeof(Galrono.Windows.Forms.UtilityForm).GetConstructor(Type.EmptyTypes).Invoke(form, null);
            BindingFlags any = BindingFlags.Instance | BindingFlags.NonPublic;
            typeof(FormStateGrid).GetField("_strDatum", any).SetValue(form, "GDA94");
            Dialogs.Answered(() =>
            {
                Reflect.Call(form, "radioButtonDatum_CheckedChanged", new System.Windows.Forms.RadioButton { Tag = "AGD66", Checked = true }, EventArgs.Empty);
                Reflect.Call(form, "radioButtonDatum_CheckedChanged", new System.Windows.Forms.RadioButton { Tag = "GDA94", Checked = true }, EventArgs.Empty);
            });
            // Going back to the datum already in _strDatum clears the override to "" rather than
            // storing GDA94 again.
            Assert.Equal("", typeof(FormStateGrid).GetField("_strSelectedDatum", any).GetValue(form));
        }
    }
}
