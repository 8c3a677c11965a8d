/*
 * Text-box editor for a gradient center stored as a Point whose coordinates each lie between 0 and
 * 100. Typed text is parsed and range-checked, and the drop-down opens GradientCenterDropDownForm.
 */
using System.ComponentModel;
using System.Drawing;
using C1.Win.GaldaZo;
using C1.Win.C1Themes.Utils;

namespace GardeRel.Controls.ThemeTree.Editors
{
	// Represents editor for the gradient center point
	public class GradientCenterEditor : ThemeTreeEditor
	{
		public GradientCenterEditor()
		{
			this.VisibleButtons = DropDownControlButtonFlags.DropDown;
			// Only digits and commas can be typed, so negative coordinates cannot be entered.
			this.m_AllowedChars = ",0123456789";
		}

		protected override bool TextToValue(ref ThemeTreeEditor.TextToValueArgs e)
		{
			if (string.IsNullOrEmpty(e.Text))
			{
				if (this.CanBeEmpty)
				{
					e.EmptyValue = true;
					return true;
				}
				return false;
			}

			Point result = new Point();
			if (!C1.Win.C1Themes.Utils.Utils.TryPointFromString(e.Text, out result))
				return false;

			// Bounds are inclusive: a parsed point of (0,100) is accepted, while (50,101) is
			// rejected.
			if (result.X < 0 || result.X > 100 || result.Y < 0 || result.Y > 100)
				return false;

			e.Value = result;
			return true;
		}

		protected override void ValueToText(ref ThemeTreeEditor.ValueToTextArgs e)
		{
			e.Text = C1.Win.C1Themes.Utils.Utils.PointToString((Point)e.Value);
		}

		protected override string DefaultDropDownFormClassName
		{
			get { return "GardeRel.Controls.ThemeTree.Editors.GradientCenterDropDownForm"; }
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Point? Value
		{
			get
			{
				// Null when there is no info or no value; the cast assumes any stored value is a
				// Point.
				if (this.ThemeValueInfo == null || !this.ThemeValueInfo.HasValue)
					return null;

				return (Point)this.ThemeValueInfo.Value;
			}
		}

	}
}
