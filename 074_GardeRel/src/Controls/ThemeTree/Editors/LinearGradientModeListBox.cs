/*
 * Shows each LinearGradientMode choice in a drop-down list as a small gradient swatch followed by
 * the mode name. A static table, built once, holds one two-color linear brush per mode, using the
 * shared colors and swatch size from GradientModeListBox. OnDrawItem looks up each item's mode in
 * that table to paint its preview.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;
using System.Windows.Forms;
using C1.Win.Themes;
using GardeRel.Helpers;
using System.ComponentModel;

namespace GardeRel.Controls.ThemeTree.Editors
{
	public class LinearGradientModeListBox : DropDownListBox
	{
		static LinearGradientModeListBox()
		{
			s_Brushes = new Dictionary<LinearGradientMode, ThemeBrushBase>();

			Rectangle rc = new Rectangle(Point.Empty, GradientModeListBox.c_BrushSize);
			rc.Inflate(-2, -2);
			// Each mode maps to a gradient angle: 0 for Horizontal, 90 for Vertical, 45 for
			// ForwardDiagonal and 135 for BackwardDiagonal.
			s_Brushes.Add(
				LinearGradientMode.Horizontal,
				new ThemeTwoColorLinearBrush()
				{
					StartColor = GradientModeListBox.c_Color1,
					EndColor = GradientModeListBox.c_Color2,
					Angle = 0,
					GammaCorrection = true
				});
			s_Brushes.Add(
				LinearGradientMode.Vertical,
				new ThemeTwoColorLinearBrush()
				{
					StartColor = GradientModeListBox.c_Color1,
					EndColor = GradientModeListBox.c_Color2,
					Angle = 90,
					GammaCorrection = true
				});
			s_Brushes.Add(
				LinearGradientMode.ForwardDiagonal,
				new ThemeTwoColorLinearBrush()
				{
					StartColor = GradientModeListBox.c_Color1,
					EndColor = GradientModeListBox.c_Color2,
					Angle = 45,
					GammaCorrection = true
				});
			s_Brushes.Add(
				LinearGradientMode.BackwardDiagonal,
				new ThemeTwoColorLinearBrush()
				{
					StartColor = GradientModeListBox.c_Color1,
					EndColor = GradientModeListBox.c_Color2,
					Angle = 135,
					GammaCorrection = true
				});
		}

		public LinearGradientModeListBox()
		{
			DrawMode = DrawMode.OwnerDrawFixed;
			// Fixed owner-drawn rows are 4 pixels taller than the swatch, which leaves room for
			// the 2-pixel top offset that OnDrawItem gives the swatch.
			ItemHeight = GradientModeListBox.c_BrushSize.Height + 4;
		}


		protected override void OnDrawItem(DrawItemEventArgs e)
		{
			e.DrawBackground();
			// An index outside the item list, such as -1 on an empty list, gets only the
			// background.
			if (e.Index < 0 || e.Index >= Items.Count)
			{
				base.OnDrawItem(e);
				return;
			}

			LinearGradientMode value = (LinearGradientMode)((DropDownListBox.Item)Items[e.Index]).Value;
			Rectangle rcBrush = new Rectangle();
			rcBrush.X = e.Bounds.Left + 2;
			rcBrush.Y = e.Bounds.Top + 2;
			rcBrush.Size = GradientModeListBox.c_BrushSize;
			Rectangle rcString;
			rcString = new Rectangle();
			rcString.X = rcBrush.Right + 2;
			rcString.Y = e.Bounds.Top;
			rcString.Width = e.Bounds.Right - rcString.X;
			rcString.Height = e.Bounds.Height;
		
			// A black outer border and a white inner border each take one pixel per side, so the
			// gradient fills an area 4 pixels narrower and 4 pixels shorter than the swatch size.
			e.Graphics.DrawRectangle(Pens.Black, rcBrush.X, rcBrush.Y, rcBrush.Width - 1, rcBrush.Height - 1);
			rcBrush.Inflate(-1, -1);
			e.Graphics.DrawRectangle(Pens.White, rcBrush.X, rcBrush.Y, rcBrush.Width - 1, rcBrush.Height - 1);
			rcBrush.Inflate(-1, -1);
			ThemeBrushBase brush;
			if (s_Brushes.TryGetValue(value, out brush))
			{
				// The brush is created for the inner rectangle and disposed right after filling; a
				// mode missing from the table gets no gradient.
				System.Drawing.Brush br = brush.GetBrush(rcBrush);
				if (br != null)
				{
					e.Graphics.FillRectangle(br, rcBrush);
					br.Dispose();
				}
			}
			// Selected rows use the system highlight text color so the name stays readable on the
			// highlighted background.
			TextRenderer.DrawText(e.Graphics, value.ToString(), Font, rcString, ((e.State & DrawItemState.Selected) != 0) ? SystemColors.HighlightText : ForeColor, TextFormatFlags.Left | TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis);
			if ((e.State & DrawItemState.Focus) != 0)
			{
				e.DrawFocusRectangle();
			}
			base.OnDrawItem(e);
		}


		static readonly Dictionary<LinearGradientMode, ThemeBrushBase> s_Brushes;

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public int ItemHeight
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
		public DrawMode DrawMode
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
	}
}
