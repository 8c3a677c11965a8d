/*
 * Represents one option of an input component as a tree built in Initialize: an InputOptionElement
 * holding a RowPanel holding a TextElement. The option element forwards clicks and hot/pressed
 * changes back here, and UpdateStyle reads those states to choose the hot menu brush and the text
 * color. SetHighlighted drives the hot state from code, and OnClick reaches the owning
 * InputComboBox through the XInputComboBox property.
 */
using System.ComponentModel;



using C1.Framework;
using C1.Win.InputPanel;

namespace C1.Win.InputPanel
{
	internal class XInputOption : XInputElement
	{
		private InputOptionElement _optionElement;
		private RowPanel _textCell;
		private TextElement _textElement;

		internal XInputOption(InputOption inputOption) : base(inputOption)
		{
		}

		protected override void Initialize()
		{
			base.Initialize();

			this.Focusable = false;

			_optionElement = new InputOptionElement(this);

			_textCell = new RowPanel();
			_textElement = new TextElement();
			_textElement.Text = string.Empty;

			_optionElement.Children.Add(_textCell);
			_textCell.Children.Add(_textElement);

			this.Children.Add(_optionElement);

		}

		internal string Text
		{
			get
			{
				return _textElement.Text;
			}
			set
			{
				_textElement.Text = value;
			}
		}

		internal XInputComboBox XInputComboBox
		{
			get
			{
				InputComboBox inputComboBox = this.InputComponent.Owner as InputComboBox;
				// Null whenever the component's owner is not an InputComboBox.
				if(inputComboBox == null)
				{
					return null;
				}

				return inputComboBox.XInputComboBox;
			}
		}

		protected override bool UpdateStyle(DynamicStyle ds, Element te)
		{
			InputStyle style = ((XStyleSet)ds.Owner).InputStyle;
			StyleColorSet colors = style.ColorSet;

			switch(ds.Name)
			{
				case "OptionElement":
					// Reads the inner element's hot state; when it is not hot, the dynamic style
					// keeps its default back brush.
					if(_optionElement.IsHot)
					{
						ds.BackBrushProvider = style.BrushSet.GetBrushProvider(StyleBrush.MenuHot);
					}
					break;
				case "OptionText":
					if(this.IsEnabled)
					{
						if(this.IsHot)
						{
							ds.ForeColor = this.InputComponent.Style.GetForeColor(colors[StyleColor.MenuHotText]);
						}
						else
						{
							ds.ForeColor = this.InputComponent.Style.GetForeColor(colors[StyleColor.MenuText]);
						}
					}
					else
					{
						// Disabled text takes the theme color directly, not through the custom
						// style's GetForeColor.
						ds.ForeColor = colors[StyleColor.MenuDisabledText];
					}
					break;
				default:
					return false;
			}

			return true;
		}

		internal override void ApplyStyleSet(XStyleSet xss)
		{
			UpdateHW();



			CustomStyle customStyle = this.InputComponent.Style;

			this.Style = xss[XCoreStyles.SpreadContents];



			_optionElement.Style = xss[XElementStyles.OptionElement];

			_textCell.Style = xss[XCoreStyles.TextCell];
			_textElement.Style = customStyle.GetTextStyle(xss[XElementStyles.OptionText], false);
		}

		internal override void OnClick()
		{
			// Read-only skips only the base click handling; RaiseClick fires either way.
			if (!this.XInputComboBox.ReadOnly)
				base.OnClick();
			this.InputOption.RaiseClick(true);
		}

		private InputOption InputOption
		{
			get
			{
				return (InputOption)this.InputComponent;
			}
		}

		internal void SetHighlighted(bool highlight)
		{
			// InternalHotChange is forced true while the hot state changes and then restored to
			// its saved value, so a call nested inside another hot change leaves the outer flag as
			// it was.
			bool oldHot = false;
			if (HostPopupForm != null)
			{
				oldHot = HostPopupForm.InternalHotChange;
				HostPopupForm.InternalHotChange = true;
			}

			if (highlight)
			{
				_optionElement.IsHot = true;
			}
			else
			{
				// Clearing pressed as well means an unhighlighted option does not keep a pressed
				// state.
				_optionElement.IsPressed = false;
				_optionElement.IsHot = false;
			}

			if (HostPopupForm != null)
			{
				HostPopupForm.InternalHotChange = oldHot;
			}
		}
	}
}
