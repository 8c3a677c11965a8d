// The radial mode part of the gradient background editor (ThemeGradientBackgroundEditor of both editions), in no
// part, written from its callers: it sets a RadialGradient's centre on the centre picker (GradientCenterEditor),
// drawn in the colours being edited.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using C1.Win.C1Themes;

namespace GardeRel.Controls.BackgroundEditor
{
    [ToolboxItem(true)]
    public class RadialGradientEditor : GradientModeEditor
    {
        private GradientCenterEditor gceCenter;

        public RadialGradientEditor()
        {
            gceCenter = new GradientCenterEditor();
            gceCenter.Dock = DockStyle.Fill;
            gceCenter.Name = "gceCenter";
            gceCenter.GradientCenterChanged += gceCenter_GradientCenterChanged;
            Controls.Add(gceCenter);
            Name = "RadialGradientEditor";
            Size = new Size(260, 85);
        }

        /// <summary>The centre, in percent.</summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Point Center
        {
            get { return gceCenter.GradientCenter; }
            set { gceCenter.GradientCenter = value; }
        }

        /// <summary>Loads the centre of a radial mode; another mode, or an unresolved centre, loads the default one.</summary>
        public override void Init(ThemeGradientBackgroundEditor owner, GradientModeBase mode)
        {
            base.Init(owner, mode);
            BeginUpdate();
            try
            {
                Point center;
                RadialGradient radial = mode as RadialGradient;
                if (radial == null || !radial.Center.TryGetValue(out center))
                    center = ThemeGradientCenterValue.DefaultValue;
                Center = center;
            }
            finally
            {
                EndUpdate();
            }
        }

        public override GradientModeBase GetMode()
        {
            return new RadialGradient(Center);
        }

        /// <summary>The colours go from the first at the edge to the last at the centre.</summary>
        public override void UpdateColors(GradientColors colors)
        {
            Color color1, color2;
            Blend blend;
            ColorBlend colorBlend;
            GetPreviewColors(colors, out color1, out color2, out blend, out colorBlend);
            gceCenter.SurroundColor = color1;
            gceCenter.CenterColor = color2;
            gceCenter.Blend = blend;
            gceCenter.InterpolationColors = colorBlend;
        }

        private void gceCenter_GradientCenterChanged(object sender, EventArgs e)
        {
            if (UpdateLocked) return;
            OnChanged();
        }
    }
}
