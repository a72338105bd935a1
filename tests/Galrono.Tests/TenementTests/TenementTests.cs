using System.Drawing;
using System.Reflection;
using System.Runtime.Serialization;
using System.Windows.Forms;
using Galrono.Windows.Forms;
using Tenement;
using Xunit;

namespace Galrono.Tests.TenementTests
{
    // Forms are made on the test threads; WinForms under Mono is not safe to use from several at once.
    [Collection("WinForms")]
    public class TenementTests
    {
        [Fact]
        public void StateOutlineHitTest()
        {
            // FormTenementApp's Western Australia outline, in picture pixels.
            Polygon wa = new Polygon(new[] { 74, 108, 74, 24, 65, 19, 44, 36, 30, 49, 7, 62, 3, 79, 13, 103, 12, 119, 27, 126, 46, 124 });
            Assert.True(wa.Contains(new Point(40, 80)));
            Assert.False(wa.Contains(new Point(100, 80)));
            Assert.False(wa.Contains(new Point(5, 20)));
        }

        private static string CoordSys(string state, string datum, string zone)
        {
            FormTenementApp form = (FormTenementApp)FormatterServices.GetUninitializedObject(typeof(FormTenementApp));
            // WA and QLD get an empty zone; only the zoned cases read it.
            foreach (string[] f in new[] { new[] { "_strSelectedState", state }, new[] { "_strDatum", datum }, new[] { "_strUTMZone", zone } })
                typeof(FormTenementApp).GetField(f[0], BindingFlags.Instance | BindingFlags.NonPublic).SetValue(form, f[1]);
            // The form is never shown; the clause is built with only these three fields set.
            return (string)typeof(FormTenementApp).GetMethod("GetCoordSysClause", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(form, null);
        }

        [Fact]
        public void DatumRadio_RecordsTheDatumLastPickedAndWarnsOffTheStateDefault()
        {
            FormTenementApp form = (FormTenementApp)FormatterServices.GetUninitializedObject(typeof(FormTenementApp));
            // The base form's constructor runs; FormTenementApp's own is skipped.
            typeof(UtilityForm).GetConstructor(System.Type.EmptyTypes).Invoke(form, null);
            Reflect.Call(form, "InitializeComponent");
            Reflect.Set(form, "_strDatum", "GDA94");
            Reflect.Set(form, "_strSelectedDatum", "");

            // The state's datum is GDA94, so picking AGD84 shows one warning.
            Assert.Single(Dialogs.Answered(() => Reflect.Get<RadioButton>(form, "radioButtonAGD84").Checked = true));
            Assert.Equal("AGD84", Reflect.Get<string>(form, "_strSelectedDatum"));
            // Going back to the state's own datum shows no warning, and the pick is still
            // recorded.
            Assert.Empty(Dialogs.Answered(() => Reflect.Get<RadioButton>(form, "radioButtonGDA94").Checked = true));
            Assert.Equal("GDA94", Reflect.Get<string>(form, "_strSelectedDatum"));
        }

        [Fact]
        public void CoordSysFollowsStateDatumAndZone()
        {
            // With no zone, the clause has a single number after the projection; a zone switches
            // to the longer projection 8 clause, and the same datum gives the same number in both
            // forms.
            Assert.Equal("Coordsys Earth Projection 1, 116", CoordSys("WA", "GDA94", ""));
            Assert.Equal("Coordsys Earth Projection 1, 12", CoordSys("QLD", "AGD66", ""));
            Assert.Equal("Coordsys Earth Projection 8, 13, \"m\", 147, 0, 0.9996, 500000, 10000000", CoordSys("TAS", "AGD84", "55"));
            Assert.Equal("Coordsys Earth Projection 8, 116, \"m\", 141, 0, 0.9996, 500000, 10000000", CoordSys("VIC", "GDA94", "54"));
        }
    }
}
