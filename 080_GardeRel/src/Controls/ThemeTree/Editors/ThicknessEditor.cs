/*
 * Edits a Padding theme value as text and through a ThicknessDropDownForm. Text is parsed and
 * formatted with the theme utilities' Padding conversions. When the link changes or the drop-down
 * form is created, UpdateDDForm copies each side's min/max limits from the linked ThicknessProp
 * into the form's edits. The form's SetValue then checks side-to-side copies against those limits.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using C1.Win.GaldaZo;
using GardeRel.Controls.ThemeTree.Editors;
using C1.Win.C1Themes;
using C1.Win.C1Themes.Utils;
using System.Linq;

namespace GardeRel.Controls.ThemeTree.Editors
{
	public class ThicknessEditor : ThemeTreeEditor
	{
		//---------------------------------------------
		public ThicknessEditor()
		{
			VisibleButtons = DropDownControlButtonFlags.DropDown;
			m_AllowedChars = "-0123456789";
		}

		//---------------------------------------------
		private void UpdateEdit(C1NumericEdit edit, IntProp prop)
		{
			// When MinValue equals MaxValue, the side gets no interval and any existing one is
			// left unchanged; for example, 0..0 adds no limit.
			if (prop.MinValue != prop.MaxValue)
			{
				ValueInterval interval;
				// The first interval is reused, so repeated updates replace the limits instead of
				// piling up intervals.
				if (edit.PostValidation.Intervals.Count <= 0)
				{
					interval = new ValueInterval();
					edit.PostValidation.Intervals.Add(interval);
					interval.DataType = typeof(int);
				}
				else
					interval = edit.PostValidation.Intervals[0];
				interval.MinValue = prop.MinValue;
				interval.UseMinValue = true;
				interval.IncludeMin = true;
				interval.MaxValue = prop.MaxValue;
				interval.UseMaxValue = true;
				interval.IncludeMax = true;
			}			
		}
		//---------------------------------------------
		protected override bool TextToValue(ref TextToValueArgs e)
		{
			// Empty text is accepted as an empty value only when CanBeEmpty is set; otherwise it
			// is rejected.
			if (String.IsNullOrEmpty(e.Text))
			{
				if (CanBeEmpty)
				{
					e.EmptyValue = true;
					return true;
				}
				else
					return false;
			}
			Padding value = new Padding();
			// Text that does not parse is rejected, and e.Value is left unset.
			if (!C1.Win.C1Themes.Utils.Utils.TryPaddingFromString(e.Text, out value))
				return false;
			e.Value = value;
			return true;
		}

		//---------------------------------------------
		protected override void ValueToText(ref ValueToTextArgs e)
		{
			e.Text = C1.Win.C1Themes.Utils.Utils.PaddingToString((Padding)e.Value);
		}

		//---------------------------------------------
		protected override void OnLinkChanged()
		{
			base.OnLinkChanged();
			UpdateDDForm();
		}

		//---------------------------------------------
		protected override void OnCreateDropDownFrom(DropDownForm dropDownForm)
		{
			base.OnCreateDropDownFrom(dropDownForm);
			UpdateDDForm();
		}		

		//---------------------------------------------
		private void UpdateDDForm()
		{
			// This is called from both the link hook and the form-creation hook because either may
			// come first, and it does nothing until both exist.
			if (Link != null && DropDownForm != null)
			{
				// Props that are not a ThicknessProp leave the edits without limits.
				ThicknessProp prop = Link.ThemeProp as ThicknessProp;
				if (prop != null)
				{
					UpdateEdit(DropDownForm.neLeft, prop.Left);
					UpdateEdit(DropDownForm.neTop, prop.Top);
					UpdateEdit(DropDownForm.neRight, prop.Right);
					UpdateEdit(DropDownForm.neBottom, prop.Bottom);
				}
			}
		}

		//---------------------------------------------
		protected override string DefaultDropDownFormClassName
		{
			get
			{
				return "GardeRel.Controls.ThemeTree.Editors.ThicknessDropDownForm";
			}
		}

		//---------------------------------------------
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public ThicknessDropDownForm DropDownForm
		{
			get
			{
				return (ThicknessDropDownForm)base.DropDownForm;
			}
		}

		//---------------------------------------------
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Padding? Value
		{
			get
			{
				// Returns null when there is no value info or it holds no value; otherwise it
				// casts the stored value to Padding.
				if (ThemeValueInfo == null || !ThemeValueInfo.HasValue)
					return null;
				return (Padding)ThemeValueInfo.Value;
			}
			set
			{
				// Assigning null clears the value through SetEmpty instead of storing an empty
				// Padding.
				if (value.HasValue)
					SetValue(value.Value);
				else
					SetEmpty();
			}
		}
	}
}
