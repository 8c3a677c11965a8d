/*
 * Button-like InputPanel whose text, icon and alignment properties pass straight through to a
 * single ContentView that fills the panel. Rendering draws the base content first and then a focus
 * rectangle, inset by the border that GetIsDefaultBorder computes from the style. Pressed and hot
 * state are exposed to controllers through IButtonBaseView.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Text;

using C1.Framework;
using C1.Win.Themes;
using C1.Win.Input.Styles;
using C1.Win.Input;

namespace C1.Win.Input.Base.Views
{
	internal abstract partial class ButtonBaseView : InputPanel, IButtonBaseView
	{
		private bool _isDefault;
		#region ctor
		/// <summary>
		/// The panel itself takes focus and hit tests, so clicks on the content resolve to the
		/// button rather than to ContentView.
		/// </summary>
		protected ButtonBaseView()
		{
			ContentView = new ContentView();
			AddChild(ContentView, DockStyle.Fill);
			Focusable = true;
			HitTestable = true;
		}
		#endregion ctor

		#region properties
		// allows to optimize few calls of Text and Icon
		protected ContentView ContentView
		{
			get;
			private set;
		}
		#endregion properties

		#region IContent View

		#region font & text properties

		public Style ContentStyle
		{
			get { return ContentView.Style; }
			set { ContentView.Style = value; }
		}

		public StringTrimming Trimming
		{
			get { return ContentView.Trimming; }
			set { ContentView.Trimming = value; }
		}

		public HotkeyPrefix HotkeyPrefix
		{
			get { return ContentView.HotkeyPrefix; }
			set { ContentView.HotkeyPrefix = value; }
		}
		/// <summary>
		/// Repaints only when the value actually changes.
		/// </summary>
		public bool IsDefault
		{
			get
			{
				return _isDefault;
			}
			set
			{
				if (_isDefault != value)
				{
					_isDefault = value;
					Invalidate();
				}
			}
		}
		#endregion font & text properties

		public string Text
		{
			get { return ContentView.Text; }
			set { ContentView.Text = value; }
		}

		#region icon properties
		public C1Icon Icon
		{
			get { return ContentView.Icon; }
			set { ContentView.Icon = value; }
		}

		public TextImageRelation TextImageRelation
		{
			get { return ContentView.TextImageRelation; }
			set { ContentView.TextImageRelation = value; }
		}

		public ContentAlignment TextAlign
		{
			get { return ContentView.TextAlign; }
			set { ContentView.TextAlign = value; }
		}

		public ContentAlignment ImageAlign
		{
			get { return ContentView.ImageAlign; }
			set { ContentView.ImageAlign = value; }
		}
		#endregion icon properties

		public void SetAutoSize(bool autoSize)
		{
			ContentView.SetAutoSize(autoSize);
		}
		#endregion IContent View

		#region Misc

		/// <summary>
		/// Widens each nonzero side of the style border by one device-scaled pixel and leaves zero
		/// sides at zero. For example, a border of 2,0,2,1 becomes 3,0,3,2 when the scaled pixel is
		/// 1.
		/// </summary>
		protected Thickness GetIsDefaultBorder(Style style)
		{
			int borderWidth = ScaleToDeviceDPI(1);

			int left = style.Border.Left == 0 ? 0 : style.Border.Left + borderWidth;
			int top = style.Border.Top == 0 ? 0 : style.Border.Top + borderWidth;
			int right = style.Border.Right == 0 ? 0 : style.Border.Right + borderWidth;
			int bottom = style.Border.Bottom == 0 ? 0 : style.Border.Bottom + borderWidth;

			return new Thickness(left, top, right, bottom);
		}

		/// <summary>
		/// Inflate with negative values shrinks both opposite sides by the same amount, so the left
		/// and top widths set the inset. A 100x30 bounds with left 3 and top 2 gives a 94x26
		/// rectangle starting at (3,2).
		/// </summary>
		protected virtual Rectangle GetFocusRectangle()
		{
			Rectangle rectangle = Bounds;
			Thickness border = GetIsDefaultBorder(Style);
			rectangle.Inflate(-border.Left, -border.Top);

			return rectangle;
		}

		/// <summary>
		/// Draws only when focused and when focus cues are shown, and skips an empty rectangle. The
		/// clip is narrowed to the rectangle so that the dotted frame cannot spill outside it, and
		/// the saved clip is put back afterwards.
		/// </summary>
		protected virtual void RenderFocusRectangle(Graphics g)
		{
			if (Focused && ShowFocusCues)
			{
				Rectangle rectangle = GetFocusRectangle();

				if (!rectangle.IsEmpty)
				{
					Style focusedStyle = GetActualStyle(Style.Name);

					using (Region oldClip = g.Clip)
					{
						g.IntersectClip(rectangle);

						ControlPaint.DrawFocusRectangle(g, rectangle, focusedStyle.ForeColor, focusedStyle.BackColor);

						g.Clip = oldClip;
					}
				}
			}
		}
		#endregion Misc

		#region Overrides
		public override void OnGotFocus(EventArgs e)
		{
			// Disable Element.OnGotFocus base method
		}

		public override void OnMouseUp(MouseEventArgs e)
		{
			// underlying architecture doesn't react on MouseUp event in compliance with MouseDown event
			// so IButtonView sits here. Element class must be updated to make a symmetric reaction to mouse events
		}

		/// <summary>
		/// The focus rectangle is drawn after the base content so that it stays on top.
		/// </summary>
		public override void Render(Graphics g, Rectangle r)
		{
			base.Render(g, r);
			RenderFocusRectangle(g);
		}
		#endregion Overrides

		#region IButtonBaseView
		/// <summary>
		/// Explicit interface members forward to the element's own pressed and hot state so that
		/// controllers can drive the visual states.
		/// </summary>
		bool IButtonBaseView.IsPressed
		{
			get { return base.IsPressed; }
			set { base.IsPressed = value; }
		}

		bool IButtonBaseView.IsHot
		{
			get { return base.IsHot; }
			set { base.IsHot = value; }
		}

		void IButtonBaseView.Invalidate()
		{
			Invalidate();
		}
		#endregion IButtonBaseView
	}
}
