/*
 * Owner-drawn list of LinearGradientMode values, drawn like GradientModeListBox and reusing its
 * swatch size, red and white colors and 2-pixel padding. Only the four linear modes have sample
 * brushes, each at a fixed angle rather than one computed by GradientModeToAngle.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using C1.Win.C1Themes;

namespace GardeRel.Controls.ThemeTree.Editors
{
	public class LinearGradientModeListBox : DropDownListBox
	{
		/// <summary>
		/// Built once and shared by all instances; a mode missing here gets a frame but no fill.
		/// </summary>
		private static readonly Dictionary<LinearGradientMode, ThemeBrushBase> s_Brushes;

		static LinearGradientModeListBox()
		{
			s_Brushes = new Dictionary<LinearGradientMode, ThemeBrushBase>();
			
			Rectangle r = new Rectangle(Point.Empty, GradientModeListBox.c_BrushSize);
			r.Inflate(-GradientModeListBox.c_Offset, -GradientModeListBox.c_Offset);

			s_Brushes.Add(LinearGradientMode.Vertical, new ThemeTwoColorLinearBrush { StartColor = GradientModeListBox.c_Color1, EndColor = GradientModeListBox.c_Color2, Angle = 0, GammaCorrection = true });
			s_Brushes.Add(LinearGradientMode.Horizontal, new ThemeTwoColorLinearBrush { StartColor = GradientModeListBox.c_Color1, EndColor = GradientModeListBox.c_Color2, Angle = 90, GammaCorrection = true });
			s_Brushes.Add(LinearGradientMode.BackwardDiagonal, new ThemeTwoColorLinearBrush { StartColor = GradientModeListBox.c_Color1, EndColor = GradientModeListBox.c_Color2, Angle = 45, GammaCorrection = true });
			s_Brushes.Add(LinearGradientMode.ForwardDiagonal, new ThemeTwoColorLinearBrush { StartColor = GradientModeListBox.c_Color1, EndColor = GradientModeListBox.c_Color2, Angle = 135, GammaCorrection = true });
		}

		public LinearGradientModeListBox()
			: base()
		{
			this.DrawMode = DrawMode.OwnerDrawFixed;
			// 32 + 2*2 gives 36-pixel rows, the same height as in GradientModeListBox.
			this.ItemHeight = GradientModeListBox.c_BrushSize.Height + GradientModeListBox.c_Offset * 2;
		}

		protected override void OnDrawItem(DrawItemEventArgs e)
		{
			e.DrawBackground();

			LinearGradientMode value = (LinearGradientMode)((DropDownListBox.Item)Items[e.Index]).Value;

			// Worked example for a row at (0,36) sized 200x36: the swatch box is 32x32 at (2,38),
			// and the text area starts at x 36 with width 164 and the row's full height.
			Rectangle br = new Rectangle();
			br.X = e.Bounds.Left + GradientModeListBox.c_Offset;
			br.Y = e.Bounds.Top + GradientModeListBox.c_Offset;
			br.Size = GradientModeListBox.c_BrushSize;

			Rectangle tr = new Rectangle();
			tr.X = br.Right + GradientModeListBox.c_Offset;
			tr.Y = e.Bounds.Top;
			tr.Width = e.Bounds.Right - tr.X;
			tr.Height = e.Bounds.Height;

			e.Graphics.DrawRectangle(Pens.Black, br.X, br.Y, br.Width - 1, br.Height - 1);
			// Each one-pixel inset follows an outline, so in that example the fill area becomes
			// 28x28 at (4,40).
			br.Inflate(-1, -1);
			e.Graphics.DrawRectangle(Pens.White, br.X, br.Y, br.Width - 1, br.Height - 1);
			br.Inflate(-1, -1);

			ThemeBrushBase brushInfo;
			// The brush is sized to the fill area, used once and then disposed; a null brush
			// leaves the swatch unfilled.
			if (s_Brushes.TryGetValue(value, out brushInfo))
			{
				using (Brush br_ = brushInfo.GetBrush(br))
				{
					if (br_ != null)
					{
						e.Graphics.FillRectangle(br_, br);
					}
				}
			}

			TextRenderer.DrawText(e.Graphics, value.ToString(), this.Font, tr, (e.State & DrawItemState.Selected) != 0 ? SystemColors.HighlightText : this.ForeColor, TextFormatFlags.EndEllipsis | TextFormatFlags.VerticalCenter);

			// A focus rectangle is drawn only on the focused row, after the text so it sits on
			// top.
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
