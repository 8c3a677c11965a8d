// The multi-colour part of the gradient background editor (ThemeGradientBackgroundEditor of both editions), in no
// part, written from its callers: it edits a MultiColorGradient's colour blend in 074's ThemeColorBlendEditor.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using C1.Win.C1Themes;

namespace GardeRel.Controls.BackgroundEditor
{
    [ToolboxItem(true)]
    public class MultiColorEditor : GradientColorsEditor
    {
        private ThemeColorBlendEditor cbeColors;

        public MultiColorEditor()
        {
            cbeColors = new ThemeColorBlendEditor();
            cbeColors.Dock = DockStyle.Fill;
            cbeColors.Name = "cbeColors";
            cbeColors.Changed += cbeColors_Changed;
            Controls.Add(cbeColors);
            Name = "MultiColorEditor";
            Size = new Size(300, 180);
        }

        /// <summary>Loads the gradient's colours; colours of another kind, or unresolved ones, load the default blend.</summary>
        public override void Init(ThemeGradientBackgroundEditor owner, GradientColors colors)
        {
            base.Init(owner, colors);
            BeginUpdate();
            try
            {
                cbeColors.AllowTransparent = (BackgroundFlags & BackgroundFlags.AllowTransparent) != 0;
                cbeColors.Init(ThemeHandler, ThemeSection);
                ThemeColorBlend blend = null;
                MultiColorGradient multi = colors as MultiColorGradient;
                if (multi == null || !multi.Colors.TryGetValue(out blend) || blend == null || !blend.Valid)
                    blend = ThemeColorBlend.Default;
                cbeColors.SetColorBlend(blend);
            }
            finally
            {
                EndUpdate();
            }
        }

        /// <summary>A colour blend needs at least two colours.</summary>
        public override bool IsValid()
        {
            ThemeColorBlend blend = cbeColors.GetColorBlend();
            if (blend == null || !blend.Valid)
            {
                cbeColors.Focus();
                Utils.Utils.MError(this, Strings.BackgroundEditor.ColorOfGradientNotSpecified);
                return false;
            }
            return base.IsValid();
        }

        public override GradientColors GetColors()
        {
            ThemeColorBlend blend = cbeColors.GetColorBlend();
            if (blend == null || !blend.Valid)
                return null;
            return new MultiColorGradient(blend);
        }

        private void cbeColors_Changed(object sender, EventArgs e)
        {
            if (UpdateLocked) return;
            OnChanged();
        }
    }
}
