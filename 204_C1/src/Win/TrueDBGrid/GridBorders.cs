/*
 * Wraps the Border object stored as the Border attribute of a grid style and lets callers read and
 * change its type, widths and color. The border is looked up lazily and cached in m_border;
 * changing the type rebuilds a new Border object and stores it back into the style, keeping the
 * current widths and color where the new type takes them. Width and color setters first make sure
 * a freshly built border is in place, then mutate it. BorderChanged is raised only when a setter
 * actually changes something.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Printing;
using C1.Win.TrueDBGrid.Localization;
using C1.Win.TrueDBGrid.Styles;
using C1.Win.TrueDBGrid.Styles.Borders;

namespace C1.Win.TrueDBGrid {

	/// <summary>
	/// Class GridBorders.
	/// </summary>
	[TypeConverter(typeof (GenericTypeConverter))]
	public class GridBorders {

		/// <summary>
		/// Style that owns the Border attribute; every read and rebuild goes through it.
		/// </summary>
		private C1.Win.TrueDBGrid.Styles.BaseStyle m_style;
		/// <summary>
		/// Cached Border read from m_style; null means the next getBorder call reads the attribute
		/// again.
		/// </summary>
		private C1.Win.TrueDBGrid.Styles.Borders.Border m_border;

		//constructor
		internal GridBorders(C1.Win.TrueDBGrid.Styles.BaseStyle s) {
			m_style = s;
		}

		/// <summary>
		/// Clone
		/// </summary>
		/// <param name="s">BaseStyle</param>
		/// <returns>GridBorders</returns>
		internal GridBorders Clone(C1.Win.TrueDBGrid.Styles.BaseStyle s) {
			// The new wrapper reads the border already held by s and replaces it with a newly
			// built one of the same type, insets and color, so s ends up holding its own Border
			// object.
			GridBorders bd = new GridBorders(s);
			bd._createBorder();
			return bd;
		}

		internal event GridBorderEventHandler BorderChanged;

		private void OnChanged() {
			if (BorderChanged != null) {
				BorderChanged(this, new EventArgs());
			}
		}

		private void _createBorder() {
			var border = getBorder();
			_createBorder(border, border.BorderType);
		}

		/// <summary>
		/// Keeps the insets and color of b while switching to btype.
		/// </summary>
		private void _createBorder(Border b, BorderTypeEnum btype) {
			_createBorder(btype, b.GetInsets(), b.GetColor());
		}

		private void _createBorder(Margins margins) {
			var border = getBorder();
			_createBorder(border.BorderType, margins, border.GetColor());
		}

		private void _createBorder(Color color) {
			var border = getBorder();
			_createBorder(border.BorderType, border.GetInsets(), color);
		}

		private void _createBorder(BorderTypeEnum btype, Margins margins, Color color) {
			// Clearing the cache makes the next getBorder return the border built below, not the
			// old one.
			m_border = null;
			//Creates a new border of the type defined by btype.
			Border tmp = null;
			switch (btype) {
				case BorderTypeEnum.None:
					tmp = new Border();
					break;
				// Only Flat, RaisedBevel and InsetBevel receive the color and margins; the other
				// types are built with their default constructors.
				case BorderTypeEnum.Flat:
					tmp = new BorderFlat(color, margins.Left,
						margins.Right, margins.Top, margins.Bottom);
					break;
				case BorderTypeEnum.Raised:
					tmp = new BorderRaised();
					break;
				case BorderTypeEnum.Inset:
					tmp = new BorderInset();
					break;
				case BorderTypeEnum.Groove:
					tmp = new BorderGroove();
					break;
				case BorderTypeEnum.Fillet:
					tmp = new BorderFillet();
					break;
				case BorderTypeEnum.RaisedBevel:
					tmp = new BorderRaisedBevel(color, margins.Left,
						margins.Right, margins.Top, margins.Bottom);
					break;
				case BorderTypeEnum.InsetBevel:
					tmp = new BorderInsetBevel(color, margins.Left,
						margins.Right, margins.Top, margins.Bottom);
					break;
			}
			m_style.SetAttribute(AttributeFlags.Border, tmp);
		}

		internal void draw(Graphics g, Rectangle r) {
			Border b = this.getBorder();
			if (b != null) {
				b.Render(g, r);
			}
		}

		internal Border getBorder() {
			if (m_border == null) {
				m_border = (Border) this.m_style.GetAttribute(AttributeFlags.Border);
			}
			return m_border;
		}

		/// <summary>
		/// On the first call the style's border is rebuilt as a new object before it is returned,
		/// so a setter's first change goes to that new object rather than the instance the style
		/// held before.
		/// </summary>
		private Border MaybeGetBorder() {
			if (m_border == null) {
				this._createBorder();
			}
			return this.getBorder();
		}

		/// <summary>
		/// Gets or sets the type of border.
		/// </summary>
		[C1Description("Style.BorderType", "Sets or retrieves the type of border.")]
		public BorderTypeEnum BorderType {
			get { return this.getBorder().BorderType; }
			set {
				var border = this.getBorder();
				if (border.BorderType != value) {
					// For example, a Flat border with Left 2 changed to Raised is rebuilt with
					// BorderRaised's default constructor, so the width 2 is not carried over.
					this._createBorder(border, value);
					this.OnChanged();
				}
			}
		}

		/// <summary>
		/// Gets or sets the width of the left border.
		/// </summary>
		[C1Description("Style.Left", "Sets or retrieves the width of the left border.")]
		public int Left {
			get { return this.getBorder().GetInsets().Left; }
			set {
				// GetInsets may hand back the border's own Margins, so the new value is also
				// written back through SetInsets.
				var border = this.MaybeGetBorder();
				var margins = border.GetInsets();
				// Width changes are ignored while the type is None; nothing is stored and no event
				// is raised.
				if (margins.Left != value && border.BorderType != BorderTypeEnum.None) {
					margins.Left = value;
					this.getBorder().SetInsets(margins);
					this.OnChanged();
				}
			}
		}

		/// <summary>
		/// Gets or sets the width of the right border.
		/// </summary>
		[C1Description("Style.Right", "Sets or retrieves the width of the right border.")]
		public int Right {
			get { return this.getBorder().GetInsets().Right; }
			set {
				var border = this.MaybeGetBorder();
				var margins = border.GetInsets();
				if (margins.Right != value && border.BorderType != BorderTypeEnum.None) {
					margins.Right = value;
					this.getBorder().SetInsets(margins);
					this.OnChanged();
				}
			}
		}

		/// <summary>
		/// Gets or sets the width of the top border.
		/// </summary>
		[C1Description("Style.Top", "Sets or retrieves the width of the top border.")]
		public int Top {
			get { return this.getBorder().GetInsets().Top; }
			set {
				var border = this.MaybeGetBorder();
				var margins = border.GetInsets();
				if (margins.Top != value && border.BorderType != BorderTypeEnum.None) {
					margins.Top = value;
					this.getBorder().SetInsets(margins);
					this.OnChanged();
				}
			}
		}

		/// <summary>
		/// Gets or sets the width of the bottom border.
		/// </summary>
		[C1Description("Style.Bottom", "Sets or retrieves the width of the bottom border.")]
		public int Bottom {
			get { return this.getBorder().GetInsets().Bottom; }
			set {
				var border = this.MaybeGetBorder();
				var margins = border.GetInsets();
				if (margins.Bottom != value && border.BorderType != BorderTypeEnum.None) {
					margins.Bottom = value;
					this.getBorder().SetInsets(margins);
					this.OnChanged();
				}
			}
		}

		/// <summary>
		/// Gets or sets the color of the border.
		/// </summary>
		[C1Description("Style.Color", "Sets or retrieves the color of the border.")]
		public Color Color {
			get { return this.getBorder().GetColor(); }
			set {
				// Unlike the width setters, the color is set even when the type is None.
				var border = this.MaybeGetBorder();
				if (border.GetColor() != value) {
					border.SetColor(value);
					this.OnChanged();
				}
			}
		}
	} // End of class GridBorders
}
