/*
 * Owner-drawn list of GradientMode values in which each row shows a 32-pixel red-to-white sample
 * of that mode beside its name. The sample brushes are built once in the static constructor and
 * shared by every instance. LinearGradientModeListBox reuses this class's public size, colors and
 * padding.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using C1.Win.C1Themes;
using C1.Win.C1Themes.Utils;

namespace GardeRel.Controls.ThemeTree.Editors
{
	/// <summary>
	/// Represents listbox with the list of GradientMode values.
	/// </summary>
	public class GradientModeListBox : DropDownListBox
	{
		public static readonly Size c_BrushSize = new Size(32, 32);
		public static readonly Color c_Color1 = Color.Red;
		public static readonly Color c_Color2 = Color.White;
		/// <summary>
		/// One sample brush per mode; a mode without an entry gets its frame drawn but no fill.
		/// </summary>
		private static readonly Dictionary<GradientMode, ThemeBrushBase> s_Brushes;
		public const int c_Offset = 2;

		static GradientModeListBox()
		{
			s_Brushes = new Dictionary<GradientMode, ThemeBrushBase>();

			Rectangle r = new Rectangle(Point.Empty, c_BrushSize);
			r.Inflate(-c_Offset, -c_Offset);

			s_Brushes.Add(GradientMode.Solid, new ThemeSolidBrush { Color = c_Color1 });
			s_Brushes.Add(GradientMode.Vertical, new ThemeTwoColorLinearBrush { StartColor = c_Color1, EndColor = c_Color2, Angle = C1.Win.C1Themes.Utils.Utils.GradientModeToAngle(GradientMode.Vertical), GammaCorrection = true });
			s_Brushes.Add(GradientMode.Horizontal, new ThemeTwoColorLinearBrush { StartColor = c_Color1, EndColor = c_Color2, Angle = C1.Win.C1Themes.Utils.Utils.GradientModeToAngle(GradientMode.Horizontal), GammaCorrection = true });
			s_Brushes.Add(GradientMode.BackwardDiagonal, new ThemeTwoColorLinearBrush { StartColor = c_Color1, EndColor = c_Color2, Angle = C1.Win.C1Themes.Utils.Utils.GradientModeToAngle(GradientMode.BackwardDiagonal), GammaCorrection = true });
			s_Brushes.Add(GradientMode.ForwardDiagonal, new ThemeTwoColorLinearBrush { StartColor = c_Color1, EndColor = c_Color2, Angle = C1.Win.C1Themes.Utils.Utils.GradientModeToAngle(GradientMode.ForwardDiagonal), GammaCorrection = true });
			s_Brushes.Add(GradientMode.Radial, new ThemeTwoColorRadialBrush { Center = new Point(50, 50), CenterColor = c_Color1, SurroundColor = c_Color2 });
		}

		public GradientModeListBox():
			base()
		{
			this.DrawMode = DrawMode.OwnerDrawFixed;
			// Row height is the swatch plus padding above and below: 32 + 2*2 = 36.
			this.ItemHeight = c_BrushSize.Height + c_Offset * 2;
		}

		protected override void OnDrawItem(DrawItemEventArgs e)
		{
			e.DrawBackground();

			GradientMode value = (GradientMode)((DropDownListBox.Item)Items[e.Index]).Value;

			Rectangle br = new Rectangle();
			br.X = e.Bounds.Left + c_Offset;
			br.Y = e.Bounds.Top + c_Offset;
			// The swatch box sits 2 pixels in from the row's top-left corner; the text area starts
			// 2 pixels to its right and fills the rest of the row.
			br.Size = c_BrushSize;

			Rectangle tr = new Rectangle();
			tr.X = br.Right + c_Offset;
			tr.Y = e.Bounds.Top;
			tr.Width = e.Bounds.Right - tr.X;
			tr.Height = e.Bounds.Height;

			// Width - 1 and Height - 1 keep each outline inside the box, since DrawRectangle
			// covers one pixel beyond the given size. After a black and a white outline, the fill
			// area is 28x28, starting 4 pixels in.
			e.Graphics.DrawRectangle(Pens.Black, br.X, br.Y, br.Width - 1, br.Height - 1);
			br.Inflate(-1, -1);
			e.Graphics.DrawRectangle(Pens.White, br.X, br.Y, br.Width - 1, br.Height - 1);
			br.Inflate(-1, -1);

			ThemeBrushBase brushInfo;
			if (s_Brushes.TryGetValue(value, out brushInfo))
			{
				// The brush is built for the shrunken fill area, so the gradient spans exactly the
				// visible swatch, and it is disposed after the fill.
				using (Brush br_ = brushInfo.GetBrush(br))
				{
					if (br_ != null)
					{
						e.Graphics.FillRectangle(br_, br);
					}
				}
			}

			// Selected rows draw the name in the highlight text color so it stays readable on the
			// selection background.
			TextRenderer.DrawText(e.Graphics, value.ToString(), this.Font, tr, (e.State & DrawItemState.Selected) != 0 ? SystemColors.HighlightText : this.ForeColor, TextFormatFlags.EndEllipsis | TextFormatFlags.VerticalCenter);

			if ((e.State & DrawItemState.Focus) != 0)
			{
				e.DrawFocusRectangle();
			}
			base.OnDrawItem(e);
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public new int ItemHeight
		{
			get { return base.ItemHeight; }
			set { base.ItemHeight = value; }
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public new DrawMode DrawMode
		{
			get { return base.DrawMode; }
			set { base.DrawMode = value; }
		}
	}
}
