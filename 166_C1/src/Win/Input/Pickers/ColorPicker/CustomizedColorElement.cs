/*
 * RGBA editor laid out on a 4 x 4 grid, indexed as row then column. Column 0 holds the initial and
 * current previews, each spanning two rows. Columns 1 and 2 hold labels and numeric editors for
 * red, green, blue and alpha. The Apply panel spans all four rows of column 3. Assigning Color
 * loads the four editors and the initial preview with notifications suppressed. Editor changes
 * refresh the current preview and raise CurrentColorChanged, and only Apply raises ColorChanged.
 */
using System;
using System.Collections.Generic;
using C1.Framework;
using C1.Win.Input.Base;
using C1.Win.Input.Pickers.ColorPicker.Styles;
using C1.Win.Input.Pickers.Localization;
using C1.Win.Util;
using System.Drawing;
using C1.Framework.Accessibility;
using System.Windows.Forms;

namespace C1.Win.Input.Pickers.ColorPicker
{
	class CustomizedColorElement : GridPanel, IColorHolder, IShowTransparentOrEmpty, IStyledElement, IFinalized, IAccessibleElement
	{
		private bool _showTransparent;
		private PreviewColorElement _oldColor;
		private PreviewColorElement _newColor;
		private NumericElement _r;
		private NumericElement _g;
		private NumericElement _b;
		private NumericElement _a;
		private ApplyPanelElement _applyPanel;

		public event EventHandler CurrentColorChanged;
		/// <summary>
		/// Cleared while Color is being assigned, so changes to the editors made by the setter
		/// raise neither CurrentColorChanged nor ColorChanged.
		/// </summary>
		private bool _riseEvent = true;

		public CustomizedColorElement()
			: base(null, 4, 4)
		{
			AccessibleObject = new ElementAccessibleObject(this);
			this[0, 0].Element = _oldColor = new PreviewColorElement(Strings.ColorPicker.PreviewControlInitial, 1);
			this[0, 0].RowSpan = 2;
			this[2, 0].Element = _newColor = new PreviewColorElement(Strings.ColorPicker.PreviewControlCurrent, 0);
			this[2, 0].RowSpan = 2;
			this[0, 1].Element = new LabelElement(Strings.ColorPicker.Red, C1.Framework.Alignment.Center);
			this[1, 1].Element = new LabelElement(Strings.ColorPicker.Green, C1.Framework.Alignment.Center);
			this[2, 1].Element = new LabelElement(Strings.ColorPicker.Blue, C1.Framework.Alignment.Center);
			this[3, 1].Element = new LabelElement(Strings.ColorPicker.Alpha, C1.Framework.Alignment.Center);
			this[0, 2].Element = _r = new NumericElement();
			this[1, 2].Element = _g = new NumericElement();
			this[2, 2].Element = _b = new NumericElement();
			this[3, 2].Element = _a = new NumericElement();
			this[0, 3].Element = _applyPanel = new ApplyPanelElement();
			this[0, 3].RowSpan = 4;
			// The Apply column is not auto-sized, so ExtendLastColumn can set its width.
			Columns[3].AutoWidth = false;
			Subscribe(_r);
			Subscribe(_g);
			Subscribe(_b);
			Subscribe(_a);
			Subscribe(_applyPanel.Button);
		}

		private void Subscribe(NumericElement e)
		{
			e.Editor.ValueChanged += OnRgbChanged;
		}
		private void Unsubscribe(NumericElement e)
		{
			e.Editor.ValueChanged -= OnRgbChanged;
		}
		/// <summary>
		/// The current preview is updated even while _riseEvent is false; only the event is
		/// skipped.
		/// </summary>
		private void OnRgbChanged(object sender, EventArgs e)
		{
			_newColor.Color = Color;
			if (_riseEvent)
			{
				CurrentColorChanged?.Invoke(this, e);
			}
		}

		private void Subscribe(ButtonElement btn)
		{
			btn.Click += OnApplyClick;
		}

		private void Unsubscribe(ButtonElement btn)
		{
			btn.Click -= OnApplyClick;
		}
		private void OnApplyClick(object sender, EventArgs e)
		{
			OnColorChanged(this, e);
		}

		/// <summary>
		/// Grows the last column by the gap between the target and the current width; for example,
		/// a target of 180 with a Width of 160 adds 20. A target smaller than Width shrinks the
		/// column.
		/// </summary>
		public void ExtendLastColumn(int width)
		{
			Columns[3].Width += width - Width;
		}

		/// <summary>
		/// The first pass measures the editors so each preview can span exactly two editor rows:
		/// initial over red and green, current over blue and alpha. Setting those heights can make
		/// the grid dirty again, which triggers the second pass.
		/// </summary>
		public override void Layout(Graphics g)
		{
			if (IsDirty)
			{
				base.Layout(g);
				_oldColor.Height = _r.Height + _g.Height;
				_newColor.Height = _b.Height + _a.Height;
				if (IsDirty)
				{
					base.Layout(g);
				}
			}
		}

		#region IColor
		public event EventHandler ColorChanged;

		protected void OnColorChanged(object sender, EventArgs e)
		{
			if (_riseEvent)
			{
				ColorChanged?.Invoke(this, e);
			}
		}

		public Color Color
		{
			get
			{
				// Built from the four editors, so the result is never Color.Empty: an assigned
				// Color.Empty reads back as A=R=G=B=0. Color.FromArgb throws ArgumentException if
				// any editor value lies outside 0 to 255.
				return Color.FromArgb(_a.Number, _r.Number, _g.Number, _b.Number);
			}
			set
			{
				// Events are suppressed while the editors are loaded, so loading a color is not
				// reported as an edit. The initial preview shows the assigned value, and the
				// current preview changes only through OnRgbChanged.
				_riseEvent = false;
				_a.Number = value.A;
				_r.Number = value.R;
				_g.Number = value.G;
				_b.Number = value.B;
				_oldColor.Color = value;
				_riseEvent = true;
			}
		}
		#endregion

		#region IShowTransparentOrEmpty

		public void ShowEmpty(bool show)
		{

		}

		/// <summary>
		/// Only enables or disables the alpha editor; its value is left as it is.
		/// </summary>
		public void ShowTransparent(bool show)
		{
			_showTransparent = show;
			UpdateAlpha();
		}

		private void UpdateAlpha()
		{
			_a.Enabled = _showTransparent;
		}
		#endregion
		#region IStyleElement

		public void ApplyStyle(Win.Themes.BaseStyle style, int dpi)
		{
			if (!HasChildren)
			{
				return;
			}

			_oldColor.ApplyStyle(style, dpi);
			_newColor.ApplyStyle(style, dpi);

			_r.ApplyStyle(style, dpi);
			_g.ApplyStyle(style, dpi);
			_b.ApplyStyle(style, dpi);
			_a.ApplyStyle(style, dpi);

			_applyPanel.ApplyStyle(style, dpi);
		}
		#endregion
		#region Dispose
		public bool IsFinalized { get; private set; }

		/// <summary>
		/// Runs once. The base finalizes the children first, and then the editor and Apply handlers
		/// are detached.
		/// </summary>
		protected override void FinalizeUI()
		{
			if (!IsFinalized)
			{
				IsFinalized = true;
				base.FinalizeUI();
				Unsubscribe(_r);
				Unsubscribe(_g);
				Unsubscribe(_b);
				Unsubscribe(_a);
				Unsubscribe(_applyPanel.Button);
				this.DisposeStyles();
			}
		}
		#endregion

		#region IAccessibleElement

		Element IAccessibleElement.Element => this;

		public AccessibleObject AccessibleObject { get; }

		AccessibleRole IAccessibleElement.Role => AccessibleRole.Pane;

		string IAccessibleElement.Name => "Color customize panel";

		string IAccessibleElement.Value { get; set; }

		AccessibleStates IAccessibleElement.State { get; }

		/// <summary>
		/// Only the Apply panel's elements are exposed; the previews and numeric editors are not
		/// listed.
		/// </summary>
		System.Collections.Generic.List<IAccessibleElement> IAccessibleElement.Children
		{
			get
			{
				var result = new System.Collections.Generic.List<IAccessibleElement>();
				result.AddRange(_applyPanel.Children.GetAccessibleChildren());
				return result;
			}
		}

		string IAccessibleElement.DefaultAction => string.Empty;

		void IAccessibleElement.DoDefaultAction() { }

		void IAccessibleElement.Focus() { }

		#endregion
		#region IStyledElement
		Framework.Style IStyledElement.Style { get => Style; set => Style = value; }
		#endregion
	}
}
