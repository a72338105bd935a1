/*
 * Tests for the section creator. They drive the main form's validating handlers and its
 * multiple-section and multiple-plan options, check that the options form keeps a section top,
 * check when the 3D preview draws the envelope, and check output names. NewForm builds the form
 * without its own constructor: it runs the base form constructor, then the designer code, then
 * puts an MIConnection and a SectionCreatorEngine into the form's private fields. Controls are set
 * by field name, and Validating runs a handler and reports whether it let the input pass.
 */
using System;
using System.ComponentModel;
using System.Reflection;
using System.Runtime.Serialization;
using System.Windows.Forms;
using Galrono;
using Galrono.Drillholes.SectionCreator;
using SectionCreator;
using Xunit;

namespace Galrono.Tests.SectionCreatorFormTests
{
    public class SectionCreatorFormTests
    {
        /// <summary>
        /// These flags find the form's private instance fields.
        /// </summary>
        const BindingFlags Any = BindingFlags.Instance | BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public;

        /// <summary>
        /// The form's controls and an engine, without the host: the constructor would connect to
        /// it, so only the base form is constructed before the designer code runs.
        /// </summary>
        static SectionCreatorForm NewForm(out SectionCreatorEngine engine)
        {
            // No constructor runs here, so the base constructor is invoked on this same instance
            // next. It must run before InitializeComponent, which adds controls to the form.
            var form = (SectionCreatorForm)FormatterServices.GetUninitializedObject(typeof(SectionCreatorForm));
            typeof(Galrono.Windows.Forms.UtilityForm).GetConstructor(Type.EmptyTypes).Invoke(form, null);
            Reflect.Call(form, "InitializeComponent");
            var mapInfo = new MIConnection(false);
            // The engine is made over the same connection that the form is given.
            engine = new SectionCreatorEngine(mapInfo, null);
            typeof(SectionCreatorForm).GetField("_mapInfo", Any).SetValue(form, mapInfo);
            typeof(SectionCreatorForm).GetField("_sectionEngine", Any).SetValue(form, engine);
            return form;
        }

        static bool Validating(object form, string handler)
        {
            var e = new CancelEventArgs();
            // Two arguments are passed, so Reflect.Call picks the handler taking (sender,
            // CancelEventArgs).
            Reflect.Call(form, handler, form, e);
            // True means the handler did not set Cancel, so the input was accepted.
            return !e.Cancel;
        }

        [Fact]
        public void EnvelopeDefinesTheSectionLineOnlyWhenAllValuesAreNumeric()
        {
            SectionCreatorEngine engine;
            using (var form = NewForm(out engine))
            {
                Reflect.Get<TextBox>(form, "textBoxEnvelopeOriginE").Text = "1000";
                Reflect.Get<TextBox>(form, "textBoxEnvelopeOriginN").Text = "north";
                Reflect.Get<TextBox>(form, "textBoxEnvelopeLength").Text = "100";
                Reflect.Get<TextBox>(form, "textBoxEnvelopeOrientation").Text = "90";
                Reflect.Get<ComboBox>(form, "comboBoxEnvelopeWidth").Text = "20";
                // The northing "north" is not numeric, so validation cancels.
                Assert.False(Validating(form, "groupBoxEnvelope_Validating"));

                Reflect.Get<TextBox>(form, "textBoxEnvelopeOriginN").Text = "5000";
                // Origin (1000, 5000) with length 100 at orientation 90 runs east. The line's
                // second point is then X = 1000 + 100 = 1100, Y = 5000.
                Assert.True(Validating(form, "groupBoxEnvelope_Validating"));
                // Six decimal places allows for the small residue that the trigonometry leaves.
                Assert.Equal(1100, engine.SectionPolyline[1].X, 6);
                Assert.Equal(5000, engine.SectionPolyline[1].Y, 6);
                // The width comes from the combo box text.
                Assert.Equal(20, engine.SectionEnvelopeWidth);
            }
        }

        [Fact]
        public void MultipleSectionsStepSquareToTheLineTowardsTheChosenSide()
        {
            SectionCreatorEngine engine;
            using (var form = NewForm(out engine))
            {
                engine.PlotType = SectionCreatorEngine.PlotTypes.Section;
                engine.SectionPolyline = new[] { new Galrono.Core.Geometry.DPoint(1000, 5000), new Galrono.Core.Geometry.DPoint(1100, 5000) };
                Reflect.Get<CheckBox>(form, "checkBoxGenerateMultipleSections").Checked = true;
                Reflect.Get<TextBox>(form, "textBoxPrefix").Text = "S";
                Reflect.Get<TextBox>(form, "textBoxOffsetMultiSection").Text = "50";
                Reflect.Get<ComboBox>(form, "comboBoxMultiSectNameSuffix").SelectedIndex = 0;
                Reflect.Get<RadioButton>(form, "offsetTowardsLeftRB").Checked = true;
                // The test calls no handler, so the form rebuilds _selectedLines from the change
                // events these control settings raise.
                Reflect.Get<NumericUpDown>(form, "numericUpDownNumMultiSections").Value = 3;

                var lines = Reflect.Get<SectionLine[]>(form, "_selectedLines");
                Assert.Equal(3, lines.Length);
                // The line runs east, so its left side is north.
                Assert.Equal(5100, lines[2].Line[0].Y, 6);
                // The prefix "S" is joined by "_" to the suffix chosen by index 0, which here is
                // the line's northing, 5050.
                Assert.Equal("S_N5050", lines[1].Attributes[SectionCreatorEngine.NAME_TEMPLATE_FIELD]);

                Reflect.Get<TextBox>(form, "textBoxOffsetMultiSection").Text = "wide";
                // An offset of "wide" is not a number, so validation cancels.
                Assert.False(Validating(form, "groupBoxGenerateMultipleSections_Validating"));
            }
        }

        [Fact]
        public void MultiplePlansStepFromTheCentralElevation()
        {
            SectionCreatorEngine engine;
            using (var form = NewForm(out engine))
            {
                engine.PlotType = SectionCreatorEngine.PlotTypes.Plan;
                Reflect.Get<TextBox>(form, "textBoxCentralElevation").Text = "100";
                Reflect.Get<TextBox>(form, "textBoxElevationWidth").Text = "10";
                // Central elevation 100 and width 10 are both numeric, so the plan group
                // validates.
                Assert.True(Validating(form, "groupBoxPlan_Validating"));
                Reflect.Get<CheckBox>(form, "checkBoxGenerateMultipleSections").Checked = true;
                Reflect.Get<TextBox>(form, "textBoxOffsetMultiPlan").Text = "25";
                Reflect.Get<ComboBox>(form, "comboBoxMultiPlanNameSuffix").SelectedIndex = 1;
                Reflect.Get<RadioButton>(form, "offsetTowardsLeftRB").Checked = true;
                Reflect.Get<NumericUpDown>(form, "numericUpDownNumMultiSections").Value = 3;

                var lines = Reflect.Get<SectionLine[]>(form, "_selectedLines");
                Assert.Equal(SectionCreatorEngine.PlotTypes.Plan, engine.PlotType);
                // Plans step down by 25 from 100, so the third is at 100 - 2 × 25 = 50.
                Assert.Equal(50, lines[2].Z);
                // With suffix choice 1, the third plan is named "C".
                Assert.Equal("C", lines[2].Attributes[SectionCreatorEngine.NAME_TEMPLATE_FIELD]);
            }
        }

        [Fact]
        public void OptionsKeepTheSectionTopTheCallerSet()
        {
            // The options form takes only an engine, so no host-free construction is needed here.
            var engine = new SectionCreatorEngine(new MIConnection(false), null);
            using (var options = new FormOptions(engine))
            {
                options.SectionOriginZ = 250.5;
                // The top is set before the Load handler runs, and it must survive both Load and
                // OK.
                Reflect.Call(options, "FormOptions_Load", options, EventArgs.Empty);
                Reflect.Call(options, "buttonOK_Click", options, EventArgs.Empty);
                Assert.Equal(250.5, options.SectionOriginZ);
            }
        }

        [Fact]
        public void ThePreviewShowsTheSectionEnvelopeOnceItsOriginIsSet()
        {
            var engine = new SectionCreatorEngine(new MIConnection(false), null);
            engine.PlotType = SectionCreatorEngine.PlotTypes.Section;
            engine.SectionLength = 100;
            using (var preview = new FormPreview3D(engine.MapInfo, null, engine))
            {
                var control = Reflect.Get<Galrono.Windows.Drillhole.Threed.PreviewDrillholeProject>(preview, "previewDrillholeProject");
                // No origin has been set yet, so no section line is drawn.
                preview.Update3DView(null, new string[0], 1, 0, null);
                Assert.Empty(control.SectionLines);

                // An origin on the line X = Y is as set as any other.
                engine.SectionOriginX = 1000;
                engine.SectionOriginY = 1000;
                preview.Update3DView(null, new string[0], 1, 0, null);
                // Once an origin is set, exactly one section line is drawn.
                Assert.Single(control.SectionLines);
            }
        }

        [Fact]
        public void OutputNamesMustBeGivenShortAndValidTableNames()
        {
            // CheckOutputName is static. It returns null for an acceptable name and a non-null
            // value otherwise.
            Assert.Null(Reflect.CallDeclared(null, typeof(SectionCreatorForm), "CheckOutputName", "Section_1"));
            Assert.NotNull(Reflect.CallDeclared(null, typeof(SectionCreatorForm), "CheckOutputName", ""));
            // A name of 26 characters is too long.
            Assert.NotNull(Reflect.CallDeclared(null, typeof(SectionCreatorForm), "CheckOutputName", new string('A', 26)));
            Assert.NotNull(Reflect.CallDeclared(null, typeof(SectionCreatorForm), "CheckOutputName", "North 1"));
            // A space or a leading digit makes the name invalid as a table name.
            Assert.NotNull(Reflect.CallDeclared(null, typeof(SectionCreatorForm), "CheckOutputName", "1Section"));
        }
    }
}
