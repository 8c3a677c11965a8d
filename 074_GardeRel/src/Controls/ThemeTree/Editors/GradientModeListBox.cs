/*
 * Owner-draws a drop-down list of gradient modes. Each row shows a 32-by-32 framed swatch filled
 * with a red-to-white sample of that mode, followed by the mode's name. The sample brushes are
 * built once in the static constructor and shared by all instances. OnDrawItem looks up each row's
 * mode in that table and asks the cached brush for a drawing brush sized to the swatch interior.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace GardeRel.Controls.ThemeTree.Editors
{
	public class GradientModeListBox : DropDownListBox
	{
		public static readonly Size c_BrushSize = new Size(32, 32);

		public static readonly Color c_Color1 = Color.Red;
		public static readonly Color c_Color2 = Color.White;
		public const int c_Offset = 2;

		private static readonly Dictionary<C1.Win.Themes.GradientMode, C1.Win.Themes.ThemeBrushBase> s_Brushes;

		static GradientModeListBox()
		{
			s_Brushes = new Dictionary<C1.Win.Themes.GradientMode, C1.Win.Themes.ThemeBrushBase>();
			Rectangle r = new Rectangle(Point.Empty, c_BrushSize);
			r.Inflate(-c_Offset, -c_Offset);
			s_Brushes.Add(C1.Win.Themes.GradientMode.Solid, new C1.Win.Themes.ThemeSolidBrush() { Color = c_Color1 });
			// The four linear modes share the same colours and gamma setting and differ only in
			// the angle that GradientModeToAngle gives for each.
			s_Brushes.Add(C1.Win.Themes.GradientMode.BottomTop, new C1.Win.Themes.ThemeTwoColorLinearBrush() { StartColor = c_Color1, EndColor = c_Color2, Angle = C1.Win.Themes.Utils.Utils.GradientModeToAngle(C1.Win.Themes.GradientMode.BottomTop), GammaCorrection = true });
			s_Brushes.Add(C1.Win.Themes.GradientMode.TopBottom, new C1.Win.Themes.ThemeTwoColorLinearBrush() { StartColor = c_Color1, EndColor = c_Color2, Angle = C1.Win.Themes.Utils.Utils.GradientModeToAngle(C1.Win.Themes.GradientMode.TopBottom), GammaCorrection = true });
			s_Brushes.Add(C1.Win.Themes.GradientMode.LeftRight, new C1.Win.Themes.ThemeTwoColorLinearBrush() { StartColor = c_Color1, EndColor = c_Color2, Angle = C1.Win.Themes.Utils.Utils.GradientModeToAngle(C1.Win.Themes.GradientMode.LeftRight), GammaCorrection = true });
			s_Brushes.Add(C1.Win.Themes.GradientMode.RightLeft, new C1.Win.Themes.ThemeTwoColorLinearBrush() { StartColor = c_Color1, EndColor = c_Color2, Angle = C1.Win.Themes.Utils.Utils.GradientModeToAngle(C1.Win.Themes.GradientMode.RightLeft), GammaCorrection = true });
			// Center uses a radial brush centred at (50,50), red in the middle fading to white at
			// the edge.
			s_Brushes.Add(C1.Win.Themes.GradientMode.Center, new C1.Win.Themes.ThemeTwoColorRadialBrush() { Center = new Point(50, 50), CenterColor = c_Color1, SurroundColor = c_Color2 });
		}

		public GradientModeListBox()
		{
			this.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
			// Rows are 32 + 2*2 = 36 pixels high, leaving a 2-pixel margin above and below the
			// swatch.
			this.ItemHeight = c_BrushSize.Height + c_Offset * 2;
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public new int ItemHeight
		{
			get
			{
				return base.ItemHeight;
			}
			set
			{
				base.ItemHeight = value;
			}
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public new System.Windows.Forms.DrawMode DrawMode
		{
			get
			{
				return base.DrawMode;
			}
			set
			{
				base.DrawMode = value;
			}
		}

		protected override void OnDrawItem(DrawItemEventArgs e)
		{
			e.DrawBackground();

			// Each item's Value must be a GradientMode, since the cast assumes it.
			C1.Win.Themes.GradientMode value = (C1.Win.Themes.GradientMode)((DropDownListBox.Item)this.Items[e.Index]).Value;
			Rectangle brushRect = new Rectangle();
			brushRect.X = e.Bounds.Left + c_Offset;
			brushRect.Y = e.Bounds.Top + c_Offset;
			brushRect.Size = c_BrushSize;

			Rectangle textRect = new Rectangle();
			// For a row starting at x=0, the swatch spans 2..34, so the text starts at 36 and runs
			// to the row's right edge.
			textRect.X = brushRect.Right + c_Offset;
			textRect.Y = e.Bounds.Top;
			textRect.Width = e.Bounds.Right - textRect.X;
			textRect.Height = e.Bounds.Height;

			// A black outer frame, then a white inner frame, each one pixel wide; after both
			// insets the 32x32 swatch leaves a 28x28 area to fill.
			e.Graphics.DrawRectangle(Pens.Black, brushRect.X, brushRect.Y, brushRect.Width - 1, brushRect.Height - 1);
			brushRect.Inflate(-1, -1);
			e.Graphics.DrawRectangle(Pens.White, brushRect.X, brushRect.Y, brushRect.Width - 1, brushRect.Height - 1);
			brushRect.Inflate(-1, -1);

			C1.Win.Themes.ThemeBrushBase themeBrush;
			// A mode missing from the table gets only its frames and text.
			if (s_Brushes.TryGetValue(value, out themeBrush))
			{
				Brush br = themeBrush.GetBrush(brushRect);
				if (br != null)
				{
					e.Graphics.FillRectangle(br, brushRect);
					// The drawing brush from GetBrush is disposed after each fill, while the
					// cached theme brushes stay for later rows.
					br.Dispose();
				}
			}

			TextRenderer.DrawText(e.Graphics, value.ToString(), this.Font, textRect, ((e.State & DrawItemState.Selected) == DrawItemState.Selected) ? SystemColors.HighlightText : this.ForeColor, TextFormatFlags.EndEllipsis | TextFormatFlags.VerticalCenter);

			if ((e.State & DrawItemState.Focus) == DrawItemState.Focus)
				e.DrawFocusRectangle();

			base.OnDrawItem(e);
		}
	}
}
