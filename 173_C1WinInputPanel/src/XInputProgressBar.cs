/*
 * Wraps an InputProgressBar component in a ProgressBarElement subclass that starts with a range of
 * 0 to 100 and a value of 0. Value, Minimum and Maximum read and write that element directly, and
 * the range setters move the other bound and the value so the three stay ordered. Value raises the
 * component's ValueChanged on each actual change. ApplyStyleSet takes its styles from the style
 * set, UpdateStyle switches the border and brushes by enabled state, and OnStateChanged reapplies
 * the theme when that state flips.
 */
using System;
using C1.Framework;
using C1.Win.InputPanel;

namespace C1.Win.InputPanel
{
	internal class XInputProgressBar : XInputElement
	{
		private ProgressBarElement _progressBar;
		private int _step = 10;

		internal XInputProgressBar(InputProgressBar inputProgressBar) : base(inputProgressBar)
		{
		}

		protected override void Initialize()
		{
			base.Initialize();

			this.Focusable = false;

			_progressBar = new InputProgressBarElement(this);
			_progressBar.Maximum = 100;
			_progressBar.Minimum = 0;
			_progressBar.Value = 0;

			this.Children.Add(_progressBar);
		}

		internal int Value
		{
			get
			{
				return _progressBar.Value;
			}
			set
			{
				// Equal values return early without raising ValueChanged; values outside the range
				// are passed to the InputUtil constraint checks before assignment.
				if (_progressBar.Value != value)
				{
					if (value < _progressBar.Minimum)
						InputUtil.ConstraintGE(value, _progressBar.Minimum, "InputProgressBar.Value");

					if (value > _progressBar.Maximum)
						InputUtil.ConstraintLE(value, _progressBar.Maximum, "InputProgressBar.Value");

					_progressBar.Value = value;
					this.InputProgressBar.RaiseValueChanged();
				}
			}
		}

		internal int Minimum
		{
			get
			{
				return _progressBar.Minimum;
			}
			set
			{
				if (_progressBar.Minimum != value)
				{
					// For example, with range 0–100 and value 50, setting Minimum to 120 first
					// makes Maximum 120, then Minimum 120, then raises Value to 120, which fires
					// ValueChanged.
					if (_progressBar.Maximum < value)
						this.Maximum = value;

					_progressBar.Minimum = value;

					if (_progressBar.Value < value)
						this.Value = value;
				}
			}
		}

		internal int Maximum
		{
			get
			{
				return _progressBar.Maximum;
			}
			set
			{
				if (_progressBar.Maximum != value)
				{
					// Mirror of Minimum: lowering Maximum to -5 from range 0–100 with value 0
					// first sets Minimum to -5, then Maximum, then pulls Value down to -5.
					if (_progressBar.Minimum > value)
						this.Minimum = value;

					_progressBar.Maximum = value;

					if (_progressBar.Value > value)
						this.Value = value;
				}
			}
		}

		internal int Step
		{
			get
			{
				return _step;
			}
			set
			{
				// Stored as given, with no range check; the default is 10.
				_step = value;
			}
		}

		internal override int ElementHeight
		{
			get
			{
				// Returns -1 when the element sizes itself automatically; the setter writes the
				// size without checking this mode.
				if (!_progressBar.AutoHeight)
					return _progressBar.Height;
				else
					return -1;
			}
			set
			{
				_progressBar.Height = value;
			}
		}

		internal override int ElementWidth
		{
			get
			{
				if (!_progressBar.AutoWidth)
					return _progressBar.Width;
				else
					return -1;
			}
			set
			{
				_progressBar.Width = value;
			}
		}

		internal override Element ContentElement
		{
			get
			{
				return _progressBar;
			}
		}

		protected override bool UpdateStyle(DynamicStyle ds, Element te)
		{
			InputStyle style = ((XStyleSet)ds.Owner).InputStyle;
			StyleColorSet colors = style.ColorSet;

			switch(ds.Name)
			{
				case "ProgressBarInner":
					ds.Border = new Thickness(1,1,1,1);
					if(this.IsEnabled)
					{
						ds.BorderBrush = colors.GetBrush(StyleColor.ProgressBarBorder);
						ds.BackBrushProvider = colors.GetBrushProvider(StyleColor.BoxBackground);
					}
					else
					{
						ds.BorderBrush = colors.GetBrush(StyleColor.ProgressBarDisabledBorder);
						ds.BackBrushProvider = colors.GetBrushProvider(StyleColor.BoxDisabledBackground);
					}
					break;
				case "ProgressBarProgress":
					if(this.IsEnabled)
						ds.BackBrushProvider = style.BrushSet.GetBrushProvider(StyleBrush.ProgressBar);
					else
						ds.BackBrushProvider = style.BrushSet.GetBrushProvider(StyleBrush.ProgressBarDisabled);
					break;
				default:
					return false;
			}

			return true;
		}

		internal override void ApplyStyleSet(XStyleSet xss)
		{
			UpdateHW();

			InputStyle inputStyle = xss.InputStyle;
			CustomStyle customStyle = this.InputComponent.Style;


			this.Style = customStyle.GetElementStyle(this, xss[XElementStyles.ProgressBarOuter]);
			_progressBar.Style = xss[XElementStyles.ProgressBarInner];
			_progressBar.ProgressStyle = xss[XElementStyles.ProgressBarProgress];
		}

		protected override void OnStateChanged(Element.ElementFlags oldFlags)
		{
			if (_progressBar != null)
			{
				// Bit 16 of the old flags is compared with the current Enabled value, and the
				// theme is reapplied only when they differ, so UpdateStyle can switch to or from
				// the disabled border and brushes.
				if ((Enabled && (((int)oldFlags & 16) == 0)) || 
					(!Enabled && (((int)oldFlags & 16) == 16)))
				{
					ReapplyTheme();
				}
			}
		}

		private InputProgressBar InputProgressBar
		{
			get
			{
				return (InputProgressBar)this.InputComponent;
			}
		}

		private class InputProgressBarElement : ProgressBarElement
		{
			private XInputProgressBar _owner;

			internal InputProgressBarElement(XInputProgressBar owner)
			{
				_owner = owner;
				this.HitTestable = true;
			}

			public override void OnClick(EventArgs e)
			{
				// Clicks on the bar reach the component through RaiseClick(true); the constructor
				// makes the element hit-testable so these clicks arrive.
				_owner.InputComponent.RaiseClick(true);
			}
		}
	}
}
