/*
 * Shared state for one logical item shown by several elements, such as copies of the same tab or
 * button. Each property keeps one value in a field and, when set, pushes it to every element in
 * SyncElements. Append first copies the current values onto a new element and then hands it to the
 * base class, so late-added elements start in sync. Event delegates are stored here once and read
 * back through the Get…Handler methods, which return null when nothing is subscribed.
 */
using System;
using System.Windows.Forms;
using System.Globalization;
using System.Windows.Forms.Design;
using C1.Framework;
using C1.Design;

namespace C1.Win.C1Ribbon
{
	#region SharedAppMenuTab

	internal class SharedAppMenuTab : SharedItem
	{
		private bool _selected;
		private string _text = string.Empty;
		private string _keyTip = string.Empty;
		private Control _control;
		private bool _canRelease;

		internal SharedAppMenuTab(XRibbonAppMenuTab firstElement)
			: base(firstElement)
		{
		}

		/// <summary>
		/// Values are assigned before base.Append, so the element already matches the shared state
		/// when it joins the synchronized set.
		/// </summary>
		internal override void Append(XRibbonElement newElement)
		{
			XRibbonAppMenuTab element = (XRibbonAppMenuTab)newElement;
			element.Selected = _selected;
			element.Text = _text;
			element.KeyTip = _keyTip;
			base.Append(newElement);
		}

		internal string Text
		{
			get
			{
				return _text;
			}
			set
			{
				// Setting an equal value does nothing, so elements are not touched needlessly.
				if (_text != value)
				{
					_text = value;
					foreach (XRibbonElement element in SyncElements)
						((XRibbonAppMenuTab)element).Text = value;
				}
			}
		}

		internal string KeyTip
		{
			get
			{
				return _keyTip;
			}
			set
			{
				// Key tips are kept uppercase in the current culture, and null becomes an empty
				// string, so "f" and "F" count as the same value and do not trigger an update.
				if (value != null)
					value = value.ToUpper(CultureInfo.CurrentCulture);
				else
					value = string.Empty;
				if (_keyTip != value)
				{
					_keyTip = value;
					foreach (XRibbonElement element in SyncElements)
						((XRibbonAppMenuTab)element).KeyTip = value;
				}
			}
		}

		internal bool Selected
		{
			get
			{
				return _selected;
			}
			set
			{
				if (_selected != value)
				{
					_selected = value;
					foreach (XRibbonElement element in SyncElements)
						((XRibbonAppMenuTab)element).Selected = value;
				}
			}
		}

		internal Control Control
		{
			get
			{
				return _control;
			}
			set
			{
				if (_control != value)
				{
					_control = value;
					foreach (XRibbonElement element in SyncElements)
						((XRibbonAppMenuTab)element).Control = _control;
				}
			}
		}

		/// <summary>
		/// Only stored here; no element is updated when it changes.
		/// </summary>
		internal bool CanRelease
		{
			get { return _canRelease; }
			set { _canRelease = value; }
		}

		internal event EventHandler Select;
		internal event EventHandler Deselect;

		internal EventHandler GetSelectHandler()
		{
			return Select;
		}

		internal EventHandler GetDeselectHandler()
		{
			return Deselect;
		}
	}

	#endregion SharedAppMenuTab

	#region SharedButton

	internal class SharedButton : SharedItem
	{
		private string _text = string.Empty;
		private string _keyTip = string.Empty;
		private int _repeatPressDelay;
		/// <summary>
		/// Defaults to 150 while the delay defaults to 0; both are copied to every element in
		/// Append.
		/// </summary>
		private int _repeatPressInterval = 150;
		private string _shortcutKeyDisplayString = string.Empty;
		private Keys _shortcutKeys;

		internal SharedButton(XRibbonButton firstElement)
			: base(firstElement)
		{
		}

		internal override void Append(XRibbonElement newElement)
		{
			XRibbonButton element = (XRibbonButton)newElement;
			element.Text = _text;
			element.KeyTip = _keyTip;
			element.RepeatPressDelay = _repeatPressDelay;
			element.RepeatPressInterval = _repeatPressInterval;
			element.ShortcutKeyDisplayString = _shortcutKeyDisplayString;
			element.ShortcutKeys = _shortcutKeys;
			base.Append(newElement);
		}

		internal string Text
		{
			get
			{
				return _text;
			}
			set
			{
				if (_text != value)
				{
					_text = value;
					foreach (XRibbonElement element in SyncElements)
						((XRibbonButton)element).Text = value;
				}
			}
		}

		internal string KeyTip
		{
			get
			{
				return _keyTip;
			}
			set
			{
				if (value != null)
					value = value.ToUpper(CultureInfo.CurrentCulture);
				else
					value = string.Empty;
				if (_keyTip != value)
				{
					_keyTip = value;
					foreach (XRibbonElement element in SyncElements)
						((XRibbonButton)element).KeyTip = value;
				}
			}
		}

		internal int RepeatPressDelay
		{
			get
			{
				return _repeatPressDelay;
			}
			set
			{
				if (_repeatPressDelay != value)
				{
					_repeatPressDelay = value;
					foreach (XRibbonElement element in SyncElements)
						((XRibbonButton)element).RepeatPressDelay = value;
				}
			}
		}

		internal int RepeatPressInterval
		{
			get
			{
				return _repeatPressInterval;
			}
			set
			{
				if (_repeatPressInterval != value)
				{
					_repeatPressInterval = value;
					foreach (XRibbonElement element in SyncElements)
						((XRibbonButton)element).RepeatPressInterval = value;
				}
			}
		}

		internal string ShortcutKeyDisplayString
		{
			get
			{
				return _shortcutKeyDisplayString;
			}
			set
			{
				// Null is normalized to an empty string before the comparison, matching the
				// field's initial value.
				if (value == null)
					value = string.Empty;
				if (_shortcutKeyDisplayString != value)
				{
					_shortcutKeyDisplayString = value;
					foreach (XRibbonElement element in SyncElements)
						((XRibbonButton)element).ShortcutKeyDisplayString = value;
				}
			}
		}

		internal Keys ShortcutKeys
		{
			get
			{
				return _shortcutKeys;
			}
			set
			{
				// Unlike the other setters this always pushes to every element, even when the
				// value is unchanged.
				_shortcutKeys = value;
				foreach (XRibbonElement element in SyncElements)
					((XRibbonButton)element).ShortcutKeys = value;
			}
		}

		internal event EventHandler Click;
		internal event EventHandler DoubleClick;
		internal event DrawItemEventHandler DrawItem;
		internal event MeasureItemEventHandler MeasureItem;

		internal EventHandler GetClickHandler()
		{
			return Click;
		}

		internal EventHandler GetDoubleClickHandler()
		{
			return DoubleClick;
		}

		internal MeasureItemEventHandler GetMeasureItemHandler()
		{
			return MeasureItem;
		}

		internal DrawItemEventHandler GetDrawItemHandler()
		{
			return DrawItem;
		}
	}


	#endregion SharedButton
}
