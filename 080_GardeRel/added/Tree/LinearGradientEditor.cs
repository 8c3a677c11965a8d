// The linear mode part of the gradient background editor (ThemeGradientBackgroundEditor of both editions), in no
// part, written from its callers: it chooses a LinearGradient's direction from the four the library holds, each
// shown as a swatch in the colours being edited.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using C1.Win.C1Themes;
using ThemeLinearGradientMode = C1.Win.C1Themes.LinearGradientMode;

namespace GardeRel.Controls.BackgroundEditor
{
    [ToolboxItem(true)]
    public class LinearGradientEditor : GradientModeEditor
    {
        private static readonly ThemeLinearGradientMode[] s_Modes =
        {
            ThemeLinearGradientMode.Horizontal, ThemeLinearGradientMode.Vertical,
            ThemeLinearGradientMode.DiagonalDown, ThemeLinearGradientMode.DiagonalUp
        };

        private ListBox lbModes;
        private Color _color1 = Color.White;
        private Color _color2 = Color.Black;
        private Blend _blend;
        private ColorBlend _colorBlend;

        public LinearGradientEditor()
        {
            lbModes = new ListBox();
            lbModes.Dock = DockStyle.Fill;
            lbModes.BorderStyle = BorderStyle.None;
            lbModes.DrawMode = DrawMode.OwnerDrawFixed;
            lbModes.ItemHeight = 20;
            lbModes.IntegralHeight = false;
            lbModes.Name = "lbModes";
            foreach (ThemeLinearGradientMode mode in s_Modes)
                lbModes.Items.Add(mode);
            lbModes.SelectedIndex = 0;
            lbModes.DrawItem += lbModes_DrawItem;
            lbModes.SelectedIndexChanged += lbModes_SelectedIndexChanged;
            Controls.Add(lbModes);
            Name = "LinearGradientEditor";
            Size = new Size(260, 85);
        }

        /// <summary>The direction chosen.</summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public ThemeLinearGradientMode Mode
        {
            get { return lbModes.SelectedIndex < 0 ? ThemeLinearGradientMode.Horizontal : (ThemeLinearGradientMode)lbModes.SelectedItem; }
            set { lbModes.SelectedIndex = Array.IndexOf(s_Modes, value); }
        }

        /// <summary>Loads the direction of a linear mode; another mode, or an unresolved direction, loads horizontal.</summary>
        public override void Init(ThemeGradientBackgroundEditor owner, GradientModeBase mode)
        {
            base.Init(owner, mode);
            BeginUpdate();
            try
            {
                ThemeLinearGradientMode value;
                LinearGradient linear = mode as LinearGradient;
                if (linear == null || !linear.Mode.TryGetValue(out value) || Array.IndexOf(s_Modes, value) < 0)
                    value = ThemeLinearGradientMode.Horizontal;
                Mode = value;
            }
            finally
            {
                EndUpdate();
            }
        }

        public override GradientModeBase GetMode()
        {
            return new LinearGradient(new ThemeEnumValue<ThemeLinearGradientMode>(Mode));
        }

        public override void UpdateColors(GradientColors colors)
        {
            GetPreviewColors(colors, out _color1, out _color2, out _blend, out _colorBlend);
            lbModes.Invalidate();
        }

        private static float GetAngle(ThemeLinearGradientMode mode)
        {
            switch (mode)
            {
                case ThemeLinearGradientMode.Vertical: return 90f;
                case ThemeLinearGradientMode.DiagonalDown: return 45f;
                case ThemeLinearGradientMode.DiagonalUp: return 135f;
                default: return 0f;
            }
        }

        private void lbModes_DrawItem(object sender, DrawItemEventArgs e)
        {
            if (e.Index < 0) return;
            e.DrawBackground();
            ThemeLinearGradientMode mode = (ThemeLinearGradientMode)lbModes.Items[e.Index];
            Rectangle swatch = new Rectangle(e.Bounds.X + 2, e.Bounds.Y + 2, 32, e.Bounds.Height - 4);
            if (swatch.Width > 0 && swatch.Height > 0)
            {
                using (LinearGradientBrush brush = new LinearGradientBrush(swatch, _color1, _color2, GetAngle(mode)))
                {
                    if (_colorBlend != null) brush.InterpolationColors = _colorBlend;
                    else if (_blend != null) brush.Blend = _blend;
                    e.Graphics.FillRectangle(brush, swatch);
                }
                e.Graphics.DrawRectangle(SystemPens.ControlDark, swatch);
            }
            TextRenderer.DrawText(e.Graphics, mode.ToString(), e.Font, new Rectangle(swatch.Right + 4, e.Bounds.Y, e.Bounds.Right - swatch.Right - 4, e.Bounds.Height),
                e.ForeColor, TextFormatFlags.VerticalCenter | TextFormatFlags.Left);
            e.DrawFocusRectangle();
        }

        private void lbModes_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (UpdateLocked) return;
            OnChanged();
        }
    }
}
