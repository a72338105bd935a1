/*
 * Declares the settings for one plot axis: its numeric range and step, switches for tics, title,
 * grid, minor grid, zero line and powers of ten, pen widths and dash lengths for the major and
 * minor grid lines, title and label text, and two font specs. Every member is a property, so the
 * interface holds only state; how an implementation draws or checks these values is not fixed
 * here.
 */
using System;
using System.Drawing;
using Galrono.Core;

namespace Graphing
{
    /// <summary>
    /// IGraphDisplay exposes three of these through XAxis, YAxis and ZAxis, so one axis shape
    /// serves all three directions.
    /// </summary>
    public interface IAxis
    {
        // Range and steps
        double Min
        {
            get;
            set;
        }
        double Max
        {
            get;
            set;
        }
        /// <summary>
        /// StepAuto and Step are separate settable members, and the interface itself does not say
        /// which one takes effect when both are set.
        /// </summary>
        bool StepAuto
        {
            get;
            set;
        }
        double Step
        {
            get;
            set;
        }

        // Visibility flags
        bool IsTic
        {
            get;
            set;
        }
        bool IsShowTitle
        {
            get;
            set;
        }
        bool IsShowGrid
        {
            get;
            set;
        }
        bool IsVisible
        {
            get;
            set;
        }
        bool IsUseTenPower
        {
            get;
            set;
        }
        bool IsShowMinorGrid
        {
            get;
            set;
        }
        bool IsZeroLine
        {
            get;
            set;
        }

        // Tics
        float TicSize
        {
            get;
            set;
        }
        float TicPenWidth
        {
            get;
            set;
        }

        // Colors and grid pens
        Color Color
        {
            get;
            set;
        }
        Color GridColor
        {
            get;
            set;
        }
        float GridDashOff
        {
            get;
            set;
        }
        float GridDashOn
        {
            get;
            set;
        }
        float GridPenWidth
        {
            get;
            set;
        }
        float MinorGridDashOff
        {
            get;
            set;
        }
        float MinorGridDashOn
        {
            get;
            set;
        }
        float MinorGridPenWidth
        {
            get;
            set;
        }

        // Title and labels
        string Title
        {
            get;
            set;
        }
        AxisType Type
        {
            get;
            set;
        }
        /// <summary>
        /// TextLabels is replaced as a whole array, beside Type; IDerrivedPoints offers both kinds
        /// of value per graph through AxisXType and AxisXLabels.
        /// </summary>
        string[] TextLabels
        {
            get;
            set;
        }
        string LabelFormat
        {
            get;
            set;
        }
        int LabelAngle
        {
            get;
            set;
        }

        // Fonts
        FontSpec TitleFontSpec
        {
            // TitleFontSpec, ScaleFontSpec and UserProperties have no setters, so callers cannot
            // swap these objects through the interface and can only work with the instance
            // returned.
            get;
        }
        FontSpec ScaleFontSpec
        {
            get;
        }

        PropertyBag UserProperties
        {
            get;
        }
    }
}
