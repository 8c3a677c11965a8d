/*
 * Base for color lists whose items are selectable buttons that each carry a color. The selected
 * item's color is the list's Color, and assigning Color selects the first item with the same ARGB
 * value. Item clicks feed the base class's selection handling. For accessibility the list is a
 * pane whose children are the content panel's accessible children.
 */
using C1.Framework;
using C1.Framework.Accessibility;
using C1.Win.Input.Styles;
using C1.Win.Themes;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using C1.Win.Input.Pickers.ColorPicker.Styles;
using C1.Win.Util;

namespace C1.Win.Input.Pickers.ColorPicker
{
	abstract class ColorsElement<T> : SelectableListElement<T>, IColor, IAccessibleElement, IFinalized where T : ButtonBaseElement, IColor
	{
		protected ColorsElement()
		{
			AccessibleObject = new ElementAccessibleObject(this);
		}

		#region IColor
		public Color Color
		{
			get
			{
				// With no selection, or a selected item that is not IColor, the value is
				// Color.Empty.
				return (SelectedElement as IColor)?.Color ?? Color.Empty;
			}
			set
			{
				// Matching is by ARGB, so duplicates resolve to the first item, and Color.Empty
				// and transparent black (both 0) are interchangeable. When no item matches,
				// FirstOrDefault yields null and null is passed to SelectItem.
				int argb = value.ToArgb();
				if (Color.ToArgb() == argb)
				{
					return;
				}

				var item = Items.FirstOrDefault(color => color.Color.ToArgb() == argb);
				SelectItem(item, false);
			}
		}
		#endregion

		public void AddColor(Color color)
		{
			AddItemElement(CreateColorElement(color));
		}

		protected abstract T CreateColorElement(Color color);

		protected override void Subscribe(T e)
		{
			e.Click += OnItemSelected;
		}
		protected override void Unsubscribe(T e)
		{
			e.Click -= OnItemSelected;
		}

		#region IAccessibleElement

		Element IAccessibleElement.Element => this;

		public AccessibleObject AccessibleObject { get; }

		AccessibleRole IAccessibleElement.Role => AccessibleRole.Pane;

		string IAccessibleElement.Name => "Colors panel";

		string IAccessibleElement.Value { get; set; }

		AccessibleStates IAccessibleElement.State => AccessibleStates.None;

		List<IAccessibleElement> IAccessibleElement.Children
		{
			get
			{
				return ContentElement.Children.GetAccessibleChildren();
			}
		}

		string IAccessibleElement.DefaultAction => string.Empty;

		void IAccessibleElement.DoDefaultAction() { }

		void IAccessibleElement.Focus() { }

		#endregion
	}
}
