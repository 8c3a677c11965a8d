/*
 * Edits one gradient point as a row made of a type split button, a value text box and a color
 * picker. The selected type decides which parts are active. Update enables the text box only for
 * Numeric and Percent and the picker for every type except NotSelected, and it reruns whenever the
 * button changes. The Point, Value and Color properties read and write through these controls, and
 * a hidden or disabled control counts as empty. A button change, a finished text edit or a color
 * change is each passed on as a PropertyChanged event.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using C1.Framework;
using C1.Win.RulesManager.Accessibility;
using C1.Win.RulesManager.Model;
using C1.Win.RulesManager.Styles;

namespace C1.Win.RulesManager.View
{
	/// <summary>
	/// <see cref="GradientConditionElement"/>中的自定義項目。
	/// </summary>
	internal class GradientPointElement : BaseRowPanel, INotifyPropertyChanged, IAccessibleElement, IDisposable
	{
		const int c_childSpacing = 4;

		string _name;
		AccessibleObject _accObject;

		SplitButtonElement<GradientPointType> _button;
		TextEditorElement _editor;
		ColorPickerElement _picker;

		/// <summary>
		/// 建構一個新的 <see cref="GradientPointElement"/> 實例。
		/// </summary>
		/// <param name="items">顯示按鈕項目的集合。</param>
		public GradientPointElement(IEnumerable<KeyValuePair<GradientPointType, string>> items)
		{
			IsHeightUnified = true;
			IsStretchToWidth = true;

			Style = new Style()
			{
				ChildSpacing = Util.HighDpi.GetSize(c_childSpacing)
			};

			_button = new SplitButtonElement<GradientPointType>()
			{
				Width = 80,
				Name = "Type"
			};
			_button.AddRange(items);
			// Index 0 selects the first item the caller supplied, which is also the state Reset
			// returns to.
			_button.CurrentIndex = 0;

			_editor = new TextEditorElement()
			{
				Name = "Value"
			};

			_picker = new ColorPickerElement(ImageHolder.Instance.BackColor.ToC1Icon(new Size(32, 20)))
			{
				Name = "Color"
			};

			// The text box reports only when editing ends, while the button and the picker report
			// each value change.
			_button.ValueChanged += OnPropertyChanged;
			_editor.EndEdit += OnPropertyChanged;
			_picker.ValueChanged += OnPropertyChanged;

			Children.Add(_button);
			Children.Add(_editor);
			Children.Add(_picker);

			// Runs once so the enabled state of the text box and the picker matches the starting
			// type before any event fires.
			Update();
		}

		/// <summary>
		/// 取得或設定 <see cref="GradientPoint"/> 值。
		/// </summary>
		public GradientPoint Point
		{
			// Builds a new GradientPoint on every read from the current type, value and color.
			get { return new GradientPoint(_button.Value) { Value = Value, Color = Color }; }
			set
			{
				// Type is set first because the Value setter checks the type to decide whether to
				// write or clear the text.
				Type = value.Type;
				Value = value.Value;
				Color = value.Color;
			}
		}

		/// <summary>
		/// 取得或設定<see cref="GradientPoint.Type"/>值。
		/// </summary>
		public GradientPointType Type
		{
			get { return _button.Value; }
			set { _button.Value = value; }
		}

		/// <summary>
		/// 取得或設定<see cref="GradientPoint.Value"/>值。
		/// </summary>
		public float Value
		{
			get
			{
				var v = 0f;

				// MaxValue always reads as 1. Any other type without a number, and a hidden or
				// disabled text box, reads as 0.
				if (Type == GradientPointType.MaxValue)
				{
					v = 1f;
				}
				else if (GetEnabled(_editor))
				{
					if (Type == GradientPointType.Percent || Type == GradientPointType.Numeric)
					{
						// TryParse leaves v at 0 when the text is not a number, so "abc" or an
						// empty box reads as 0.
						float.TryParse(_editor.Text, out v);
					}
				}

				return v;
			}
			set
			{
				// Types without a value clear the text box. For Numeric and Percent, the number is
				// written only while the text box is visible and enabled.
				if (Type != GradientPointType.Percent && Type != GradientPointType.Numeric)
				{
					_editor.Text = string.Empty;
					return;
				}

				if (GetEnabled(_editor))
				{
					// ToString here and TryParse in the getter both use the current culture, so a
					// value such as 0.5 round-trips.
					_editor.Text = value.ToString();
				}
			}
		}

		/// <summary>
		/// 取得或設定<see cref="GradientPoint.Color"/>值。
		/// </summary>
		public Color Color
		{
			// A hidden or disabled picker, as with NotSelected, reads as Color.Empty and ignores
			// writes.
			get { return GetEnabled(_picker) ? _picker.Value : Color.Empty; }
			set
			{
				if (GetEnabled(_picker))
				{
					_picker.Value = value;
				}
			}
		}

		/// <summary>
		/// 取得或設定此次元素管理之下拉式功能表的定位方式。
		/// </summary>
		public PopupPlacement PopupPlacement
		{
			get { return _button.PopupPlacement; }
			set { _button.PopupPlacement = value; }
		}

		/// <summary>
		/// 取得此次元素管理之 <see cref="ColorPickerElement"/>。
		/// </summary>
		public ColorPickerElement Picker => _picker;

		/// <summary>
		/// 重設此次元素管理之項目。
		/// </summary>
		public void Reset()
		{
			// Returns to the first item, an empty value and Color.Empty.
			_button.CurrentIndex = 0;
			_editor.Text = string.Empty;
			_picker.Value = Color.Empty;
		}

		void Update()
		{
			// The text box is enabled only for types that carry a number, and the picker for every
			// type except NotSelected.
			_editor.Enabled = _button.Value == GradientPointType.Numeric || _button.Value == GradientPointType.Percent;
			_picker.Enabled = _button.Value != GradientPointType.NotSelected;
		}

		/// <summary>
		/// 將指定的佈景主題套用至此次元素及其以下的次元素。
		/// </summary>
		/// <param name="theme">要套用的佈景主題。</param>
		public override void ApplyStyle(RulesManagerStyles theme)
		{
			base.ApplyStyle(theme);

			// Child margins are zeroed in every state, so the row's padding, taken from the
			// theme's split button margins, supplies the spacing instead.
			ResetMargins(_button.Style);
			ResetMargins(_editor.Style);
			ResetMargins(_picker.Style);

			if (theme != null)
			{
				// A null theme keeps the current padding.
				Style.Padding = theme.Buttons.SplitButton.Margins;
			}
		}

		/// <summary>
		/// 取得此次元素管理之可聚焦次元素集合。
		/// </summary>
		/// <returns>此次元素管理之可聚焦次元素集合。</returns>
		public List<Element> GetFocusableElements()
		{
			var list = new List<Element>();

			if (_button.IsVisible && _button.IsEnabled)
			{
				list.Add(_button);
			}

			if (_editor.IsVisible && _editor.IsEnabled)
			{
				list.Add(_editor);
			}

			if (_picker.IsVisible && _picker.IsEnabled)
			{
				list.Add(_picker);
			}

			return list;
		}

		/// <summary>
		/// 取得一個值，此值指示" <paramref name="child"/> "是否應該變成可拉伸以填滿此元素管理內的寬度。
		/// </summary>
		/// <param name="child">要檢查的次元素。</param>
		/// <returns>如果應該拉伸次元素 <paramref name="child"/> 以填滿該元素管理內的 
		/// 寬度，則為 true； 否則為 false。</returns>
		protected override bool IsWidthStretchableElement(Element child)
		{
			// Only the color picker keeps its own width; the button and the text box may stretch.
			return child != _picker;
		}

		private void ResetMargins(Style dst)
		{
			dst.Margins = 0;

			if (dst.Hot != null)
			{
				dst.Hot.Margins = 0;
			}

			if (dst.Pressed != null)
			{
				dst.Pressed.Margins = 0;
			}

			if (dst.HotPressed != null)
			{
				dst.HotPressed.Margins = 0;
			}

			if (dst.Disabled != null)
			{
				dst.Disabled.Margins = 0;
			}
		}

		bool GetEnabled(Element e)
		{
			return e.IsVisible && e.IsEnabled;
		}

		#region INotifyPropertyChanged

		/// <summary>
		/// 在屬性值變更時發生。
		/// </summary>
		public event PropertyChangedEventHandler PropertyChanged;

		/// <summary>
		/// The sender is the child control, not this element, and the property name is always
		/// Value.
		/// </summary>
		void OnPropertyChanged(object sender, EventArgs e)
		{
			PropertyChanged?.Invoke(sender, new PropertyChangedEventArgs(nameof(Value)));

			// Only a type change can change which controls are enabled, so only the button
			// triggers Update.
			if (sender == _button)
			{
				Update();
			}
		}

		#endregion

		#region IAccessibleElement
#pragma warning disable IDE1006 // 命名樣式

		Element IAccessibleElement.Element => this;

		string IAccessibleElement.DefaultAction => string.Empty;

		void IAccessibleElement.Focus()
		{
		}

		AccessibleRole IAccessibleElement.Role
		{
			get { return AccessibleRole.Pane; }
		}

		ArrayList IAccessibleElement.Children
		{
			get { return new ArrayList { _button, _editor, _picker }; }
		}

		AccessibleObject IAccessibleElement.AccessibleObject => _accObject ?? (_accObject = new ElementAccessibleObject(this));

		/// <summary>
		/// 取得或設定此次元素的名稱。
		/// </summary>
		public string Name
		{
			// Falls back to "GradientPoint" while no name is set.
			get => _name != null ? _name : "GradientPoint";
			set => _name = value;
		}

		string IAccessibleElement.Value { get => string.Empty; set { } }

		AccessibleStates IAccessibleElement.State
		{
			get
			{
				var states = AccessibleStates.None;

				if (!IsEnabled || !IsVisible)
				{
					states |= AccessibleStates.Unavailable;
				}

				return states;
			}
		}

		void IAccessibleElement.DoDefaultAction()
		{
		}

		#endregion

		#region IDisposable

		/// <summary>
		/// 釋放由 <see cref="GradientPointElement"/> 使用的任何資源。
		/// </summary>
		public void Dispose()
		{
			Dispose(disposing: true);
			GC.SuppressFinalize(this);
		}

		/// <summary>
		/// 釋放由 <see cref="GradientPointElement"/> 使用的任何資源。
		/// </summary>
		/// <param name="disposing">指示是否已叫用 <see cref="GradientPointElement.Dispose()"/>。</param>
		protected virtual void Dispose(bool disposing)
		{
			if (disposing)
			{
				// Handlers are removed before each child is disposed.
				if (_button != null)
				{
					_button.ValueChanged -= OnPropertyChanged;
					_button.Dispose();
				}

				if (_editor != null)
				{
					_editor.EndEdit -= OnPropertyChanged;
					_editor.Dispose();
				}

				if (_picker != null)
				{
					_picker.ValueChanged -= OnPropertyChanged;
					_picker.Dispose();
				}
			}
		}

		#endregion
#pragma warning restore IDE1006 // 命名樣式
	}
}
