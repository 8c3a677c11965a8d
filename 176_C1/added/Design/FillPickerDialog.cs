// The 2D chart designer's fill picker (FillPickerForm, internal) as other designers open it: the report designer's
// chart fill button (236's FillPickerButton) edits a fill through it.
using System.Drawing;
using System.Windows.Forms;
using C1.Win.C1Chart.Designer;

namespace C1.Win.C1Chart
{
    /// <summary>Opens the chart's fill picker on a fill and answers the fill picked.</summary>
    public static class FillPickerDialog
    {
        /// <summary>
        /// Shows the fill picker below <paramref name="owner"/> on the given fill, and returns the fill it closed with.
        /// With <paramref name="editOpacity"/> false the opacity is not offered; with <paramref name="noMode"/> true
        /// none of its modes (plain, gradient, pattern) is selected at first (a fill of another kind, e.g. a texture).
        /// </summary>
        public static void Show(Control owner, ref Color color1, ref Color color2, ref GradientStyleEnum gradientStyle,
            ref HatchStyleEnum hatchStyle, ref bool opaque, bool editOpacity, bool noMode)
        {
            using (FillPickerForm form = new FillPickerForm(owner))
            {
                form.Color1 = color1;
                form.Color2 = color2;
                form.HathcStyle = hatchStyle;
                form.GradientStyle = gradientStyle;
                form.Opaque = opaque;
                form.cbOpaque.Visible = editOpacity;
                if (noMode)
                {
                    form.rbGradient.Checked = false;
                    form.rbPattern.Checked = false;
                    form.rbSimple.Checked = false;
                }
                form.ShowDialog();
                color1 = form.Color1;
                color2 = form.Color2;
                hatchStyle = form.HathcStyle;
                gradientStyle = form.GradientStyle;
                opaque = form.Opaque;
            }
        }
    }
}
